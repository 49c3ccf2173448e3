/*
 * Moves one particle by simple time steps: each Update adds acceleration to velocity, then
 * velocity to position, and ages the particle until its lifetime runs out.
 */
using Microsoft.Xna.Framework;

namespace Particles
{
    /// <summary>
    /// One particle of a burst; live until its lifetime is used up.
    /// </summary>
    public class Particle
    {
        public Vector2 position;
        public Vector2 velocity;
        public Vector2 acceleration;
        public float lifeTime;
        public float timeSinceStart;
        public float scale;
        public float rotation;
        public float rotationSpeed;

        public bool Active
        {
            get { return timeSinceStart < lifeTime; }
        }

        public void Update(float dt)
        {
            // Velocity changes before position, so from rest, acceleration 10 and dt 0.1 already
            // move it 0.1.
            velocity += acceleration * dt;
            position += velocity * dt;
            rotation += rotationSpeed * dt;
            timeSinceStart += dt;
        }
    }
}
