/*
 * Drives the Muaka boss through a three-state loop. It paces sideways on a fixed line, charges
 * straight down through the arena, reappears at the top and sinks back to a pacing line that is 25
 * pixels lower each cycle. The owning level state supplies the arena bounds, the player it damages
 * and the explosion system it fires on death. Hits are found by comparing Health with lastHealth
 * each update. At zero health the boss marks itself inactive, which the boss level reads as
 * victory.
 */
using Microsoft.Xna.Framework;

namespace KraataAttack
{
    public class MuakaBossEnemy : EnemyGameObject
    {
        private enum MuakaState
        {
            PACE,
            CHARGE,
            RETURN
        }

        private MuakaState currentState;
        private int HEALTH = 150;
        /// <summary>
        /// Speeds and the pace duration are picked by DifficultyManager from the pair of values
        /// given for each.
        /// </summary>
        private float SPEED_HOR_PACE = DifficultyManager.GetDifficultyWeightedValue(85f, 200f);
        private float SPEED_CHARGE = DifficultyManager.GetDifficultyWeightedValue(200f, 500f);
        private float SPEED_RETURN = DifficultyManager.GetDifficultyWeightedValue(85f, 200f);
        private float PACE_CREEP = 25f;
        private int DAMAGE = 35;
        private Timer paceTimer = new Timer(DifficultyManager.GetDifficultyWeightedValue(8f, 3f));

        /// <summary>
        /// Y of the pacing line; zero means not yet recorded, and the first PACE update takes the
        /// spawn height.
        /// </summary>
        private float paceYTarget;
        /// <summary>
        /// Limits each charge to one hit on the player; cleared when the charge wraps around.
        /// </summary>
        private bool collidedYet = false;
        /// <summary>
        /// Horizontal sign, 1 or -1, flipped on each wall bounce.
        /// </summary>
        private float xDirection = 1;

        public MuakaBossEnemy(Game game, GameState state)
            : base (SpriteManager.BossMuaka, game, state)
        {
            SetSourceRectangle(2); // 2 columnos 1 row
            Frames = 2;
            Health = HEALTH; Alive = true;
            levelState = state as LevelGameState;
            currentState = MuakaState.PACE;
        }

        public override void Update(float timeElapsed)
        {
            if (currentState == MuakaState.PACE)
            {
                paceTimer.Update(timeElapsed);
                if (paceYTarget == 0f)
                {
                    paceYTarget = Position.Y;
                }
                Position.X += SPEED_HOR_PACE * xDirection * timeElapsed;
                // Hitting either side wall clamps the boss 1 pixel inside Bounds and reverses it,
                // so it cannot stay stuck past the wall.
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
                // When the pacing time runs out, the charge starts and the timer is reset for the
                // next pace.
                if (paceTimer.IsComplete)
                {
                    currentState = MuakaState.CHARGE;
                    SoundManager.PlaySound(SoundManager.BossAttack, Position);
                    paceTimer.Reset();
                }
            }
            else if (currentState == MuakaState.CHARGE)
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
                // Once fully below the arena, the boss is moved up to the top edge and sinks back
                // down. The pacing line drops by PACE_CREEP each time, so a boss starting at y =
                // 100 paces at 125, then at 150.
                if (BoundingBox.Top > state.Bounds.Bottom)
                {
                    currentState = MuakaState.RETURN;
                    Position.Y = state.Bounds.Top - BoundingBox.Height / 2;
                    collidedYet = false;
                    paceYTarget += PACE_CREEP;
                }
            }
            else if (currentState == MuakaState.RETURN)
            {
                Position.Y += SPEED_RETURN * timeElapsed;
                // Any overshoot is clamped to the pacing line before pacing resumes.
                if (Position.Y > paceYTarget)
                {
                    Position.Y = paceYTarget;
                    currentState = MuakaState.PACE;
                }
            }

            animateTimer.Update(timeElapsed);

            animateTimer.Update(timeElapsed);
            SpriteIndex = Timer.Blink(animateTimer.CurrentTime, AnimSpeed, Frames);

            // A lastHealth of -1 marks the first update; the current health becomes the baseline,
            // so no hit is reported.
            if (lastHealth == -1) { lastHealth = Health; }

            // A drop since the last update restarts the hit timer. At zero or less, the boss
            // spawns three explosions at random points inside its box, plays the blast sound and
            // deactivates.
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
