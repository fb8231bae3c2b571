/*
 * Plays rounds through GameHarness. One test runs a whole keyboard round to the ending and the
 * ranking. The others build a round with Round, then call GameplayScreen's HandleInput or a single
 * Update in a chosen mode and check the state that results.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace selnero.Tests
{
    public class GameplayTests
    {
        /// <summary>
        /// True when the current mode is any of those given.
        /// </summary>
        static bool Is(GameHarness h, params iMode[] modes) => modes.Contains(h.Mgr.iNowMode);

        [Fact]
        public void ARoundPlayedWithTheKeyboardReachesTheEndingAndRecordsItsCatch()
        {
            using (GameHarness h = new GameHarness())
            {
                h.StartToMenu();
                h.Mgr.DebugFish = 150;
                // Draws one frame in thirty to speed up the long loop; Update still runs every
                // frame.
                h.DrawEvery = 30;
                h.Press(Keys.Enter);
                h.RunUntil(() => Is(h, iMode.i20PlayerSelect), 300);
                // Z is held until the player select mode is left, then released.
                h.Hold(Keys.Z);
                h.RunUntil(() => !Is(h, iMode.i20PlayerSelect), 600);
                h.Hold();
                // Bounded at 60000 steps. Escape closes a ranking screen, Z answers the power,
                // fishing and next-push modes, and otherwise the game just advances a frame.
                for (int i = 0; i < 60000 && !Is(h, iMode.i90Ending); i++)
                {
                    if (h.Top<GsRanking>() != null) h.Press(Keys.Escape);
                    else if (Is(h, iMode.i52MainPower, iMode.i60Fishing, iMode.i72NextPush)) h.Press(Keys.Z);
                    else h.Frame();
                }
                Assert.Equal(10, h.Mgr.mStageNow);
                h.RunUntil(() => h.Top<GsRanking>() != null, 300);
                h.Frames(60);
                h.Press(Keys.Escape);
                h.RunUntil(() => h.Top<MainMenuScreen>() != null, 600);

                // Each catch is a fish of its own, even where anglers caught the same species.
                var caught = h.Mgr.XPlayers.Concat(h.Mgr.TPlayers).SelectMany(p => p.pGetFish).ToList();
                Assert.Equal(caught.Count, caught.Distinct().Count());

                GameSaveData d = h.Mgr.gData;
                Assert.True(d.Gyotaku[150].iCnt > 0);
                // Only one human played, so exactly one saved ranking entry has a non-negative
                // PlayerNum.
                Assert.Single(d.Ranking, r => r.PlayerNum >= 0);
                int rank = h.Mgr.wkRank.iGetRank(0);
                // The aquarium entry for fish 150 is set exactly when the human finished in the
                // top five.
                Assert.Equal(rank <= 5, d.Aqua[150]);
            }
        }

        /// <summary>
        /// Resets every human's score and marks those from index humans on as Noplayer. It then
        /// refills TPlayers with 100 minus humans computer anglers. The returned screen is never
        /// added to the manager, so each test calls its methods directly.
        /// </summary>
        static GameplayScreen Round(GameHarness h, int humans)
        {
            h.StartToMenu();
            ScreenManager m = h.Mgr;
            GameplayScreen g = new GameplayScreen { Mgr = m };
            for (int i = 0; i < m.XPlayers.Length; i++)
            {
                m.XPlayers[i].iInitPlayerScore();
                if (i >= humans) m.XPlayers[i].pTypes = ePlayerType.Noplayer;
            }
            foreach (CsGameChoicePlayers t in m.TPlayers) t.iInitPlayerScore();
            m.cm.iAddPlayer(ref m.TPlayers, humans);
            return g;
        }

        [Fact]
        public void EachPlayersKeysSetThePressesOfTheirPadButtons()
        {
            using (GameHarness h = new GameHarness())
            {
                GameplayScreen g = Round(h, 2);
                InputState input = h.Mgr.input;
                // Every controller's keyboard reports X, S and W as newly pressed, because the
                // last state is empty.
                for (int c = 0; c < InputState.MaxInputs; c++)
                {
                    input.LastKeyboardStates[c] = new KeyboardState();
                    input.CurrentKeyboardStates[c] = new KeyboardState(Keys.X, Keys.S, Keys.W);
                }
                g.HandleInput(input);
                CsGameChoicePlayers one = h.Mgr.XPlayers[0], two = h.Mgr.XPlayers[1];
                // Only player two's flags may be set, so these keys belong to the second player
                // alone.
                Assert.True(two.iPush && two.iPushX && two.iPushB);
                Assert.False(one.iPush || one.iPushX || one.iPushB);
            }
        }

        [Fact]
        public void TheNextStageWaitsForTheScoresOfAllHumansToCountUp()
        {
            using (GameHarness h = new GameHarness())
            {
                GameplayScreen g = Round(h, 2);
                // In the ending, player one still has 5 points to count up and player two none;
                // after one Update, iAddNow must not be zero.
                h.Mgr.iNowMode = iMode.i90Ending;
                h.Mgr.XPlayers[0].pScoresAdd = 5;
                h.Mgr.XPlayers[1].pScoresAdd = 0;
                g.Update(new GameTime(), false, false);
                Assert.NotEqual(0, h.Mgr.iAddNow);
            }
        }

        [Fact]
        public void TheFinalRankingHoldsEachHumanOnceAndNoEmptySlots()
        {
            using (GameHarness h = new GameHarness())
            {
                GameplayScreen g = Round(h, 2);
                ScreenManager m = h.Mgr;
                // Player two has no bait left, and this is the last stage, so one Update from
                // stage init must end the game.
                m.XPlayers[1].pBaits = 0;
                m.mStageNow = m.mMaxStage;
                m.iNowMode = iMode.i30StageInit;
                g.Update(new GameTime(), false, false);
                Assert.Equal(iMode.i80GameEnd, m.iNowMode);
                Assert.Single(m.gData.Ranking, r => r.PlayerNum == 0);
                Assert.Single(m.gData.Ranking, r => r.PlayerNum == 1);
                // Slots 2 and 3 are Noplayer, so they must not reach the saved ranking.
                Assert.DoesNotContain(m.gData.Ranking, r => r.PlayerNum == 2 || r.PlayerNum == 3);
            }
        }
    }
}
