// Stand-in for DOTween (DG.Tweening): the Tween class and the TweenCallback delegate.
// A tween is advanced by DOTween.ManualUpdate once per engine frame.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>A running animation of one value of one target; the shortcut that made it reads and writes the value.</summary>
    public class Tween
    {
        // Slack for float frame times summing to just under a duration or delay.
        private const double Epsilon = 1e-5;

        internal readonly Component target;
        internal readonly float duration;
        internal float delay;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;

        internal double elapsed;           // time since the first update, delay included
        internal bool started;             // start value captured
        internal bool killed;

        private readonly Action startup;         // reads the start value from the target
        private readonly Action<float> apply;    // writes the value for the eased progress (0 = start, 1 = end)

        internal Tween(Component target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal void Advance(float deltaTime)
        {
            if (killed)
                return;
            if (target == null) {          // destroyed target: kill, no OnComplete
                Kill();
                return;
            }
            elapsed += deltaTime;
            if (elapsed + Epsilon < delay)
                return;
            if (!started) {
                started = true;
                startup();
            }
            double time = Math.Max(0.0, elapsed - delay);
            if (duration <= 0f || time + Epsilon >= (double)duration * loops) {
                apply(1f);
                Call(onComplete);
                Kill();
                return;
            }
            double inLoop = time % duration;   // Restart: every loop begins again at the start value
            apply(Evaluate(ease, (float)(inLoop / duration)));
        }

        /// <summary>Stops the tween for good and calls OnKill.</summary>
        internal void Kill()
        {
            if (killed)
                return;
            killed = true;
            DOTween.Remove(this);
            Call(onKill);
        }

        // A throwing callback is logged and recorded like a throwing script message; the frame goes on.
        private static void Call(TweenCallback callback)
        {
            if (callback == null)
                return;
            try {
                callback();
            } catch (Exception e) {
                EngineHost.Exceptions.Add(e);
                Debug.LogError(e);
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease) {
                case Ease.Linear: return t;
                default: return t * (2f - t);  // OutQuad, also for Unset
            }
        }
    }
}
