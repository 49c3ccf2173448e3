/*
 * Keeps a fixed pool of particles and a queue of the free ones: AddParticles takes from the queue
 * to start a burst, and Update puts each particle back once a step leaves it inactive.
 * InitializeConstants has to set the ranges before the pool is sized, because maxNumParticles
 * fixes its length. Update and Draw walk the whole array and skip inactive particles, and Draw
 * runs its own Begin and End on the SpriteBatch passed in.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using KraataAttack;

namespace Particles
{
    /// <summary>
    /// Bursts of particles from one texture. A subclass sets the ranges in InitializeConstants;
    /// each particle takes its values at random from them.
    /// </summary>
    public abstract class ParticleSystem : DrawableGameComponent
    {
        private int howManyEffects;
        private string textureFilename;
        private SpriteBatch spriteBatch;
        private Texture2D texture;
        private Vector2 origin;

        private Particle[] particles;
        /// <summary>
        /// LiveParticleCount is the array length minus this queue's count, e.g. 80 slots with 74
        /// queued gives 6 live.
        /// </summary>
        private Queue<Particle> freeParticles;

        protected float minInitialSpeed, maxInitialSpeed;
        protected float minAcceleration, maxAcceleration;
        protected float minLifetime, maxLifetime;
        protected float minScale, maxScale;
        protected int minNumParticles, maxNumParticles;
        protected float minRotationSpeed, maxRotationSpeed;
        protected BlendState spriteBlendMode;

        protected ParticleSystem(Game game, int howManyEffects, string textureFilename, SpriteBatch spriteBatch)
            : base(game)
        {
            this.howManyEffects = howManyEffects;
            this.textureFilename = textureFilename;
            this.spriteBatch = spriteBatch;
        }

        public int LiveParticleCount
        {
            get { return particles.Length - freeParticles.Count; }
        }

        protected abstract void InitializeConstants();

        /// <summary>
        /// Makes room for howManyEffects full bursts, then loads the texture.
        /// </summary>
        public override void Initialize()
        {
            InitializeConstants();

            // Example: howManyEffects 4 and maxNumParticles 20 make 80 particles; if
            // maxNumParticles is left at 0, the pool is empty.
            particles = new Particle[howManyEffects * maxNumParticles];
            freeParticles = new Queue<Particle>(particles.Length);
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i] = new Particle();
                freeParticles.Enqueue(particles[i]);
            }

            // DrawableGameComponent's Initialize calls LoadContent, so the texture loads once the
            // pool exists.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            texture = Game.Content.Load<Texture2D>(textureFilename);
            // Integer halves: a 65-pixel-wide texture gets origin X 32.
            origin = new Vector2(texture.Width / 2, texture.Height / 2);
        }

        /// <summary>
        /// Starts a burst at where; when every particle is in use, only the free ones start.
        /// </summary>
        public void AddParticles(Vector2 where)
        {
            // With an exclusive upper bound, as System.Random.Next has, the + 1 lets a burst reach
            // maxNumParticles: 10 and 20 give 10 to 20 particles.
            int numParticles = RandomHelper.Random.Next(minNumParticles, maxNumParticles + 1);
            // Stops when the queue runs dry, so a burst while the pool is busy just comes out
            // smaller.
            for (int i = 0; i < numParticles && freeParticles.Count > 0; i++)
            {
                InitializeParticle(freeParticles.Dequeue(), where);
            }
        }

        protected virtual void InitializeParticle(Particle p, Vector2 where)
        {
            float angle = RandomHelper.FloatBetween(0, MathHelper.TwoPi);
            // A random unit direction shared by velocity and acceleration, so a negative
            // acceleration slows the particle along its own path.
            Vector2 direction = new Vector2((float)System.Math.Cos(angle), (float)System.Math.Sin(angle));

            p.position = where;
            p.velocity = direction * RandomHelper.FloatBetween(minInitialSpeed, maxInitialSpeed);
            p.acceleration = direction * RandomHelper.FloatBetween(minAcceleration, maxAcceleration);
            p.lifeTime = RandomHelper.FloatBetween(minLifetime, maxLifetime);
            // Pooled particles are reused, so timing and spin are reset here rather than left from
            // their last use.
            p.timeSinceStart = 0;
            p.scale = RandomHelper.FloatBetween(minScale, maxScale);
            p.rotation = 0;
            p.rotationSpeed = RandomHelper.FloatBetween(minRotationSpeed, maxRotationSpeed);
        }

        public override void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
            foreach (Particle p in particles)
            {
                if (p.Active)
                {
                    p.Update(dt);
                    // Only a particle that turns inactive during this step goes back to the queue;
                    // ones already inactive are skipped above.
                    if (!p.Active)
                    {
                        freeParticles.Enqueue(p);
                    }
                }
            }
        }

        /// <summary>
        /// Live particles, centred on the texture, fading out over their lifetime.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, spriteBlendMode);
            foreach (Particle p in particles)
            {
                if (p.Active)
                {
                    // Linear fade: alpha is 1 at start, 0.5 at half its lifetime and 0 at the end.
                    float alpha = 1f - p.timeSinceStart / p.lifeTime;
                    spriteBatch.Draw(texture, p.position, null, Color.White * alpha, p.rotation, origin, p.scale, SpriteEffects.None, 0f);
                }
            }
            spriteBatch.End();
        }
    }
}
