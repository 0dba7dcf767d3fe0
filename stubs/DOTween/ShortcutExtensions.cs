// Stand-in for DOTween's shortcut extensions (DG.Tweening): DOMove, DOMoveY, DOMoveZ, DOLocalMoveX, DORotate, DOScale, DOShakePosition, DOFade, DOKill.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = default;
            return DOTween.Add(target, duration,
                () => start = target.position,
                t => target.position = TweenMath.Snap(TweenMath.Lerp(start, endValue, t), snapping));
        }

        // Moves only y; x and z stay free for other tweens or movement.
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, endValue, duration, snapping, () => target.position.y,
                y => target.position = new Vector3(target.position.x, y, target.position.z));
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, endValue, duration, snapping, () => target.position.z,
                z => target.position = new Vector3(target.position.x, target.position.y, z));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, endValue, duration, snapping, () => target.localPosition.x,
                x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z));
        }

        // One value, read when the tween starts and written on each step.
        static Tweener FloatTween(UnityEngine.Object target, float endValue, float duration, bool snapping, System.Func<float> get, System.Action<float> set)
        {
            float start = 0f;
            return DOTween.Add(target, duration,
                () => start = get(),
                t => set(TweenMath.Snap(TweenMath.Lerp(start, endValue, t), snapping)));
        }

        // Turns each Euler angle the short way round and ends exactly on the given angles.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default;
            Vector3 turn = default;
            return DOTween.Add(target, duration,
                () =>
                {
                    start = target.rotation.eulerAngles;
                    turn = new Vector3(TweenMath.DeltaAngle(start.x, endValue.x),
                        TweenMath.DeltaAngle(start.y, endValue.y),
                        TweenMath.DeltaAngle(start.z, endValue.z));
                },
                t => target.rotation = Quaternion.Euler(t >= 1f
                    ? endValue
                    : new Vector3(start.x + turn.x * t, start.y + turn.y * t, start.z + turn.z * t)));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default;
            return DOTween.Add(target, duration,
                () => start = target.localScale,
                t => target.localScale = TweenMath.Lerp(start, endValue, t));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // Shakes the camera's transform.localPosition through vibrato-per-second random offsets
        // (each within strength, fading out) and returns exactly to where it began.
        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f)
        {
            // randomness is ignored in this stub, where each offset has a fully random direction;
            // DOTween uses randomness to limit how far each shake's direction turns from the
            // previous one.
            Vector3 start = default;
            Vector3[] points = null;
            Tweener tween = DOTween.Add(target, duration,
                () =>
                {
                    start = target.transform.localPosition;
                    int shakes = System.Math.Max(1, (int)(vibrato * duration));
                    points = new Vector3[shakes + 2];
                    points[0] = start;
                    points[shakes + 1] = start;
                    for (int i = 1; i <= shakes; i++)
                    {
                        float size = strength * (1f - (i - 1f) / shakes);
                        points[i] = start + RandomOffset(size);
                    }
                },
                t =>
                {
                    if (t >= 1f)
                    {
                        target.transform.localPosition = start;
                        return;
                    }
                    float pos = t * (points.Length - 1);
                    int i = (int)pos;
                    target.transform.localPosition = TweenMath.Lerp(points[i], points[i + 1], pos - i);
                });
            tween.ease = Ease.Linear;
            return tween;
        }

        // A random offset no longer than size.
        static Vector3 RandomOffset(float size)
        {
            Vector3 dir = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
            float length = dir.magnitude;
            if (length > 1f) dir = dir / length;
            return dir * size;
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return FloatTween(target, endValue, duration, false, () => target.volume, v => target.volume = v);
        }

        // Kills (without completing) every tween whose target is this component; returns how many.
        public static int DOKill(this Component target)
        {
            // DOTween's DOKill also takes an optional complete flag; this stub has none and can
            // only kill tweens without completing them.
            return DOTween.KillByTarget(target);
        }
    }
}
