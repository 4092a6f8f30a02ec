using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class BossTests
    {
        [Fact]
        public void DestroyingTheFirstBossesGunsWinsTheFightAndTheNextLevel()
        {
            string unlocked = RunTests.Veteran + "bossFightUnlocked\tint\t1\n";
            string look = HostProcess.NewSave(), save = HostProcess.NewSave();
            File.WriteAllText(look, unlocked);
            File.WriteAllText(save, unlocked);
            const string start = "click Btn_NewBossFight;wait 1;click Btn_Boss_1;";
            // A look at the boss sweeping in: its guns' places two seconds apart give its speed.
            string[] seen = HostProcess.Shows(HostProcess.Run(look, start + "wait 6;show;wait 2;show"));
            int[] Xs(string s) => s.Split('\n').Where(l => l.StartsWith("boss part Boss_Destroyer")).Select(l => int.Parse(l.Split(' ')[4])).ToArray();
            int[] x6 = Xs(seen[0]), x8 = Xs(seen[1]);
            int speed = (x8[0] - x6[0]) / 2;
            string y = seen[1].Split('\n').First(l => l.StartsWith("boss part ")).Split(' ')[5];
            // Each shot aims where its gun will be when the shell lands, about 0.6 s on.
            string taps = "touch " + (x8[0] + speed * 6 / 10) + " " + y + ";wait 0.5;touch " + (x8[1] + speed * 11 / 10) + " " + y + ";";

            string[] shows = HostProcess.Shows(HostProcess.Run(save, start + "wait 8;" + taps + "wait 2;show;wait 20;show"));
            Assert.DoesNotContain("boss part ", shows[0]);
            Assert.Contains("menu state: 16", shows[1]);
            Assert.Equal("2", RunTests.Saved(save, "boss1level"));
            Assert.Equal("1", RunTests.Saved(save, "destroyedBoss_1_Local"));
            File.Delete(look);
            File.Delete(save);
        }
    }
}
