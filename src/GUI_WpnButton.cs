/*
 * Drives one weapon button in the NGUI shop and in-game screens, mapping the weapon named by wpn
 * onto the matching WeaponManager statics. UpdateVars copies that weapon's state into private
 * fields, and most other methods read those cached fields; ClickedWpnBtn, UpdateAmmoBar and
 * ShowLockedWpnInfo refresh them first, while SetWeaponIcon does so only when asked. A click
 * either fills the single-weapon panel and hands its Buy and Refill buttons this weapon's name,
 * or, on those inner buttons, forwards a buy, upgrade or refill request with its price to
 * GUI_Control. SetWeaponIcon and UpdateAmmoBar restyle the button for its locked, unbought, empty
 * or ready state.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GUI_WpnButton : MonoBehaviour
{
	// --- VARS ---
	// ------------
	public string wpn;
	/// <summary>
	/// Role flags: ClickedWpnBtn tests fromMenuButton and fromFinishedButton first, then buyBtn,
	/// upgradeBtn and refillBtn in that order, so only the first role whose conditions hold acts on
	/// a click.
	/// </summary>
	public bool upgradeBtn;
	public bool refillBtn;
	public bool buyBtn;
	/// <summary>
	/// When set, locked and unbought weapons show the shared "weapon_locked" sprite instead of a
	/// dimmed copy of the weapon sprite.
	/// </summary>
	public bool atGameButton;
	public bool fromMenuButton;
	public bool fromFinishedButton;
	/// <summary>
	/// Shown with the missions-left text only while the weapon is locked and next is true;
	/// otherwise it is hidden whenever it is assigned.
	/// </summary>
	public GameObject myLabel;
	public bool next;
	/// <summary>
	/// Filled by UpdateVars; until its first run they keep their defaults of false, 0 and null.
	/// </summary>
	bool isBought;
	int wpnPrice;
	int upgradePrice;
	int level;
	int refillPrice;
	int ammoMax;
	int ammoLeft;
	string wpnCaps;
	Texture2D tutorialImage;
	string spriteName;
	/// <summary>
	/// Recomputed at the end of every UpdateVars: true when ammoLeft is 0 or less.
	/// </summary>
	public bool outOfAmmo;
	bool wasOutOfAmmo;
	public bool unlocked;
	private GUI_Control guiControl;
	private GUI_BackBtn singleMenuBackBtn;


	/// <summary>
	/// Caches GUI_Control and the GUI_BackBtn under menu panel 14, then waits three frames before
	/// the first UpdateVars, so a method reading the cached fields before then sees only defaults.
	/// </summary>
	IEnumerator Start() {
		guiControl = GameObject.Find("GUI_Control").GetComponent<GUI_Control>();
		singleMenuBackBtn = (GUI_BackBtn)guiControl.menuPanels[14].transform.Find(
			"Btn_Back").gameObject.GetComponent(typeof(GUI_BackBtn));
		yield return null;
		yield return null;
		yield return null;
		UpdateVars();
	}

	public virtual void UpdateVars() {
		switch (wpn) {
			case "All Weapons":
				unlocked = true;
				isBought = true;
				wpnPrice = 10;
				upgradePrice = 10;
				// "All Weapons" aggregates the seven ammo weapons: ammoMax and ammoLeft are sums,
				// and it sets no level, caption or tutorial image, so those keep earlier values.
				ammoMax = (int)(WeaponManager.homingAmmoStatic + WeaponManager.torpedoAmmoStatic + WeaponManager.clusterAmmoStatic + WeaponManager.shieldAmmoStatic + WeaponManager.machineGunAmmoStatic + WeaponManager.flamethrowerAmmoStatic + WeaponManager.laserAmmoStatic);
				ammoLeft = (int)(WeaponManager.homingAmmoLeft + WeaponManager.torpedoAmmoLeft + WeaponManager.clusterAmmoLeft + WeaponManager.shieldAmmoLeft + WeaponManager.machineGunAmmoLeft + WeaponManager.flamethrowerAmmoLeft + WeaponManager.laserAmmoLeft);
				// Each term is (capacity − left) × unit price, rounded; e.g. capacity 10 with 4
				// left at 2.5 per shot gives 6 × 2.5 = 15. Rounding each weapon before summing can
				// differ from rounding the total.
				int laserPrice = (int)Mathf.Round((WeaponManager.laserAmmoStatic - WeaponManager.laserAmmoLeft)*WeaponManager.laserAmmoPriceStatic);
				int homingPrice = (int)Mathf.Round((WeaponManager.homingAmmoStatic - WeaponManager.homingAmmoLeft)*WeaponManager.homingAmmoPriceStatic);
				int torpedoPrice = (int)Mathf.Round((WeaponManager.torpedoAmmoStatic - WeaponManager.torpedoAmmoLeft)*WeaponManager.torpedoAmmoPriceStatic);
				int clusterPrice = (int)Mathf.Round((WeaponManager.clusterAmmoStatic - WeaponManager.clusterAmmoLeft)*WeaponManager.casetAmmoPriceStatic);
				int flamethrowerPrice = (int)Mathf.Round((WeaponManager.flamethrowerAmmoStatic - WeaponManager.flamethrowerAmmoLeft)*WeaponManager.flamethrowerAmmoPriceStatic);
				int machinegunPrice = (int)Mathf.Round((WeaponManager.machineGunAmmoStatic - WeaponManager.machineGunAmmoLeft) * WeaponManager.machineGunAmmoPriceStatic);
				int shieldPrice = (int)Mathf.Round((WeaponManager.shieldAmmoStatic - WeaponManager.shieldAmmoLeft) * WeaponManager.shieldAmmoPriceStatic);
				refillPrice = laserPrice + homingPrice + torpedoPrice + clusterPrice + flamethrowerPrice + machinegunPrice + shieldPrice;
				break;
			case "Mine":
				// Mines have no unlock and no ammo store: they are always on offer, and their limit
				// stands for the ammo. A click buys or upgrades them as it does the other weapons.
				isBought = WeaponManager.mineBought;
				unlocked = true;
				wpnPrice = WeaponManager.minePriceStatic;
				upgradePrice = WeaponManager.mineUpgradePriceStatic;
				level = WeaponManager.mineLevelStatic;
				ammoMax = WeaponManager.mineLimitStatic;
				ammoLeft = WeaponManager.mineLimitStatic;
				break;
			case "Homing Missile":
				isBought = WeaponManager.homingBought;
				unlocked = WeaponManager.homingUnlocked;
				wpnPrice = WeaponManager.homingPriceStatic;
				upgradePrice = WeaponManager.homingUpgradePriceStatic;
				level = WeaponManager.homingLevelStatic;
				ammoMax = (int)WeaponManager.homingAmmoStatic;
				ammoLeft = (int)WeaponManager.homingAmmoLeft;
				// Only missing ammo is charged, so a full weapon has a refill price of 0.
				refillPrice = (int)Mathf.Round((WeaponManager.homingAmmoStatic - WeaponManager.homingAmmoLeft) * WeaponManager.homingAmmoPriceStatic);
				// Tutorial images are indexed 0 to 6 in the order Homing, Torpedo, Cluster,
				// Shield, Machine Gun, Flamethrower, Laser.
				tutorialImage = AtlasManager.wpnTuts[0];
				wpnCaps = "HOMING MISSILE";
				break;
			case "Torpedo":
				isBought = WeaponManager.torpedoBought;
				unlocked = WeaponManager.torpedoUnlocked;
				wpnPrice = WeaponManager.torpedoPriceStatic;
				upgradePrice = WeaponManager.torpedoUpgradePriceStatic;
				level = WeaponManager.torpedoLevelStatic;
				ammoMax = (int)WeaponManager.torpedoAmmoStatic;
				ammoLeft = (int)WeaponManager.torpedoAmmoLeft;
				refillPrice = (int)Mathf.Round((WeaponManager.torpedoAmmoStatic - WeaponManager.torpedoAmmoLeft) * WeaponManager.torpedoAmmoPriceStatic);
				tutorialImage = AtlasManager.wpnTuts[1];
				wpnCaps = "TORPEDO";
				break;
			case "Cluster Bomb":
				isBought = WeaponManager.casetBought;
				unlocked = WeaponManager.clusterUnlocked;
				wpnPrice = WeaponManager.casetPriceStatic;
				upgradePrice = WeaponManager.casetUpgradePriceStatic;
				level = WeaponManager.casetLevelStatic;
				ammoMax = (int)WeaponManager.clusterAmmoStatic;
				ammoLeft = (int)WeaponManager.clusterAmmoLeft;
				refillPrice = (int)Mathf.Round((WeaponManager.clusterAmmoStatic - WeaponManager.clusterAmmoLeft) * WeaponManager.casetAmmoPriceStatic);
				tutorialImage = AtlasManager.wpnTuts[2];
				wpnCaps = "CLUSTER BOMB";
				break;
			case "Splash":
				// Same as Mine.
				isBought = WeaponManager.splashBought;
				unlocked = true;
				wpnPrice = WeaponManager.splashPriceStatic;
				upgradePrice = WeaponManager.splashUpgradePriceStatic;
				level = WeaponManager.splashLevelStatic;
				ammoMax = WeaponManager.splashLimitStatic;
				ammoLeft = WeaponManager.splashLimitStatic;
				break;
			case "Shield":
				isBought = WeaponManager.shieldBought;
				unlocked = WeaponManager.shieldUnlocked;
				wpnPrice = WeaponManager.shieldPriceStatic;
				upgradePrice = WeaponManager.shieldUpgradePriceStatic;
				level = WeaponManager.shieldLevelStatic;
				ammoMax = (int)WeaponManager.shieldAmmoStatic;
				ammoLeft = (int)WeaponManager.shieldAmmoLeft;
				refillPrice = (int)Mathf.Round((WeaponManager.shieldAmmoStatic - WeaponManager.shieldAmmoLeft) * WeaponManager.shieldAmmoPriceStatic);
				tutorialImage = AtlasManager.wpnTuts[3];
				wpnCaps = "SHIELD";
				break;
			case "Machine Gun":
				isBought = WeaponManager.machineGunBought;
				unlocked = WeaponManager.machineGunUnlocked;
				wpnPrice = WeaponManager.machineGunPriceStatic;
				upgradePrice = WeaponManager.machineGunUpgradePriceStatic;
				level = WeaponManager.machineGunLevelStatic;
				ammoMax = (int)WeaponManager.machineGunAmmoStatic;
				ammoLeft = (int)WeaponManager.machineGunAmmoLeft;
				refillPrice = (int)Mathf.Round((WeaponManager.machineGunAmmoStatic - WeaponManager.machineGunAmmoLeft) * WeaponManager.machineGunAmmoPriceStatic);
				tutorialImage = AtlasManager.wpnTuts[4];
				wpnCaps = "MACHINE GUN";
				break;
			case "Flamethrower":
				isBought = WeaponManager.flamethrowerBought;
				unlocked = WeaponManager.flamethrowerUnlocked;
				wpnPrice = WeaponManager.flamethrowerPriceStatic;
				upgradePrice = WeaponManager.flamethrowerUpgradePriceStatic;
				level = WeaponManager.flamethrowerLevelStatic;
				ammoMax = (int)WeaponManager.flamethrowerAmmoStatic;
				ammoLeft = (int)WeaponManager.flamethrowerAmmoLeft;
				refillPrice = (int)Mathf.Round((WeaponManager.flamethrowerAmmoStatic - WeaponManager.flamethrowerAmmoLeft) * WeaponManager.flamethrowerAmmoPriceStatic);
				tutorialImage = AtlasManager.wpnTuts[5];
				wpnCaps = "FLAMETHROWER";
				break;
			case "Laser":
				isBought = WeaponManager.laserBought;
				unlocked = WeaponManager.laserUnlocked;
				wpnPrice = WeaponManager.laserPriceStatic;
				upgradePrice = WeaponManager.laserUpgradePriceStatic;
				level = WeaponManager.laserLevelStatic;
				ammoMax = (int)WeaponManager.laserAmmoStatic;
				ammoLeft = (int)WeaponManager.laserAmmoLeft;
				refillPrice = (int)Mathf.Round((WeaponManager.laserAmmoStatic - WeaponManager.laserAmmoLeft) * WeaponManager.laserAmmoPriceStatic);
				tutorialImage = AtlasManager.wpnTuts[6];
				wpnCaps = "LASER";
				break;
		}
		// Mine and Splash set ammoLeft to their limit, so they count as out of ammo only when that
		// limit is 0 or less.
		if (ammoLeft > 0) {
			outOfAmmo = false;
		}
		else {
			outOfAmmo = true;
		}
	}

	public virtual void ClickedWpnBtn() {
		UpdateVars();
		// Both origins disable colliders on their own panel and on panel 14, run MenuChange,
		// record the back target and play the panel tweens forward; the finished-screen origin
		// also plays panel 1.
		if (fromMenuButton) {
			((GUI_PnlColliders)this.guiControl.menuPanels[5].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
			((GUI_PnlColliders)this.guiControl.menuPanels[14].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
			((GUI_MenuChange)this.gameObject.GetComponent(typeof(GUI_MenuChange))).MenuChange();
			this.singleMenuBackBtn.MyBackWas();
			((UIPlayTween)this.guiControl.menuPanels[5].GetComponent(typeof(UIPlayTween))).Play(true);
			((UIPlayTween)this.guiControl.menuPanels[14].GetComponent(typeof(UIPlayTween))).Play(true);
		}
		else if (fromFinishedButton) {
			((GUI_PnlColliders)this.guiControl.menuPanels[9].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
			((GUI_PnlColliders)this.guiControl.menuPanels[14].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
			((GUI_MenuChange)this.gameObject.GetComponent(typeof(GUI_MenuChange))).MenuChange();
			this.singleMenuBackBtn.MyBackWas();
			((UIPlayTween)this.guiControl.menuPanels[9].GetComponent(typeof(UIPlayTween))).Play(true);
			((UIPlayTween)this.guiControl.menuPanels[14].GetComponent(typeof(UIPlayTween))).Play(true);
			((UIPlayTween)this.guiControl.menuPanels[1].GetComponent(typeof(UIPlayTween))).Play(true);
		}
		// Child objects are found by fixed paths; if one is renamed, Find returns null and the
		// following .gameObject access throws.
		if (fromMenuButton || fromFinishedButton) {
			GameObject uiContainer = GameObject.Find("UI Root (2D)");
			Transform singleWpnMenu = uiContainer.transform.Find(
				"NGUI_Camera/Anchor_Central/Container_Weapons/Panel_SingleWpnMenu");
			GameObject wpnName = singleWpnMenu.Find("SingleWpnMenuBox/Label_SingleWpnMenuHeadline").gameObject;
			GameObject wpnIcon = singleWpnMenu.Find("Bkgnd_WpnIcon/Background").gameObject;
			GameObject btnBuy = singleWpnMenu.Find("Btn_WpnBuy").gameObject;
			GameObject btnRefill = singleWpnMenu.Find("Btn_WpnRefill").gameObject;
			GameObject barAmmo = singleWpnMenu.Find("Bar_Ammo").gameObject;
			GameObject wpnTut = singleWpnMenu.Find("Bkgnd_WpnTutorial").gameObject;
			GameObject lblUnlock = singleWpnMenu.Find("Lbl_UnlockWeapon").gameObject;
			(wpnName.GetComponent(typeof(UILabel)) as UILabel).text = wpnCaps;
			// Local copy of this button's Background sprite name; it shadows the spriteName field,
			// which stays unset.
			string spriteName = ((UISprite)this.transform.Find("Background").gameObject.GetComponent(typeof(UISprite))).spriteName;
			(wpnIcon.GetComponent(typeof(UISprite)) as UISprite).spriteName = spriteName;
			(wpnTut.GetComponent(typeof(UITexture)) as UITexture).mainTexture = tutorialImage as Texture;
			(btnBuy.GetComponent(typeof(GUI_WpnButton)) as GUI_WpnButton).wpn = wpn;
			(btnBuy.transform.Find("Label").gameObject.GetComponent(typeof(UILabel)) as UILabel).text = "Buy Weapon" + "\n" + "For" + "\n" + PretifyNumber(wpnPrice) + "\n" + " Coins";
			(btnRefill.GetComponent(typeof(GUI_WpnButton)) as GUI_WpnButton).wpn = wpn;
			// The panel shows one of three states: bought with ammo bar and refill, unlocked with
			// a buy button, or locked with the unlock text.
			if (isBought) {
				lblUnlock.SetActive(false);
				btnBuy.SetActive(false);
				barAmmo.SetActive(true);
				btnRefill.SetActive(true);
				(barAmmo.transform.Find("Foreground").gameObject.GetComponent(typeof(UISprite)) as UISprite).fillAmount = ((float)ammoLeft / (float)ammoMax);
				(wpnIcon.GetComponent(typeof(UIWidget)) as UIWidget).color = ((WeaponManager)GameObject.Find("WeaponManager").GetComponent(typeof(WeaponManager))).boughtButtonColor;
				(wpnTut.GetComponent(typeof(UIWidget)) as UIWidget).color = Color.white;
			}
			else if (unlocked) {
				lblUnlock.SetActive(false);
				btnBuy.SetActive(true);
				barAmmo.SetActive(false);
				btnRefill.SetActive(false);
				(wpnIcon.GetComponent(typeof(UIWidget)) as UIWidget).color = ((WeaponManager)GameObject.Find("WeaponManager").GetComponent(typeof(WeaponManager))).unboughtButtonColor;
				(wpnTut.GetComponent(typeof(UIWidget)) as UIWidget).color = Color.gray;
			}
			else if (!unlocked) {
				lblUnlock.SetActive(true);
				btnBuy.SetActive(false);
				barAmmo.SetActive(false);
				btnRefill.SetActive(false);
				(wpnIcon.GetComponent(typeof(UIWidget)) as UIWidget).color = Color.gray;
				(wpnTut.GetComponent(typeof(UIWidget)) as UIWidget).color = Color.gray;
				// The locked text combines the price with MissionManager's missions-left count,
				// and weapon tutorials are then switched off through SendMessage.
				string missionsLeft = (GameObject.Find("MissionManager").GetComponent(typeof(MissionManager)) as MissionManager).MissionsLeftToUnlock(wpn);
				(lblUnlock.GetComponent(typeof(UILabel)) as UILabel).text = "BUY THIS WEAPON FOR " + PretifyNumber(wpnPrice) + " COINS AFTER COMPLETING " + missionsLeft + " MORE MISSIONS";
				GameObject.Find("TutorialManager").SendMessage("DisableWeaponTuts");
			}
		}
		else if ((buyBtn && !isBought) && unlocked) {
			guiControl.BuyingWeapon(wpn, wpnPrice);
		}
		else if (upgradeBtn && unlocked) {
			// Upgrades are offered only below level 4, the last level of the per-level tables.
			if (isBought && level < 4) {
				guiControl.BuyingWpnUpgrade(wpn, upgradePrice);
			}
		}
		else if (((refillBtn && (ammoLeft < ammoMax)) && unlocked) && isBought) {
			guiControl.BuyingWpnRefill(wpn, refillPrice);
		}
	}

	/// <summary>
	/// Shows the button's own Bar_Ammo child only for bought weapons, calling SetActive only when
	/// the state must change, then restyles with SetWeaponIcon(false) since the fields were just
	/// refreshed.
	/// </summary>
	public virtual void UpdateAmmoBar() {
		UpdateVars();
		GameObject barAmmo = this.transform.Find("Bar_Ammo").gameObject;
		if (isBought && !barAmmo.activeSelf) {
			barAmmo.SetActive(true);
		}
		else if (!isBought && barAmmo.activeSelf) {
			barAmmo.SetActive(false);
		}
		if (barAmmo.activeSelf) {
			(barAmmo.transform.Find("Foreground").gameObject.GetComponent(typeof(UISprite)) as UISprite).fillAmount = ((float)ammoLeft / (float)ammoMax);
		}
		SetWeaponIcon(false);
	}

	/// <summary>
	/// With absolute false the cached fields are used as they stand, so the caller must have run
	/// UpdateVars. The branches are tested as locked, unlocked but unbought, bought and empty,
	/// bought with ammo.
	/// </summary>
	public virtual void SetWeaponIcon(bool absolute) {
		if (absolute) {
			UpdateVars();
		}
		if (!unlocked) {
			if (atGameButton) {
				(this.gameObject.GetComponent(typeof(UIButton)) as UIButton).normalSprite = "weapon_locked";
				(this.gameObject.GetComponent(typeof(UIButton)) as UIButton).SetSprite("weapon_locked");
			}
			else {
				(this.gameObject.GetComponent(typeof(UIButton)) as UIButton).normalSprite = "atlas_wpn_" + wpn;
				(this.gameObject.GetComponent(typeof(UIButton)) as UIButton).SetSprite("atlas_wpn_" + wpn);
				(this.gameObject.GetComponent(typeof(UIButtonColor)) as UIButtonColor).defaultColor = new Color(0.3f, 0.3f, 0.3f, 1);
				(this.gameObject.GetComponent(typeof(UIButtonColor)) as UIButtonColor).hover = new Color(0.3f, 0.3f, 0.3f, 1);
				(this.gameObject.GetComponent(typeof(UIButtonColor)) as UIButtonColor).pressed = new Color(0.3f, 0.3f, 0.3f, 1);
				((UIButtonColor)this.gameObject.GetComponent(typeof(UIButton))).disabledColor = new Color(0.3f, 0.3f, 0.3f, 1);
				(this.gameObject.GetComponent(typeof(UIButton)) as UIButton).UpdateColor(true, true);
				// Same label rule as UpdateLabel: the missions count shows only when next is set.
				if ((myLabel != null) && next) {
					myLabel.SetActive(true);
					string missionsLeft = (GameObject.Find("MissionManager").GetComponent(typeof(MissionManager)) as MissionManager).MissionsLeftToUnlock(wpn);
					(myLabel.GetComponent(typeof(UILabel)) as UILabel).text = missionsLeft;
				}
				else if (myLabel != null) {
					myLabel.SetActive(false);
				}
			}
		}
		else if (unlocked && !isBought) {
			if (atGameButton) {
				(this.gameObject.GetComponent(typeof(UIButton)) as UIButton).normalSprite = "weapon_locked";
				(this.gameObject.GetComponent(typeof(UIButton)) as UIButton).SetSprite("weapon_locked");
			}
			else {
				(this.gameObject.GetComponent(typeof(UIButton)) as UIButton).normalSprite = "atlas_wpn_" + wpn;
				(this.gameObject.GetComponent(typeof(UIButton)) as UIButton).SetSprite("atlas_wpn_" + wpn);
				// Unbought weapons take the tint WeaponManager provides for unbought buttons in
				// all color states.
				Color color = ((WeaponManager)GameObject.Find("WeaponManager").GetComponent(typeof(WeaponManager))).unboughtButtonColor;
				(this.gameObject.GetComponent(typeof(UIButtonColor)) as UIButtonColor).defaultColor = color;
				(this.gameObject.GetComponent(typeof(UIButtonColor)) as UIButtonColor).hover = color;
				(this.gameObject.GetComponent(typeof(UIButtonColor)) as UIButtonColor).pressed = color;
				((UIButtonColor)this.gameObject.GetComponent(typeof(UIButton))).disabledColor = color;
				(this.gameObject.GetComponent(typeof(UIButton)) as UIButton).UpdateColor(true, true);
				if (myLabel != null) {
					myLabel.SetActive(false);
				}
			}
		}
		else if (isBought && outOfAmmo) {
			// The empty sprite appends "-out", e.g. "atlas_wpn_Laser-out".
			wasOutOfAmmo = true;
			(this.gameObject.GetComponent(typeof(UIButton)) as UIButton).normalSprite = "atlas_wpn_" + wpn + "-out";
			(this.gameObject.GetComponent(typeof(UIButton)) as UIButton).SetSprite("atlas_wpn_" + wpn + "-out");
			// Colors are reset to white only when the default differs, so repeated calls skip the
			// UpdateColor refresh.
			if ((this.gameObject.GetComponent(typeof(UIButtonColor)) as UIButtonColor).defaultColor != Color.white) {
				(this.gameObject.GetComponent(typeof(UIButtonColor)) as UIButtonColor).defaultColor = Color.white;
				(this.gameObject.GetComponent(typeof(UIButtonColor)) as UIButtonColor).hover = Color.white;
				(this.gameObject.GetComponent(typeof(UIButtonColor)) as UIButtonColor).pressed = Color.white;
				((UIButtonColor)this.gameObject.GetComponent(typeof(UIButton))).disabledColor = Color.white;
				(this.gameObject.GetComponent(typeof(UIButton)) as UIButton).UpdateColor(true, true);
			}
			if (myLabel != null) {
				myLabel.SetActive(false);
			}
		}
		else if (isBought && !outOfAmmo) {
			// This state swaps the sprite back to the normal one but leaves the button colors as
			// they are.
			wasOutOfAmmo = false;
			(this.gameObject.GetComponent(typeof(UIButton)) as UIButton).normalSprite = "atlas_wpn_" + wpn;
			(this.gameObject.GetComponent(typeof(UIButton)) as UIButton).SetSprite("atlas_wpn_" + wpn);
			if (myLabel != null) {
				myLabel.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Looks up Lbl_UnlockWeapon as a sibling under this button's parent, writes the price and
	/// missions text into it, plays its tween forward and disables weapon tutorials.
	/// </summary>
	public virtual void ShowLockedWpnInfo() {
		UpdateVars();
		GameObject lblUnlock = this.transform.parent.Find("Lbl_UnlockWeapon").gameObject;
		string missionsLeft = (GameObject.Find("MissionManager").GetComponent(typeof(MissionManager)) as MissionManager).MissionsLeftToUnlock(wpn);
		(lblUnlock.GetComponent(typeof(UILabel)) as UILabel).text = "BUY THIS WEAPON FOR " + PretifyNumber(wpnPrice) + " COINS AFTER COMPLETING " + missionsLeft + " MORE MISSIONS";
		(lblUnlock.GetComponent(typeof(UIPlayTween)) as UIPlayTween).Play(true);
		GameObject.Find("TutorialManager").SendMessage("DisableWeaponTuts");
	}

	/// <summary>
	/// Groups digits with spaces using custom formats in which each space is a literal: 12500
	/// becomes "12 500" and 1234567 becomes "1 234 567". Values below 1000, including negatives,
	/// use plain ToString. Above 999 999 999 the extra digits join the first group, e.g. 1234567890
	/// becomes "1234 567 890".
	/// </summary>
	public virtual string PretifyNumber(int number) {
		string pretty = string.Empty;
		if (number >= 1000000) {
			pretty = number.ToString("### ### ###");
		}
		else if (number >= 1000) {
			pretty = number.ToString("### ###");
		}
		else {
			pretty = number.ToString();
		}
		return pretty;
	}

	/// <summary>
	/// Applies the missions-left label rule without checking whether the weapon is locked; with
	/// next false, or no label, the label is hidden or nothing happens.
	/// </summary>
	public virtual void UpdateLabel() {
		if ((myLabel != null) && next) {
			myLabel.SetActive(true);
			string missionsLeft = (GameObject.Find("MissionManager").GetComponent(typeof(MissionManager)) as MissionManager).MissionsLeftToUnlock(wpn);
			(myLabel.GetComponent(typeof(UILabel)) as UILabel).text = missionsLeft;
		}
		else if (myLabel != null) {
			myLabel.SetActive(false);
		}
	}
}
