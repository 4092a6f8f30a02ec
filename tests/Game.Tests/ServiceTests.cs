using System.IO;
using Xunit;

namespace Game.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void ACoinPackageTapFailsUnpaidAndLeavesTheCoins()
        {
            string save = HostProcess.NewSave();
            File.WriteAllText(save, RunTests.Veteran);
            string shown = HostProcess.Shows(HostProcess.Run(save, "click Btn_GetCoins;wait 1;click Package_2;wait 1;show"))[0];
            Assert.Contains("Lbl_Message: Oops, Purchase Failed. | Check Your Internet Connection", shown);
            Assert.Contains("CoinsPanel/Lbl_Coins: 100", shown);
            Assert.Equal("100", RunTests.Saved(save, "Coins"));
            File.Delete(save);
        }

        // The billing stand-in pays only when a test's own call sets it, so this test runs the
        // program in this process (the only test that does).
        [Fact]
        public void WhenTheTestMakesTheStorePayTheCoinDoublerIsSaved()
        {
            string save = HostProcess.NewSave();
            File.WriteAllText(save, RunTests.Veteran);
            Host.Device device = Host.Device.Start(new Host.Settings { save = save });
            UnibillManager.pays = true;
            StringWriter o = new StringWriter();
            foreach (string c in new[] { "click Btn_GetCoins", "wait 1", "click Tab_Extras", "wait 1", "click Package_5", "wait 1", "show" })
                device.Command(c, o);
            device.Quit();
            UnibillManager.pays = false;
            Assert.Contains("Lbl_Message: Coin Doubler Activated. | Thank You!", o.ToString());
            Assert.Equal("2", RunTests.Saved(save, "coinMultiplier"));
            Assert.Equal("false", RunTests.Saved(save, "adsActive"));
            File.Delete(save);
        }
    }
}
