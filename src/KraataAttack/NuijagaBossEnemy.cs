/*
 * Drives the Nui-Jaga boss through a four-state loop. It paces sideways, descends to a fixed
 * strike height, sweeps sideways faster while stinging on a timer, then climbs back to a pacing
 * line that is 30 pixels lower each cycle. Stinging alternates between a wait on stingTimer and a
 * short hold on stingHoldTimer, and MAX_STING caps the stings per visit. It hurts the level
 * state's player and keeps the same health-drop bookkeeping as the Muaka boss to flash on hits and
 * deactivate on death.
 */
using Microsoft.Xna.Framework;

namespace KraataAttack
{
    public class NuijagaBossEnemy : EnemyGameObject
    {
        private enum NuijagaState
        {
            PACE,
            CHARGE,
            STING,
            RETURN
        }

        private NuijagaState currentState;
        private int HEALTH = 200;
        private float SPEED_HOR_PACE = DifficultyManager.GetDifficultyWeightedValue(45f, 150f);
        private float SPEED_HOR_PUNCH = DifficultyManager.GetDifficultyWeightedValue(85f, 300f);
        private float SPEED_CHARGE = DifficultyManager.GetDifficultyWeightedValue(45f, 150f);
        private float SPEED_RETURN = DifficultyManager.GetDifficultyWeightedValue(85f, 300f);
        private float PACE_CREEP = 30f;
        private int DAMAGE = 15;
        /// <summary>
        /// The sting count and the timings below are picked by DifficultyManager from the pair of
        /// values given for each.
        /// </summary>
        private int MAX_STING = DifficultyManager.GetDifficultyWeightedInt(1, 5);
        private Timer paceTimer = new Timer(DifficultyManager.GetDifficultyWeightedInt(4, 8));
        private Timer stingTimer = new Timer(DifficultyManager.GetDifficultyWeightedValue(0.7f, 0.2f));
        /// <summary>
        /// Hold of 0.3 during which the sting frame stays on screen and no new sting starts.
        /// </summary>
        private Timer stingHoldTimer = new Timer(0.3f);

        private float paceYTarget;
        /// <summary>
        /// Strike height, set once in the constructor.
        /// </summary>
        private float punchYTarget;
        /// <summary>
        /// Stings made in the current STING visit; reset to zero when the boss returns.
        /// </summary>
        private int punch;

        private float xDirection = 1;

        public NuijagaBossEnemy(Game game, GameState state)
            : base (SpriteManager.BossNuijaga, game, state)
        {
            SetSourceRectangle(4); // 4 columnos 1 rows
            Frames = 2;
            Health = HEALTH; Alive = true;
            levelState = state as LevelGameState;
            // 63 percent of the arena's bottom edge; with a bottom of 480 the strike height is
            // 302.4.
            punchYTarget = state.Bounds.Bottom * 0.63f;
            currentState = NuijagaState.PACE;
            // The hold timer starts stopped, so the first STING update goes to the wait branch
            // rather than a hold.
            stingHoldTimer.Started = false;
        }

        public override void Update(float timeElapsed)
        {
            if (currentState == NuijagaState.PACE)
            {
                paceTimer.Update(timeElapsed);
                // Zero marks a pacing line not yet recorded; the first pace takes the spawn
                // height.
                if (paceYTarget == 0f)
                {
                    paceYTarget = Position.Y;
                }
                Position.X += SPEED_HOR_PACE * xDirection * timeElapsed;
                if (BoundingBox.Left < state.Bounds.Left)
                {
                    Position.X = state.Bounds.Left + BoundingBox.Width / 2 + 1;
                    xDirection = xDirection * -1f;
                }
                if (BoundingBox.Right > state.Bounds.Right)
                {
                    Position.X = state.Bounds.Right - 1 - BoundingBox.Width / 2;
                    xDirection = xDirection * -1f;
                }
                if (paceTimer.IsComplete)
                {
                    currentState = NuijagaState.CHARGE;
                    paceTimer.Reset();
                }
            }
            else if (currentState == NuijagaState.CHARGE)
            {
                // Descends straight down, without sideways motion, until it reaches the strike
                // height; any overshoot is clamped.
                Position.Y += SPEED_CHARGE * timeElapsed;
                if (Position.Y > punchYTarget)
                {
                    Position.Y = punchYTarget;
                    currentState = NuijagaState.STING;
                }
            }
            else if (currentState == NuijagaState.STING)
            {
                // During STING the boss keeps sweeping at the faster punch speed and bounces 1
                // pixel inside the walls.
                Position.X += SPEED_HOR_PUNCH * xDirection * timeElapsed;
                if (BoundingBox.Left < state.Bounds.Left)
                {
                    Position.X = state.Bounds.Left + BoundingBox.Width / 2 + 1;
                    xDirection = xDirection * -1f;
                }
                if (BoundingBox.Right > state.Bounds.Right)
                {
                    Position.X = state.Bounds.Right - 1 - BoundingBox.Width / 2;
                    xDirection = xDirection * -1f;
                }
                // While a hold runs it counts down. At its end, the resting frame 0 returns. Once
                // punch reaches MAX_STING, the boss heads back up, and the pacing line is lowered
                // by PACE_CREEP. With MAX_STING 3, the return follows the third hold.
                if (stingHoldTimer.Started)
                {
                    stingHoldTimer.Update(timeElapsed);
                    if (stingHoldTimer.IsComplete)
                    {
                        stingHoldTimer.Started = false;
                        stingHoldTimer.Reset();
                        SpriteIndex = 0;
                        if (punch >= MAX_STING)
                        {
                            punch = 0;
                            currentState = NuijagaState.RETURN;
                            paceYTarget += PACE_CREEP;
                        }
                    }
                }
                else
                {
                    // Otherwise the wait timer runs. Each time it completes, a hold starts, a
                    // sting is counted, and frame 2 shows for odd counts and frame 3 for even
                    // ones.
                    stingTimer.Update(timeElapsed);
                    if (stingTimer.IsComplete)
                    {
                        stingHoldTimer.Started = true;
                        stingTimer.Reset();
                        punch++;
                        SpriteIndex = punch % 2 == 0 ? 3 : 2;
                        SoundManager.PlaySound(SoundManager.BossAttack, Position);
                        // The hit test compares only horizontal edges, so a sting lined up on x
                        // damages the player at any height.
                        var playerBB = levelState.player.BoundingBox;
                        if ((playerBB.Left > BoundingBox.Left && playerBB.Left < BoundingBox.Right) ||
                            (playerBB.Right > BoundingBox.Left && playerBB.Left < BoundingBox.Right))
                        {
                            levelState.player.Health -= DAMAGE;
                            SoundManager.PlaySound(SoundManager.ToaHit, Position);
                        }
                    }
                }
            }
            else if (currentState == NuijagaState.RETURN)
            {
                // Climbs (Y decreasing) to the pacing line; any overshoot is clamped.
                Position.Y -= SPEED_RETURN * timeElapsed;
                if (Position.Y < paceYTarget)
                {
                    Position.Y = paceYTarget;
                    currentState = NuijagaState.PACE;
                }
            }

            animateTimer.Update(timeElapsed);

            // Animation is skipped during a hold so the sting frame is not overwritten.
            if (!stingHoldTimer.Started)
            {
                animateTimer.Update(timeElapsed);
                SpriteIndex = Timer.Blink(animateTimer.CurrentTime, AnimSpeed, Frames);
            }

            // A value of -1 marks the first update; the current health becomes the baseline.
            if (lastHealth == -1) { lastHealth = Health; }

            // A drop restarts the hit timer. At zero or less, three explosions go off at random
            // points within the box and the boss deactivates.
            if (lastHealth > Health)
            {
                hitTimer.Started = true;
                hitTimer.Reset();
                lastHealth = Health;
                if (Health <= 0)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        var newLoc = Position + new Vector2(RandomHelper.FloatBetween(-BoundingBox.Width / 2, BoundingBox.Width / 2), RandomHelper.FloatBetween(-BoundingBox.Height / 2, BoundingBox.Height / 2));
                        levelState.Explosion.AddParticles(newLoc);
                    }
                    SoundManager.PlaySound(SoundManager.Boom, Position);
                    Active = false;
                }
            }
            hitTimer.Update(timeElapsed);
            if (hitTimer.IsComplete) { hitTimer.Started = false; }
        }
    }
}
