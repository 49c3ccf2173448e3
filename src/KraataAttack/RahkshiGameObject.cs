/*
 * Runs an enemy that alternates between waiting and firing bursts of falling shots. shootTimer
 * counts the wait, then burstTimer spawns one shot per tick until the burst size picked at
 * construction is reached, after which a fresh wait is drawn. The wait, the burst spacing and the
 * burst size all come from DifficultyManager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace KraataAttack {
    class RahkshiGameObject : EnemyGameObject {
        private Timer crawlTimer = new Timer();
        private Timer shootTimer = new Timer();
        private Timer burstTimer = new Timer();

        int burstCount, maxBurstCount;

        public RahkshiGameObject(Game game, GameState state) : base(SpriteManager.Rahkshi, game, state) {
            Speed = DifficultyManager.RahkshiSpeed;
            Health = DifficultyManager.RahkshiHealth;
            Damage = DifficultyManager.RahkshiDamage;
            Frames = 2;
            SetSourceRectangle(Frames);
            Alive = true;

            hitTimer.Started = false;  // doesn't flash when shot!

            shootTimer.Time = DifficultyManager.RahkshiInitialFireRate;
            shootTimer.Started = true;
            burstTimer.Time = DifficultyManager.RahkshiBurstRate;
            burstTimer.Started = false;

            maxBurstCount = DifficultyManager.RahkshiBurst;
        }

        public override void Update(float timeElapsed) {
            base.Update(timeElapsed);

            shootTimer.Update(timeElapsed);
            burstTimer.Update(timeElapsed);

            // Only a Rahkshi moving faster than Speed 1 starts a burst; otherwise the completed
            // wait is checked again on every frame.
            if (shootTimer.IsComplete && Speed > 1f) {
                shootTimer.Started = false;
                burstTimer.Started = true;
                burstTimer.Reset();
            }

            if (burstTimer.IsComplete) {
                burstTimer.Reset();

                // Shots start at Position + Origin. At Difficulty 0 a burst is 2 shots 0.3 seconds
                // apart followed by a 5..6 second wait; at 15 it is 4 shots 0.1 seconds apart and
                // a 2..4 second wait.
                RahkshiBlastGameObject.AddBlast(Position + Origin, game, state);
                burstCount++;

                if (burstCount >= maxBurstCount) {
                    burstTimer.Started = false;
                    shootTimer.Started = true;
                    shootTimer.Time = DifficultyManager.RahkshiFireRate;
                    shootTimer.Reset();
                    burstCount = 0;
                }
            }

            // kill yourself
            if (Health <= 0) {
                SoundManager.PlaySound(SoundManager.Boom, Position);
                levelState.Explosion.AddParticles(Position);
            }
        }
    }
}
