/*
 * Player projectile that runs the base hit handling and then sometimes heals the player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using KraataAttack;

namespace KraataAttack
{
    public class GaliBlast : PlayerBlastGameObject
    {
        public GaliBlast(Game game, GameState state)
            : base(game, state)
        {
        }

        public override void OnHit(EnemyGameObject enemy)
        {
            base.OnHit(enemy);
            // GetByProbability(15) succeeds 1 time in 15; the heal adds 5 and Clamp caps it, so 98
            // of 100 becomes 100, not 103.
            if (RandomHelper.GetByProbability(15))
            {
                levelState.player.Health = MathHelper.Clamp(levelState.player.Health + 5, 0, levelState.player.MaxHealth);
            }
        }
    }
}
