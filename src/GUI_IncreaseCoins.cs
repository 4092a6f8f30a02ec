/*
 * On click, either asks the Unibill object to buy packageIndex when no short message is showing,
 * or adds coinIncrease straight to the shared coin total and refreshes the display.
 */
using UnityEngine;

public class GUI_IncreaseCoins : MonoBehaviour {
	
	public bool buyingInApp;
	public int packageIndex;
	public int coinIncrease;
	
	public void OnClick() {
		if(buyingInApp) {
			if(!(GameObject.Find("GUI_Control").GetComponent(typeof(GUI_Control)) as GUI_Control).shortMessageDisplayed) {
				GameObject.Find("UnibillManager").SendMessage("InitiatePurchase", packageIndex);
			}
		} else {
			GUI_Control.coins += coinIncrease;
			GameObject guiObj = GameObject.Find("GUI_Control");
			
			(guiObj.GetComponent(typeof(GUI_Control)) as GUI_Control).SetCoinsNo();
		}
	}
}
