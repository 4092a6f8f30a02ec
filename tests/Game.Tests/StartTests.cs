/*
 * Starts the game on a new save and checks the menu labels it shows. It then edits the written
 * save and starts again to see the edited value read back.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainMenuShowsTheSaveAndASecondStartReadsItBack()
        {
            string save = HostProcess.NewSave();
            string first = HostProcess.Run(save, "show");
            Assert.DoesNotContain("error:", first);
            Assert.Equal("0", HostProcess.Label(first, "CoinsPanel/Lbl_Coins"));
            Assert.Equal("4", HostProcess.Label(first, "CoinsPanel/Lbl_RepairKits"));
            Assert.Equal("SURVIVE FOR 30 SECONDS", HostProcess.Label(first, "Mission_1/Label"));
            Assert.Contains("menu state: 1", first);

            // Save lines are tab-separated name, type and value. This replace only changes
            // anything if the first start wrote exactly "Coins\tint\t0".
            File.WriteAllText(save, File.ReadAllText(save).Replace("Coins\tint\t0", "Coins\tint\t1234"));
            string second = HostProcess.Run(save, "show");
            // 1234 is shown as "1 234", with a space between thousands.
            Assert.Equal("1 234", HostProcess.Label(second, "CoinsPanel/Lbl_Coins"));
            Assert.Equal("SURVIVE FOR 30 SECONDS", HostProcess.Label(second, "Mission_1/Label"));
            File.Delete(save);
        }
    }
}
