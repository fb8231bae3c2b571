using System.IO;
using System.Xml.Serialization;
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
                using (Stream s = File.OpenRead(volume))
                    Assert.Equal(0.5f,
                        ((GameSaveDataVolume)new XmlSerializer(typeof(GameSaveDataVolume)).Deserialize(s)).VolumeMusic);
                using (Stream s = File.OpenRead(game))
                    Assert.NotNull(new XmlSerializer(typeof(GameSaveData)).Deserialize(s));

                File.Delete(game);
                File.Delete(volume);
                Assert.False(h.Mgr.iBeginShowselector("保存"));
                h.Frames(10);
                Assert.False(File.Exists(game) || File.Exists(volume));
            }
        }
    }
}
