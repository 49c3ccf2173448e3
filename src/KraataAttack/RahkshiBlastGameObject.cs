/*
 * Models an enemy shot that falls straight down. Every live shot sits in one static list that
 * AddBlast fills and ClearBlasts empties. Each shot fixes its speed and damage from
 * DifficultyManager when it is built, and leaves the list once it is outside the state's bounds.
 * On reaching the player it plays a hit sound, subtracts its damage and deactivates itself.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace KraataAttack {
    public class RahkshiBlastGameObject : GameObject {
        protected static List<RahkshiBlastGameObject> blasts = new List<RahkshiBlastGameObject>();
        public static IEnumerable<RahkshiBlastGameObject> Blasts {
            get { return blasts; }
        }
        public static bool AddBlast(Vector2 position, Game game, GameState state) {
            RahkshiBlastGameObject blast = new RahkshiBlastGameObject(game, state);
            blast.Position = position;
            blasts.Add(blast);
            SoundManager.PlaySound(SoundManager.EnemyShoot, position);

            // Always reports success to the caller.
            return true;
        }

        public static void ClearBlasts() {
            blasts.Clear();
        }

        private Timer timer = new Timer();
        private float speed;
        private int damage;

        private const int MAX_BLASTS = 0;

        public RahkshiBlastGameObject(Game game, GameState state) : base(SpriteManager.RahkshiBlast, game, state) {
            timer.Started = true;
            SourceRectangle = new Rectangle(0, 0, Sprite.Width / 3, Sprite.Height);

            speed = DifficultyManager.RahkshiBlastSpeed;
            damage = DifficultyManager.RahkshiBlastDamage;
        }

        public override void Update(float timeElapsed) {
            base.Update(timeElapsed);

            Position.Y += speed * timeElapsed;

            if (!state.Bounds.Intersects(BoundingBox)) {
                blasts.Remove(this);
            }

            LevelGameState levelState = state as LevelGameState;
            
            // A hit counts only while the boxes overlap and the shot's Position.Y is still above
            // the player's top edge (player Y minus half its box height), with Y growing downward.
            if (levelState.player.BoundingBox.Intersects(BoundingBox) 
                // If the shot is above the character already DFF should have been 
                // trigerred. So don't check for it any more
                && levelState.player.Position.Y - levelState.player.BoundingBox.Height / 2 > Position.Y) {
                    SoundManager.PlaySound(SoundManager.ToaHit, levelState.player.Position);
                    levelState.player.Health -= damage;
                    Active = false;
            }

            timer.Update(timeElapsed);
            // Animates across the three frames that the constructor splits the sheet into.
            SpriteIndex = Timer.Blink(timer.CurrentTime, 0.1f, 3);
        }
    }
}
