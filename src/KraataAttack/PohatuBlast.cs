/*
 * Lets a player blast pass through enemies, hitting each one it touches but ignoring repeat
 * contact with the enemy it hit last.
 */
using Microsoft.Xna.Framework;

namespace KraataAttack
{
    public class PohatuBlast : PlayerBlastGameObject
    {
        private EnemyGameObject lastEnemy;

        public PohatuBlast(Game game, GameState state)
            : base(game, state)
        {
        }

        public override void OnHit(EnemyGameObject enemy)
        {
            if (enemy != lastEnemy)
            {
                base.OnHit(enemy);
                Active = true;
                lastEnemy = enemy;
            }
        }
    }
}
