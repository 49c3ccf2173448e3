/*
 * Drives a boss enemy through a repeating three-state cycle. It paces sideways at a resting
 * height, charges straight down past the bottom of the play area, reappears above the top and
 * descends back to that height. Each completed charge lowers the resting height by PACE_CREEP, so
 * the boss creeps closer over time. A charge can hurt the player at most once. Update then handles
 * animation, the hit timer and death, which spawns explosions and deactivates the boss.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace KraataAttack
{
    public class KaneraBossEnemy : EnemyGameObject
    {
        private enum KaneraState { PACE, CHARGE, RETURN };
        private KaneraState currentState;

        private float xDirection = 1.0f;
        private float paceYTarget;
        /// <summary>
        /// Set on the first contact of a charge so one pass deals DAMAGE only once; cleared when
        /// the charge wraps around.
        /// </summary>
        private bool collidedYet;

        private int HEALTH = 75;
        private float SPEED_HOR_PACE = DifficultyManager.GetDifficultyWeightedValue(65, 150);
        private float SPEED_CHARGE = DifficultyManager.GetDifficultyWeightedValue(500, 750);
        private float SPEED_RETURN = DifficultyManager.GetDifficultyWeightedValue(65, 150);
        private float PACE_CREEP = 40;
        private int DAMAGE = 35;
        /// <summary>
        /// Advanced only in PACE, so time spent charging and returning does not count toward the
        /// next charge.
        /// </summary>
        private Timer paceTimer = new Timer( DifficultyManager.GetDifficultyWeightedValue(5, 2) );

        public KaneraBossEnemy(Game game, GameState state) : base(SpriteManager.BossKanera, game, state)
        {
            SetSourceRectangle(2);
            Frames = 2;
            Health = HEALTH;
            Alive = true;
            currentState = KaneraState.PACE;
            levelState = state as LevelGameState;
        }
        public override void Update(float timeElapsed)
        {
            if (currentState == KaneraState.PACE)
            {
                paceTimer.Update(timeElapsed);

                // Zero serves as an unset marker, so the first pacing frame records the current
                // height as the resting height.
                if (paceYTarget == 0)
                {
                    paceYTarget = Position.Y;
                }
                Position.X += SPEED_HOR_PACE * xDirection * timeElapsed;

                // On crossing either side bound the boss is pushed one unit back inside and its
                // direction flips, so pacing bounces between the walls.
                if (BoundingBox.Left < state.Bounds.Left)
                {
                    Position.X = state.Bounds.Left + BoundingBox.Width / 2 + 1;
                    xDirection *= -1;
                }
                if (BoundingBox.Right > state.Bounds.Right)
                {
                    Position.X = state.Bounds.Right - 1 - BoundingBox.Width / 2;
                    xDirection *= -1;
                }
                if (paceTimer.IsComplete)
                {
                    currentState = KaneraState.CHARGE;
                    SoundManager.PlaySound(SoundManager.BossAttack, Position);
                    paceTimer.Reset();
                }
            }
            else if (currentState == KaneraState.CHARGE)
            {
                Position.Y += SPEED_CHARGE * timeElapsed;
                if (!collidedYet)
                {
                    if (BoundingBox.Intersects(levelState.player.BoundingBox))
                    {
                        collidedYet = true;
                        levelState.player.Health -= DAMAGE;
                        SoundManager.PlaySound(SoundManager.ToaHit, Position);
                    }
                }
                // Once the box is wholly below the bottom bound, the boss moves half a box height
                // above the top bound and the resting height drops by 40, e.g. from 100 to 140.
                if (BoundingBox.Top > state.Bounds.Bottom)
                {
                    currentState = KaneraState.RETURN;
                    Position.Y = state.Bounds.Top - BoundingBox.Height / 2;
                    collidedYet = false;
                    paceYTarget += PACE_CREEP;
                }
            }
            else if (currentState == KaneraState.RETURN)
            {
                Position.Y += SPEED_RETURN * timeElapsed;
                // Y grows downward here; any overshoot is snapped to the resting height before
                // pacing resumes.
                if (Position.Y > paceYTarget)
                {
                    Position.Y = paceYTarget;
                    currentState = KaneraState.PACE;
                }
            }
            animateTimer.Update(timeElapsed);
            animateTimer.Update(timeElapsed);
            SpriteIndex = Timer.Blink(animateTimer.CurrentTime, AnimSpeed, Frames);
            
            // A lastHealth of -1 means not yet sampled; a drop since the last frame restarts the
            // hit timer.
            if (lastHealth == -1)
            {
                lastHealth = Health;
            }
            if (lastHealth > Health)
            {
                hitTimer.Started = true;
                hitTimer.Reset();
                lastHealth = Health;
                if (Health <= 0) 
                {
                    // Three explosions at random points inside the bounding box, then Active is
                    // cleared.
                    for (int i = 0; i < 3; ++i)
                    {
                        Vector2 loc = Position + new Vector2( RandomHelper.FloatBetween(-BoundingBox.Width / 2, BoundingBox.Width / 2), RandomHelper.FloatBetween(-BoundingBox.Height / 2, BoundingBox.Height / 2));
                        levelState.Explosion.AddParticles(loc);
                    }
                    SoundManager.PlaySound(SoundManager.Boom, Position);
                    Active = false;
                }
            }
            hitTimer.Update(timeElapsed);
            if (hitTimer.IsComplete)
            {
                hitTimer.Started = false;
            }
        }
    }
}
