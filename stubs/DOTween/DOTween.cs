// Stand-in for DOTween (DG.Tweening): the DOTween static class holding the live tweens.
// The engine stand-in drives it: ManualUpdate once per frame, Clear on scene reset.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween) => tweens.Add(tween);

        internal static void Remove(Tween tween) => tweens.Remove(tween);

        /// <summary>Advances every live tween by deltaTime. Tweens made during this call wait for the next one.</summary>
        internal static void ManualUpdate(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
                tween.Advance(deltaTime);
        }

        /// <summary>Drops all tweens without any callback.</summary>
        internal static void Clear()
        {
            foreach (Tween tween in tweens)
                tween.killed = true;
            tweens.Clear();
        }

        /// <summary>Kills every tween (OnKill fires, OnComplete does not). Returns how many were killed.</summary>
        public static int KillAll()
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray()) {
                if (tween.killed)
                    continue;
                tween.Kill();
                count++;
            }
            return count;
        }

        /// <summary>Kills the tweens of one target, completing them first when asked.</summary>
        internal static int Kill(Component target, bool complete)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray()) {
                if (tween.killed || !ReferenceEquals(tween.target, target))
                    continue;
                if (complete)
                    tween.Finish();
                else
                    tween.Kill();
                count++;
            }
            return count;
        }
    }
}
