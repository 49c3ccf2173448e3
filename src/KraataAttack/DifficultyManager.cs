/*
 * Turns the shared Difficulty level into enemy and pacing values: each weighted property clamps
 * Difficulty to 0..15, divides by 15 and interpolates between an easy value and a hard value.
 * Several properties draw fresh random ends on every read, so two reads of the same property
 * usually differ and each object should read once. Difficulty is stored unclamped and is clamped
 * only where it is used.
 */
using System;
using Microsoft.Xna.Framework;

namespace KraataAttack {
    public static class DifficultyManager {
        private const int minDifficulty = 0;
        private const int maxDifficulty = 15;
        private const float MAX_TIME = 150f;

        public static int Difficulty { get; set; }

        /// <summary>
        /// Plain linear interpolation with no clamping: amount 0 gives min, 1 gives max, and
        /// amounts outside 0..1 extrapolate.
        /// </summary>
        public static float LerpOver(float min, float max, float amount) {
            float delta = max - min;
            return min + (delta * amount);
        }

        public static float GetDifficultyWeightedValue(float min, float max) {
            // Difficulty 5 gives amount 5/15 = 0.333, so min 150 and max 300 give 150 + 150 *
            // 0.333 = 200. Difficulty 20 clamps to 15 and gives max.
            float amount = MathHelper.Clamp(Difficulty, minDifficulty, maxDifficulty) / (float)maxDifficulty;
            return LerpOver(min, max, amount);
        }

        public static int GetDifficultyWeightedInt(float min, float max) {
            return (int)Math.Round(GetDifficultyWeightedValue(min, max));
        }

        public static float KraataSpeed {
            get { 
                return GetDifficultyWeightedInt(RandomHelper.FloatBetween(60f, 85f), RandomHelper.FloatBetween(125f, 150f));
            }
        }

        public static int KraataHealth {
            get {
                // The 1..3 result is raised to at least 2 and then lowered by one, giving 1 or 2.
                // Difficulty 11 gives 1 + 2 * 11/15 = 2.47, which rounds to 2 for health 1.
                // Difficulty 12 gives 2.6, which rounds to 3 for health 2.
                return MathHelper.Clamp(GetDifficultyWeightedInt(1, 3), 2, 3) - 1;
            }
        }

        public static int KraataDamage {
            get {
                return 10;
            }
        }

        public static int KraataSpawnRate {
            get {
                return 8;
            }
        }

        public static float RahkshiSpeed {
            get {
                // Both ends come from the same 35..45 range, so the speed stays within 35..45 at
                // any difficulty.
                return GetDifficultyWeightedValue(RandomHelper.FloatBetween(35f, 45f), RandomHelper.FloatBetween(35f, 45f));
            }
        }

        public static float RahkshiInitialFireRate {
            get {
                // The delay shrinks as difficulty rises: a 0.5..1 draw at Difficulty 0 and a
                // 0.1..0.5 draw at 15.
                return GetDifficultyWeightedValue(RandomHelper.FloatBetween(0.5f, 1f), RandomHelper.FloatBetween(0.1f, 0.5f));
            }
        }

        public static float RahkshiFireRate {
            get {
                return GetDifficultyWeightedValue(RandomHelper.FloatBetween(5f, 6f), RandomHelper.FloatBetween(2f, 4f));
            }
        }

        public static float RahkshiBurstRate {
            get {
                return GetDifficultyWeightedValue(0.3f, 0.1f);
            }
        }

        public static int RahkshiBurst {
            get {
                return GetDifficultyWeightedInt(2f, 4f);
            }
        }

        public static int RahkshiHealth {
            get {
                return GetDifficultyWeightedInt(2f, 3f);
            }
        }

        public static int RahkshiDamage {
            get {
                return 15;
            }
        }

        public static float RahkshiBlastSpeed {
            get {
                return GetDifficultyWeightedValue(150f, 300f);
            }
        }

        public static int RahkshiBlastDamage {
            get {
                return 5;
            }
        }

        public static int EnemiesToKill {
            get {
                return 150;
            }
        }

        public static float DifficultyIncreaseTime {
            get {
                return GetDifficultyWeightedValue(RandomHelper.FloatBetween(10f, 20f), RandomHelper.FloatBetween(60f, 100f));
            }
        }

        /// <summary>
        /// Tells how long before a kraata can spawn
        /// </summary>
        /// <param name="time">Time since last level change</param>
        public static float GetSpawnRate(float time) {
            // Time 75 gives 0.5, halfway between a 1..1.3 draw and a 0.3..0.5 draw. From 150
            // onward only the shorter draw is used.
            float currentTime = MathHelper.Clamp(time / MAX_TIME, 0, 1);
            return MathHelper.Lerp(RandomHelper.FloatBetween(1f, 1.3f), RandomHelper.FloatBetween(0.3f, 0.5f), currentTime);
        }
    }
}
