/*
 * Starts the game on a veteran save and checks the music and ambience lines printed by each "show"
 * command. One test turns music off in the menu, sees it stay off into a run and across a restart,
 * then turns it back on from the pause panel. The other checks that the menu ambience ends once a
 * run is under way.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
    public class SoundTests
    {
        [Fact]
        public void MusicTurnedOffStaysOffIntoARunAndTheNextStartUntilTurnedOn()
        {
            string save = HostProcess.NewSave();
            File.WriteAllText(save, RunTests.Veteran);
            // The three "show" commands give three snapshots in order: the menu before the toggle,
            // the menu after it, then the run three seconds in.
            string[] first = HostProcess.Shows(HostProcess.Run(save, "show;click Pnl_Stats_BtnsDown/Btn_Music;wait 1;show;click Btn_Play;wait 3;show"));
            Assert.Contains("music: Menu playing at volume 1.00, music on", first[0]);
            Assert.Contains("music: Menu playing at volume 0.00, music off", first[1]);
            Assert.Contains("music: Game playing at volume 0.00, music off", first[2]);
            // The second start below reads this "0" back from the same save, so the choice must
            // already be on disk at this point.
            Assert.Equal("0", RunTests.Saved(save, "musicOn"));

            // This time music is turned back on from the pause panel, not the menu, so both
            // toggles share one setting.
            string[] second = HostProcess.Shows(HostProcess.Run(save, "show;click Btn_Play;wait 3;click Btn_Pause;wait 1;click Panel_Pause/Btn_Music;click Btn_Resume;wait 1;show"));
            Assert.Contains("music: Menu playing at volume 0.00, music off", second[0]);
            // There are only two shows here, so index 1 is the snapshot taken a second after
            // resuming.
            Assert.Contains("music: Game playing at volume 1.00, music on", second[1]);
            Assert.Equal("1", RunTests.Saved(save, "musicOn"));
            File.Delete(save);
        }

        [Fact]
        public void TheMenusAmbienceFadesOutAndStopsInARun()
        {
            string save = HostProcess.NewSave();
            File.WriteAllText(save, RunTests.Veteran);
            // The menu gets ten seconds first so the ambience is at full volume. Twenty seconds in
            // the run leave time for it to fade and stop.
            string[] shows = HostProcess.Shows(HostProcess.Run(save, "wait 10;show;click Btn_Play;wait 20;show"));
            Assert.Contains("ambience: playing at volume 1.00", shows[0]);
            Assert.Contains("ambience: stopped at volume 0.00", shows[1]);
            File.Delete(save);
        }
    }
}
