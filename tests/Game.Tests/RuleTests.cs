/*
 * Calls two game routines inside this process: number formatting and reading the mission table
 * from a registered text asset.
 */
using Xunit;

namespace Game.Tests
{
    // Rules the jobs rest on, through the game's own code.
    public class RuleTests
    {
        [Fact]
        public void PretifyNumberGroupsThousandsWithSpaces()
        {
            GUI_Control gui = new GUI_Control();
            Assert.Equal("1 234 567", gui.PretifyNumber(1234567));
            Assert.Equal("12 345", gui.PretifyNumber(12345));
            Assert.Equal("999", gui.PretifyNumber(999));
        }

        [Fact]
        public void AMissionTableWithCrLfEndingsReadsAsWithLfAndASecondReadStartsOver()
        {
            // The flag is set first, and this table is registered as the missions asset, so Awake
            // reads it. The finally block removes the asset so that later tests do not see it.
            GUI_Control.usingMissions_2 = false;
            UnityEngine.Resources.registered["missions"] = new UnityEngine.TextAsset { text =
                "Mission No,Do What,Goal Min,Goal Max,Extra,Total/Local\r\n1,Destroy,10,,BOATS,Total\r\n2,Survive,30,60,,Local\r\n\r\n" };
            try
            {
                MissionReader reader = new MissionReader();
                reader.Awake();
                reader.Awake();
                // Reading twice still gives three entries, so the second Awake starts the list
                // over. The empty Goal Max reads as 0.
                Assert.Equal(3, MissionReader.allMissionsList.Count);
                Assert.Equal((int)Stat.boatsDestroyedTotal, MissionReader.allMissionsList[1].toWatch);
                Assert.Equal(0, MissionReader.allMissionsList[1].goalMax);
                Assert.Equal((int)Stat.survivedLocal, MissionReader.allMissionsList[2].toWatch);
                Assert.Equal(60, MissionReader.allMissionsList[2].goalMax);
            }
            finally { UnityEngine.Resources.registered.Remove("missions"); }
        }
    }
}
