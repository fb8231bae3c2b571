/*
 * Holds the state of one particle and steps it forward in time. Initialize resets every field so
 * an instance can be reused. Each Update call adds acceleration to velocity and then velocity to
 * position, both scaled by dt. Active reports whether the particle's age is still below its
 * lifetime. One static Random is shared by every particle.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Particles2DPipelineSample
{
    public class Particle
    {

        public Vector2 Position;

        public Vector2 Velocity;

        public Vector2 Acceleration;

        public float Lifetime { get; set; }

        public float TimeSinceStart { get; set; }

        float scale;
        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        float rotation;
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        float rotationSpeed;
        public float RotationSpeed
        {
            get { return rotationSpeed; }
            set { rotationSpeed = value; }
        }

        /// <summary>
        /// Colours passed in by the caller, stored as given.
        /// </summary>
        public Color[] ColOutBeforeAfter;

        public string tag;

        /// <summary>
        /// False once TimeSinceStart reaches Lifetime, so a particle initialized with a zero or
        /// negative lifetime is inactive from the start.
        /// </summary>
        public bool Active
        {
            get { return TimeSinceStart < Lifetime; }
        }




        #region Initialize and Update


        public void Initialize(Vector2 position, Vector2 velocity, Vector2 acceleration,
                               float lifetime, float scale, float rotationSpeed, Color[] colors )
        {
            Position = position;
            Velocity = velocity;
            Acceleration = acceleration;
            Lifetime = lifetime;
            Scale = scale;
            RotationSpeed = rotationSpeed;
            TimeSinceStart = 0;
            ColOutBeforeAfter = colors;
            // The starting angle is random, between -0.3 and 0.3.
            Rotation = RandomBetween(-0.3f, 0.3f);
        }

        public static readonly Random Random = new Random();

        public static float RandomBetween(float min, float max)
        {
            // NextDouble returns a value in [0, 1), so the result lies in [min, max). For example,
            // min 2 and max 6 with a draw of 0.5 give 4.
            return min + (float)Random.NextDouble() * (max - min);
        }

        public void Update(float dt)
        {
            // Velocity is updated before position, so this step's acceleration already moves the
            // particle. For example, with v=(0,0), a=(0,10) and dt=0.1, v becomes (0,1) and the
            // position moves by 0.1.
            Velocity += Acceleration * dt;

            Position += Velocity * dt;

            Rotation += RotationSpeed * dt;

            TimeSinceStart += dt;
        }


        #endregion
    }
}
