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
    }
}
