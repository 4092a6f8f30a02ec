/*
 * Tests the menus by playing a veteran save through the host process. The checks cover pause,
 * resume, quit and the back key, both on the printed screens and in the saved values.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void PauseResumeThenQuitKeepsTheRunsCoinsButDoesNotCountThePlaythrough()
        {
            string look = HostProcess.NewSave(), save = HostProcess.NewSave();
            File.WriteAllText(look, RunTests.Veteran);
            File.WriteAllText(save, RunTests.Veteran);
            // A separate look run finds the first ship. The real run taps 40 less in y than the
            // ship's y at the same moment.
            string[] ship = HostProcess.Run(look, "click Btn_Play;wait 6;show").Split('\n').First(l => l.StartsWith("ship ")).Split(' ');
            string tap = ship[4] + " " + (int.Parse(ship[5]) - 40);

            string[] shows = HostProcess.Shows(HostProcess.Run(save, "click Btn_Play;wait 6;touch " + tap + ";wait 2;click Btn_Pause;wait 1;show;"
                + "wait 5;show;click Btn_Resume;wait 2;show;click Btn_Pause;wait 1;click Btn_Quit;wait 1;show;click Btn_Resume;click Btn_Yes;wait 2;show"));
            // Paused: the pause menu and the missions show, and the ships stand still.
            Assert.Contains("menu state: 7", shows[0]);
            Assert.Contains("Btn_Resume/Label: RESUME", shows[0]);
            Assert.Contains("Mission_1/Label:", shows[0]);
            string ships(string s) => string.Join("\n", s.Split('\n').Where(l => l.StartsWith("ship ")));
            // Taken five seconds apart while paused, the ship lines must match exactly.
            Assert.Equal(ships(shows[0]), ships(shows[1]));
            // Resumed: back in play, the ships sailing on.
            Assert.Contains("menu state: 6", shows[2]);
            Assert.DoesNotContain("RESUME", shows[2]);
            Assert.NotEqual(ships(shows[1]), ships(shows[2]));
            Assert.Contains("Lbl_Question: Quit This Game?", shows[3]);
            // The quit dialog is open when Btn_Resume is clicked, so that tap must go nowhere.
            Assert.Contains("nothing took the tap: Btn_Resume", string.Join("", shows));
            // Quit: the main menu, with the sunk boat's coins kept and the run not counted.
            Assert.Contains("menu state: 1", shows[4]);
            Assert.Contains("Btn_Play/Label: PLAY", shows[4]);
            // 105 is the veteran's 100 coins plus 5 earned in this run.
            Assert.Contains("CoinsPanel/Lbl_Coins: 105", shows[4]);
            Assert.Equal("105", RunTests.Saved(save, "Coins"));
            Assert.Equal("5", RunTests.Saved(save, "playthroughNo"));
            File.Delete(look);
            File.Delete(save);
        }

        [Fact]
        public void TheBackKeyClosesTheOpenMenu()
        {
            string save = HostProcess.NewSave();
            File.WriteAllText(save, RunTests.Veteran);
            // Opening the weapons gives state 5, and back must return to state 1.
            string[] shows = HostProcess.Shows(HostProcess.Run(save, "click Btn_Weapons;wait 1;show;back;wait 1;show"));
            Assert.Contains("menu state: 5", shows[0]);
            Assert.Contains("menu state: 1", shows[1]);
            Assert.Contains("Btn_Play/Label: PLAY", shows[1]);
            Assert.DoesNotContain("Btn_AllWeapons", shows[1]);
            File.Delete(save);
        }
    }
}
