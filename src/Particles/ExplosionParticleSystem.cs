/*
 * Configures explosion bursts: each effect emits 20–25 additively blended particles at random
 * speeds and right-angle rotations, which slow to rest over a 0.3–0.5 second life.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using KraataAttack;

namespace Particles
{
    public class ExplosionParticleSystem : ParticleSystem
    {
        public ExplosionParticleSystem(Game game, int howManyEffects, string textureFileName, SpriteBatch spriteBatch)
            : base(game, howManyEffects, textureFileName, spriteBatch)
        {
        }

        protected override void InitializeConstants()
        {  
            minInitialSpeed = 20;
            maxInitialSpeed = 250;

            minAcceleration = 0;
            maxAcceleration = 0;
            
            minLifetime = 0.3f;
            maxLifetime = 0.5f;

            minScale = 1.0f;
            maxScale = 1.0f;

            minNumParticles = 20;
            maxNumParticles = 25;

            minRotationSpeed = 0;
            maxRotationSpeed = 0;
            
            spriteBlendMode = BlendState.Additive;

            DrawOrder = 200;
        }

        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            base.InitializeParticle(p, where);
            // Picks one of four right-angle rotations: 0, 90, 180 or 270 degrees.
            p.rotation = RandomHelper.Random.Next(0, 4) * MathHelper.PiOver2;
            // Constant deceleration that stops the particle exactly at the end of its life: for
            // example, 200 px/s over 0.4 s gives -500 px/s².
            p.acceleration = -p.velocity / p.lifeTime;
        }
    }
}
