// Stand-in for DOTween's static DOTween class (DG.Tweening): the list of running tweens, stepped by the engine loop.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(null, duration, null, t => setter(TweenMath.Lerp(startValue, endValue, t)));
        }

        internal static Tweener Add(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            var tween = new Tweener(target, duration, begin, apply);
            active.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            active.Remove(tween);
        }

        // Kills every tween whose target is the given object; returns how many.
        internal static int KillByTarget(object target)
        {
            int count = 0;
            foreach (var tween in active.ToArray())
            {
                if (ReferenceEquals(tween.target, target))
                {
                    tween.Kill();
                    count++;
                }
            }
            return count;
        }

        // Called by the engine loop each frame after Update. Callbacks may start or kill tweens:
        // the loop walks a copy, and tweens started here run from the next step.
        internal static void Step(float dt)
        {
            foreach (var tween in active.ToArray())
            {
                tween.Advance(dt);
            }
        }

        // Called by the engine's Reset: every tween is killed.
        internal static void Clear()
        {
            foreach (var tween in active.ToArray())
            {
                tween.Kill();
            }
            active.Clear();
        }
    }

    internal static class TweenMath
    {
        public static float Lerp(float a, float b, float t)
        {
            return t >= 1f ? b : a + (b - a) * t;
        }

        public static UnityEngine.Vector3 Lerp(UnityEngine.Vector3 a, UnityEngine.Vector3 b, float t)
        {
            return new UnityEngine.Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        public static float Snap(float v, bool snapping)
        {
            return snapping ? MathF.Round(v) : v;
        }

        public static UnityEngine.Vector3 Snap(UnityEngine.Vector3 v, bool snapping)
        {
            return snapping ? new UnityEngine.Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
        }

        // The signed shortest turn from one angle to another, in (-180, 180].
        public static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d <= -180f) d += 360f;
            return d;
        }
    }
}
