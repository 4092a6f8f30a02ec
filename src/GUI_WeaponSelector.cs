/*
 * Links an NGUI weapon icon with a paired object. The instance with isNgui set writes itself into
 * its pair's myPair in Awake, so the two point at each other, and each frame it moves onto the
 * pair's screen position. TweenMyIcon and UnscheduleMyIcon act on the pair: they play its tween
 * and a sound, or set its button colors from WeaponManager.
 */
using System;
using UnityEngine;

[Serializable]
public class GUI_WeaponSelector : MonoBehaviour
{
	public GameObject myPair;

	public Camera nGuiCam;

	public bool isNgui;

	public virtual void Awake()
	{
		// Uses the legacy camera property of the object named NGUI_Camera.
		this.nGuiCam = GameObject.Find("NGUI_Camera").camera;
		// Only the NGUI side writes the link, so the other object's myPair is filled at runtime
		// even if it was left empty.
		if (this.isNgui)
		{
			((GUI_WeaponSelector) this.myPair.GetComponent(typeof(GUI_WeaponSelector))).myPair = this.gameObject;
		}
	}

	public virtual void Update()
	{
		if (this.isNgui)
		{
			// The pair's world position goes through the main camera to screen pixels, then
			// through nGuiCam back to a world point; z is then forced to 0.
			Vector3 glWpnbPairGameScreenPosition = UnityEngine.Camera.main.WorldToScreenPoint(this.myPair.transform.position);
			Vector3 glWpnbPairNguiScreenPosition = this.nGuiCam.ScreenToWorldPoint(glWpnbPairGameScreenPosition);
			this.transform.position = new Vector3(glWpnbPairNguiScreenPosition.x, glWpnbPairNguiScreenPosition.y, 0);
		}
	}

	public virtual void TweenMyIcon()
	{
		UIPlayTween tween1 = (UIPlayTween) this.myPair.GetComponent(typeof(UIPlayTween));
		tween1.Play(true);
		
		// When the pair is out of ammo, only the tween and the warning sound play, and the colors
		// stay as they are.
		if (((GUI_WpnButton) this.myPair.GetComponent(typeof(GUI_WpnButton))).outOfAmmo)
		{
			SoundManager.PlaySFX(SoundManager.Load("wpnSelector_outOfAmmo_04"), 1, 1);
		}
		else
		{
			// Otherwise every button state of the pair takes WeaponManager's equippedButtonColor.
			Color equippedColor = ((WeaponManager) GameObject.Find("WeaponManager").GetComponent(typeof(WeaponManager))).equippedButtonColor;
			SoundManager.PlaySFX(SoundManager.Load("wpnSelector_selectWpn_03"), 0.8f, 0.9f);
			((UIButtonColor) this.myPair.GetComponent(typeof(UIButtonColor))).defaultColor = equippedColor;
			((UIButtonColor) this.myPair.GetComponent(typeof(UIButtonColor))).hover = equippedColor;
			((UIButtonColor) this.myPair.GetComponent(typeof(UIButtonColor))).pressed = equippedColor;
			((UIButton) (UIButton) this.myPair.GetComponent(typeof(UIButton))).disabledColor = equippedColor;
			((UIButton) this.myPair.GetComponent(typeof(UIButton))).UpdateColor(true, true);
		}
	}

	/// <summary>
	/// Sets the pair's button colors in every state to boughtButtonColor, with no tween or sound.
	/// </summary>
	public virtual void UnscheduleMyIcon()
	{
		Color scheduledColor = ((WeaponManager) GameObject.Find("WeaponManager").GetComponent(typeof(WeaponManager))).boughtButtonColor;
		((UIButtonColor) this.myPair.GetComponent(typeof(UIButtonColor))).defaultColor = scheduledColor;
		((UIButtonColor) this.myPair.GetComponent(typeof(UIButtonColor))).hover = scheduledColor;
		((UIButtonColor) this.myPair.GetComponent(typeof(UIButtonColor))).pressed = scheduledColor;
		((UIButton) (UIButton) this.myPair.GetComponent(typeof(UIButton))).disabledColor = scheduledColor;
		((UIButton) this.myPair.GetComponent(typeof(UIButton))).UpdateColor(true, true);
	}

	public virtual void Main()
	{
	}
}
