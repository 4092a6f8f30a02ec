/*
 * Shows each boss's saved level and reward, handles quitting a run, and keeps the coin and
 * repair-kit counters in sync with SecuredPlayerPrefs. It applies purchase, ad-reward and refund
 * results to static balances, the coin multiplier, the ads flag and the two-player unlock. After
 * game over it runs a continue countdown that drains a progress sprite and the music volume, then
 * finishes the game unless continueBreak was set first. FinishToCountdown sets menuState 8, which
 * gates UnpauseCountdown, and starts the countdown by name. BuyingWpnUpgrade stores the pending
 * purchase in fields and wires the confirm dialog's yes-command to either buying or fetching more
 * coins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GUI_Control : MonoBehaviour
{
	/// <summary>
	/// Must run as a coroutine, since as an iterator its body does nothing when called directly.
	/// Each boss panel is always activated and filled the same way; only the reward source differs
	/// between level 1 and higher levels. After one yielded frame, each reward background is
	/// widened to its label's width plus 53 (30 + 23), so the labels have had a frame to take in
	/// their new text before their widths are read.
	/// </summary>
	public virtual IEnumerator SetBossLevelIcons()
	{
		// A missing key reads as 1, so a fresh save shows "Level 1" and the base mission reward
		// from BossMissionReward.
		var levelTemp = SecuredPlayerPrefs.GetInt("boss1level", 1);
		int reward = 0;
		
		if ( levelTemp > 1 )
		{
			levelInfoBoss_1.SetActive(true);
			((UILabel)this.levelInfoBoss_1.transform.Find("BkgndLevel/Label").gameObject.GetComponent(typeof(UILabel))).text = "Level " + levelTemp;
			// Level 2 gets the base reward, because the increment is multiplied by level minus 2.
			// With base 500, increment 100 and level 4, the reward is 500 + clamp(200) = 700.
			// Negative products clamp to 0, and the bonus is capped at 2,000,000.
			reward = this.missionManager.boss_1_levelReward + Mathf.Clamp(this.missionManager.boss_1_levelIncrement * (levelTemp-2), 0, 2000000);
			((UILabel)this.levelInfoBoss_1.transform.Find("BkgndReward/Label").gameObject.GetComponent(typeof(UILabel))).text = "+" + this.PretifyNumber(reward);
		}
		else
		{
			// The level-1 reward is shown as returned by BossMissionReward, without PretifyNumber
			// formatting.
			levelInfoBoss_1.SetActive(true);
			((UILabel)this.levelInfoBoss_1.transform.Find("BkgndLevel/Label").gameObject.GetComponent(typeof(UILabel))).text = "Level " + levelTemp;
			((UILabel)this.levelInfoBoss_1.transform.Find("BkgndReward/Label").gameObject.GetComponent(typeof(UILabel))).text = "+" + this.missionManager.BossMissionReward(1);
		}
		
		// levelTemp and reward are reused for each boss, so each block must read its own key
		// before computing.
		levelTemp = SecuredPlayerPrefs.GetInt("boss2level", 1);
		
		if ( levelTemp > 1 )
		{
			levelInfoBoss_2.SetActive(true);
			((UILabel)this.levelInfoBoss_2.transform.Find("BkgndLevel/Label").gameObject.GetComponent(typeof(UILabel))).text = "Level " + levelTemp;
			reward = this.missionManager.boss_2_levelReward + Mathf.Clamp(this.missionManager.boss_2_levelIncrement * (levelTemp-2), 0, 2000000);
			((UILabel)this.levelInfoBoss_2.transform.Find("BkgndReward/Label").gameObject.GetComponent(typeof(UILabel))).text = "+" + this.PretifyNumber(reward);
		}
		else
		{
			levelInfoBoss_2.SetActive(true);
			((UILabel)this.levelInfoBoss_2.transform.Find("BkgndLevel/Label").gameObject.GetComponent(typeof(UILabel))).text = "Level " + levelTemp;
			((UILabel)this.levelInfoBoss_2.transform.Find("BkgndReward/Label").gameObject.GetComponent(typeof(UILabel))).text = "+" + this.missionManager.BossMissionReward(2);
		}
		
		levelTemp = SecuredPlayerPrefs.GetInt("boss3level", 1);
		
		if ( levelTemp > 1 )
		{
			levelInfoBoss_3.SetActive(true);
			((UILabel)this.levelInfoBoss_3.transform.Find("BkgndLevel/Label").gameObject.GetComponent(typeof(UILabel))).text = "Level " + levelTemp;
			reward = this.missionManager.boss_3_levelReward + Mathf.Clamp(this.missionManager.boss_3_levelIncrement * (levelTemp-2), 0, 2000000);
			((UILabel)this.levelInfoBoss_3.transform.Find("BkgndReward/Label").gameObject.GetComponent(typeof(UILabel))).text = "+" + this.PretifyNumber(reward);
		}
		else
		{
			levelInfoBoss_3.SetActive(true);
			((UILabel)this.levelInfoBoss_3.transform.Find("BkgndLevel/Label").gameObject.GetComponent(typeof(UILabel))).text = "Level " + levelTemp;
			((UILabel)this.levelInfoBoss_3.transform.Find("BkgndReward/Label").gameObject.GetComponent(typeof(UILabel))).text = "+" + this.missionManager.BossMissionReward(3);
		}
		
		yield return null;
		
		// Runs one frame after the text changes, so the width read here reflects the new reward
		// text.
		var labelWidth1 = ((UIWidget)this.levelInfoBoss_1.transform.Find("BkgndReward/Label").gameObject.GetComponent(typeof(UIWidget))).width;
		((UIWidget)this.levelInfoBoss_1.transform.Find("BkgndReward").gameObject.GetComponent(typeof(UIWidget))).width = labelWidth1 + 30 + 23;
		var labelWidth2 = ((UIWidget)this.levelInfoBoss_2.transform.Find("BkgndReward/Label").gameObject.GetComponent(typeof(UIWidget))).width;
		((UIWidget)this.levelInfoBoss_2.transform.Find("BkgndReward").gameObject.GetComponent(typeof(UIWidget))).width = labelWidth2 + 30 + 23;
		var labelWidth3 = ((UIWidget)this.levelInfoBoss_3.transform.Find("BkgndReward/Label").gameObject.GetComponent(typeof(UIWidget))).width;
		((UIWidget)this.levelInfoBoss_3.transform.Find("BkgndReward").gameObject.GetComponent(typeof(UIWidget))).width = labelWidth3 + 30 + 23;
	}

	/// <summary>
	/// Mirrors the static freshly-unlocked flag onto the three exclamation markers, using the same
	/// on/off logic as QuitPlay's unlocked-boss block.
	/// </summary>
	public virtual void ToggleBossFightUnlockedPanel()
	{
		if ( GUI_Control.bossFightFreshlyUnlocked )
		{
			unlockedBossFightExclamation.SetActive(true);
			bossButtonExclamation.SetActive(true);
			homeButtonExclamation.SetActive(true);
		}
		else
		{
			unlockedBossFightExclamation.SetActive(false);
			bossButtonExclamation.SetActive(false);
			homeButtonExclamation.SetActive(false);
		}
	}

	/// <summary>
	/// Lowers the playthrough count by one and stores it, without calling Save itself.
	/// </summary>
	public virtual void SetPlaythroughsForQuit()
	{
		Gameplay.playthroughNo--;
		SecuredPlayerPrefs.SetInt("playthroughNo", Gameplay.playthroughNo);
	}

	/// <summary>
	/// Resets mission stats and the game first, then tweens the menus back, returns to the home
	/// screen and restarts the news check. Remaining ammo is stored and flushed with a single Save.
	/// A two-player game is closed one frame later through Quit2PGameCoroutine.
	/// </summary>
	public virtual void QuitPlay()
	{
		this.missionManager.ResetLocalStats();
		this.ResetGame();
		
		// Panel 11's tween is skipped when the panel is inactive or fully transparent.
		if ( menuPanels[11].activeSelf && !(((UIPanel)this.menuPanels[11].GetComponent(typeof(UIPanel))).alpha <= 0) )
		{
			((UIPlayTween)this.menuPanels[11].GetComponent(typeof(UIPlayTween))).Play(true);
		}
		
		((UIPlayTween)this.menuPanels[12].GetComponent(typeof(UIPlayTween))).Play(true);
		this.gameplay.HomeScreen();
		((GUI_News)this.gameObject.GetComponent(typeof(GUI_News))).StartCheckNewNewsCoroutine();
		((UIPlayTween)this.menuPanels[17].GetComponent(typeof(UIPlayTween))).Play(true);
		
		// The coins panel tween is played only when the panel is already active and the game is
		// single-player.
		if ( coinsPanel.activeSelf && !Gameplay.twoPlayerGame )
		{
			((UIPlayTween)this.coinsPanel.GetComponent(typeof(UIPlayTween))).Play(true);
		}
		
		ExitBossLogic();
		
		// Unlike ToggleBossFightUnlockedPanel, the markers are only touched when the boss fight is
		// unlocked; otherwise they keep whatever state they had.
		if ( bossFightUnlocked )
		{
			if ( bossFightFreshlyUnlocked )
			{
				unlockedBossFightExclamation.SetActive(true);
				bossButtonExclamation.SetActive(true);
				homeButtonExclamation.SetActive(true);
			}
			else
			{
				unlockedBossFightExclamation.SetActive(false);
				bossButtonExclamation.SetActive(false);
				homeButtonExclamation.SetActive(false);
			}
		}
		
		((AmbienceSource)this.ambienceSource.GetComponent(typeof(AmbienceSource))).playAmbience = true;
		// All seven ammo values are written before the single Save call.
		SecuredPlayerPrefs.SetFloat("homingAmmoLeft", WeaponManager.homingAmmoLeft);
		SecuredPlayerPrefs.SetFloat("clusterAmmoLeft", WeaponManager.clusterAmmoLeft);
		SecuredPlayerPrefs.SetFloat("torpedoAmmoLeft", WeaponManager.torpedoAmmoLeft);
		SecuredPlayerPrefs.SetFloat("machineGunAmmoLeft", WeaponManager.machineGunAmmoLeft);
		SecuredPlayerPrefs.SetFloat("shieldAmmoLeft", WeaponManager.shieldAmmoLeft);
		SecuredPlayerPrefs.SetFloat("flamethrowerAmmoLeft", WeaponManager.flamethrowerAmmoLeft);
		SecuredPlayerPrefs.SetFloat("laserAmmoLeft", WeaponManager.laserAmmoLeft);
		SecuredPlayerPrefs.Save();
		
		if ( Gameplay.twoPlayerGame )
		{
			// QuitTwoPlayerGame runs one frame after the rest of QuitPlay.
			StartCoroutine(this.Quit2PGameCoroutine());
		}
	}

	public virtual IEnumerator Quit2PGameCoroutine()
	{
		yield return null;
		
		this.QuitTwoPlayerGame();
	}

	/// <summary>
	/// Clears the coin balance to zero. SetCoinsNo then refreshes the label and stores the new
	/// value.
	/// </summary>
	public virtual void CoinsDown()
	{
		GUI_Control.coins = 0;
		this.SetCoinsNo();
	}

	/// <summary>
	/// Each coin change goes through SetCoinsNo, which writes the "Coins" key. Save is not called
	/// here.
	/// </summary>
	public virtual void CoinsUp()
	{
		GUI_Control.coins++;
		this.SetCoinsNo();
	}

	public virtual void IncreaseCoins(int coinIncrease)
	{
		GUI_Control.coins += coinIncrease;
		this.SetCoinsNo();
	}

	/// <summary>
	/// Same as IncreaseCoins, plus a Save so the reward is flushed immediately.
	/// </summary>
	public virtual void IncreaseCoinsFromTapjoy(int coinIncrease)
	{
		GUI_Control.coins += coinIncrease;
		this.SetCoinsNo();
		SecuredPlayerPrefs.Save();
	}

	public virtual void IncreaseCoinsFromAdColony(int coinIncrease)
	{
		GUI_Control.coins += coinIncrease;
		this.SetCoinsNo();
		// The message shows the raw count, while the in-app variant formats it with PretifyNumber.
		this.ScheduleShortMessage( "Enjoy Your Prize" + "\n" + coinIncrease.ToString() + " Coins!" );
		SecuredPlayerPrefs.Save();
	}

	/// <summary>
	/// A coin purchase also turns ads off, both in memory and in prefs, before saving.
	/// </summary>
	public virtual void IncreaseCoinsFromInApp(int coinIncrease)
	{
		GUI_Control.coins += coinIncrease;
		this.SetCoinsNo();
		
		this.ScheduleShortMessage( this.PretifyNumber(coinIncrease) + " Coins Gained." + "\n" + "Thank You!" );
		GUI_Control.adsActive = false;
		SecuredPlayerPrefs.SetBool("adsActive", false);
		SecuredPlayerPrefs.Save();
	}

	/// <summary>
	/// Mirrors IncreaseCoinsFromInApp for repair kits, using SetKitsNo for the label and key.
	/// </summary>
	public virtual void IncreaseRepairKitsFromInApp(int rpkitsIncrease)
	{
		GUI_Control.repairKits += rpkitsIncrease;
		this.SetKitsNo();
		
		this.ScheduleShortMessage( this.PretifyNumber(rpkitsIncrease) + " Repair-Kits Gained." + "\n" + "Thank You!" );
		GUI_Control.adsActive = false;
		SecuredPlayerPrefs.SetBool("adsActive", false);
		SecuredPlayerPrefs.Save();
	}

	/// <summary>
	/// Save happens before the message. The singular "Repair-Kit" is used only when exactly one kit
	/// is granted.
	/// </summary>
	public virtual void IncreaseRpkitsFromAdColony(int rpkitsIncrease)
	{
		GUI_Control.repairKits += rpkitsIncrease;
		this.SetKitsNo();
		SecuredPlayerPrefs.Save();
		if ( rpkitsIncrease == 1 )
		this.ScheduleShortMessage( "Enjoy Your Prize" + "\n" + rpkitsIncrease.ToString() + " Repair-Kit!" ); else
		this.ScheduleShortMessage( "Enjoy Your Prize" + "\n" + rpkitsIncrease.ToString() + " Repair-Kits!" );
	}

	/// <summary>
	/// The label shows coins plus MissionManager.temporaryCoins, but only coins is stored at the
	/// end.
	/// </summary>
	public virtual void SetCoinsNo()
	{
		var allCoins = GUI_Control.coins + MissionManager.temporaryCoins;
		
		// Splits the displayed total into three-digit groups. For 1,234,567 they are 567, 234 and 1.
		// Anything of a billion or more is dropped from millions.
		int units = (int)(allCoins - Mathf.Floor(allCoins*1f /1000) * 1000);
		// For 1,002,005: units is 5, and 1,002,005 − 1,000,000 − 5 = 2,000, which divided by 1,000
		// gives 2.
		int thousands = (int)Mathf.Floor((allCoins - Mathf.Floor(allCoins*1f / 1000000) * 1000000 - units) / 1000);
		// Subtracting thousands unscaled is harmless here, because the floor of the division still
		// yields 1 for 1,002,005.
		int millions = (int)Mathf.Floor((allCoins - Mathf.Floor(allCoins*1f / 1000000000) * 1000000000 - units - thousands) / 1000000);
		
		
		string thousandsText;
		if ( thousands == 0 )
		thousandsText = string.Empty; else
		thousandsText = thousands.ToString();
		string millionsText;
		if ( millions == 0 )
		millionsText = string.Empty; else
		millionsText = millions.ToString();
		string unitsPadding;
		// Padding only applies when a higher group exists, so 42 shows as "42" while 1,042 shows
		// as "1 042".
		if ( thousands > 0 || millions > 0 )
		{
			if ( units < 10 )
			unitsPadding = " 00"; else
			if ( units < 100 )
			unitsPadding = " 0"; else
			unitsPadding = " ";
		}
		else
		{
			unitsPadding = string.Empty;
		}
		string thousandsPadding;
		// A zero thousands group under millions becomes " 000", so 1,000,005 shows as "1 000 005".
		if ( millions > 0 )
		{
			if ( thousands == 0 )
			thousandsPadding = " 000"; else
			if ( thousands < 10 )
			thousandsPadding = " 00"; else
			if ( thousands < 100 )
			thousandsPadding = " 0"; else
			thousandsPadding = " ";
		}
		else
		{
			thousandsPadding = string.Empty;
		}
		
		// The example 1,002,005 joins as "1" + " 00" + "2" + " 00" + "5" = "1 002 005".
		this.coinsLabel.text = millionsText + thousandsPadding + thousandsText + unitsPadding + units.ToString();

		// The counter tween is only played when the label is visible in the hierarchy.
		if ( coinsLabelObj.activeInHierarchy )
		((UIPlayTween)this.coinsLabelObj.GetComponent(typeof(UIPlayTween))).Play(true);
		
		// Repair kits are stored here too, so any coin refresh also persists the kit count.
		SecuredPlayerPrefs.SetInt("Coins", GUI_Control.coins);
		SecuredPlayerPrefs.SetInt("repairKits", GUI_Control.repairKits);
	}

	/// <summary>
	/// Writes the kit count unformatted, plays its tween when visible, and stores the count without
	/// saving.
	/// </summary>
	public virtual void SetKitsNo()
	{
		this.repairLabel.text = GUI_Control.repairKits.ToString();
		
		if ( repairLabelObj.activeInHierarchy )
		((UIPlayTween)this.repairLabelObj.GetComponent(typeof(UIPlayTween))).Play(true);
		
		SecuredPlayerPrefs.SetInt("repairKits", GUI_Control.repairKits);
	}

	public virtual void RestoreFailed()
	{
		this.ScheduleShortMessage( "Oops! Something Went Wrong." + "\n" + "Restore Failed." );
	}

	/// <summary>
	/// Sets the multiplier to 2 in prefs and memory and turns ads off. NotPurchasedCoinDoubler and
	/// RefundCoinDoubler both restore 1, and only the refund shows a message.
	/// </summary>
	public virtual void PurchasedCoinDoubler()
	{
		SecuredPlayerPrefs.SetInt("coinMultiplier", 2);
		GUI_Control.coinMultiplier = 2;
		this.ScheduleShortMessage( "Coin Doubler Activated." + "\n" + "Thank You!" );
		GUI_Control.adsActive = false;
		SecuredPlayerPrefs.SetBool("adsActive", false);
		SecuredPlayerPrefs.Save();
	}

	public virtual void NotPurchasedCoinDoubler()
	{
		SecuredPlayerPrefs.SetInt("coinMultiplier", 1);
		GUI_Control.coinMultiplier = 1;
		SecuredPlayerPrefs.Save();
	}

	public virtual void RefundCoinDoubler()
	{
		SecuredPlayerPrefs.SetInt("coinMultiplier", 1);
		GUI_Control.coinMultiplier = 1;
		this.ScheduleShortMessage("Coin Doubler Successfully Refunded.");
		SecuredPlayerPrefs.Save();
	}

	/// <summary>
	/// firstTime marks the unlock that happens on first setup. newlyUnlocked is true only when
	/// this call unlocks the mode for the first time in saved prefs outside that path. Either case
	/// draws attention to the 2P button.
	/// </summary>
	public virtual void Unlock2PGame(bool showMessage, bool firstTime)
	{
		bool newlyUnlocked = false;
		// Reads the saved state before it is set to true below. Swapping these two lines would
		// make newlyUnlocked always false.
		if ( !firstTime && !SecuredPlayerPrefs.GetBool("twoPlayerGameUnlocked", false) )
		{
			newlyUnlocked = true;
		}
		
		SecuredPlayerPrefs.SetBool("twoPlayerGameUnlocked", true);
		this.twoPlayerGameUnlocked = true;
		
		if ( showMessage )
		{
			this.ScheduleShortMessage("Two Player Game Unlocked!");
		}
		
		if ( firstTime || newlyUnlocked )
		{
			// The button's TweenScale with tweenGroup 2 is looked up once and cached; the last
			// match wins if several exist.
			if ( this.twoPlayerBtnScaler == null )
			{
				foreach ( TweenScale scaler in this.menuPanels[18].transform.Find("Logo/Btn_2P_Game").gameObject.GetComponents<TweenScale>() )
				if ( scaler.tweenGroup == 2 )
				this.twoPlayerBtnScaler = scaler;
			}
			
			this.twoPlayerBtnScaler.enabled = true;
			
			if ( this.twoPlayerExclamation == null )
			{
				// The exclamation sprite is cached on first use under panel 18.
				this.twoPlayerExclamation = this.menuPanels[18].transform.Find("Sprite_2PExclamation").gameObject;
			}
			
			twoPlayerExclamation.SetActive(true);
			SecuredPlayerPrefs.Save();
		}
		
		if ( newlyUnlocked )
		{
			// When newly unlocked and showMessage is also true, the same text appears twice:
			// immediately and again about a second later.
			StartCoroutine(this.ShowDelayedMessage("Two Player Game Unlocked!", 1f));
		}
	}

	/// <summary>
	/// WaitForSeconds follows scaled game time, so the delay stretches or stops with
	/// Time.timeScale.
	/// </summary>
	public virtual IEnumerator ShowDelayedMessage(string message, float waitFor)
	{
		yield return new WaitForSeconds(waitFor);
		
		this.ScheduleShortMessage(message);
	}

	/// <summary>
	/// Unlocks two-player mode, hides the duel info, turns ads off and saves. NotPurchased2PGame
	/// and Refund2PGame both relock it.
	/// </summary>
	public virtual void Purchased2PGame()
	{
		SecuredPlayerPrefs.SetBool("twoPlayerGameUnlocked", true);
		this.twoPlayerGameUnlocked = true;
		this.HideDuelInfoDisplay();
		this.ScheduleShortMessage( "Two Player Game Unlocked." + "\n" + "Thank You!" );
		GUI_Control.adsActive = false;
		SecuredPlayerPrefs.SetBool("adsActive", false);
		SecuredPlayerPrefs.Save();
	}

	public virtual void NotPurchased2PGame()
	{
		SecuredPlayerPrefs.SetBool("twoPlayerGameUnlocked", false);
		this.twoPlayerGameUnlocked = false;
		SecuredPlayerPrefs.Save();
	}

	public virtual void Refund2PGame()
	{
		SecuredPlayerPrefs.SetBool("twoPlayerGameUnlocked", false);
		this.twoPlayerGameUnlocked = false;
		this.ScheduleShortMessage("2 Player Game Successfully Refunded.");
		SecuredPlayerPrefs.Save();
	}

	public virtual void PurchaseFailed()
	{
		this.ScheduleShortMessage( "Oops, Purchase Failed." + "\n" + "Check Your Internet Connection" );
	}

	/// <summary>
	/// Starts the countdown by string name, which lets it be stopped with
	/// StopCoroutine("CountDownOfContinue"). continueCntDwnPauser is set to 1 so the countdown runs
	/// from the start.
	/// </summary>
	public virtual void FinishToCountdown()
	{
		this.StopLoopedSounds();
		
		if ( GameObject.Find("LockOnSeeker") )
		GameObject.Find("LockOnSeeker").SetActive(false);
		
		// The game-over check happens before the flag is set below, so the menu switch to state 8
		// and the panel tweens only occur when gameOver was already true on entry.
		if ( this.gameplay.gameOver )
		{
			GUI_Control.previousMenuState = GUI_Control.menuState;
			GUI_Control.menuState = 8;
			((GUI_PnlColliders)this.menuPanels[6].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
			((UIPlayTween)this.menuPanels[6].GetComponent(typeof(UIPlayTween))).Play(true);
			menuPanels[8].SetActive(true);
			((UIPlayTween)this.menuPanels[8].GetComponent(typeof(UIPlayTween))).Play(true);
			coinsPanel.SetActive(true);
			((UIPlayTween)this.coinsPanel.GetComponent(typeof(UIPlayTween))).Play(true);
			UITweener panelToHide = ((TweenPosition)this.menuPanels[11].transform.parent.gameObject.GetComponent(typeof(TweenPosition)));
			panelToHide.Play(false);
		}
		
		if ( !this.gameplay.gameOver )
		{
			this.gameplay.gameOver = true;
		}
		
		// PauseGame runs before the countdown starts. The countdown advances on
		// RealTime.deltaTime, so it keeps running during the pause.
		this.PauseGame();
		this.continueCntDwnPauser = 1;
		StartCoroutine("CountDownOfContinue");
	}

	/// <summary>
	/// Price grows by 2 per continue already used: 0 gives 1, 1 gives 3 and 2 gives 5.
	/// </summary>
	public virtual IEnumerator CountDownOfContinue()
	{
		this.continuePrice = (1 + (2 * this.numberOfContinues));
		
		this.continuePriceLabel.text = this.continuePrice.ToString();
		var continueProgressSprite = (UISprite)this.continueProgress.GetComponent(typeof(UISprite));
		float continueCountDown = gameplay.continueTimeout;
		this.continueBreak = false;
		continueProgressSprite.fillAmount = 1;
		
		// Zero or negative means the player already has enough kits; the value is sent as-is.
		var rpKitsMissing = this.continuePrice - GUI_Control.repairKits;
		
		GameObject.Find("AdColonyManager").SendMessage("CheckIfV4vCAvailableForContinueCountdown", rpKitsMissing);
		
		// The static whiles counter is raised for the lifetime of the loop and lowered after it
		// exits.
		GUI_Control.whiles += 1;
		while ( continueCountDown != 0 && !continueBreak )
		{
			// A pauser of 0 freezes the countdown; 1 runs it at unscaled real time.
			continueCountDown -= RealTime.deltaTime * continueCntDwnPauser;
			// Clamping pins the value to exactly 0 at timeout, which lets the float inequality
			// check below end the loop.
			continueCountDown = Mathf.Clamp(continueCountDown, 0, gameplay.continueTimeout);
			// With a timeout of 5 and 2 seconds elapsed, both the fill and the music volume become
			// 0.6.
			continueProgressSprite.fillAmount = continueCountDown/gameplay.continueTimeout;
			if ( MusicManager.isOn )
			{
				((AudioSource)this.musicManager.GetComponent(typeof(AudioSource))).volume = continueCountDown/gameplay.continueTimeout;
			}
			
			yield return null;
		}
		
		GUI_Control.whiles -= 1;
		
		// When BreakCountdown was called, the coroutine just ends and leaves the continue path to
		// its caller.
		if ( !continueBreak )
		{
			GoToFinishMenu();
			this.FinishGame();
			this.RemoveCountdownMenu();
		}
	}

	/// <summary>
	/// Ends the run without a countdown. finishingOnDemand is set, and menuState is left unchanged
	/// here, unlike FinishToCountdown's game-over branch.
	/// </summary>
	public virtual void FinishOnDemand()
	{
		finishingOnDemand = true;
		this.StopLoopedSounds();
		
		if ( GameObject.Find("LockOnSeeker") )
		GameObject.Find("LockOnSeeker").SetActive(false);
		
		gameplay.gameOver = true;
		GUI_Control.previousMenuState = GUI_Control.menuState;
		((GUI_PnlColliders)this.menuPanels[6].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		((UIPlayTween)this.menuPanels[6].GetComponent(typeof(UIPlayTween))).Play(true);
		coinsPanel.SetActive(true);
		((UIPlayTween)this.coinsPanel.GetComponent(typeof(UIPlayTween))).Play(true);
		UITweener panelToHide = ((TweenPosition)this.menuPanels[11].transform.parent.gameObject.GetComponent(typeof(TweenPosition)));
		panelToHide.Play(false);
		
		this.PauseGame();
		GoToFinishMenu();
		this.FinishGame();
	}

	/// <summary>
	/// Only resumes the countdown in menu state 8, the state FinishToCountdown sets.
	/// </summary>
	public virtual void UnpauseCountdown()
	{
		if ( GUI_Control.menuState == 8 )
		this.continueCntDwnPauser = 1;
	}

	/// <summary>
	/// The countdown loop sees this on its next frame and exits without finishing the game.
	/// </summary>
	public virtual void BreakCountdown()
	{
		this.continueBreak = true;
	}

	/// <summary>
	/// The pending purchase is stored in buying, buyingWeapon and askingPrice for the yes-command
	/// to use. Affordability checks coins only, not temporary coins; an exact match counts as
	/// affordable.
	/// </summary>
	public virtual void BuyingWpnUpgrade(string wpn, int price)
	{
		this.buying = "Upgrade";
		this.buyingWeapon = wpn;
		this.askingPrice = price;
		
		if ( GUI_Control.coins >= this.askingPrice )
		{
			((GUI_PnlColliders)this.menuPanels[14].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
			menuPanels[10].SetActive(true);
			((GUI_PnlColliders)this.menuPanels[10].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
			((UIPlayTween)this.menuPanels[10].GetComponent(typeof(UIPlayTween))).Play(true);
			
			((UILabel)this.rusrElements[0].GetComponent(typeof(UILabel))).text = "Upgrade " + wpn + "\n" + "For " + this.PretifyNumber(this.askingPrice) + " Coins?";
			((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).command = "BuyWeaponUpgrade";
			((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).previousPanel = null;
			((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).nextPanel = null;
			((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalPanel = null;
			((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalNextPanel = null;
			((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).backgroundPanel = null;
			// Both branches hide rusrElements[3] and move from menu state 14 to 10.
			rusrElements[3].SetActive(false);
			
			GUI_Control.previousMenuState = 14;
			GUI_Control.menuState = 10;
			((GUI_BackBtn)rusrElements[2].GetComponent(typeof(GUI_BackBtn))).MyBackWas();
		}
		else
		{
			((GUI_PnlColliders)this.menuPanels[14].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
			// When coins fall short, the yes-command instead leads from panel 14 to panel 4
			// through GoToGetCoinsMenu.
			menuPanels[10].SetActive(true);
			((GUI_PnlColliders)this.menuPanels[10].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
			((UIPlayTween)this.menuPanels[10].GetComponent(typeof(UIPlayTween))).Play(true);
			
			((UILabel)this.rusrElements[0].GetComponent(typeof(UILabel))).text = "Not Enough Coins!" + "\n" + this.PretifyNumber(this.askingPrice) + " needed." + "\n" + "Get More Coins?";
			((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).command = "GoToGetCoinsMenu";
			((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).previousPanel = menuPanels[14];
			((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).nextPanel = menuPanels[4];
			((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalPanel = null;
			((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).backgroundPanel = null;
			((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalNextPanel = null;
			rusrElements[3].SetActive(false);
			
			GUI_Control.previousMenuState = 14;
			GUI_Control.menuState = 10;
			((GUI_BackBtn)rusrElements[2].GetComponent(typeof(GUI_BackBtn))).MyBackWas();
		}
	}
}
