/*
 * Player projectile whose hit makes an explosion and splashes damage onto nearby enemies.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Particles;

namespace KraataAttack
{
    public class TahuBlast : PlayerBlastGameObject
    {
        public TahuBlast(Game game, GameState state)
            : base(game, state)
        {
        }

        public override void OnHit(EnemyGameObject enemy)
        {
            levelState.Explosion.AddParticles(Position);
            base.OnHit(enemy);
            // Every other active enemy within 128 units of the struck one also gets the base hit;
            // calling base.OnHit keeps those splash hits from exploding and splashing again.
            foreach (EnemyGameObject other in levelState.Enemies)
            {
                float Distance = Vector2.Distance(other.Position, enemy.Position);
                if (other.Active && Distance < 128f && other != enemy)
                {
                    base.OnHit(other);
                }
            }
        }
    }
}
