using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class WeaponTests
    {
        // The veteran save with the laser bought and 3 seconds of beam left.
        const string LaserSave = RunTests.Veteran + "BtLaser\tbool\ttrue\nlaserUnlocked\tbool\ttrue\nlaserAmmoLeft\tfloat\t3\n";

        static string[] Line(string show, string start) { return show.Split('\n').First(l => l.StartsWith(start)).Split(' '); }

        [Fact]
        public void PickTheLaserAndHoldItOnAShipUntilItRunsOut()
        {
            string look = HostProcess.NewSave(), save = HostProcess.NewSave();
            File.WriteAllText(look, LaserSave);
            File.WriteAllText(save, LaserSave);
            // A look first: where the turret, the laser's slot and the first ship are.
            string seen = HostProcess.Shows(HostProcess.Run(look, "click Btn_Play;wait 3;finger 0 down 320 34;wait 0.5;show"))[0];
            string[] turret = Line(seen, "turret at "), slot = Line(seen, "picker slot Laser at "), ship = Line(seen, "ship ");
            string tap = ship[4] + " " + (int.Parse(ship[5]) - 60);

            string output = HostProcess.Run(save, "click Btn_Play;wait 3;finger 0 down " + turret[2] + " " + turret[3] + ";wait 0.5;"
                + "finger 0 move " + slot[4] + " " + slot[5] + ";wait 0.2;finger 0 up;wait 0.5;show;"
                + "touch " + tap + " 1;show;touch " + tap + " 3;wait 0.5;show;wait 120");
            string[] shows = HostProcess.Shows(output);
            Assert.Contains("weapon Laser", shows[0]);
            Assert.Contains("AmmoBar/Label: 3.0", shows[0]);
            // A second's hold: the boat under the beam sinks, and the beam has about a second less
            // (less the turret's turn).
            Assert.DoesNotContain("ship " + ship[1] + " ", shows[1]);
            float left = float.Parse(HostProcess.Label(shows[1], "AmmoBar/Label"), System.Globalization.CultureInfo.InvariantCulture);
            Assert.InRange(3 - left, 0.7f, 1.0f);
            // Held until the beam runs out: back on the cannon, and the empty laser is saved.
            Assert.Contains("weapon Cannon", shows[2]);
            Assert.Contains("Out Of Ammo", shows[2]);
            Assert.Equal("0", RunTests.Saved(save, "laserAmmoLeft"));
            File.Delete(look);
            File.Delete(save);
        }

        [Fact]
        public void HomingLocksTwoShipsAndFiresAMissileAtEach()
        {
            const string homing = RunTests.Veteran + "BtHoming\tbool\ttrue\nhomingUnlocked\tbool\ttrue\n";
            string look = HostProcess.NewSave(), save = HostProcess.NewSave();
            File.WriteAllText(look, homing);
            File.WriteAllText(save, homing);
            string pick = "click Btn_Play;wait 3;finger 0 down 320 34;wait 0.5;finger 0 move 237 113;wait 0.2;finger 0 up;wait 3;";
            string seen = HostProcess.Shows(HostProcess.Run(look, pick + "wait 0.1;show"))[0];
            string[][] ships = seen.Split('\n').Where(l => l.StartsWith("ship ")).Take(2).Select(l => l.Split(' ')).ToArray();

            // One finger held on the water, moved over the two ships, lifted.
            string output = HostProcess.Run(save, pick + "finger 1 down 400 600;finger 1 move " + ships[0][4] + " " + ships[0][5]
                + ";wait 0.1;finger 1 move " + ships[1][4] + " " + ships[1][5] + ";wait 0.1;finger 1 up;show;wait 4;show");
            string[] shows = HostProcess.Shows(output);
            Assert.Contains("weapon Homing Missile", shows[0]);
            Assert.Contains("AmmoBar/Label: 19", shows[0]);
            Assert.Contains("AmmoBar/Label: 18", shows[1]);
            foreach (string[] ship in ships)
                Assert.DoesNotContain("ship " + ship[1] + " Boat at " + ship[4] + " ", shows[1]);
            Assert.Contains("CoinsPanel/Lbl_Coins: 110", shows[1]);
            File.Delete(look);
            File.Delete(save);
        }
    }
}
