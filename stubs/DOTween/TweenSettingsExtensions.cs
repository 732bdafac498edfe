// Stand-in for DOTween (DG.Tweening): chainable tween settings (ease, delay, loops, callbacks).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }

        /// <summary>Waits this many seconds before the tween starts (only once, not per loop).</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>Plays the tween this many times, each time from the start value.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = System.Math.Max(1, loops);
            return t;
        }

        /// <summary>Called once when the tween reaches its end, just before it is killed.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Called once when the tween is killed, whether it completed or not.</summary>
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }
    }
}
