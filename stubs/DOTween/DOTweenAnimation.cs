// Stand-in for DOTween Pro's DOTweenAnimation component: it plays the move it was set up with in
// the Inspector. Not DOTween's code.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public Vector3 endValueV3;
        public float duration = 1;

        public void DOPlay() => transform.DOLocalMove(endValueV3, duration);
    }
}
