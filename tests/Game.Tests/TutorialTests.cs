/*
 * Checks two tutorial hints by the text in "show" snapshots. The tap-to-shoot hint must come once
 * on a first run and never after. The free-coins tip must come only with the eighth run's end in
 * one session and lead on from its Yes button.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
        [Fact]
        public void FirstRunTeachesTapToShootOnceOnly()
        {
            // A fresh save: a look finds when the hand comes up, and where it points.
            string look = HostProcess.NewSave(), save = HostProcess.NewSave();
            StringBuilder cmds = new StringBuilder("click Btn_Play;");
            // This gives one snapshot per second for twenty seconds after Play, so a snapshot's
            // index counts the seconds, less one.
            for (int i = 0; i < 20; i++) cmds.Append("wait 1;show;");
            string[] shows = HostProcess.Shows(HostProcess.Run(look, cmds.ToString()));
            int at = System.Array.FindIndex(shows, s => s.Contains("TAP TO SHOOT"));
            Assert.True(at >= 0, "the tutorial asks to tap");
            // The line "tutorial hand at X Y" splits on spaces into five words, so words 3 and 4
            // are the coordinates passed to "touch".
            string[] hand = shows[at].Split('\n').First(l => l.StartsWith("tutorial hand at ")).Split(' ');

            // The hint was showing in snapshot "at", taken at+1 seconds after Play; for example,
            // at = 4 means waiting 5.
            string[] run = HostProcess.Shows(HostProcess.Run(save, "click Btn_Play;wait " + (at + 1) + ";show;touch " + hand[3] + " " + hand[4]
                + ";wait 2;show;click Panel_ShortMessage;wait 60"));
            Assert.Contains("TutorialInfo/Label: TAP TO SHOOT | THE ENEMY", run[0]);
            Assert.Contains("Lbl_Message: Great! | Static targets are easy. | Try shooting the moving enemies.", run[1]);
            Assert.Equal("true", RunTests.Saved(save, "generalTutorialComplete"));

            // The same twenty-second script on the now completed save must never bring the hint
            // back.
            string again = HostProcess.Run(save, cmds.ToString());
            Assert.DoesNotContain("TAP TO SHOOT", again);
            File.Delete(look);
            File.Delete(save);
        }

        [Fact]
        public void FreeCoinsTipComesWithTheAdAfterSeveralRunsAndOpensTheShop()
        {
            // Eight runs in one session: the third and eighth end with a video ad, and from the fourth
            // on the tip waits for one.
            string save = HostProcess.NewSave();
            StringBuilder cmds = new StringBuilder();
            // The first run starts from Play; each later one dismisses the message and replays.
            // Every run is force-finished and shown, so snapshots 0 to 7 are the ends of runs 1 to
            // 8.
            for (int i = 1; i <= 8; i++)
                cmds.Append(i == 1 ? "click Btn_Play" : "click Panel_ShortMessage;wait 1;click Btn_Replay").Append(";wait 2;click Btn_ForceFinish;wait 3;show;");
            string[] shows = HostProcess.Shows(HostProcess.Run(save, cmds + "click Btn_Yes;wait 2;show", "--testing"));
            Assert.DoesNotContain(shows.Take(7), s => s.Contains("FREE!"));
            Assert.Contains("Lbl_Question: You can get coins and repair-kits for | FREE! | Take a look?", shows[7]);
            // Snapshot 8 comes from the last "show", taken two seconds after Btn_Yes.
            Assert.Contains("menu state: 4", shows[8]);
            File.Delete(save);
        }
    }
}
