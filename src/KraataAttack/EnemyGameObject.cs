using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace KraataAttack {
    /// <summary>
    /// An enemy that drops at Speed, animates over Frames and flashes when hit. Past the bottom it
    /// hurts the player by Damage; with no health left it is killed and scores.
    /// </summary>
    public class EnemyGameObject : GameObject {
        private const int KILL_SCORE = 10;

        public float Speed { get; set; }
        public int Health { get; set; }
        public int Damage { get; set; }
        public int Frames { get; set; }
        public bool Alive { get; set; }

        protected Timer hitTimer = new Timer(0.3f);
        protected Timer animateTimer = new Timer();
        protected float AnimSpeed = 0.3f;
        protected int lastHealth = -1;
        protected LevelGameState levelState;

        public EnemyGameObject(Texture2D sprite, Game game, GameState state) : base(sprite, game, state) {
            levelState = state as LevelGameState;
        }

        public override void Update(float timeElapsed) {
            base.Update(timeElapsed);

            Position.Y += Speed * timeElapsed;

            animateTimer.Update(timeElapsed);
            SpriteIndex = Timer.Blink(animateTimer.CurrentTime, AnimSpeed, Frames);

            // -1 means the health is not recorded yet; after that, any drop restarts the hit flash.
            if (lastHealth == -1) { lastHealth = Health; }
            if (lastHealth > Health) {
                hitTimer.Started = true;
                hitTimer.Reset();
                lastHealth = Health;
            }
            hitTimer.Update(timeElapsed);
            if (hitTimer.IsComplete) { hitTimer.Started = false; }

            if (BoundingBox.Top > state.Bounds.Bottom) {
                // Got past the player: it hurts, and leaves with its health so it is no kill.
                SoundManager.PlaySound(SoundManager.ToaHit, levelState.player.Position);
                levelState.player.Health -= Damage;
                Active = false;
            } else if (Health <= 0) {
                Active = false;
                ScoreManager.AddScore(KILL_SCORE);
            }
        }

        public override void Draw(float timeElapsed, SpriteBatch spriteBatch) {
            // While the hit flash runs, the enemy is left out on the "off" half of each period.
            if (!hitTimer.Started || Timer.Blink(hitTimer.CurrentTime, 0.1f)) {
                base.Draw(timeElapsed, spriteBatch);
            }
        }
    }
}
