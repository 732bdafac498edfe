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
            tweens.Clear();
        }

        /// <summary>Kills every tween (OnKill fires, OnComplete does not).</summary>
        public static void KillAll()
        {
            foreach (Tween tween in tweens.ToArray())
                tween.Kill();
        }

        /// <summary>Kills the tweens of one target.</summary>
        internal static void Kill(Component target)
        {
            foreach (Tween tween in tweens.ToArray())
                if (ReferenceEquals(tween.target, target))
                    tween.Kill();
        }
    }
}
