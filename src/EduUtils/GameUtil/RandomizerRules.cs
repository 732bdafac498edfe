// How a Randomizer draws its whole numbers from min to max (both included). Every draw goes
// through UnityEngine.Random, so Random.InitState seeds it.
using System.Collections.Generic;

namespace EduUtils.GameUtil
{
    public abstract class RandomizerRules
    {
        protected int min;
        protected int max;
        protected bool allowRepeats;
        protected bool drawn;
        private int lastBlock;

        internal void Init(int min, int max, bool allowRepeats)
        {
            if (max < min)
            {
                throw new System.ArgumentException("max (" + max + ") is less than min (" + min + ")");
            }
            this.min = min;
            this.max = max;
            this.allowRepeats = allowRepeats;
        }

        /// <summary>
        /// The value drawn last.
        /// </summary>
        public int getLastBlock()
        {
            return lastBlock;
        }

        internal int Next(bool restartWhenExhausted)
        {
            lastBlock = Draw(restartWhenExhausted);
            drawn = true;
            return lastBlock;
        }

        protected abstract int Draw(bool restartWhenExhausted);

        /// <summary>
        /// No value comes again until every value of the range has come once. When all have come,
        /// the range starts over, or, with restartWhenExhausted false, the draw throws.
        /// </summary>
        public class NoRepeat : RandomizerRules
        {
            private readonly List<int> left = new List<int>();

            protected override int Draw(bool restartWhenExhausted)
            {
                if (left.Count == 0)
                {
                    if (drawn && !restartWhenExhausted)
                    {
                        throw new System.InvalidOperationException("Every value from " + min + " to " + max + " has been drawn");
                    }
                    for (int v = min; v <= max; v++)
                    {
                        left.Add(v);
                    }
                }
                int index = UnityEngine.Random.Range(0, left.Count);
                int value = left[index];
                left.RemoveAt(index);
                return value;
            }
        }

        /// <summary>
        /// Every draw is independent; values may repeat.
        /// </summary>
        public class Independent : RandomizerRules
        {
            protected override int Draw(bool restartWhenExhausted)
            {
                return UnityEngine.Random.Range(min, max + 1);
            }
        }

        /// <summary>
        /// Independent draws that never give the same value twice in a row, unless repeats are
        /// allowed or the range holds one value.
        /// </summary>
        public class SemiRandom : RandomizerRules
        {
            protected override int Draw(bool restartWhenExhausted)
            {
                if (!drawn || allowRepeats || min == max)
                {
                    return UnityEngine.Random.Range(min, max + 1);
                }
                // Draws among the other values: one fewer, skipping the last one.
                int value = UnityEngine.Random.Range(min, max);
                if (value >= getLastBlock())
                {
                    value++;
                }
                return value;
            }
        }
    }
}
