/*
 * Follows a point that moves between updates and splits each update's elapsed time into fixed
 * steps of one over the particles-per-second rate, interpolating a position for each step between
 * the previous and the new point. Time too short for a whole step is carried in timeLeftOver to
 * the next Update, so step spacing stays even across frames of uneven length.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Particles2DPipelineSample
{
    public class ParticleEmitter
    {
        ParticleSystem particleSystem;

        float timeBetweenParticles;

        Vector2 position;

        float timeLeftOver;

        public Vector2 Position
        {
            get { return position; }
        }

        /// <summary>
        /// Constructs a new particle emitter object.
        /// </summary>
        public ParticleEmitter(ParticleSystem particleSystem,
                               float particlesPerSecond,
                               Vector2 initialPosition)
        {
            this.particleSystem = particleSystem;
            particleSystem.evLostEvent += new iEventParticle(particleSystem_evLostEvent);

            particleSystem.iEventRise = false ;
            // With 10 particles per second this is 0.1 s; a rate of 0 gives positive infinity, so
            // the loop in Update never runs.
            timeBetweenParticles = 1.0f / particlesPerSecond;
            position = initialPosition;
        }

        /// <summary>
        /// Advances the emitter's timing, given how much time has passed.
        /// </summary>
        public void Update(GameTime gameTime, Vector2 newPosition)
        {
            if (gameTime == null)
                throw new ArgumentNullException("gameTime");


            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Skips a zero-length frame, which would otherwise divide by zero in the velocity and
            // in mu.
            if (elapsedTime > 0)
            {
                // Work out how fast we are moving.
                Vector2 velocity = (newPosition - position) / elapsedTime;

                float timeToSpend = timeLeftOver + elapsedTime;

                // Starts earlier than this frame by the carried time, so the first step falls one
                // interval after the last step of the previous update.
                float currentTime = -timeLeftOver;

                while (timeToSpend > timeBetweenParticles)
                {
                    currentTime += timeBetweenParticles;
                    timeToSpend -= timeBetweenParticles;

                    // Fraction of the way through this frame: with 0.1 s spacing, nothing carried
                    // and 0.25 s elapsed, steps at 0.1 and 0.2 give 0.4 and 0.8, and 0.05 s is
                    // carried.
                    float mu = currentTime / elapsedTime;
                    Vector2 pos = Vector2.Lerp(position, newPosition, mu);
                }

                timeLeftOver = timeToSpend;
            }

            // The next update measures its movement from here.
            position = newPosition;
        }

        void particleSystem_evLostEvent(string tag,Vector2 pos)
        {
        }
    }
}
