using Microsoft.Xna.Framework;

namespace KraataAttack {
    /// <summary>
    /// Ice: the enemy it hits is frozen where it stands.
    /// </summary>
    public class KopakaBlast : PlayerBlastGameObject {
        public KopakaBlast(Game game, GameState state) : base(game, state) {
        }

        public override void OnHit(EnemyGameObject enemy) {
            base.OnHit(enemy);
            enemy.Speed = 0f;
        }
    }
}
