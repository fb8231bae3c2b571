using System.Linq;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace selnero.Tests
{
    public class GameplayTests
    {
        static bool Is(GameHarness h, params iMode[] modes) => modes.Contains(h.Mgr.iNowMode);

        [Fact]
        public void ARoundPlayedWithTheKeyboardReachesTheEndingAndRecordsItsCatch()
        {
            using (GameHarness h = new GameHarness())
            {
                h.StartToMenu();
                h.Mgr.DebugFish = 150;
                h.Press(Keys.Enter);
                h.RunUntil(() => Is(h, iMode.i20PlayerSelect), 300);
                h.Hold(Keys.Z);
                h.RunUntil(() => !Is(h, iMode.i20PlayerSelect), 600);
                h.Hold();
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

                GameSaveData d = h.Mgr.gData;
                Assert.True(d.Gyotaku[150].iCnt > 0);
                Assert.Single(d.Ranking, r => r.PlayerNum >= 0);
                int rank = h.Mgr.wkRank.iGetRank(0);
                Assert.Equal(rank <= 5, d.Aqua[150]);
            }
        }
    }
}
