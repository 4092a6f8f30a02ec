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
    }
}
