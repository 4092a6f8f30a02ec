/*
 * Each click switches the button between its Menu look and its Back look. isBackBtn starts false,
 * so the first click shows "Back" with the brown sprite and turns escapeActive on. The next click
 * restores "Menu", the orange sprite, and turns escapeActive off. Both the normal sprite and the
 * current sprite are set.
 */
using UnityEngine;

public class GUI_MainMenuBtn : MonoBehaviour {

	private bool isBackBtn;
	
	public void OnClick () {
		ToggleButtonDesign();
	}
	
	public void ToggleButtonDesign () {
		isBackBtn = !isBackBtn;
		
		
		if(!isBackBtn) {
			(this.gameObject.GetComponent(typeof(UIButton)) as UIButton).normalSprite = "atlas_title_orange_U";
			(this.gameObject.GetComponent(typeof(UIButton)) as UIButton).SetSprite("atlas_title_orange_U");
			(this.transform.Find("Label").gameObject.GetComponent(typeof(UILabel)) as UILabel).text = "Menu";
			(this.gameObject.GetComponent(typeof(GUI_AndroidBack)) as GUI_AndroidBack).escapeActive = false;
		} else {
			(this.gameObject.GetComponent(typeof(UIButton)) as UIButton).normalSprite = "atlas_button_brown_DL";
			(this.gameObject.GetComponent(typeof(UIButton)) as UIButton).SetSprite("atlas_button_brown_DL");
			(this.transform.Find("Label").gameObject.GetComponent(typeof(UILabel)) as UILabel).text = "Back";
			(this.gameObject.GetComponent(typeof(GUI_AndroidBack)) as GUI_AndroidBack).escapeActive = true;
		}
		
	}
}
