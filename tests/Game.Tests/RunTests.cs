using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Game.Tests
{
    public class RunTests
    {
        // A save past the two tutorial runs.
        public const string Veteran = "Coins\tint\t100\nplaythroughNo\tint\t5\ngeneralTutorialComplete\tbool\ttrue\nV1051Played\tbool\ttrue\nusingMissions_2\tbool\ttrue\n";

        public static string Saved(string save, string key)
        {
            string line = File.ReadAllLines(save).FirstOrDefault(l => l.StartsWith(key + "\t"));
            return line == null ? null : line.Split('\t')[2];
        }

        [Fact]
        public void UndefendedRunEndsInCountdownThenFinishScreen()
        {
            string save = HostProcess.NewSave();
            File.WriteAllText(save, Veteran);
            // At the countdown, Continue, then No on its dialog: the countdown runs on.
            StringBuilder cmds = new StringBuilder("click Btn_Play;");
            for (int i = 0; i < 80; i++) cmds.Append("wait 2;show;click Btn_Continue;click Btn_Back;");
            string output = HostProcess.Run(save, cmds.ToString());
            Assert.DoesNotContain("error:", output);
            string[] shows = HostProcess.Shows(output);
            int countdown = System.Array.FindIndex(shows, s => s.Contains("continue countdown: "));
            int finish = System.Array.FindIndex(shows, s => s.Contains("menu state: 9"));
            Assert.True(countdown >= 0, "the continue countdown opened");
            Assert.True(finish > countdown, "the finish screen followed the countdown");
            Assert.Contains("health: 0.00", shows[finish]);

            // The survived time shown is the one saved, cut to tenths; the coins gain the finished
            // mission's pay (the first mission, survive 30 s: 1 finished x 10 coins).
            string survived = HostProcess.Label(output, "Panel_FinishMenu/Lbl_Survived");
            float shown = float.Parse(survived.Split(' ')[2], CultureInfo.InvariantCulture);
            Assert.InRange(float.Parse(Saved(save, "survivedTotal"), CultureInfo.InvariantCulture) - shown, 0, 0.1f);
            Assert.True(shown > 30);
            Assert.Equal("110", Saved(save, "Coins"));
            Assert.Equal("6", Saved(save, "playthroughNo"));
            File.Delete(save);
        }

        [Fact]
        public void EliteRunPassesTheSubmarineWaveWithEveryBannerShownInFull()
        {
            // Elite rank: destroyers in wave 1, submarines in wave 2; kits to continue at every fall.
            string save = HostProcess.NewSave();
            File.WriteAllText(save, Veteran + "missionsFinished\tfloat\t15\ntwoPlayerGameUnlocked\tbool\ttrue\nrepairKits\tint\t100\n");
            StringBuilder cmds = new StringBuilder("click Btn_Play;");
            for (int i = 0; i < 300; i++) cmds.Append("wait 0.5;show;click Btn_Continue;click Btn_Yes;");
            string[] shows = HostProcess.Shows(HostProcess.Run(save, cmds.ToString()));
            Assert.Contains(shows, s => s.Contains("wave banner: wave 2 (boat, destroyer, submarine)"));
            Assert.Contains(shows, s => s.Contains("wave banner: wave 3 "));
            // Each banner stays up for its two seconds.
            Assert.True(shows.Count(s => s.Contains("wave banner: wave 2 ")) >= 3);
            File.Delete(save);
        }
    }
}
