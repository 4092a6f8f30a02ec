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
            StringBuilder cmds = new StringBuilder("click Btn_Play;");
            for (int i = 0; i < 80; i++) cmds.Append("wait 2;show;");
            string output = HostProcess.Run(save, cmds.ToString());
            Assert.DoesNotContain("error:", output);
            string[] shows = HostProcess.Shows(output);
            int countdown = System.Array.FindIndex(shows, s => s.Contains("continue countdown: "));
            int finish = System.Array.FindIndex(shows, s => s.Contains("menu state: 9"));
            Assert.True(countdown >= 0, "the continue countdown opened");
            Assert.True(finish > countdown, "the finish screen followed the countdown");
            Assert.Contains("health: 0.00", shows[finish]);

            // The survived time shown is the one saved; the coins gain the finished mission's pay
            // (the first mission, survive 30 s: 1 finished x 10 coins).
            string survived = HostProcess.Label(output, "Panel_FinishMenu/Lbl_Survived");
            float shown = float.Parse(survived.Split(' ')[2], CultureInfo.InvariantCulture);
            Assert.Equal(shown, float.Parse(Saved(save, "survivedTotal"), CultureInfo.InvariantCulture), 1);
            Assert.True(shown > 30);
            Assert.Equal("110", Saved(save, "Coins"));
            Assert.Equal("6", Saved(save, "playthroughNo"));
            File.Delete(save);
        }
    }
}
