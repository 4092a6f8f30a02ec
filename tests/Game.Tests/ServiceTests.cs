/*
 * Tests the coin shop: a paid package while the store does not pay, the once-a-day share reward
 * across two starts, and a package bought when the store is told to pay. The last test runs in
 * this process.
 */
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

        [Fact]
        public void AShareFromTheCoinShopPaysOnceADayAcrossStarts()
        {
            string save = HostProcess.NewSave();
            File.WriteAllText(save, RunTests.Veteran);
            const string share = "click Btn_GetCoins;wait 1;click Tab_Free;wait 1;click Btn_Facebook;wait 1;click Btn_Yes;wait 1;";
            // The share adds 100 to the veteran's 100. A package tap afterwards still fails, but
            // it leaves the shop open in state 4.
            string[] first = HostProcess.Shows(HostProcess.Run(save, share + "click Panel_Share/Btn_Yes;wait 1;show;"
                + "click Panel_ShortMessage;wait 1;click Tab_Coins;wait 1;click Package_0;wait 1;show"));
            Assert.Contains("Lbl_Message: Great! Facebook Post Successful.", first[0]);
            Assert.Contains("CoinsPanel/Lbl_Coins: 200", first[0]);
            // The shop still takes taps.
            Assert.Contains("Lbl_Message: Oops, Purchase Failed.", first[1]);
            Assert.Contains("menu state: 4", first[1]);

            // A second start on the same save remembers the share, so the reward is refused and
            // the coins stay at 200.
            string second = HostProcess.Shows(HostProcess.Run(save, share + "show"))[0];
            Assert.Contains("Lbl_Message: Posting to Facebook is allowed once per day. Please wait 24 hours.", second);
            Assert.Equal("200", RunTests.Saved(save, "Coins"));
            File.Delete(save);
        }

        // The billing stand-in pays only when a test's own call sets it, so this test runs the
        // program in this process (the only test that does).
        [Fact]
        public void WhenTheTestMakesTheStorePayTheCoinDoublerIsSaved()
        {
            string save = HostProcess.NewSave();
            File.WriteAllText(save, RunTests.Veteran);
            // Runs the device in this process on the given save, and each command's output goes
            // into the StringWriter.
            Host.Device device = Host.Device.Start(new Host.Settings { save = save });
            UnibillManager.pays = true;
            StringWriter o = new StringWriter();
            foreach (string c in new[] { "click Btn_GetCoins", "wait 1", "click Tab_Extras", "wait 1", "click Package_5", "wait 1", "show" })
                device.Command(c, o);
            device.Quit();
            // pays is static and is reset after Quit, so later tests see the store refuse again.
            UnibillManager.pays = false;
            Assert.Contains("Lbl_Message: Coin Doubler Activated. | Thank You!", o.ToString());
            // The doubler sets coinMultiplier to 2 and turns adsActive off in the save.
            Assert.Equal("2", RunTests.Saved(save, "coinMultiplier"));
            Assert.Equal("false", RunTests.Saved(save, "adsActive"));
            File.Delete(save);
        }
    }
}
