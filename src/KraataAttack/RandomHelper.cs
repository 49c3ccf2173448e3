/*
 * Holds one Random instance shared by every random helper call in the game.
 */
using System;

namespace KraataAttack
{
    public static class RandomHelper
    {
        private static Random random = new Random();
        public static Random Random { get { return random; } }
        public static float FloatBetween(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }

        /// <summary>
        /// True with chance 1 in probability: 15 gives 1/15, while 1 or 0 always return true, since
        /// Next(0, 0) returns 0.
        /// </summary>
        public static bool GetByProbability(int probability)
        {
            return random.Next(0, probability) == 0;
        }
    }
}
