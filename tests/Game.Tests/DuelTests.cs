/*
 * Tests the two-player duel by driving the host process with scripted taps and finger events on a
 * save that unlocks the duel, then reading the printed screens. Several tests first run the duel
 * once just to read where ships are parked or sailing. They then start a fresh run with the same
 * opening and aim at those coordinates, so they depend on each round laying out its ships the same
 * way. Ship lines are split on spaces: field 1 is the ship's name and fields 4 and 5 are its
 * screen position.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Game.Tests
{
    public class DuelTests
    {
        // A look at the first round: the first ship the player has parked, its show line split.
        static string[] Parked(string save, int player)
        {
            // Starts its own host run on the given save and takes the first matching line, so
            // repeated calls return the same ship.
            return HostProcess.Shows(HostProcess.Run(save, "click Btn_2P_Game;wait 5;show"))[0].Split('\n')
                .First(l => l.StartsWith("ship ") && l.EndsWith("of player " + player + " parked")).Split(' ');
        }

        [Fact]
        public void PlayerOneSailsIntoTheOtherCoastTwiceWinsAndBothCallARematchThenQuit()
        {
            string save = HostProcess.NewSave();
            File.WriteAllText(save, RunTests.Veteran + "twoPlayerGameUnlocked\tbool\ttrue\n");
            // A look at the first round, with the main menu gone: where player 1's ships wait to
            // be launched.
            string look = HostProcess.Shows(HostProcess.Run(save, "click Btn_2P_Game;wait 5;show"))[0];
            Assert.DoesNotContain("Panel_Missions", look);
            Assert.DoesNotContain("Btn_Play", look);
            // Gives one split line per parked ship of player 1, and each becomes a lane that is
            // tapped in turn below.
            var lanes = look.Split('\n').Where(l => l.StartsWith("ship ") && l.EndsWith("of player 1 parked")).Select(l => l.Split(' ')).ToList();
            Assert.NotEmpty(lanes);

            // Player 1 keeps launching from each lane; player 2 does nothing. A rematch, won
            // again, then home.
            StringBuilder launches = new StringBuilder();
            // Makes 100 passes over every lane at 0.2 s per tap. With three lanes that is 300 taps
            // and 60 s of play, and the same string is reused for the rematch.
            for (int i = 0; i < 100; i++)
                foreach (string[] l in lanes) launches.Append("touch " + l[4] + " " + l[5] + ";wait 0.2;");
            // The four shows fall at the win, after player 1's rematch tap, after player 2's tap
            // starts round 1, and after quitting.
            string cmds = "click Btn_2P_Game;wait 5;" + launches + "show;click Btn_Rematch_P1;show;click Btn_Rematch_P2;wait 1;show;wait 4;"
                + launches + "click Btn_Quit;wait 1;show";
            string output = HostProcess.Run(save, cmds);
            string[] shows = HostProcess.Shows(output);
            // The rematch resets both cannons; player two's has no weapon picker to close.
            Assert.DoesNotContain("error:", output);
            Assert.Contains("menu state: 19", shows[0]);
            Assert.Contains("duel result: player 1 winner_texture_HD, player 2 loser_texture_HD", shows[0]);
            Assert.Contains("P1_Score: 1", shows[0]);
            Assert.Contains("P2_Score: 0", shows[0]);
            Assert.Contains("Btn_Rematch_P1/Label: READY", shows[1]);
            Assert.Contains("menu state: 19", shows[1]);
            Assert.Contains("menu state: 6", shows[2]);
            Assert.Contains("Lbl_DuelSwipe_P1: Round 1", shows[2]);
            Assert.Contains("menu state: 1", shows[3]);
            Assert.Contains("Mission_1/Label: SURVIVE FOR 30 SECONDS", shows[3]);
            File.Delete(save);
        }

        [Fact]
        public void TheLockedDuelsInfoOffersThePackageAndClosesBackToTheMainMenu()
        {
            string save = HostProcess.NewSave();
            // This save gets no unlock line, so the duel button opens the info panel with a buy
            // offer. The purchase fails, its message is tapped away, and back closes the panel.
            string[] shows = HostProcess.Shows(HostProcess.Run(save, "click Btn_2P_Game;wait 1;click Btn_BuyDuel;wait 1;show;"
                + "click Panel_ShortMessage;wait 1;back;wait 1;show;click Btn_Play;show"));
            Assert.Contains("Panel_DuelInfo/Btn_BuyDuel", shows[0]);
            Assert.Contains("Lbl_Message: Oops, Purchase Failed.", shows[0]);
            Assert.DoesNotContain("Panel_DuelInfo", shows[1]);
            Assert.Contains("Mission_1/Label: SURVIVE FOR 30 SECONDS", shows[1]);
            Assert.Contains("menu state: 6", shows[2]);
            File.Delete(save);
        }
    
        [Fact]
        public void PlayerOnesFirstRoundShotSinksAShipPlayerTwoLaunched()
        {
            string save = HostProcess.NewSave();
            File.WriteAllText(save, RunTests.Veteran + "twoPlayerGameUnlocked\tbool\ttrue\n");
            // Player 2 launches a parked ship; a look finds where it is 3 s on.
            string[] p2 = Parked(save, 2);
            string launch = "click Btn_2P_Game;wait 5;touch " + p2[4] + " " + p2[5] + ";wait 3;";
            string[] sailing = HostProcess.Shows(HostProcess.Run(save, launch + "show"))[0].Split('\n')
                .First(l => l.StartsWith("ship " + p2[1] + " ")).Split(' ');

            // Player 1 fires just ahead of it, on their half.
            string[] shows = HostProcess.Shows(HostProcess.Run(save, launch + "touch " + sailing[4] + " " + (int.Parse(sailing[5]) - 46) + ";wait 0.3;show;wait 1;show"));
            // One of three shells is spent right after the shot, and a second later the ship's
            // line is gone.
            Assert.Contains("shells: 2/3", shows[0]);
            Assert.DoesNotContain("ship " + p2[1] + " ", shows[1]);
            File.Delete(save);
        }

        [Fact]
        public void AFifthFingerIsAFoulThatPausesTheDuelAsItsPauseButtonDoes()
        {
            string save = HostProcess.NewSave();
            File.WriteAllText(save, RunTests.Veteran + "twoPlayerGameUnlocked\tbool\ttrue\n");
            string[] parked = Parked(save, 1);
            // Four fingers down leave the duel playing, and the fifth brings the foul pause. All
            // five are lifted before Resume. The pause button then gives the same state 20, but
            // with a plain PAUSED label.
            string[] shows = HostProcess.Shows(HostProcess.Run(save, "click Btn_2P_Game;wait 5;finger 1 down 100 500;finger 2 down 200 500;"
                + "finger 3 down 300 500;finger 4 down 400 500;show;finger 5 down 500 500;wait 0.5;show;"
                + "finger 1 up;finger 2 up;finger 3 up;finger 4 up;finger 5 up;click Panel_DuelPause/Btn_Resume;wait 1;show;"
                + "click Btn_DuelPause;wait 1;show;click Panel_DuelPause/Btn_Resume;wait 1;show;"
                + "touch " + parked[4] + " " + parked[5] + ";wait 1;show"));
            Assert.Contains("menu state: 6", shows[0]);
            Assert.Contains("menu state: 20", shows[1]);
            Assert.Contains("Lbl_Paused: WARNING! | NO MORE THAN 4 | SIMULTANEOUS | TOUCHES ALLOWED", shows[1]);
            Assert.Contains("menu state: 6", shows[2]);
            Assert.Contains("Lbl_Paused: PAUSED", shows[3]);
            Assert.Contains("menu state: 20", shows[3]);
            Assert.Contains("menu state: 6", shows[4]);
            // After the foul the fingers work again: a tap launches the parked ship.
            Assert.Contains("ship " + parked[1] + " Boat at ", shows[5]);
            // The coordinates tell a launched ship apart from one still parked, since both print
            // as "Boat at" lines.
            Assert.DoesNotContain("ship " + parked[1] + " Boat at " + parked[4] + " " + parked[5], shows[5]);
            File.Delete(save);
        }
    }
}
