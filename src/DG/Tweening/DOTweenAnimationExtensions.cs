/*
 * Adds a Component extension that reports whether the component is a T.
 */
namespace DG.Tweening
{
    using UnityEngine;
    public static class DOTweenAnimationExtensions
    {
        public static bool IsSameOrSubclassOf<T>(this Component t)
        {
            return t is T;
        }
    }
}
