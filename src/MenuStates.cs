// The menu states that are named; GUI_Control.menuState holds them as plain ints.
public class MenuStates
{
	public enum MENUSTATE
	{
		NEWS = 13
	}
}
