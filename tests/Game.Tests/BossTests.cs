/*
 * Tests the boss fights by running the host as a separate process on a prepared save, sending it
 * scripted taps and waits, and reading its show output. The aiming test runs the same start twice:
 * a first run only measures where the boss's guns are and how fast they move, and a second run
 * fires at the predicted spots. It therefore relies on the boss taking the same path each time.
 * Results are checked in the printed screens and in the save file afterwards.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Game.Tests
{
    public class BossTests
    {
        [Fact]
        public void DestroyingTheFirstBossesGunsWinsTheFightAndTheNextLevel()
        {
            // Both saves get the same text, so the look run and the fight run start alike, and the
            // look run writes to its own file so the fight's save stays as written.
            string unlocked = RunTests.Veteran + "bossFightUnlocked\tint\t1\n";
            string look = HostProcess.NewSave(), save = HostProcess.NewSave();
            File.WriteAllText(look, unlocked);
            File.WriteAllText(save, unlocked);
            const string start = "click Btn_NewBossFight;wait 1;click Btn_Boss_1;";
            // A look at the boss sweeping in: its guns' places two seconds apart give its speed.
            string[] seen = HostProcess.Shows(HostProcess.Run(look, start + "wait 6;show;wait 2;show"));
            // Field 4 of a boss part line is its x. The speed is x per second with integer
            // division, so guns at 300 and then at 400 give 50.
            int[] Xs(string s) => s.Split('\n').Where(l => l.StartsWith("boss part Boss_Destroyer")).Select(l => int.Parse(l.Split(' ')[4])).ToArray();
            int[] x6 = Xs(seen[0]), x8 = Xs(seen[1]);
            int speed = (x8[0] - x6[0]) / 2;
            // Every tap uses the y of the first boss part in the second look. The second tap comes
            // 0.5 s after the first, so its lead is 0.5 + 0.6 = 1.1 s, and with speed 50 the two
            // taps sit 30 and 55 past the guns' places.
            string y = seen[1].Split('\n').First(l => l.StartsWith("boss part ")).Split(' ')[5];
            // Each shot aims where its gun will be when the shell lands, about 0.6 s on.
            string taps = "touch " + (x8[0] + speed * 6 / 10) + " " + y + ";wait 0.5;touch " + (x8[1] + speed * 11 / 10) + " " + y + ";";

            // With its guns gone it dies at the end of its next pass.
            string[] shows = HostProcess.Shows(HostProcess.Run(save, start + "wait 8;" + taps + "wait 2;show;wait 30;show"));
            Assert.DoesNotContain("boss part ", shows[0]);
            Assert.Contains("menu state: 16", shows[1]);
            Assert.Equal("2", RunTests.Saved(save, "boss1level"));
            Assert.Equal("1", RunTests.Saved(save, "destroyedBoss_1_Local"));
            File.Delete(look);
            File.Delete(save);
        }

        [Fact]
        public void ALevelThreeGunFallsToTheThirdHit()
        {
            string save = HostProcess.NewSave();
            File.WriteAllText(save, RunTests.Veteran + "bossFightUnlocked\tint\t1\nboss1level\tint\t3\n");
            const string start = "click Btn_NewBossFight;wait 1;click Btn_Boss_1;";
            string[] seen = HostProcess.Shows(HostProcess.Run(save, start + "wait 6;show;wait 1;show"));
            int X(string s) => int.Parse(s.Split('\n').First(l => l.StartsWith("boss part Boss_Destroyer(Clone)/Gun_1 ")).Split(' ')[4]);
            int x6 = X(seen[0]), speed = X(seen[1]) - x6;
            // Three taps 0.84 s apart, each aimed where the gun will be when its shell lands.
            StringBuilder cmds = new StringBuilder(start + "wait 8;");
            // The taps start 2 s after the look, and the shell flies about 0.6 s, which gives 2.6
            // s of travel. For example, x6 = 300 and speed 40 give 404, and then 437.6, which the
            // "0" format prints as 438.
            for (int i = 0; i < 3; i++)
                cmds.Append("touch " + (x6 + speed * (2.6 + i * 0.84)).ToString("0") + " 842;wait 0.8;show;");
            string[] shows = HostProcess.Shows(HostProcess.Run(save, cmds.ToString()));
            // Each tap has its own show, so the gun still stands after the second hit and is gone
            // after the third.
            Assert.Contains("/Gun_1 ", shows[1]);
            Assert.DoesNotContain("/Gun_1 ", shows[2]);
            File.Delete(save);
        }

        [Fact]
        public void OnlyUnlockedBossesTakeATapTheOthersTellWhatUnlocksThem()
        {
            string save = HostProcess.NewSave();
            File.WriteAllText(save, RunTests.Veteran + "bossFightUnlocked\tint\t1\n");
            string output = HostProcess.Run(save, "click Btn_NewBossFight;wait 1;click Btn_Boss_3;click QuasiBtn_Boss_3;wait 1;show");
            Assert.Contains("nothing took the tap: Btn_Boss_3", output);
            Assert.Contains("More Missions To Unlock This Boss Fight", HostProcess.Shows(output)[0]);
            Assert.Contains("Btn_Boss_1/Label: CONTINENTAL DESTROYER", HostProcess.Shows(output)[0]);
            Assert.Contains("menu state: 15", HostProcess.Shows(output)[0]);
            File.Delete(save);
        }
    }
}
