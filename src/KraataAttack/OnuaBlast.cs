/*
 * Turns a player blast into a delayed bomb. The first hit arms a one-second fuse and stops the
 * blast's normal update. When the fuse ends, the blast hits every active enemy within 192 pixels
 * and removes itself.
 */
using Microsoft.Xna.Framework;

namespace KraataAttack
{
    public class OnuaBlast : PlayerBlastGameObject
    {
        private Timer aboutToBlow = new Timer(1);

        public OnuaBlast(Game game, GameState state)
            : base(game, state)
        {
            // The fuse starts stopped, so Update runs the normal blast behaviour until a hit.
            aboutToBlow.Started = false;
        }

        public override void OnHit(EnemyGameObject enemy)
        {
            base.OnHit(enemy);
            // Kept active after the base hit so the blast stays in play until the fuse ends.
            Active = true;
            aboutToBlow.Started = true;
        }

        public override void Update(float timeElapsed)
        {
            aboutToBlow.Update(timeElapsed);
            if (!aboutToBlow.Started)
            {
                base.Update(timeElapsed);
                return;
            }
            if (aboutToBlow.IsComplete)
            {
                levelState.Explosion.AddParticles(Position);
                foreach (EnemyGameObject enemy in levelState.Enemies)
                {
                    var dist = Vector2.Distance(enemy.Position, Position);
                    // base.OnHit is called directly, so these hits do not re-arm the fuse; an
                    // enemy 150 pixels away is hit, and one 200 pixels away is not.
                    if (enemy.Active && dist < 192f)
                    {
                        base.OnHit(enemy);
                    }
                }
                aboutToBlow.Started = false;
                Active = false;
                PlayerBlastManager.RemoveBlast(this);
            }
        }
    }
}
