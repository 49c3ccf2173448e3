/*
 * Sets up a kraata enemy with speed, health and damage from DifficultyManager, and once its health
 * runs out it spawns splat particles and deactivates. The protected constructor takes the texture
 * so a subclass can reuse this setup with another sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace KraataAttack {
    public class ShadowKraataGameObject : EnemyGameObject {
        public ShadowKraataGameObject(Game game, GameState state) : this(game.Content.Load<Texture2D>(@"Sprites\shadowkraata"), game, state) {
        }

        protected ShadowKraataGameObject(Texture2D sprite, Game game, GameState state) : base(sprite, game, state) {
            Speed = DifficultyManager.KraataSpeed;
            SetSourceRectangle(3);
            Frames = 2;
            Health = DifficultyManager.KraataHealth;
            Damage = DifficultyManager.KraataDamage;
            Alive = true;

            levelState = state as LevelGameState;
        }

        public override void Update(float timeElapsed) {
            base.Update(timeElapsed);

            // kill yourself
            if (Health <= 0) {
                levelState.Splat.AddParticles(Position);
                Active = false;
            }
        }
    }
}
