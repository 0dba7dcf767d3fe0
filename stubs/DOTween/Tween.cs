// Stand-in for DOTween's Tween/Tweener, callbacks and eases (DG.Tweening): one tween's clock and state.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Linear,
        OutQuad,
    }

    public class Tween
    {
        // The object the tween animates (null for DOTween.To); a destroyed target drops the tween.
        internal readonly UnityEngine.Object target;
        internal readonly float duration;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;

        internal bool playing = true;
        internal bool started;
        internal bool complete;
        internal bool killed;

        float delayElapsed;
        float elapsed;
        readonly Action begin;
        readonly Action<float> apply;

        internal Tween(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal bool TargetDestroyed
        {
            get { return (object)target != null && target == null; }
        }

        // Advances the tween by dt seconds of game time: delay first, then the start values are
        // taken and the value follows the eased time; OnComplete fires once at the end.
        internal void Advance(float dt)
        {
            if (killed || complete || !playing) return;
            if (TargetDestroyed)
            {
                Kill();
                return;
            }
            if (!started)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                started = true;
                begin?.Invoke();
            }
            elapsed += dt;
            float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            apply(t >= 1f ? 1f : Evaluate(ease, t));
            onUpdate?.Invoke();
            if (killed) return;
            if (t >= 1f)
            {
                complete = true;
                playing = false;
                DOTween.Remove(this);
                onComplete?.Invoke();
            }
        }

        internal void Kill()
        {
            if (killed) return;
            killed = true;
            playing = false;
            DOTween.Remove(this);
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                default: return t * (2f - t); // out-quad
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
            : base(target, duration, begin, apply)
        {
        }
    }
}
