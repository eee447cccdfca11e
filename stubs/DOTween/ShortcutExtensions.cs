// Stand-in for DOTween's shortcut extensions (DG.Tweening): the DO* calls the game's scripts make
// on transforms, sprite renderers and images. Not DOTween's code.
using System;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener To(object target, float duration, Func<bool, Action<float>> begin) => new Tweener(target, duration, begin);

        /// <summary>
        /// The snapping flag is ignored in this stub, so values are never rounded, while DOTween
        /// rounds them to whole numbers when it is true.
        /// </summary>
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => To(t, duration, relative => TweenValues.Move(t.localPosition, endValue, relative, v => t.localPosition = v));

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => To(t, duration, relative => TweenValues.Move(t.localPosition.x, endValue, relative, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z)));

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => To(t, duration, relative => TweenValues.Move(t.localPosition.y, endValue, relative, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z)));

        public static Tweener DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration)
            => To(t, duration, relative =>
            {
                Action<float> move = TweenValues.Move(t.localPosition, endValue, relative, v => t.localPosition = v);
                return p =>
                {
                    move(p);
                    t.localPosition += new Vector3(0, jumpPower * (float)Math.Abs(Math.Sin(p * Math.PI * numJumps)));
                };
            });

        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => To(t, duration, relative => TweenValues.Move(t.localScale, endValue, relative, v => t.localScale = v));

        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
            => To(t, duration, relative => TweenValues.Move(t.localScale.x, endValue, relative, x => t.localScale = new Vector3(x, t.localScale.y, t.localScale.z)));

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
            => To(t, duration, relative => TweenValues.Move(t.localScale.y, endValue, relative, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z)));

        // Fast turns to the angles given; the two AxisAdd modes add them to the present angles.
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => To(t, duration, relative => TweenValues.Move(t.localEulerAngles, endValue, relative || mode != RotateMode.Fast, v => t.localEulerAngles = v));

        /// <summary>
        /// Fast mode lerps each Euler angle, so going from 350 to 10 turns 340 degrees back, where
        /// DOTween turns 20 degrees forward; the other modes turn the local angles here, where
        /// DOTween's DORotate works on the world rotation.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => mode != RotateMode.Fast ? t.DOLocalRotate(endValue, duration, mode)
                : To(t, duration, relative => TweenValues.Move(t.eulerAngles, endValue, relative, v => t.eulerAngles = v));

        /// <summary>
        /// This stub lerps the quaternion's Euler angles, unlike DOTween, which rotates to the
        /// quaternion itself.
        /// </summary>
        public static Tweener DOLocalRotateQuaternion(this Transform t, Quaternion endValue, float duration) => t.DOLocalRotate(endValue.eulerAngles, duration);

        /// <summary>
        /// Elasticity is ignored in this stub, unlike in DOTween.
        /// </summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity)
            => To(t, duration, relative => TweenValues.Swing(t.localScale, punch, vibrato, v => t.localScale = v));

        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity)
            => To(t, duration, relative => TweenValues.Swing(t.localPosition, punch, vibrato, v => t.localPosition = v));

        /// <summary>
        /// Randomness is ignored here, so the shake is the same sine swing each time, unlike
        /// DOTween, where shakes are random.
        /// </summary>
        public static Tweener DOShakeScale(this Transform t, float duration, float strength, int vibrato, float randomness)
            => To(t, duration, relative => TweenValues.Swing(t.localScale, new Vector3(strength, strength, strength), vibrato, v => t.localScale = v));

        public static Tweener DOShakeRotation(this Transform t, float duration, float strength, int vibrato, float randomness)
            => To(t, duration, relative => TweenValues.Swing(t.localEulerAngles, new Vector3(0, 0, strength), vibrato, v => t.localEulerAngles = v));

        // Pauses every tween of the target; returns how many.
        public static int DOPause(this Component target)
        {
            Tweener[] playing = TweenManager.tweens.Where(t => t.target == (object)target && !t.paused).ToArray();
            foreach (Tweener tween in playing)
            {
                tween.paused = true;
            }
            return playing.Length;
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => To(target, duration, relative => TweenValues.Move(target.color, endValue, c => target.color = c));

        public static Tweener DOFade(this Image target, float endValue, float duration)
            => To(target, duration, relative => TweenValues.Move(target.color, endValue, c => target.color = c));

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
            => To(target, duration, relative => TweenValues.Move(target.color, endValue, c => target.color = c));

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
            => To(target, duration, relative => TweenValues.Move(target.fillAmount, endValue, relative, v => target.fillAmount = v));
    }
}

namespace DG.Tweening.Plugins.Options
{
    // How each kind of value goes from the start that a tween captures to its end.
    internal static class TweenValues
    {
        internal static Action<float> Move(Vector3 start, Vector3 end, bool relative, Action<Vector3> set)
        {
            Vector3 to = relative ? start + end : end;
            return p => set(p == 1 ? to : start + (to - start) * p);
        }

        internal static Action<float> Move(float start, float end, bool relative, Action<float> set)
            => Move(new Vector3(start, 0), new Vector3(end, 0), relative, v => set(v.x));

        internal static Action<float> Move(Color start, float endAlpha, Action<Color> set)
            => Move(start, new Color(start.r, start.g, start.b, endAlpha), set);

        internal static Action<float> Move(Color start, Color end, Action<Color> set)
            => p => set(new Color(start.r + (end.r - start.r) * p, start.g + (end.g - start.g) * p, start.b + (end.b - start.b) * p, start.a + (end.a - start.a) * p));

        // Punches and shakes swing about the start, and end where they started.
        internal static Action<float> Swing(Vector3 start, Vector3 amount, int vibrato, Action<Vector3> set)
            => p => set(start + amount * (float)(Math.Sin(p * Math.PI * Math.Max(1, vibrato)) * (1 - p)));
    }
}
