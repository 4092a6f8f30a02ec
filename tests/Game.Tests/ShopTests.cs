/*
 * Tests the weapon shop on a veteran save with the laser unlocked, driven through the host
 * process. Coins are raised by replacing the save's Coins line, and prices are read off the
 * confirm dialogs. Each test checks the printed screens and the values written to the save, often
 * across a second start.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Holds the veteran's 100 coins. Tests that buy swap in a larger amount by replacing that
        /// exact line.
        /// </summary>
        const string Rich = RunTests.Veteran + "laserUnlocked\tbool\ttrue\n";

        [Fact]
        public void BuyAndUpgradeTheLaserThenASecondStartShowsItBoughtAtLevelTwo()
        {
            string save = HostProcess.NewSave();
            File.WriteAllText(save, Rich.Replace("Coins\tint\t100", "Coins\tint\t5000"));
            // Buying costs 1 000 and the upgrade 500, so 5000 ends at 3 500, printed with
            // thousands grouped by spaces.
            string output = HostProcess.Run(save, "click Btn_Weapons;wait 1;click Btn_Laser;wait 1;click Btn_WpnBuy;wait 1;show;"
                + "click Btn_Yes;wait 1;click Lvl_Laser;wait 1;show;click Btn_Yes;wait 1;show");
            string[] shows = HostProcess.Shows(output);
            Assert.Contains("Lbl_Question: Buy Laser | For 1 000 Coins?", shows[0]);
            Assert.Contains("Lbl_Question: Upgrade Laser | For 500 Coins?", shows[1]);
            Assert.Contains("CoinsPanel/Lbl_Coins: 3 500", shows[2]);
            Assert.Contains("weapon levels: Cluster Bomb 1, Homing Missile 1, Laser 2,", shows[2]);
            Assert.Equal("3500", RunTests.Saved(save, "Coins"));
            Assert.NotNull(RunTests.Saved(save, "BtLaser"));
            Assert.Equal("2", RunTests.Saved(save, "LvLaser"));

            // The second start shows no buy button for the laser, because the save now holds
            // BtLaser.
            string again = HostProcess.Shows(HostProcess.Run(save, "click Btn_Weapons;wait 1;click Btn_Laser;wait 1;show"))[0];
            Assert.DoesNotContain("Btn_WpnBuy", again);
            Assert.Contains("Laser 2,", again);
            File.Delete(save);
        }

        [Fact]
        public void TheLaserUpgradedToItsFourthLevelLoadsAtTheNextStart()
        {
            string save = HostProcess.NewSave();
            // The save starts at level 3 with 5000 coins, so one upgrade should reach the last
            // level.
            File.WriteAllText(save, Rich.Replace("Coins\tint\t100", "Coins\tint\t5000") + "BtLaser\tbool\ttrue\nLvLaser\tint\t3\n");
            HostProcess.Run(save, "click Btn_Weapons;wait 1;click Btn_Laser;wait 1;click Lvl_Laser;wait 1;click Btn_Yes;wait 1");
            Assert.Equal("4", RunTests.Saved(save, "LvLaser"));
            string output = HostProcess.Run(save, "click Btn_Weapons;wait 1;click Btn_Laser;wait 1;show");
            Assert.DoesNotContain("error:", output);
            Assert.Contains("Laser 4,", output);

            // The fourth level is the last: its level button offers no upgrade.
            output = HostProcess.Run(save, "click Btn_Weapons;wait 1;click Btn_Laser;wait 1;click Lvl_Laser;wait 1;show;click Btn_Yes;wait 1");
            // The Btn_Yes click at the end finds no upgrade question, so the level must stay at 4.
            Assert.DoesNotContain("Upgrade Laser", output);
            Assert.DoesNotContain("error:", output);
            Assert.Equal("4", RunTests.Saved(save, "LvLaser"));
            File.Delete(save);
        }

        [Fact]
        public void AllWeaponsRefillsEveryWeaponForTheSummedPriceFromTheShopAndTheFinishMenu()
        {
            // The laser 15 short of its 20 at 10 coins each, the homing missiles 10 short of 20 at 10.
            string spent = Rich.Replace("Coins\tint\t100", "Coins\tint\t4000") + "homingUnlocked\tbool\ttrue\nBtLaser\tbool\ttrue\nBtHoming\tbool\ttrue\n"
                + "laserAmmoLeft\tfloat\t5\nhomingAmmoLeft\tfloat\t10\n";
            string save = HostProcess.NewSave();
            // The same refill is done once from the weapons shop and once from the finish menu.
            // The save is rewritten before each pass, so both passes start from 4000 coins.
            foreach (string open in new[] { "click Btn_Weapons;wait 1;click Panel_Weapons/Btn_AllWeapons",
                "click Btn_Play;wait 2;click Btn_ForceFinish;wait 3;click Panel_FinishMenu/Weapons/Btn_AllWeapons" })
            {
                File.WriteAllText(save, spent);
                string[] shows = HostProcess.Shows(HostProcess.Run(save, open + ";wait 1;show;click Btn_Yes;wait 1;show", "--testing"));
                // 15 × 10 + 10 × 10 = 250 coins, which leaves 4000 − 250 = 3 750 with both weapons
                // back at 20.
                Assert.Contains("Lbl_Question: Refill All Weapons | For 250 Coins?", shows[0]);
                Assert.Contains("CoinsPanel/Lbl_Coins: 3 750", shows[1]);
                Assert.Equal("20", RunTests.Saved(save, "laserAmmoLeft"));
                Assert.Equal("20", RunTests.Saved(save, "homingAmmoLeft"));
            }
            File.Delete(save);
        }

        [Fact]
        public void TooFewCoinsOffersTheCoinShopAndBuysNothing()
        {
            string save = HostProcess.NewSave();
            File.WriteAllText(save, Rich);
            // Rich holds only 100 coins against the laser's 1 000, so the buy turns into an offer
            // of the coin shop, and answering yes opens it in state 4.
            string output = HostProcess.Run(save, "click Btn_Weapons;wait 1;click Btn_Laser;wait 1;click Btn_WpnBuy;wait 1;show;"
                + "click Panel_SingleWpnMenu/Btn_Back;click Btn_Yes;wait 1;show");
            string[] shows = HostProcess.Shows(output);
            Assert.Contains("Lbl_Question: Not Enough Coins! | 1 000 needed. | Get More Coins?", shows[0]);
            // The dialog blocks the panel under it.
            Assert.Contains("nothing took the tap: Panel_SingleWpnMenu/Btn_Back", output);
            Assert.Contains("menu state: 4", shows[1]);
            // Neither the laser nor any spending reaches the save.
            Assert.Null(RunTests.Saved(save, "BtLaser"));
            Assert.Equal("100", RunTests.Saved(save, "Coins"));
            File.Delete(save);
        }
    }
}
