// Stand-in for DOTween (DG.Tweening): tweens that run on the engine stand-in's clock, with the
// members the game's scripts call. Not DOTween's code.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    // Every ease runs linear here: the end value and the timing are what the game's steps rest on.
    public enum Ease { Linear, InSine, InCirc, InOutQuint, InBack, OutBack, InOutBack, InBounce }

    public enum LoopType { Yoyo }

    public enum RotateMode { Fast, LocalAxisAdd, WorldAxisAdd }

    public class Tweener
    {
        internal readonly object target;
        internal bool paused;
        readonly float duration;
        readonly double created;
        readonly Func<bool, Action<float>> begin;
        Action<float> apply;
        float delay;
        int loops = 1;
        bool relative;
        Action onComplete;

        // begin captures the start value when the tween starts, after its delay, and gives the
        // setter for a progress from 0 to 1; its flag makes the end an offset from the start.
        internal Tweener(object target, float duration, Func<bool, Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            created = Engine.time;
            TweenManager.tweens.Add(this);
        }

        public Tweener SetEase(Ease ease) => this;

        public Tweener SetEase(Ease ease, float amplitude, float period) => this;

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        // -1 loops never end; every loop after the first runs back over the one before (Yoyo).
        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            return this;
        }

        public Tweener SetRelative()
        {
            relative = true;
            return this;
        }

        // Runs after the last loop.
        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        // False once the tween has completed.
        internal bool Update()
        {
            double elapsed = Engine.time - created - delay;
            if (elapsed < -1e-6)
            {
                return true;
            }
            apply ??= begin(relative);
            double done = duration > 0 ? Math.Max(0, elapsed) / duration : loops;
            if (loops >= 0 && done >= loops - 1e-6)
            {
                apply(loops % 2);
                onComplete?.Invoke();
                return false;
            }
            int loop = (int)done;
            float progress = (float)Math.Min(1, done - loop);
            apply(loop % 2 == 0 ? progress : 1 - progress);
            return true;
        }
    }
}

namespace DG.Tweening.Core
{
    // Advanced by the engine stand-in once a frame, in the Update step, before the coroutines.
    internal static class TweenManager
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Update()
        {
            foreach (Tweener tween in tweens.ToList())
            {
                if ((tween.target is UnityEngine.Object target && target == null) || (!tween.paused && !tween.Update()))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }
}
