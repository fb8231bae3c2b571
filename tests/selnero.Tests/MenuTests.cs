/*
 * Drives the main menu and title through the harness with key presses: the menu's input edges, the
 * aquarium, fish records, ranking and options screens, the title's purchase prompt, and both quit
 * paths. Open depends on the main menu's entry order, with help at 0, the aquarium at 1, fish
 * records at 2, ranking at 3 and options at 4. Reflection reads private fields of the screens and
 * of Game.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace selnero.Tests
{
    public class MenuTests
    {
        /// <summary>Moves down the main menu to an entry and selects it.</summary>
        static T Open<T>(GameHarness h, int entry) where T : GameScreen
        {
            for (int i = 0; i < entry; i++) h.Press(Keys.Down);
            h.Press(Keys.Enter);
            // Three frames let the new screen reach the top; IsType fails if a different screen is
            // there.
            h.Frames(3);
            return Assert.IsType<T>(h.Top<GameScreen>());
        }

        static void BackToMenu(GameHarness h)
        {
            h.Press(Keys.Escape);
            h.RunUntil(() => h.Top<MainMenuScreen>() != null, 300);
        }

        /// <summary>
        /// Reads MonoGame's private exit flag, because the harness never runs the loop that would
        /// close the game.
        /// </summary>
        static bool Exited(GameHarness h) =>
            (bool)typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(h.Game);

        /// <summary>
        /// Reads a private instance field by name; a renamed field makes GetField return null and
        /// this line throw.
        /// </summary>
        static object Field(object o, string name) =>
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        [Fact]
        public void TheMainMenuWrapsAroundAndGoesBackToTheTitle()
        {
            using (GameHarness h = new GameHarness())
            {
                h.StartToMenu();
                InputState input = h.Mgr.input;
                PlayerIndex p;
                // With Enter newly down, IsMenuSelect is true, while Enter held from the last
                // frame gives false; IsMenuSelectUp stays false either way while Enter is down.
                foreach (Keys[] last in new[] { new Keys[0], new[] { Keys.Enter } })
                {
                    input.LastKeyboardStates[0] = new KeyboardState(last);
                    input.CurrentKeyboardStates[0] = new KeyboardState(Keys.Enter);
                    Assert.Equal(last.Length == 0, input.IsMenuSelect(null, out p));
                    Assert.False(input.IsMenuSelectUp(null, out p));
                }
                input.LastKeyboardStates[0] = new KeyboardState(Keys.Enter);
                input.CurrentKeyboardStates[0] = new KeyboardState();
                // Enter released gives true once; a second call with the same states must give
                // false.
                Assert.True(input.IsMenuSelectUp(null, out p));
                Assert.False(input.IsMenuSelectUp(null, out p));
                h.Frames(2);
                h.Press(Keys.Up);
                MenuScreenPlayHelp help = Open<MenuScreenPlayHelp>(h, 0);
                h.Press(Keys.Enter);
                // One Enter on the help must move it to page 1.
                Assert.Equal(1, Field(help, "iNowPage"));
                BackToMenu(h);
                // Escape on the main menu goes back to the title.
                h.Press(Keys.Escape);
                h.RunUntil(() => h.Top<OpeningScreen>() != null, 300);
            }
        }

        [Fact]
        public void TheAquariumShowsTheFishEarnedAndTrialKeepsItsBonusLocked()
        {
            using (GameHarness h = new GameHarness())
            {
                h.StartToMenu();
                h.Mgr.gData.Aqua[150] = true;
                GsAquarium aquarium = Open<GsAquarium>(h, 1);
                Assert.True((bool)Field(aquarium, "iHit"));
                // Pushes the private counter to 1001 and runs two frames; in trial mode all must
                // still be false.
                aquarium.GetType().GetField("flgCnt", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(aquarium, 1001);
                h.Frames(2);
                Assert.False((bool)Field(aquarium, "all"));
                BackToMenu(h);
            }
        }

        [Fact]
        public void TheFishRecordsEnlargeARecordAndLeaveOnlyWhenItIsClosed()
        {
            using (GameHarness h = new GameHarness())
            {
                h.StartToMenu();
                // Gives the record screen an entry for fish 150 to enlarge.
                h.Mgr.gData.GyotakuAdd(h.Mgr.dicFish["150"]);
                GsFishPrint records = Open<GsFishPrint>(h, 2);
                h.Press(Keys.Enter);
                // Enter enlarges the record, Escape then must leave the screen on top, and the
                // next Enter closes the enlarged view before BackToMenu leaves.
                Assert.True(records.DownSelect);
                h.Press(Keys.Escape);
                Assert.Same(records, h.Top<GsFishPrint>());
                h.Press(Keys.Enter);
                BackToMenu(h);
            }
        }

        [Fact]
        public void TheRankingShowsTheSavedRanking()
        {
            using (GameHarness h = new GameHarness())
            {
                h.StartToMenu();
                CsGameChoicePlayers p = h.Mgr.XPlayers[0];
                p.iInitPlayerScore();
                p.pScores = 321;
                // A score of 321 and 31 catches are saved to the ranking, and the ranking screen
                // then draws it for 30 frames.
                for (int i = 0; i < 31; i++) p.pGetFish.Add(h.Mgr.dicFish["150"]);
                h.Mgr.gData.iRankAdd(p, Color.White, 0);
                Open<GsRanking>(h, 3);
                h.Frames(30);
                BackToMenu(h);
            }
        }

        [Fact]
        public void OptionsChangeLanguageAndMusicAndTrialSavesNothing()
        {
            using (GameHarness h = new GameHarness())
            {
                h.StartToMenu();
                string volume = Path.Combine(h.SaveDir, "FITS_Data", "FITS_GameDataV.xml");
                // The volume settings file's write time, compared at the end to show that nothing
                // was saved.
                DateTime saved = File.GetLastWriteTimeUtc(volume);
                int language = h.Mgr.gDataVol.iLanguage;
                Open<OptionsMenuScreen>(h, 4);
                // Right from language 0 or Left from 1 switches it, and both CsLanguage and the
                // saved settings must follow.
                h.Press(language == 0 ? Keys.Right : Keys.Left);
                Assert.Equal(1 - language, CsLanguage.iLanguage);
                Assert.Equal(1 - language, h.Mgr.gDataVol.iLanguage);
                h.Press(Keys.Down);
                // Down selects music and Left lowers it, which must leave 0.35.
                h.Press(Keys.Left);
                Assert.Equal(0.35f, h.Mgr.gDataVol.VolumeMusic);
                BackToMenu(h);
                h.Frames(5);
                Assert.Equal(saved, File.GetLastWriteTimeUtc(volume));
            }
        }

        [Fact]
        public void TheTitlesPurchasePromptBuysNothing()
        {
            using (GameHarness h = new GameHarness())
            {
                h.ToTitle();
                InputState input = h.Mgr.input;
                input.LastGamePadStates[0] = new GamePadState();
                // Pad 0's X button is newly pressed on this frame.
                input.CurrentGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.X);
                TextWriter console = Console.Out;
                StringWriter shown = new StringWriter();
                // Captures the message box that the Guide stub writes to the console; finally
                // restores the console even if HandleInput throws.
                Console.SetOut(shown);
                try { h.Top<OpeningScreen>().HandleInput(input); }
                finally { Console.SetOut(console); }
                // The expected text follows the current language.
                Assert.Contains(CsLanguage.iLanguage == 0 ? "アカウントを確認してください。" : "Please confirm it.", shown.ToString());
                Assert.True(Guide.IsTrialMode);
            }
        }

        [Fact]
        public void TheGameOverMenusQuitAsksFirstThenEndsTheGame()
        {
            using (GameHarness h = new GameHarness())
            {
                h.StartToMenu();
                // Opens MenuGameInit over the main menu; two Downs and Enter must reach
                // ExitMenuScreen, and Enter there must flag the game to exit within 600 frames.
                h.Mgr.AddScreen(new MenuGameInit(""), null);
                h.Frames(3);
                h.Press(Keys.Down);
                h.Press(Keys.Down);
                h.Press(Keys.Enter);
                Assert.IsType<ExitMenuScreen>(h.Top<GameScreen>());
                h.Press(Keys.Enter);
                h.RunUntil(() => Exited(h), 600);
            }
        }

        [Fact]
        public void QuitFromTheTitleEndsTheGame()
        {
            using (GameHarness h = new GameHarness())
            {
                h.ToTitle();
                // Escape on the title opens the quit confirmation directly.
                h.Press(Keys.Escape);
                Assert.IsType<ExitMenuScreen>(h.Top<GameScreen>());
                h.Press(Keys.Enter);
                h.RunUntil(() => Exited(h), 600);
            }
        }
    }
}
