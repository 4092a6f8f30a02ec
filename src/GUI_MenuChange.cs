/*
 * Switches the shared menu state and records the state it left. With toggle set, the target
 * becomes the state just left, so calls alternate between the two.
 */
using UnityEngine;

public class GUI_MenuChange : MonoBehaviour {

	public bool toggle;
	public int nextMenuState;
	
	public void MenuChange () {
		GUI_Control.previousMenuState = GUI_Control.menuState;
		
		GUI_Control.menuState = nextMenuState;
		
		if(toggle) nextMenuState = GUI_Control.previousMenuState;
	}
}
