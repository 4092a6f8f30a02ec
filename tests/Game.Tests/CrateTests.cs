using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Game.Tests
{
    public class CrateTests
    {
        // Plays a run, looking every second, until a crate floats up: when and where, and what it holds.
        static (int second, string[] crate) FirstCrate(string saveText, string seed)
        {
            string look = HostProcess.NewSave();
            File.WriteAllText(look, saveText);
            StringBuilder cmds = new StringBuilder("click Btn_Play;");
            for (int i = 0; i < 60; i++) cmds.Append("wait 1;show;");
            string[] shows = HostProcess.Shows(HostProcess.Run(look, cmds.ToString(), "--seed " + seed));
            File.Delete(look);
            int at = System.Array.FindIndex(shows, s => s.Contains("\ncrate "));
            Assert.True(at >= 0, "a crate floated up");
            return (at + 1, shows[at].Split('\n').First(l => l.StartsWith("crate ")).Split(' '));
        }

        static string Shoot(string save, string saveText, string seed, int second, string[] crate)
        {
            File.WriteAllText(save, saveText);
            string at = crate[crate.Length - 2] + " " + crate[crate.Length - 1];
            return HostProcess.Run(save, "click Btn_Play;wait " + second + ";show;touch " + at + ";wait 1;show;wait 6;show;wait 94", "--seed " + seed);
        }

        [Fact]
        public void ShootingARepairKitCrateAddsAKit()
        {
            var (second, crate) = FirstCrate(RunTests.Veteran, "1");
            Assert.Equal("rpkits", crate[1]);
            string save = HostProcess.NewSave();
            string[] shows = HostProcess.Shows(Shoot(save, RunTests.Veteran, "1", second, crate));
            Assert.Contains("Lbl_RepairKits: 4", shows[0]);
            Assert.Contains("Lbl_RepairKits: 5", shows[1]);
            Assert.DoesNotContain("\ncrate ", shows[1]);
            Assert.Equal("5", RunTests.Saved(save, "repairKits"));
            File.Delete(save);
        }

        [Fact]
        public void OnAWideScreenEveryCrateFloatsUpInsideItsRow()
        {
            // A tutorial run (the coast takes no damage) on a screen with 21 crate places a row;
            // with seed 6 its crates take the first place of rows 1 and 3, and one in row 4.
            string save = HostProcess.NewSave();
            File.WriteAllText(save, RunTests.Veteran.Replace("playthroughNo\tint\t5", "playthroughNo\tint\t0"));
            StringBuilder cmds = new StringBuilder("click Btn_Play;");
            for (int i = 0; i < 200; i++) cmds.Append("wait 1;show;");
            string output = HostProcess.Run(save, cmds.ToString(), "--width 2400 --height 1136 --seed 6");
            string[] crates = output.Split('\n').Where(l => l.StartsWith("crate ")).Distinct().ToArray();
            Assert.Equal(new[] { "crate rpkits at 2066 699", "crate rpkits at 118 375", "crate rpkits at 118 591" }, crates);
            File.Delete(save);
        }

        // Kit crates held back (one was given long ago by the saved clock).
        const string NoKitCrates = RunTests.Veteran + "rpKitsSpawnedLastTime\tfloat\t1000000\n";

        // A seed whose first crate holds the given kind, shot: what was shown before and after.
        static string[] ShootFirst(string kind)
        {
            string seed = null;
            int second = 0;
            string[] crate = null;
            for (int s = 1; s <= 12 && seed == null; s++)
            {
                var found = FirstCrate(NoKitCrates, s.ToString());
                if (found.crate[1] == kind) { seed = s.ToString(); second = found.second; crate = found.crate; }
            }
            Assert.NotNull(seed);
            string save = HostProcess.NewSave();
            string[] shows = HostProcess.Shows(Shoot(save, NoKitCrates, seed, second, crate));
            File.Delete(save);
            return shows;
        }

        [Fact]
        public void ShootingACoinsCratePaysItsCoins()
        {
            string[] shows = ShootFirst("coins");
            int before = int.Parse(HostProcess.Label(shows[0], "CoinsPanel/Lbl_Coins"));
            int after = int.Parse(HostProcess.Label(shows[1], "CoinsPanel/Lbl_Coins"));
            // The crate holds 10, 20 or 30 coins; the coin effect shows what it gave.
            string given = HostProcess.Label(shows[1], "Lbl_CoinsNo");
            Assert.Contains(after - before, new[] { 10, 20, 30 });
            Assert.Equal("+" + (after - before), given);
        }

        [Fact]
        public void ABulletsCrateAddsAShellAndAMinesCratesCountdownGoesWhenItEnds()
        {
            string[] bullets = ShootFirst("bullets");
            Assert.Contains("shells: 3/3", bullets[0]);
            Assert.Contains("shells: 4/4", bullets[1]);
            string[] mines = ShootFirst("mines");
            Assert.Contains("Lbl_MinesTime: 5", mines[1]);
            Assert.DoesNotContain("Lbl_MinesTime", mines[2]);
        }
    }
}
