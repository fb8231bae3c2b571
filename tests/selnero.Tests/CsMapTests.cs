/*
 * Loads the game to its title and checks two things. Fish keys agree across the maps and save
 * arrays the game indexes. The computer anglers that iAddPlayer creates can be run through every
 * stage's ranking update.
 */
using System.Linq;
using System.Reflection;
using Xunit;

namespace selnero.Tests
{
    public class CsMapTests
    {
        [Fact]
        public void EveryFishIsFoundByItsKeyInEveryMapTheGameUses()
        {
            using (GameHarness h = new GameHarness())
            {
                h.RunUntil(() => h.Top<OpeningScreen>() != null, 600);
                ScreenManager m = h.Mgr;
                Assert.Contains("150", m.dicFish.Keys);
                foreach (var kv in m.dicFish)
                {
                    CsFish f = kv.Value;
                    Assert.Equal(kv.Key, f.pKey);
                    // The key is the id padded to three digits, so pId 5 must come with key "005",
                    // as CsMap parses it.
                    Assert.Equal(f.pId.ToString("000"), f.pKey);
                    Assert.NotEqual("000", f.pKey);
                    Assert.NotEmpty(m.dicHiki[f.pKey].lstHiki);
                    Assert.True(m.iTexFish.ContainsKey(f.pKey), "no texture for " + f.pKey);
                    // pId indexes Aqua and Gyotaku directly, so the largest key, "150", needs
                    // arrays of at least 151 entries.
                    Assert.True(f.pId < m.gData.Aqua.Length);
                    Assert.Equal(f.pKey, m.gData.Gyotaku[f.pId].Key);
                }
            }
        }

        [Fact]
        public void ComputerAnglersPlayTheStagesThroughTheRankingUpdateAndCatchFish()
        {
            using (GameHarness h = new GameHarness())
            {
                h.RunUntil(() => h.Top<OpeningScreen>() != null, 600);
                ScreenManager m = h.Mgr;
                GameplayScreen g = new GameplayScreen { Mgr = m };
                // Only the first human stays in play; the others become Noplayer.
                foreach (CsGameChoicePlayers x in m.XPlayers) x.iInitPlayerScore();
                for (int i = 1; i < m.XPlayers.Length; i++) m.XPlayers[i].pTypes = ePlayerType.Noplayer;
                Assert.Equal(100, m.TPlayers.Count);
                foreach (CsGameChoicePlayers t in m.TPlayers) t.iInitPlayerScore();
                // With jCount 1, the list is rebuilt with 99 computer anglers, leaving one of the
                // 100 ranking places for the human.
                m.cm.iAddPlayer(ref m.TPlayers, 1);

                // RankingUpDate is private, so it is called by reflection once per stage, from 1
                // to mMaxStage.
                MethodInfo update = typeof(GameplayScreen).GetMethod("RankingUpDate", BindingFlags.NonPublic | BindingFlags.Instance);
                for (m.mStageNow = 1; m.mStageNow <= m.mMaxStage; m.mStageNow++) update.Invoke(g, null);

                Assert.Equal(99, m.TPlayers.Count);
                Assert.Equal(99, m.TPlayers.Select(t => t.pName).Distinct().Count(n => !n.StartsWith("PLAYER")));
                Assert.True(m.TPlayers.Count(t => t.pGetFish.Count > 0) >= 20);
                Assert.All(m.wkRank.Ranking, r => Assert.True(r.fScore >= 0 && r.fFishLog != null));
                // 99 computer anglers plus the one human give a rank between 1 and 100.
                Assert.InRange(m.XPlayers[0].PlayerRanking, 1, 100);
            }
        }
    }
}
