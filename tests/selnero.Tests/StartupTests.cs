/*
 * Drives the game through GameHarness to check startup: the logo screen comes first, then the
 * title. A reflection read of the device's private resource list checks that title frames keep the
 * resource count flat. A second test reads back the save files written on reaching the menu,
 * deletes them, and checks that the selector call returns false and writes neither file again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace selnero.Tests
{
    public class StartupTests
    {
        [Fact]
        public void GameShowsTheLogoThenTheTitle()
        {
            using (GameHarness h = new GameHarness())
            {
                Assert.IsType<ScrLogo>(h.Top<GameScreen>());
                h.ToTitle();
                // The refraction pass that runs every frame leaves no graphics resource behind.
                var resources = (ICollection<WeakReference>)typeof(GraphicsDevice).GetField("_resources", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(h.Game.GraphicsDevice);
                // The count is taken only after ToTitle, so resources created while reaching the
                // title are not counted.
                int count = resources.Count;
                h.Frames(30);
                Assert.Equal(count, resources.Count);
            }
        }

        [Fact]
        public void StartCreatesTheSaveDataWithDefaultsAndTrialRefusesLaterSaves()
        {
            using (GameHarness h = new GameHarness())
            {
                h.StartToMenu();
                string game = Path.Combine(h.SaveDir, "FITS_Data", "FITS_GameData.xml");
                string volume = Path.Combine(h.SaveDir, "FITS_Data", "FITS_GameDataV.xml");
                // Both files are read back with XmlSerializer, so a format change that breaks
                // deserialization also fails here.
                using (Stream s = File.OpenRead(volume))
                    Assert.Equal(0.5f,
                        ((GameSaveDataVolume)new XmlSerializer(typeof(GameSaveDataVolume)).Deserialize(s)).VolumeMusic);
                using (Stream s = File.OpenRead(game))
                    Assert.NotNull(new XmlSerializer(typeof(GameSaveData)).Deserialize(s));

                // With both files gone, any file found afterwards was written by the call being
                // refused.
                File.Delete(game);
                File.Delete(volume);
                Assert.False(h.Mgr.iBeginShowselector("保存"));
                // Frames run after the call, so a save written on a later update would also be
                // caught.
                h.Frames(10);
                Assert.False(File.Exists(game) || File.Exists(volume));
            }
        }
    }
}
