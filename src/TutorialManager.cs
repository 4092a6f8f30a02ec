/*
 * Points a hand marker at the first weapon button that is not yet marked unlocked and records in
 * SecuredPlayerPrefs when the hint is finished, so it stays off in later sessions. Start loads
 * that flag, and both CheckWeaponTuts and DisableWeaponTuts can set it.
 */
using UnityEngine;

[System.Serializable]
public class TutorialManager : MonoBehaviour {
	
	public bool showTutorials = true;
	public GameObject tutorialHandAtFinish;
	public GameObject[] wpnButtons;
	public GameObject tutorialSign;
	public bool weaponTutorialDone = false;
	
	public virtual void Start () {
	    weaponTutorialDone = SecuredPlayerPrefs.GetBool("weaponTutorialDone", false);
	}

    /// <summary>
    /// Does nothing once the flag is set. Otherwise the hand follows the button that CheckWpnUnlock
    /// returns; a null result ends the hint for good.
    /// </summary>
    public virtual void CheckWeaponTuts () {
		if (!weaponTutorialDone) {
			GameObject _unlockedWeapon = CheckWpnUnlock();
			if (_unlockedWeapon != null) {
				tutorialHandAtFinish.SetActive(true);
				tutorialHandAtFinish.transform.position = _unlockedWeapon.transform.position;
				((UILabel)tutorialHandAtFinish.transform.Find("Sprite_Hand/Label_Hand").gameObject.GetComponent(typeof(UILabel))).text = "TAP FOR INFO";
			}
			else {
				tutorialHandAtFinish.SetActive(false);
				weaponTutorialDone = true;
				SecuredPlayerPrefs.SetBool("weaponTutorialDone", true);
			}
		}
	}
	
	public virtual void DisableWeaponTuts () {
		tutorialHandAtFinish.SetActive(false);
		weaponTutorialDone = true;
		SecuredPlayerPrefs.SetBool("weaponTutorialDone", true);
	}
	
	/// <summary>
	/// Checks the buttons in array order and returns the first one whose unlocked is false. It
	/// returns null when every button is unlocked or the array is empty.
	/// </summary>
	public virtual GameObject CheckWpnUnlock () {
		GameObject unlockedWpn;
		for (int i = 0; i < wpnButtons.Length; i++) {
			if (!((GUI_WpnButton)wpnButtons[i].GetComponent(typeof(GUI_WpnButton))).unlocked) {
				unlockedWpn = wpnButtons[i];
				return unlockedWpn;
			}
		}
		unlockedWpn = null;
		return unlockedWpn;
	}
	
	public virtual void HideTutorialSign () {
		if (tutorialSign.activeSelf == true)
			tutorialSign.SetActive(false);
	}
	
	public virtual void ShowTutorialSign () {
		if (tutorialSign.activeSelf == false)
			tutorialSign.SetActive(true);
	}
}
