/*
 * Starts the host at three screen heights and checks the chosen splash, UI atlas and coast
 * texture. The 800 height keeps SD art, while 480 keeps the SD splash but drops to LD art.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
    public class ScreenTests
    {
        [Theory]
        [InlineData(1136, "Splash_HD", "UIAtlas_HD", "player_atlas_HD")]
        [InlineData(800, "Splash_SD", "UIAtlas_SD", "player_atlas_SD")]
        [InlineData(480, "Splash_SD", "UIAtlas_LD", "player_atlas_LD")]
        public void TheScreenHeightPicksTheArtTier(int height, string splash, string atlas, string texture)
        {
            string save = HostProcess.NewSave();
            string output = HostProcess.Run(save, "show", "--height " + height);
            Assert.Contains("splash: " + splash + "\n", output);
            Assert.Contains("art: UI atlas " + atlas + ",", output);
            Assert.Contains("coast texture " + texture, output);
            File.Delete(save);
        }
    }
}
