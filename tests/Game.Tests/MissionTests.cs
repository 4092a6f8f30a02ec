using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Game.Tests
{
    public class MissionTests
    {
        [Fact]
        public void ARunThatMeetsTheFirstMissionPaysItAndHandsOutTheNext()
        {
            string save = HostProcess.NewSave();
            File.WriteAllText(save, RunTests.Veteran);
            StringBuilder cmds = new StringBuilder("show;click Btn_Play;");
            for (int i = 0; i < 60; i++) cmds.Append("wait 2;");
            cmds.Append("show;click Panel_FinishMenu/Btn_Home;wait 1;click Btn_Yes;wait 2;click Panel_ShortMessage;wait 1;click Btn_Missions;wait 1;show");
            string[] shows = HostProcess.Shows(HostProcess.Run(save, cmds.ToString()));
            Assert.Contains("Mission_1/Label: SURVIVE FOR 30 SECONDS", shows[0]);
            Assert.Contains("menu state: 9", shows[1]);
            // The first mission finished is paid 1 x 10 coins; the catalogue's next row, the
            // fourth, takes its slot; it is all saved.
            Assert.Contains("Mission_1/Label: DESTROY 10 BOATS [10 TO GO]", shows[1]);
            Assert.Contains("CoinsPanel/Lbl_Coins: 110", shows[1]);
            Assert.Equal("110", RunTests.Saved(save, "Coins"));
            Assert.Equal("1", RunTests.Saved(save, "missionsFinished"));
            Assert.Equal("4", RunTests.Saved(save, "mission_1_No"));
            Assert.Equal("4", RunTests.Saved(save, "lastMission"));
            // The missions menu then shows the stats with the run just played.
            Assert.Contains("Total Playthroughs: 1 ", shows[2]);
            File.Delete(save);
        }

        [Fact]
        public void AWeaponUnlockIsAnnouncedOnceNotAtEveryStart()
        {
            // The missions handed out at the start reach the laser's unlock (the fourth).
            string save = HostProcess.NewSave();
            File.WriteAllText(save, RunTests.Veteran + "lastMission\tfloat\t2\n");
            Assert.Contains("Lbl_Message: Laser Unlocked!", HostProcess.Run(save, "show"));
            Assert.Equal("true", RunTests.Saved(save, "laserUnlocked"));

            // Past the catalogue's end every start hands missions out anew; the weapons unlocked
            // long ago are not announced again, and the play button takes the tap.
            string unlocked = "missionsFinished\tfloat\t26\nlastMission\tfloat\t28\n";
            foreach (string w in new[] { "laser", "shield", "homing", "machineGun", "torpedo", "cluster", "flamethrower" })
                unlocked += w + "Unlocked\tbool\ttrue\n";
            File.WriteAllText(save, RunTests.Veteran + unlocked);
            string[] shows = HostProcess.Shows(HostProcess.Run(save, "show;click Btn_Play;show"));
            Assert.DoesNotContain("Unlocked!", shows[0]);
            Assert.Contains("menu state: 6", shows[1]);
            File.Delete(save);
        }

        [Fact]
        public void SkippingAMissionPaysItsPriceAndReplacesIt()
        {
            string save = HostProcess.NewSave();
            File.WriteAllText(save, RunTests.Veteran.Replace("Coins\tint\t100", "Coins\tint\t1000"));
            string[] shows = HostProcess.Shows(HostProcess.Run(save, "click Btn_Missions;wait 1;click Mission_2/Btn_Skip;wait 1;show;click Btn_Yes;wait 3;show"));
            // 6 x (0 finished + 1) x 10 coins.
            Assert.Contains("Lbl_Question: Pay 60 Coins | To Skip This | Mission?", shows[0]);
            Assert.Contains("Mission_2/Label: DESTROY 10 BOATS [10 TO GO]", shows[1]);
            Assert.Contains("CoinsPanel/Lbl_Coins: 940", shows[1]);
            Assert.Equal("940", RunTests.Saved(save, "Coins"));
            Assert.Equal("4", RunTests.Saved(save, "mission_2_No"));
            File.Delete(save);
        }

        [Fact]
        public void TheFifthMissionFinishedRaisesTheRankToFighter()
        {
            string save = HostProcess.NewSave();
            File.WriteAllText(save, RunTests.Veteran + "missionsFinished\tfloat\t4\n");
            StringBuilder cmds = new StringBuilder("click Btn_Play;wait 60;");
            for (int i = 0; i < 70; i++) cmds.Append("wait 0.5;show;");
            string output = HostProcess.Run(save, cmds.ToString());
            // The rank switch shows the new rank, and the finish menu's wheel keeps it; the fifth
            // mission pays 5 x 10 coins.
            Assert.Contains("Panel_RankSwitch/Bkgnd_RankHeadline/Label_Rank: FIGHTER", output);
            Assert.Contains("Panel_FinishMenu/Anchor_TopRight/Bkgnd_RankHeadline/Label_Rank: FIGHTER", HostProcess.Shows(output).Last());
            Assert.Equal("150", RunTests.Saved(save, "Coins"));
            File.Delete(save);
        }
    }
}
