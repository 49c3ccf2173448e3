/*
 * Configures a particle effect drawn with the Sprites\splat texture: short-lived, constant-speed
 * particles with no spin, each set to a random quarter turn.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using KraataAttack;

namespace Particles
{
    public class SplatParticleSystem : ParticleSystem
    {
        public SplatParticleSystem(Game game, int howManyEffects, SpriteBatch spriteBatch)
            : base(game, howManyEffects, @"Sprites\splat", spriteBatch)
        {
        }

        protected override void InitializeConstants()
        {
            minInitialSpeed = 100;
            maxInitialSpeed = 150;

            minAcceleration = 0.0f;
            maxAcceleration = 0.0f;

            // Lifetimes of 0.1 to 0.3 with zero acceleration keep each splat a brief burst moving
            // at its initial speed of 100 to 150.
            minLifetime = 0.1f;
            maxLifetime = 0.3f;

            minScale = 1f;
            maxScale = 1f;

            // Each effect emits between 10 and 20 particles.
            minNumParticles = 10;
            maxNumParticles = 20;

            minRotationSpeed = 0.0f;
            maxRotationSpeed = 0.0f;

            spriteBlendMode = BlendState.AlphaBlend;

            DrawOrder = 100;
        }

        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            base.InitializeParticle(p, where);
            // Next(0, 4) yields 0 to 3, so rotation is 0, 90, 180 or 270 degrees.
            p.rotation = RandomHelper.Random.Next(0, 4) * MathHelper.PiOver2;
        }
    }
}
