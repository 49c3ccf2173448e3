/*
 * Drives a boss enemy through a repeating four-state cycle. It paces sideways, drops to a fixed
 * punching height, slides sideways while throwing a series of punches, then rises to a resting
 * height that sits PACE_CREEP lower after every cycle. Each punch alternates a wait on punchTimer
 * with a short hold on punchHoldTimer. A punch damages the player when their horizontal extents
 * overlap. Update finishes each frame with animation, hit timing and death handling.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace KraataAttack
{
    public class TarakavaBossEnemy : EnemyGameObject
    {
        private enum TarakavaState { PACE, CHARGE, PUNCH, RETURN }
        private TarakavaState currentState;

        private float xDirection = 1.0f;
        private float paceYTarget;
        private float punchYTarget;
        /// <summary>
        /// Counts the punches thrown in the current PUNCH phase; reset to 0 when the phase ends.
        /// </summary>
        private int punch;

        private int HEALTH = 200;
        private float SPEED_HOR_PACE = DifficultyManager.GetDifficultyWeightedValue(85, 300);
        private float SPEED_HOR_PUNCH = DifficultyManager.GetDifficultyWeightedValue( 45, 150);
        private float SPEED_CHARGE = DifficultyManager.GetDifficultyWeightedValue(85, 300);
        private float SPEED_RETURN = DifficultyManager.GetDifficultyWeightedValue(45, 150);
        private float PACE_CREEP = 15;
        private int DAMAGE = 20;
        private int MAX_PUNCH = DifficultyManager.GetDifficultyWeightedInt(2, 8);
        private Timer paceTimer = new Timer( DifficultyManager.GetDifficultyWeightedValue(10, 4));
        private Timer punchTimer = new Timer( DifficultyManager.GetDifficultyWeightedValue(1.5f, 0.3f));
        private Timer punchHoldTimer = new Timer(0.3f);
        public TarakavaBossEnemy(Game game, GameState state) : base(SpriteManager.BossTarakava, game, state)
        {
            SetSourceRectangle(4);
            Frames = 2;
            Health = HEALTH;
            Alive = true;
            levelState = state as LevelGameState;

            // Fixed at 63% of the bottom bound when the boss is built, e.g. 378 for a bottom of
            // 600; CHARGE stops there.
            punchYTarget = state.Bounds.Bottom * 0.63f;
            currentState = TarakavaState.PACE;
            // Starting with the hold stopped makes PUNCH begin by waiting on punchTimer.
            punchHoldTimer.Started = false;
        }
        public override void Update(float timeElapsed)
        {
            if (currentState == TarakavaState.PACE)
            {
                paceTimer.Update(timeElapsed);

                // Zero marks the resting height as unset, so the first pacing frame records the
                // current height.
                if (paceYTarget == 0)
                {
                    paceYTarget = Position.Y;
                }
                Position.X += SPEED_HOR_PACE * xDirection * timeElapsed;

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
                // paceTimer only advances while pacing, so only pacing time counts toward the next
                // charge.
                if (paceTimer.IsComplete)
                {
                    currentState = TarakavaState.CHARGE;
                    paceTimer.Reset();
                }
            }
            else if (currentState == TarakavaState.CHARGE)
            {
                Position.Y += SPEED_CHARGE * timeElapsed;
                if (Position.Y > punchYTarget)
                {
                    Position.Y = punchYTarget;
                    currentState = TarakavaState.PUNCH;
                }
            }
            else if (currentState == TarakavaState.PUNCH)
            {
                Position.X += SPEED_HOR_PUNCH * xDirection * timeElapsed;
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
                // While a hold runs, the punch timer is paused. When the hold ends the frame
                // returns to 0, and once punch reaches MAX_PUNCH the boss heads back up. With
                // MAX_PUNCH 2 the order is punch 1, hold, punch 2, hold, RETURN.
                if (punchHoldTimer.Started)
                {
                    punchHoldTimer.Update(timeElapsed);
                    if (punchHoldTimer.IsComplete)
                    {
                        punchHoldTimer.Started = false;
                        punchHoldTimer.Reset();
                        SpriteIndex = 0;
                        if (punch >= MAX_PUNCH)
                        {
                            punch = 0;
                            currentState = TarakavaState.RETURN;
                            paceYTarget += PACE_CREEP;
                        }
                    }
                }
                else
                {
                    punchTimer.Update(timeElapsed);
                    if (punchTimer.IsComplete)
                    {
                        punchHoldTimer.Started = true;
                        punchTimer.Reset();
                        punch++;
                        // Odd punches show frame 2 and even ones frame 3.
                        SpriteIndex = (punch % 2 == 0) ? 3 : 2;
                        SoundManager.PlaySound(SoundManager.BossAttack, Position);
                        // Only horizontal extents are compared, so the player is hit at any
                        // height; with the boss at 100–200, a player at 80–120 passes the second
                        // clause and one at 150–170 the first.
                        if (levelState.player.BoundingBox.Left > BoundingBox.Left && levelState.player.BoundingBox.Left < BoundingBox.Right ||
                            levelState.player.BoundingBox.Right > BoundingBox.Left && levelState.player.BoundingBox.Left < BoundingBox.Right)
                        {
                            levelState.player.Health -= DAMAGE;
                            SoundManager.PlaySound(SoundManager.ToaHit, Position);
                        }
                    }
                }
            }
            else if (currentState == TarakavaState.RETURN)
            {
                // Rising means decreasing Y; any overshoot past the resting height is snapped back
                // before pacing resumes.
                Position.Y -= SPEED_RETURN * timeElapsed;
                if (Position.Y < paceYTarget)
                {
                    Position.Y = paceYTarget;
                    currentState = TarakavaState.PACE;
                }
            }
            animateTimer.Update(timeElapsed);
            // During PUNCH the timer advances once and SpriteIndex is left alone, keeping the
            // punch frames; otherwise it advances a second time and the blink frame is recomputed.
            if (currentState != TarakavaState.PUNCH)
            {
                animateTimer.Update(timeElapsed);
                SpriteIndex = Timer.Blink(animateTimer.CurrentTime, AnimSpeed, Frames);
            }
            // A lastHealth of -1 means unsampled; a drop since the last frame restarts the hit
            // timer and, at zero or below, spawns three explosions inside the box and deactivates
            // the boss.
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
                    for (int i = 0; i < 3; ++i)
                    {
                        Vector2 loc = Position + new Vector2(RandomHelper.FloatBetween(-BoundingBox.Width / 2, BoundingBox.Width / 2), RandomHelper.FloatBetween(-BoundingBox.Height / 2, BoundingBox.Height / 2));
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
