// Draws whole numbers from min to max, both included, by the rules of its randomRule.
namespace EduUtils.GameUtil
{
    public class Randomizer
    {
        public RandomizerRules randomRule { get; private set; }

        /// <summary>
        /// No value comes again until every value of the range has come once.
        /// </summary>
        public Randomizer(int min, int max) : this(min, max, false)
        {
        }

        /// <summary>
        /// allowRepeats false: no value comes again until every value has come once; true: every
        /// draw is independent.
        /// </summary>
        public Randomizer(int min, int max, bool allowRepeats)
            : this(allowRepeats ? (RandomizerRules)new RandomizerRules.Independent() : new RandomizerRules.NoRepeat())
        {
            randomRule.Init(min, max, allowRepeats);
        }

        private Randomizer(RandomizerRules rule)
        {
            randomRule = rule;
        }

        public static Randomizer CreateRandomizer<T>(int min, int max) where T : RandomizerRules, new()
        {
            return CreateRandomizer<T>(min, max, false);
        }

        public static Randomizer CreateRandomizer<T>(int min, int max, bool allowRepeats) where T : RandomizerRules, new()
        {
            T rule = new T();
            rule.Init(min, max, allowRepeats);
            return new Randomizer(rule);
        }

        /// <summary>
        /// Draws the next value; a range whose values have all come starts over.
        /// </summary>
        public int getRandom()
        {
            return getRandom(true);
        }

        /// <summary>
        /// Draws the next value; with restartWhenExhausted false a range whose values have all come
        /// throws InvalidOperationException instead of starting over.
        /// </summary>
        public int getRandom(bool restartWhenExhausted)
        {
            return randomRule.Next(restartWhenExhausted);
        }
    }
}
