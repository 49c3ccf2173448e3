using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace KraataAttack {
    /// <summary>
    /// The player's blasts, kept in a static list that outlives a level, so ClearBlasts has to be
    /// called between levels.
    /// </summary>
    public static class PlayerBlastManager {
        private const int MAX_BLASTS = 3;

        private static List<PlayerBlastGameObject> blasts = new List<PlayerBlastGameObject>();
        public static IEnumerable<PlayerBlastGameObject> Blasts {
            get { return blasts; }
        }

        /// <summary>
        /// Takes the blast unless MAX_BLASTS live blasts are out; inactive ones stop counting.
        /// </summary>
        public static bool AddBlast(PlayerBlastGameObject blast, Vector2 position) {
            blasts.RemoveAll(b => !b.Active);
            if (blasts.Count >= MAX_BLASTS) {
                return false;
            }
            blast.Position = position;
            blasts.Add(blast);
            SoundManager.PlaySound(SoundManager.Shoot, position);

            return true;
        }

        public static void RemoveBlast(PlayerBlastGameObject blast) {
            blasts.Remove(blast);
        }

        public static void ClearBlasts() {
            blasts.Clear();
        }
    }
}
