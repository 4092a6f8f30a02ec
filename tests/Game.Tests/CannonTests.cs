using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class CannonTests
    {
        [Fact]
        public void TapOverAShipSinksItForCoinsAndTheShellComesBack()
        {
            // A first look finds a ship; the same start again (same save, same seed) has it there.
            string look = HostProcess.NewSave(), save = HostProcess.NewSave();
            File.WriteAllText(look, RunTests.Veteran);
            File.WriteAllText(save, RunTests.Veteran);
            string[] ship = HostProcess.Run(look, "click Btn_Play;wait 6;show").Split('\n').First(l => l.StartsWith("ship ")).Split(' ');
            Assert.Equal("Boat", ship[2]);
            string tap = ship[4] + " " + (int.Parse(ship[5]) - 40);

            string output = HostProcess.Run(save, "click Btn_Play;wait 6;touch " + tap + ";wait 0.3;show;wait 2;show;wait 120");
            string[] shows = HostProcess.Shows(output);
            Assert.Contains("shells: 2/3", shows[0]);
            Assert.Contains("shells: 3/3", shows[1]);
            Assert.DoesNotContain("ship " + ship[1] + " Boat at " + ship[4], shows[1]);
            Assert.Contains("CoinsPanel/Lbl_Coins: 105", shows[1]);

            // At the run's end: the boat's 5 coins and the survive mission's 10 are saved, and the
            // sunk boat counts among the destroyed ships and the cannon's kills.
            Assert.Equal("115", RunTests.Saved(save, "Coins"));
            Assert.Equal("1", RunTests.Saved(save, "enemiesDestroyedTotal"));
            Assert.Equal("1", RunTests.Saved(save, "boatsDestroyedTotal"));
            Assert.Equal("1", RunTests.Saved(save, "destroyedDefaultTotal"));
            File.Delete(look);
            File.Delete(save);
        }
    }
}
