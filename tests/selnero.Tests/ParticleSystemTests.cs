using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Particles2DPipelineSample;
using Xunit;

namespace selnero.Tests
{
    public class ParticleSystemTests
    {
        static bool Live(ParticleSystem s) => s.particles.Any(p => p.Active);

        /// <summary>
        /// A shell from SetFireworks raises evLostEvent once, with its tag, as it ends, and the
        /// ScreenManager handler bursts one of the first N+1 fireworks and the smoke there.
        /// </summary>
        [Fact]
        public void TaggedFireballBurstsAtTheEndOfItsLife()
        {
            using var h = new GameHarness();
            // Past the logo, whose removal on Dispose would reset the menu.
            h.RunUntil(() => h.Top<OpeningScreen>() != null, 600);
            ScreenManager m = h.Mgr;
            var lost = new List<(string tag, Vector2 pos, bool ballLive)>();
            m.PSFireBall.evLostEvent += (t, p) => lost.Add((t, p, Live(m.PSFireBall)));

            m.SetFireworks(1, 3, 1.5f, 300f, 0f);
            // The game is not run here: the systems are stepped by hand.
            var step = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.1));
            for (int i = 0; i < 100 && lost.Count == 0; i++)
            {
                Assert.True(Live(m.PSFireBall));
                Assert.False(Live(m.PSFireSmoke));
                m.PSFireBall.Update(step);
            }
            m.PSFireBall.Update(step);

            var (tag, pos, ballLive) = Assert.Single(lost);
            Assert.Equal("f-3", tag);
            Assert.False(ballLive);
            Assert.Equal(300f, pos.X);
            Assert.InRange(pos.Y, 0f, m.iAreaFull.Bottom - 100f);
            Assert.Equal(1, m.PsFireWorks.Count(Live));
            Assert.Contains(m.PsFireWorks.Take(4), Live);
            Assert.True(Live(m.PSFireSmoke));

            // An emitter measures each frame's movement from the last position it was given.
            var emitter = new ParticleEmitter(m.PSFireSmoke, 20f, Vector2.Zero);
            emitter.Update(step, new Vector2(10f, 0f));
            emitter.Update(step, new Vector2(20f, 0f));
            Assert.Equal(new Vector2(20f, 0f), emitter.Position);
        }
    }
}
