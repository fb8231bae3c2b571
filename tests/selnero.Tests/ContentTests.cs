using Xunit;

namespace selnero.Tests
{
    public class ContentTests
    {
        [Fact]
        public void GameLoadsAllItsContentAndDrawsTheRefraction()
        {
            using (GameHarness h = new GameHarness())
            {
                // The first frame loads the content, and every Update draws with the refraction effect.
                h.RunUntil(() => h.Top<OpeningScreen>() != null, 600);
                Assert.Equal(iMode.i10GameInit, h.Mgr.iNowMode);
                Assert.Equal(new[] { 53, 76, 7, 2, 1 },
                    new[] { h.Mgr.iTex.Count, h.Mgr.iSound.Count, h.Mgr.iSong.Count, h.Mgr.iFont.Count, h.Mgr.iEffect.Count });
                // Gameplay indexes the fish textures unchecked, so every fish in the catalogue needs one.
                Assert.All(h.Mgr.dicFish.Keys, k => Assert.True(h.Mgr.iTexFish.ContainsKey(k), k));
                // The message font holds the message table, and text outside it falls back to the default character.
                Assert.Contains('爆', h.Mgr.iFont["MSG"].Characters);
                h.Mgr.iFont["MSG"].MeasureString("é€");
            }
        }
    }
}
