using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace selnero.Tests
{
    /// <summary>
    /// Starts the game as Program does (needs a display, e.g. Xvfb, and ALSOFT_DRIVERS=null) with
    /// its save data in a fresh folder, then runs it frame by frame on a simulated 60 Hz clock,
    /// faster than real time. Keys are held through MonoGame's own keyboard state, and the window
    /// counts as focused, so input reaches the screens as a player's would.
    /// </summary>
    public sealed class GameHarness : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static readonly TimeSpan FrameTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
        static readonly MethodInfo DoUpdate = typeof(Game).GetMethod("DoUpdate", Any);
        static readonly MethodInfo DoDraw = typeof(Game).GetMethod("DoDraw", Any);
        public readonly GameStateManagementGame Game;
        public readonly ScreenManager Mgr;
        public readonly string SaveDir;
        TimeSpan total;
        int frame;
        /// <summary>Draws one frame in this many (software OpenGL draws slowly); Update runs every frame.</summary>
        public int DrawEvery = 1;

        public GameHarness()
        {
            SaveDir = Path.Combine(Path.GetTempPath(), "selnero-test-" + Guid.NewGuid().ToString("N"));
            StorageDevice.RootDirectory = SaveDir;
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            Game = new GameStateManagementGame();
            Mgr = Game.Components.OfType<ScreenManager>().Single();
            Game.RunOneFrame();
            object platform = typeof(Game).GetField("Platform", Any).GetValue(Game);
            platform.GetType().GetProperty("IsActive", Any).SetValue(platform, true);
            Hold();
        }

        /// <summary>Runs one frame: Update, then Draw.</summary>
        public void Frame()
        {
            total += FrameTime;
            GameTime time = new GameTime(total, FrameTime);
            DoUpdate.Invoke(Game, new object[] { time });
            if (++frame % DrawEvery == 0)
                DoDraw.Invoke(Game, new object[] { time });
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        /// <summary>Runs frames until the condition holds; fails after maxFrames.</summary>
        public void RunUntil(Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames && !condition(); i++) Frame();
            Assert.True(condition(), "condition not reached in " + maxFrames + " frames");
        }

        /// <summary>Holds these keys (none: releases all) from the next frame on.</summary>
        public void Hold(params Keys[] keys) =>
            typeof(Keyboard).GetMethod("SetKeys", Any).Invoke(null, new object[] { new List<Keys>(keys) });

        /// <summary>Presses a key as a player does: held for a frame, then released.</summary>
        public void Press(Keys key)
        {
            Hold(key); Frame(); Hold(); Frame();
        }

        /// <summary>From the logo to the title screen, ready for input.</summary>
        public void ToTitle() =>
            RunUntil(() => Top<OpeningScreen>() is OpeningScreen s && s.ScreenState == ScreenState.Active, 600);

        /// <summary>From the logo through the title's Start to the main menu, with the save data loaded.</summary>
        public void StartToMenu()
        {
            ToTitle();
            Press(Keys.Enter);
            RunUntil(() => Top<MainMenuScreen>() != null && Mgr.iRequest == eRequest.iNone, 600);
        }

        public T Top<T>() where T : GameScreen => Mgr.GetScreens().LastOrDefault() as T;

        public void Dispose()
        {
            Hold();
            Game.Dispose();
            try { Directory.Delete(SaveDir, true); } catch (IOException) { }
        }
    }
}
