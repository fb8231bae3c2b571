using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Particles2DPipelineSample
{
    public delegate void iEventParticle(string Tag, Vector2 Pos);

    /// <summary>
    /// Settings read from Content/&lt;name&gt;.xml. Sizes are in pixels, speeds in pixels per second.
    /// </summary>
    public class ParticleSystemSettings
    {
        public string TextureName;
        public int MinNumParticles, MaxNumParticles;
        /// <summary>Size of the particle pool: no more particles than this live at once.</summary>
        public int MaxParticles;
        public float MinLifetime, MaxLifetime;
        public float MinSpeed, MaxSpeed;
        public float MinSize, MaxSize;
        public float MinRotationSpeed, MaxRotationSpeed;
        /// <summary>Downward acceleration, in pixels per second squared.</summary>
        public float Gravity;
        /// <summary>Fraction of its starting velocity a particle keeps at the end of its life.</summary>
        public float EndVelocity;
        /// <summary>"Additive"; anything else draws with AlphaBlend.</summary>
        public string Blend;
    }

    /// <summary>
    /// Draws and moves a bounded pool of particles started by AddParticles, with its own SpriteBatch.
    /// </summary>
    public class ParticleSystem : DrawableGameComponent
    {
        string settingsName;
        ParticleSystemSettings settings;
        Texture2D texture;
        SpriteBatch spriteBatch;
        internal Particle[] particles;

        /// <summary>
        /// Raised with a particle's tag and position when a tagged particle ends while iEventRise is set.
        /// </summary>
        public event iEventParticle evLostEvent;
        public bool iEventRise;

        public ParticleSystem(Game game, string settingsName)
            : base(game)
        {
            this.settingsName = settingsName;
        }

        protected override void LoadContent()
        {
            using (Stream stream = TitleContainer.OpenStream(Path.Combine(Game.Content.RootDirectory, settingsName + ".xml")))
                settings = (ParticleSystemSettings)new XmlSerializer(typeof(ParticleSystemSettings)).Deserialize(stream);
            texture = Game.Content.Load<Texture2D>(settings.TextureName);
            spriteBatch = new SpriteBatch(GraphicsDevice);
            particles = new Particle[settings.MaxParticles];
            for (int i = 0; i < particles.Length; i++)
                particles[i] = new Particle();
        }

        /// <summary>
        /// Starts between MinNumParticles and MaxNumParticles particles at where, as far as free
        /// pool slots allow. A zero velocity sends each one in a random direction; otherwise all go
        /// along velocity. lifeScale, sizeScale and speedScale multiply the settings' ranges, and
        /// colors run from the first to the last over each particle's life.
        /// </summary>
        public void AddParticles(string tag, Vector2 where, Vector2 velocity, float lifeScale, int sizeScale, float speedScale, Color[] colors)
        {
            int count = Particle.Random.Next(settings.MinNumParticles, settings.MaxNumParticles + 1);
            for (int i = 0; i < particles.Length && count > 0; i++)
            {
                Particle p = particles[i];
                if (p.Active)
                    continue;
                count--;

                float angle = Particle.RandomBetween(0, MathHelper.TwoPi);
                Vector2 direction = velocity == Vector2.Zero ? new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) : velocity;
                Vector2 startVelocity = direction * Particle.RandomBetween(settings.MinSpeed, settings.MaxSpeed) * speedScale;
                float lifetime = Particle.RandomBetween(settings.MinLifetime, settings.MaxLifetime) * lifeScale;

                // Slows linearly to EndVelocity times the starting velocity over the lifetime.
                Vector2 acceleration = startVelocity * (settings.EndVelocity - 1) / lifetime + new Vector2(0, settings.Gravity);

                p.Initialize(where, startVelocity, acceleration, lifetime,
                             Particle.RandomBetween(settings.MinSize, settings.MaxSize) * sizeScale,
                             Particle.RandomBetween(settings.MinRotationSpeed, settings.MaxRotationSpeed), colors);
                p.tag = tag;
            }
        }

        public override void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
            foreach (Particle p in particles)
            {
                if (!p.Active)
                    continue;
                p.Update(dt);

                if (!p.Active && iEventRise && !string.IsNullOrEmpty(p.tag) && evLostEvent != null)
                    evLostEvent(p.tag, p.Position);
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, settings.Blend == "Additive" ? BlendState.Additive : BlendState.AlphaBlend);
            Vector2 origin = new Vector2(texture.Width / 2, texture.Height / 2);
            foreach (Particle p in particles)
            {
                if (!p.Active)
                    continue;

                // Picks the pair of colours the particle is between and blends them.
                Color[] colors = p.ColOutBeforeAfter;
                float colorPos = p.TimeSinceStart / p.Lifetime * (colors.Length - 1);
                int pair = Math.Min((int)colorPos, colors.Length - 2);
                Color color = colors.Length == 1 ? colors[0] : Color.Lerp(colors[pair], colors[pair + 1], colorPos - pair);

                spriteBatch.Draw(texture, p.Position, null, color, p.Rotation, origin, p.Scale / texture.Width, SpriteEffects.None, 0);
            }
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
