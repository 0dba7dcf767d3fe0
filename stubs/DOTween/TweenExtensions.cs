// Stand-in for DOTween's tween control and settings extensions (DG.Tweening): Kill, Pause, Play, IsPlaying, IsComplete, SetDelay, SetEase, OnComplete, OnUpdate.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        // Stops the tween where it is; OnComplete does not fire. A null tween is ignored.
        public static void Kill(this Tween t)
        {
            if (t != null) t.Kill();
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && !t.killed && !t.complete) t.playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && !t.killed && !t.complete) t.playing = true;
            return t;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.playing && !t.killed && !t.complete;
        }

        public static bool IsComplete(this Tween t)
        {
            return t != null && t.complete;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.started) t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onUpdate = action;
            return t;
        }
    }
}
