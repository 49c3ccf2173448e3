using Microsoft.Xna.Framework;

namespace KraataAttack {
    /// <summary>
    /// The plain blast: it rises, and the first enemy it meets loses a point of health.
    /// </summary>
    public class PlayerBlastGameObject : GameObject {
        public float Speed { get; set; }

        protected LevelGameState levelState;

        public PlayerBlastGameObject(Game game, GameState state) : base(SpriteManager.PlayerBlast, game, state) {
            Speed = 500f;
            levelState = state as LevelGameState;
        }

        public override void Update(float timeElapsed) {
            base.Update(timeElapsed);

            Position.Y -= Speed * timeElapsed;

            if (!state.Bounds.Intersects(BoundingBox)) {
                PlayerBlastManager.RemoveBlast(this);
            }

            foreach (EnemyGameObject enemy in levelState.Enemies) {
                if (enemy.Active && enemy.BoundingBox.Intersects(BoundingBox)) {
                    OnHit(enemy);
                }
            }
        }

        /// <summary>
        /// Leaves the blast in PlayerBlastManager's list, so a blast that stays active goes on.
        /// </summary>
        public virtual void OnHit(EnemyGameObject enemy) {
            enemy.Health--;
            SoundManager.PlaySound(SoundManager.RandomHitSound, Position);
            Active = false;
        }
    }
}
