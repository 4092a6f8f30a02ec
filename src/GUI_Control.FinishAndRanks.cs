/*
 * Runs the end-of-run and confirm-purchase side of the menus: paying coins to skip a mission,
 * waiting for the shop to close before finishing a purchase or a continue, adding a run's counts
 * into the shared MissionManager.stats array, and showing rank and boss-unlock displays.
 * Navigation rests on the menuState and previousMenuState integers, which index menuPanels.
 * Methods save the old state in previousMenuState before switching, so back buttons and
 * WaitForCoins know where to return. The buying string and askingPrice field carry a pending
 * purchase from the method that starts it to the one that completes it. Each wait loop in a
 * coroutine raises whiles while it runs and lowers it when it ends.
 */
using UnityEngine;
using System.Collections;

public partial class GUI_Control : MonoBehaviour
{
	/// <summary>
	/// Starts a mission skip. The label number is stored in buying so SkipMission can recover it
	/// later. In testing mode the skip happens at once, with no price and no dialog. Otherwise
	/// dialog panel 10 opens either to confirm the payment or to offer the coin shop.
	/// </summary>
	public virtual void InitiateSkipMission(int missionLabelNo)
	{
		buying = "Skip" + missionLabelNo;
		// askingPrice is not updated on this path, but SkipMission also skips the coin deduction
		// in testing mode, so an old price is never charged.
		if (gameplay.testing)
		{
			SkipMission();
		}
		else
		{
			// The price grows with Stat.missionsFinished. For example, with missionsFinished = 2 and
			// an increment of 50 the price is 6 * (3 * 50) = 900. The int cast truncates any fraction.
			askingPrice = (int)(6 * ((MissionManager.stats[(int)Stat.missionsFinished] + 1) * missionManager.missionCoinsIncrement));
			// Both branches open the same dialog and disable input on panel 1 and on the current
			// panel. They differ only in the label text and in what the Yes button does.
			if (coins >= askingPrice)
			{
				((GUI_PnlColliders)menuPanels[1].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
				((GUI_PnlColliders)menuPanels[menuState].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
				menuPanels[10].SetActive(true);
				((GUI_PnlColliders)menuPanels[10].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
				((UIPlayTween)menuPanels[10].GetComponent(typeof(UIPlayTween))).Play(true);
				((UILabel)rusrElements[0].GetComponent(typeof(UILabel))).text = "Pay " + PretifyNumber(askingPrice) + " Coins" + "\n" + "To Skip This" + "\n" + "Mission?";
				((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).nextPanel = null;
				// Only the finish menu (9) and state 24 set a command here. From any other state,
				// the Yes button keeps the command and panels it had from its last use.
				if (menuState == 9)
				{
					((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).command = "SkipMissionAtFinish";
					((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).previousPanel = null;
					((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalPanel = null;
				}
				else if (menuState == 24)
				{
					((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).command = "SkipMission";
					((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).previousPanel = null;
					((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalPanel = null;
				}
				((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalNextPanel = null;
				((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).backgroundPanel = null;
				rusrElements[3].SetActive(false);
				// The current state is saved before switching to 10, so leaving the dialog can
				// return to the panel it was opened from.
				previousMenuState = menuState;
				menuState = 10;
				((GUI_BackBtn)rusrElements[2].GetComponent(typeof(GUI_BackBtn))).MyBackWas();
			}
			else
			{
				((GUI_PnlColliders)menuPanels[1].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
				((GUI_PnlColliders)menuPanels[menuState].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
				menuPanels[10].SetActive(true);
				((GUI_PnlColliders)menuPanels[10].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
				((UIPlayTween)menuPanels[10].GetComponent(typeof(UIPlayTween))).Play(true);
				((UILabel)rusrElements[0].GetComponent(typeof(UILabel))).text = "Not Enough Coins!" + "\n" + PretifyNumber(askingPrice) + " needed." + "\n" + "Shop For More?";
				((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).command = "GoToGetCoinsMenu";
				((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).previousPanel = menuPanels[menuState];
				((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).nextPanel = menuPanels[4];
				// From the finish menu, panel 1 is passed along as additionalPanel so it takes
				// part in the switch to the shop panel (menuPanels[4]).
				if (menuState == 9)
				{
					((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalPanel = menuPanels[1];
				}
				else if (menuState == 24)
				{
					((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalPanel = null;
				}
				((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).backgroundPanel = null;
				((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalNextPanel = null;
				rusrElements[3].SetActive(false);
				previousMenuState = menuState;
				menuState = 10;
				((GUI_BackBtn)rusrElements[2].GetComponent(typeof(GUI_BackBtn))).MyBackWas();
			}
		}
	}

	/// <summary>
	/// Completes a skip confirmed through InitiateSkipMission. It charges askingPrice, except in
	/// testing mode, then turns buying back into a label number.
	/// </summary>
	public virtual void SkipMission()
	{
		if (!gameplay.testing)
		{
			coins -= askingPrice;
			SetCoinsNo();
		}
		// Stays -1 when buying is not "Skip1", "Skip2" or "Skip3". That value is passed to
		// MissionManager.SkipMission unchanged.
		int missionLabelNo = -1;
		switch (buying)
		{
			case "Skip1":
			{
				missionLabelNo = 1;
				break;
			}
			case "Skip2":
			{
				missionLabelNo = 2;
				break;
			}
			case "Skip3":
			{
				missionLabelNo = 3;
				break;
			}
		}
		// The coroutine runs on this GUI_Control, not on missionManager, so it stops if this
		// object is disabled or destroyed.
		StartCoroutine(missionManager.SkipMission(missionLabelNo));
	}

	/// <summary>
	/// Closes the shop through its back button and then waits for the menu state to return before
	/// completing the pending purchase.
	/// </summary>
	public virtual void BuyingCoins()
	{
		((GUI_BackBtn)menuPanels[4].transform.Find("Container_MainShop/Btn_Back").gameObject.GetComponent(typeof(GUI_BackBtn))).MyBackWas();
		// State 8 is the countdown screen, the only case where the shop's background tween also
		// runs on the way back.
		if (previousMenuState == 8)
		{
			((GUI_BackBtn)menuPanels[4].transform.Find("Container_MainShop/Btn_Back").gameObject.GetComponent(typeof(GUI_BackBtn))).TweenBackground();
		}
		// Starting the coroutine by name lets StopCoroutine("WaitForCoins") stop it. The copies
		// started from the enumerator in the two video methods below can't be stopped by name.
		StartCoroutine("WaitForCoins");
	}

	/// <summary>
	/// Prepares a continue bought after a video. State 50 with previousMenuState 8 makes
	/// WaitForCoins wait until the menu is back on the countdown. The continue is then priced at
	/// continuePrice in repair kits.
	/// </summary>
	public virtual void GettingContinueFromVideo()
	{
		menuState = 50;
		previousMenuState = 8;
		buying = "Continue";
		askingPrice = this.continuePrice;
		StartCoroutine(WaitForCoins());
	}

	/// <summary>
	/// Same as GettingContinueFromVideo, except that it uses state 51 and clears
	/// continueCntDwnPauser before waiting.
	/// </summary>
	public virtual void GettingContinueFromVideoAtCountdown()
	{
		this.continueCntDwnPauser = 0;
		menuState = 51;
		previousMenuState = 8;
		buying = "Continue";
		askingPrice = this.continuePrice;
		StartCoroutine(WaitForCoins());
	}

	public virtual IEnumerator WaitForCoins()
	{
		// The target is copied once, so later changes to previousMenuState during the wait do not
		// move it. The loop checks menuState once per frame until it equals that target.
		var menuToExitTo = previousMenuState;
		whiles++;
		while (menuState != menuToExitTo)
		{
			yield return null;
		}
		whiles--;
		((GUI_BackBtn)menuPanels[4].transform.Find("Container_MainShop/Btn_Back").gameObject.GetComponent(typeof(GUI_BackBtn))).DontTweenBackground();
		// A continue is paid in repair kits and everything else in coins. For example, buying
		// "Weapon" with 500 coins and askingPrice 300 passes the check below.
		var relevantCurrency = 0;
		if (buying == "Continue")
		{
			relevantCurrency = repairKits;
		}
		else
		{
			relevantCurrency = coins;
		}
		if (relevantCurrency >= askingPrice)
		{
			// Waits 0.3 seconds measured with RealTime.deltaTime rather than the scaled game
			// clock, so the delay also passes while the game is paused.
			float independentSeconds = 0;
			whiles++;
			while (independentSeconds < 0.3f)
			{
				independentSeconds += RealTime.deltaTime;
				yield return null;
			}
			whiles--;
			// A continue goes through only if the menu is still on the countdown (8) after the
			// delay.
			if (menuState == 8 && buying == "Continue")
			{
				CheckForContinueGame();
			}
			else
			{
				// Weapon purchases complete only in states 14, 9 or 5. Other buying values, such
				// as the "Skip" ones, do nothing here.
				if (menuState == 14 || menuState == 9 || menuState == 5)
				{
					if (buying == "Weapon")
					{
						BuyingWeapon(buyingWeapon, askingPrice);
					}
					else
					{
						if (buying == "Refill")
						{
							BuyingWpnRefill(buyingWeapon, askingPrice);
						}
						else
						{
							if (buying == "Upgrade")
							{
								BuyingWpnUpgrade(buyingWeapon, askingPrice);
							}
						}
					}
				}
			}
		}
		else
		{
			// Reached whenever the player returns without enough of the relevant currency,
			// whatever the pending purchase was.
			UnpauseCountdown();
		}
	}

	/// <summary>
	/// Spends continuePrice repair kits without checking the balance, so the caller must make sure
	/// the kits cover it. It then leaves the countdown for state 6, resumes play, clears game over,
	/// heals and restores full music volume.
	/// </summary>
	public virtual void ContinueGame()
	{
		repairKits -= continuePrice;
		// numberOfContinues is reset to 0 in ApplyFinishStats and ResetGame, so it counts
		// continues within the current run only.
		numberOfContinues++;
		SetKitsNo();
		cannon.ActivateContinueProtection();
		previousMenuState = 8;
		menuState = 6;
		// BreakCountdown runs before ResumeGame, so the countdown is stopped before play restarts.
		BreakCountdown();
		ResumeGame();
		gameplay.gameOver = false;
		gameplay.Heal();
		((MusicManager)musicManager.GetComponent(typeof(MusicManager))).SetMusicVolume(1.0f);
		coinsPanel.SetActive(true);
		((UIPlayTween)coinsPanel.GetComponent(typeof(UIPlayTween))).Play(true);
		// Saving here persists the repair kit deduction right away.
		SecuredPlayerPrefs.Save();
	}

	public virtual void FinishGame()
	{
		// A boss run releases the shield, resets local stats and turns mission skips off. A normal
		// run turns them on both here and again after the missions are redefined below.
		if (gameplay.isBoss)
		{
			weaponManager.ReleaseShield();
			missionManager.ResetLocalStats();
			missionManager.DisableMissionSkips();
		}
		else
		{
			missionManager.EnableMissionSkips();
		}
		ApplyFinishStats();
		((MusicManager)musicManager.GetComponent(typeof(MusicManager))).SetMusicVolume(1.0f);
		((MusicManager)musicManager.GetComponent(typeof(MusicManager))).PlayMusic("Menu");
		weaponManager.UpdateStaticVars();
		cannon.SetBulletIcons();
		BreakCountdown();
		// stopWhiles is a static flag on Gameplay, so setting it affects every reader of that
		// flag.
		Gameplay.stopWhiles = true;
		// This snapshot of the run's coins is what ForceFinish later adds to the balance.
		coinsLocalLastTime = (int)MissionManager.stats[(int)Stat.coinsLocal];
		// Missions are redefined and checked only after ApplyFinishStats has added this run into
		// the totals, so the checks see the updated values.
		missionManager.DefineMissions();
		missionManager.CheckMissions();
		if (!gameplay.isBoss)
		{
			missionManager.EnableMissionSkips();
		}
	}

	/// <summary>
	/// Input on countdown panel 8 is disabled before its tween plays, so it can't be clicked while
	/// animating.
	/// </summary>
	public virtual void RemoveCountdownMenu()
	{
		((GUI_PnlColliders)menuPanels[8].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		((UIPlayTween)menuPanels[8].GetComponent(typeof(UIPlayTween))).Play(true);
	}

	/// <summary>
	/// Enters the finish menu: state 9, returning to 8. It shows panels 9, 1 and 0 and plays panel
	/// 11's tween.
	/// </summary>
	public virtual void GoToFinishMenu()
	{
		weaponManager.UpdateAmmoBars();
		previousMenuState = 8;
		menuState = 9;
		((UIPlayTween)menuPanels[11].GetComponent(typeof(UIPlayTween))).Play(true);
		menuPanels[9].SetActive(true);
		((GUI_PnlColliders)menuPanels[9].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		((UIPlayTween)menuPanels[9].GetComponent(typeof(UIPlayTween))).Play(true);
		menuPanels[1].SetActive(true);
		((GUI_PnlColliders)menuPanels[1].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		((UIPlayTween)menuPanels[1].GetComponent(typeof(UIPlayTween))).Play(true);
		// transform.localPosition is a struct copy, so it is read, changed and written back. Only
		// y is forced to -58.4, and x and z keep their values.
		float y = -58.4f;
		var pos = menuPanels[1].transform.localPosition;
		pos.y = y;
		menuPanels[1].transform.localPosition = pos;
		menuPanels[0].SetActive(true);
		((UIPlayTween)menuPanels[0].GetComponent(typeof(UIPlayTween))).Play(true);
	}

	/// <summary>
	/// Boss counterpart of GoToFinishMenu. It shows panel 16 instead of panel 9, does not touch
	/// panel 11, and turns mission skips off.
	/// </summary>
	public virtual void GoToBossFinishMenu()
	{
		weaponManager.UpdateAmmoBars();
		previousMenuState = 8;
		menuState = 9;
		menuPanels[16].SetActive(true);
		((GUI_PnlColliders)menuPanels[16].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		((UIPlayTween)menuPanels[16].GetComponent(typeof(UIPlayTween))).Play(true);
		menuPanels[1].SetActive(true);
		((GUI_PnlColliders)menuPanels[1].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		((UIPlayTween)menuPanels[1].GetComponent(typeof(UIPlayTween))).Play(true);
		float y = -58.4f;
		var pos = menuPanels[1].transform.localPosition;
		pos.y = y;
		menuPanels[1].transform.localPosition = pos;
		menuPanels[0].SetActive(true);
		((UIPlayTween)menuPanels[0].GetComponent(typeof(UIPlayTween))).Play(true);
		missionManager.DisableMissionSkips();
	}

	public virtual void ForceFinish()
	{
		// coinsLocalLastTime is captured in FinishGame and is never cleared here, so each extra
		// call adds the same amount again.
		coins += coinsLocalLastTime;
		SetCoinsNo();
	}

	/// <summary>
	/// Ends a run: it records the play time, adds every local counter into its total, raises the
	/// per-run maximums and stores the remaining ammo. It then sends the wave and rank to
	/// gameplayObj.
	/// </summary>
	public virtual void ApplyFinishStats()
	{
		numberOfContinues = 0;
		// Stat.survivedLocal must be set before it is added into Stat.survivedTotal below, otherwise
		// the previous run's time would be counted.
		MissionManager.stats[(int)Stat.survivedLocal] = playTime;
		MissionManager.stats[(int)Stat.totalPlaythroughs] += 1;
		if (!gameplay.isBoss)
		{
			// Shows one truncated decimal. For playTime 12.37: FloorToInt gives 12, and 123.7 -
			// 120 = 3.7 floors to 3, so the label reads "SURVIVED 12.3 SECONDS".
			survivedStatsLabel.text = "SURVIVED" + "\n" + Mathf.FloorToInt(playTime) + "." + Mathf.FloorToInt(playTime * 10 - (Mathf.FloorToInt(playTime) * 10)) + " SECONDS";
		}
		else
		{
			// FinishGame also calls ReleaseShield for a boss run, so on that path it runs twice.
			weaponManager.ReleaseShield();
			survivedStatsLabel.text = "BOSS FIGHT" + "\n" + "FAILED";
		}
		// Each total grows by the same run's local value. The local counters are not reset in this
		// method.
		MissionManager.stats[(int)Stat.enemiesDestroyedTotal] += MissionManager.stats[(int)Stat.enemiesDestroyedLocal];
		MissionManager.stats[(int)Stat.survivedTotal] += MissionManager.stats[(int)Stat.survivedLocal];
		MissionManager.stats[(int)Stat.boatsDestroyedTotal] += MissionManager.stats[(int)Stat.boatsDestroyedLocal];
		MissionManager.stats[(int)Stat.shipsDestroyedTotal] += MissionManager.stats[(int)Stat.shipsDestroyedLocal];
		MissionManager.stats[(int)Stat.zigZagsDestroyedTotal] += MissionManager.stats[(int)Stat.zigZagsDestroyedLocal];
		MissionManager.stats[(int)Stat.destroyersDestroyedTotal] += MissionManager.stats[(int)Stat.destroyersDestroyedLocal];
		MissionManager.stats[(int)Stat.submarinesDestroyedTotal] += MissionManager.stats[(int)Stat.submarinesDestroyedLocal];
		MissionManager.stats[(int)Stat.torpedosDestroyedTotal] += MissionManager.stats[(int)Stat.torpedosDestroyedLocal];
		MissionManager.stats[(int)Stat.bulletsDestroyedTotal] += MissionManager.stats[(int)Stat.bulletsDestroyedLocal];
		MissionManager.stats[(int)Stat.missilesDestroyedTotal] += MissionManager.stats[(int)Stat.missilesDestroyedLocal];
		MissionManager.stats[(int)Stat.airplanesDestroyedTotal] += MissionManager.stats[(int)Stat.airplanesDestroyedLocal];
		MissionManager.stats[(int)Stat.destroyedDefaultTotal] += MissionManager.stats[(int)Stat.destroyedDefaultLocal];
		MissionManager.stats[(int)Stat.destroyedLaserTotal] += MissionManager.stats[(int)Stat.destroyedLaserLocal];
		MissionManager.stats[(int)Stat.destroyedClusterTotal] += MissionManager.stats[(int)Stat.destroyedClusterLocal];
		MissionManager.stats[(int)Stat.destroyedShieldTotal] += MissionManager.stats[(int)Stat.destroyedShieldLocal];
		MissionManager.stats[(int)Stat.destroyedMGunTotal] += MissionManager.stats[(int)Stat.destroyedMGunLocal];
		MissionManager.stats[(int)Stat.destroyedFthrowTotal] += MissionManager.stats[(int)Stat.destroyedFthrowLocal];
		MissionManager.stats[(int)Stat.destroyedHomingTotal] += MissionManager.stats[(int)Stat.destroyedHomingLocal];
		MissionManager.stats[(int)Stat.destroyedTorpedoTotal] += MissionManager.stats[(int)Stat.destroyedTorpedoLocal];
		// The maximum is replaced only when the run beat it. For example, maximumSurvived 40 and
		// survivedLocal 55.2 store 55.2, while an equal value leaves it unchanged.
		if (!(MissionManager.stats[(int)Stat.survivedLocal] <= MissionManager.stats[(int)Stat.maximumSurvived]))
		{
			MissionManager.stats[(int)Stat.maximumSurvived] = MissionManager.stats[(int)Stat.survivedLocal];
		}
		if (!(MissionManager.stats[(int)Stat.enemiesDestroyedLocal] <= MissionManager.stats[(int)Stat.maximumEnemies]))
		{
			MissionManager.stats[(int)Stat.maximumEnemies] = MissionManager.stats[(int)Stat.enemiesDestroyedLocal];
		}
		if (!(MissionManager.stats[(int)Stat.boatsDestroyedLocal] <= MissionManager.stats[(int)Stat.maximumBoats]))
		{
			MissionManager.stats[(int)Stat.maximumBoats] = MissionManager.stats[(int)Stat.boatsDestroyedLocal];
		}
		if (!(MissionManager.stats[(int)Stat.shipsDestroyedLocal] <= MissionManager.stats[(int)Stat.maximumShips]))
		{
			MissionManager.stats[(int)Stat.maximumShips] = MissionManager.stats[(int)Stat.shipsDestroyedLocal];
		}
		if (!(MissionManager.stats[(int)Stat.destroyersDestroyedLocal] <= MissionManager.stats[(int)Stat.maximumDestroyers]))
		{
			MissionManager.stats[(int)Stat.maximumDestroyers] = MissionManager.stats[(int)Stat.destroyersDestroyedLocal];
		}
		if (!(MissionManager.stats[(int)Stat.zigZagsDestroyedLocal] <= MissionManager.stats[(int)Stat.maximumZigZags]))
		{
			MissionManager.stats[(int)Stat.maximumZigZags] = MissionManager.stats[(int)Stat.zigZagsDestroyedLocal];
		}
		if (!(MissionManager.stats[(int)Stat.submarinesDestroyedLocal] <= MissionManager.stats[(int)Stat.maximumSubmarines]))
		{
			MissionManager.stats[(int)Stat.maximumSubmarines] = MissionManager.stats[(int)Stat.submarinesDestroyedLocal];
		}
		// Only the seven ammo counters listed here are written. They are saved under fixed key
		// names that the loading side must use as well.
		SecuredPlayerPrefs.SetFloat("homingAmmoLeft", WeaponManager.homingAmmoLeft);
		SecuredPlayerPrefs.SetFloat("clusterAmmoLeft", WeaponManager.clusterAmmoLeft);
		SecuredPlayerPrefs.SetFloat("torpedoAmmoLeft", WeaponManager.torpedoAmmoLeft);
		SecuredPlayerPrefs.SetFloat("machineGunAmmoLeft", WeaponManager.machineGunAmmoLeft);
		SecuredPlayerPrefs.SetFloat("shieldAmmoLeft", WeaponManager.shieldAmmoLeft);
		SecuredPlayerPrefs.SetFloat("flamethrowerAmmoLeft", WeaponManager.flamethrowerAmmoLeft);
		SecuredPlayerPrefs.SetFloat("laserAmmoLeft", WeaponManager.laserAmmoLeft);
		// The order matters to the receiver: index 0 is the wave and index 1 is
		// progressDifficulty.
		System.Collections.Generic.List<int> waveAndRank = new System.Collections.Generic.List<int>();
		waveAndRank.Add(gameplay.wave);
		waveAndRank.Add(gameplay.progressDifficulty);
		// DontRequireReceiver means nothing is logged if no component on gameplayObj handles
		// "Finished".
		gameplayObj.SendMessage("Finished", waveAndRank, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Records boss bossNo as unlocked. When fresh is true, it also marks it as newly unlocked and
	/// queues an announcement. Either way it refreshes the exclamation markers and the visible boss
	/// buttons, then saves.
	/// </summary>
	public virtual void BossMissionStarted(int bossNo, bool fresh)
	{
		if (fresh)
		{
			SecuredPlayerPrefs.SetBool("clickedBossBtn", false);
			bossBtnScaler.enabled = true;
			bossFightFreshlyUnlocked = true;
			SecuredPlayerPrefs.SetInt("bossFightFreshlyUnlocked", bossNo);
			bossFreshlyUnlocked = bossNo;
			var message = string.Empty;
			if (bossNo == 1)
			{
				message = "Continental Destroyer Boss Fight Unlocked!";
			}
			else
			{
				if (bossNo == 2)
				{
					message = "Nuclear Submarine Boss Fight Unlocked!";
				}
				else
				{
					if (bossNo == 3)
					{
						message = "Aircraft Carrier Boss Fight Unlocked!";
					}
				}
			}
			// bossNo outside 1 to 3 leaves the message empty, so no announcement is queued.
			if (message != string.Empty)
			{
				ScheduleShortMessage(message);
			}
		}
		// bossUnlocked is overwritten with bossNo, even if a higher boss was stored before.
		bossFightUnlocked = true;
		SecuredPlayerPrefs.SetInt("bossFightUnlocked", bossNo);
		bossUnlocked = bossNo;
		// This field can still be true from an earlier fresh unlock when fresh is false. In that
		// case the marker goes to the button stored in bossFreshlyUnlocked from that earlier call.
		if (bossFightFreshlyUnlocked)
		{
			unlockedBossFightExclamation.SetActive(true);
			bossButtonExclamation.SetActive(true);
			homeButtonExclamation.SetActive(true);
			// bossFreshlyUnlocked counts from 1, while bossButtons counts from 0. After
			// reparenting, only the local y is forced to 15.
			bossButtonExclamation.transform.parent = bossButtons[bossFreshlyUnlocked - 1].transform;
			var pos = 15f;
			var newPos = bossButtonExclamation.transform.localPosition;
			newPos.y = pos;
			bossButtonExclamation.transform.localPosition = newPos;
		}
		else
		{
			unlockedBossFightExclamation.SetActive(false);
			bossButtonExclamation.SetActive(false);
			homeButtonExclamation.SetActive(false);
		}
		var i = 1;
		// Shows buttons 1 to bossNo, which are indexes 0 to bossNo-1, and hides the quasi button
		// in any slot that has one. bossNo 0 shows none.
		for (i = 1; i <= bossNo; i++)
		{
			bossButtons[i - 1].SetActive(true);
			if (bossQuasiButtons[i - 1] != null)
			{
				bossQuasiButtons[i - 1].SetActive(false);
			}
		}
		SecuredPlayerPrefs.Save();
	}

	public virtual void ResetTwoPlayerGame(bool stopMusic)
	{
		if (stopMusic)
		{
			((AudioSource)musicManager.GetComponent(typeof(AudioSource))).Stop();
		}
		gameplay.ResetGamePlay(false);
	}

	/// <summary>
	/// Clears tutorial, seeker and music state, resets gameplay, zeroes the play timer and continue
	/// count, and blocks control. It then refreshes the weapon data and bullet icons.
	/// </summary>
	public virtual void ResetGame()
	{
		if (!tutorialHandComplete)
		{
			HideTutorialHand();
		}
		// GameObject.Find only returns active objects, so the seeker is skipped if it is already
		// inactive. The second Find repeats the same search.
		if (GameObject.Find("LockOnSeeker"))
		{
			GameObject.Find("LockOnSeeker").SetActive(false);
		}
		((AudioSource)musicManager.GetComponent(typeof(AudioSource))).Stop();
		numberOfContinues = 0;
		gameplay.ResetGamePlay(false);
		playTime = 0;
		this.couldControl = false;
		weaponManager.UpdateStaticVars();
		cannon.SetBulletIcons();
	}

	/// <summary>
	/// Sets the rank panel to the current rank with no animation. progressDifficulty above 3 shows
	/// Elite (texture 3), exactly 3 Veteran, exactly 2 Fighter, and 1 or less, including 0, Rookie.
	/// </summary>
	public virtual void SetRankSwitchIcons()
	{
		var rankSwitchPanel = menuPanels[21];
		var rankImage = (UITexture)rankSwitchPanel.transform.Find("Bkgnd_RankHeadline/Bkgnd_Rank").gameObject.GetComponent(typeof(UITexture));
		var rankLabel = (UILabel)rankSwitchPanel.transform.Find("Bkgnd_RankHeadline/Label_Rank").gameObject.GetComponent(typeof(UILabel));
		if (gameplay.progressDifficulty > 3)
		{
			rankImage.mainTexture = AtlasManager.rankTextures[3];
			rankLabel.text = "ELITE";
		}
		else
		{
			if (gameplay.progressDifficulty > 2)
			{
				rankImage.mainTexture = AtlasManager.rankTextures[2];
				rankLabel.text = "VETERAN";
			}
			else
			{
				if (gameplay.progressDifficulty > 1)
				{
					rankImage.mainTexture = AtlasManager.rankTextures[1];
					rankLabel.text = "FIGHTER";
				}
				else
				{
					rankImage.mainTexture = AtlasManager.rankTextures[0];
					rankLabel.text = "ROOKIE";
				}
			}
		}
	}

	/// <summary>
	/// Plays the rank-up sequence, about five seconds of real time. Music drops to half, the glow
	/// dims to alpha 0.2, and after 1 second tween group 1 plays. After another second the new rank
	/// is applied at full glow with tween group 2 and a fanfare. After 3 seconds the panel tween
	/// plays again and music returns to full.
	/// </summary>
	public virtual IEnumerator RankSwitch()
	{
		var rankSwitchPanel = menuPanels[21];
		((MusicManager)musicManager.GetComponent(typeof(MusicManager))).SetMusicVolume(0.5f);
		((UIPlayTween)rankSwitchPanel.GetComponent(typeof(UIPlayTween))).Play(true);
		var rankImage = (UITexture)rankSwitchPanel.transform.Find("Bkgnd_RankHeadline/Bkgnd_Rank").gameObject.GetComponent(typeof(UITexture));
		var rankGlowImage = (UIWidget)rankSwitchPanel.transform.Find("Bkgnd_RankHeadline/Bkgnd_Rank/Bkgnd_RankGlow").gameObject.GetComponent(typeof(UIWidget));
		var rankLabel = (UILabel)rankSwitchPanel.transform.Find("Bkgnd_RankHeadline/Label_Rank").gameObject.GetComponent(typeof(UILabel));
		var rankParentTweener = (UIPlayTween)rankSwitchPanel.transform.Find("Bkgnd_RankHeadline").gameObject.GetComponent(typeof(UIPlayTween));
		// The color is a struct, so the alpha is changed on a copy and written back.
		float newAlpha = 0.2f;
		var newColor = rankGlowImage.color;
		newColor.a = newAlpha;
		rankGlowImage.color = newColor;
		float timer = 0;
		whiles++;
		while (timer < 1.0f)
		{
			timer += RealTime.deltaTime;
			yield return null;
		}
		whiles--;
		rankParentTweener.tweenGroup = 1;
		rankParentTweener.Play(true);
		SoundManager.PlaySFX(SoundManager.Load("mss_popup_close_31"), 1, 1);
		timer = 0;
		whiles++;
		while (timer < 1.0f)
		{
			timer += RealTime.deltaTime;
			yield return null;
		}
		whiles--;
		// Uses the same thresholds as SetRankSwitchIcons. Each new rank also reports the best wave
		// reached at the rank below it; Elite reports the Veteran value. Rookie sends no messages.
		if (gameplay.progressDifficulty > 3)
		{
			rankImage.mainTexture = AtlasManager.rankTextures[3];
			rankLabel.text = "ELITE";
			gameplayObj.SendMessage("ReachedRank", "Elite", SendMessageOptions.DontRequireReceiver);
			gameplayObj.SendMessage("MaxVeteranWave", MissionManager.stats[(int)Stat.maximumWaveReachedVeteran], SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			if (gameplay.progressDifficulty > 2)
			{
				rankImage.mainTexture = AtlasManager.rankTextures[2];
				rankLabel.text = "VETERAN";
				gameplayObj.SendMessage("ReachedRank", "Veteran", SendMessageOptions.DontRequireReceiver);
				gameplayObj.SendMessage("MaxFighterWave", MissionManager.stats[(int)Stat.maximumWaveReachedFighter], SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				if (gameplay.progressDifficulty > 1)
				{
					rankImage.mainTexture = AtlasManager.rankTextures[1];
					rankLabel.text = "FIGHTER";
					gameplayObj.SendMessage("ReachedRank", "Fighter", SendMessageOptions.DontRequireReceiver);
					gameplayObj.SendMessage("MaxRookieWave", MissionManager.stats[(int)Stat.maximumWaveReachedRookie], SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					rankImage.mainTexture = AtlasManager.rankTextures[0];
					rankLabel.text = "ROOKIE";
				}
			}
		}
		newAlpha = 1;
		newColor = rankGlowImage.color;
		newColor.a = newAlpha;
		rankGlowImage.color = newColor;
		rankParentTweener.tweenGroup = 2;
		rankParentTweener.Play(true);
		SoundManager.PlaySFX(SoundManager.Load("Fanfare 10"), 1, 1);
		timer = 0;
		whiles++;
		while (timer < 3.0f)
		{
			timer += RealTime.deltaTime;
			yield return null;
		}
		whiles--;
		((UIPlayTween)rankSwitchPanel.GetComponent(typeof(UIPlayTween))).Play(true);
		((MusicManager)musicManager.GetComponent(typeof(MusicManager))).SetMusicVolume(1);
	}

	/// <summary>
	/// Lights the rank markers on the finish menu: Rookie always, and each higher rank up to the
	/// current one in white, with ranks above it dimmed to alpha 0.25. For example,
	/// progressDifficulty 3 lights Fighter and Veteran and dims Elite.
	/// </summary>
	public virtual void SetRankIcons()
	{
		// The path is searched from the root object on every call. GameObject.Find returns null if
		// "UI Root (2D)" is inactive.
		var glows = GameObject.Find("UI Root (2D)").transform.Find("NGUI_Camera/Anchor_Central/Container_FinishMenu/Panel_FinishMenu/Anchor_TopRight/Bkgnd_RankHeadline");
		var wheels = glows.Find("Ranks_Container");
		var rookieGlow = (UIWidget)wheels.Find("Bkgnd_Rank_01").gameObject.GetComponent(typeof(UIWidget));
		var fighterGlow = (UIWidget)wheels.Find("Bkgnd_Rank_02").gameObject.GetComponent(typeof(UIWidget));
		var veteranGlow = (UIWidget)wheels.Find("Bkgnd_Rank_03").gameObject.GetComponent(typeof(UIWidget));
		var eliteGlow = (UIWidget)wheels.Find("Bkgnd_Rank_04").gameObject.GetComponent(typeof(UIWidget));
		var rankLabel = (UILabel)glows.Find("Label_Rank").gameObject.GetComponent(typeof(UILabel));
		rookieGlow.color = Color.white;
		if (gameplay.progressDifficulty > 3)
		{
			fighterGlow.color = Color.white;
			veteranGlow.color = Color.white;
			eliteGlow.color = Color.white;
			rankLabel.text = "ELITE";
		}
		else
		{
			if (gameplay.progressDifficulty > 2)
			{
				fighterGlow.color = Color.white;
				veteranGlow.color = Color.white;
				eliteGlow.color = new Color(1, 1, 1, 0.25f);
				rankLabel.text = "VETERAN";
			}
			else
			{
				if (gameplay.progressDifficulty > 1)
				{
					fighterGlow.color = Color.white;
					veteranGlow.color = new Color(1, 1, 1, 0.25f);
					eliteGlow.color = new Color(1, 1, 1, 0.25f);
					rankLabel.text = "FIGHTER";
				}
				else
				{
					fighterGlow.color = new Color(1, 1, 1, 0.25f);
					veteranGlow.color = new Color(1, 1, 1, 0.25f);
					eliteGlow.color = new Color(1, 1, 1, 0.25f);
					rankLabel.text = "ROOKIE";
				}
			}
		}
	}

	/// <summary>
	/// Disables input on panels 18, 2 and 17 so only the duel info panel 3 responds while it is
	/// shown.
	/// </summary>
	public virtual void ShowDuelInfoDisplay()
	{
		((GUI_PnlColliders)menuPanels[18].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		((GUI_PnlColliders)menuPanels[2].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		((GUI_PnlColliders)menuPanels[17].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		menuPanels[3].SetActive(true);
		((GUI_PnlColliders)menuPanels[3].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		((UIPlayTween)menuPanels[3].GetComponent(typeof(UIPlayTween))).Play(true);
	}

	public virtual void HideDuelInfoDisplay()
	{
		// The check makes a call while the panel is hidden do nothing, so it does not re-enable
		// the other panels or replay the tween.
		if (menuPanels[3].activeSelf)
		{
			((GUI_PnlColliders)menuPanels[18].GetComponent(typeof(GUI_PnlColliders))).EnableColliders();
			((GUI_PnlColliders)menuPanels[2].GetComponent(typeof(GUI_PnlColliders))).EnableColliders();
			((GUI_PnlColliders)menuPanels[17].GetComponent(typeof(GUI_PnlColliders))).EnableColliders();
			((GUI_PnlColliders)menuPanels[3].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
			((UIPlayTween)menuPanels[3].GetComponent(typeof(UIPlayTween))).Play(true);
		}
	}

	/// <summary>
	/// Reuses the share dialog, panel 23, for an Instagram post. The Yes button sends
	/// "PostInstagram" with all panel links cleared. The current state is saved before switching to
	/// 23, so back returns to it.
	/// </summary>
	public virtual void AskForInstaPost()
	{
		((GUI_PnlColliders)menuPanels[menuState].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		menuPanels[23].SetActive(true);
		((GUI_PnlColliders)menuPanels[23].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		((UIPlayTween)menuPanels[23].GetComponent(typeof(UIPlayTween))).Play(true);
		((UILabel)shareElements[4].GetComponent(typeof(UILabel))).text = "Instagram Share";
		((GUI_RUSR_Yes)shareElements[1].GetComponent(typeof(GUI_RUSR_Yes))).command = "PostInstagram";
		((GUI_RUSR_Yes)shareElements[1].GetComponent(typeof(GUI_RUSR_Yes))).previousPanel = null;
		((GUI_RUSR_Yes)shareElements[1].GetComponent(typeof(GUI_RUSR_Yes))).nextPanel = null;
		((GUI_RUSR_Yes)shareElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalPanel = null;
		((GUI_RUSR_Yes)shareElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalNextPanel = null;
		((GUI_RUSR_Yes)shareElements[1].GetComponent(typeof(GUI_RUSR_Yes))).backgroundPanel = null;
		previousMenuState = menuState;
		menuState = 23;
		((GUI_BackBtn)shareElements[2].GetComponent(typeof(GUI_BackBtn))).MyBackWas();
	}

	public virtual void DoInstaPost()
	{
		// This uses the default SendMessage options, so Unity logs an error if no component on
		// SocialManager handles the message.
		GameObject.Find("SocialManager").SendMessage("PostImageToInstagram");
	}

	public virtual void InstaPostFailed(string message)
	{
		// Shows the failure text it is given as a short message.
		ScheduleShortMessage(message);
	}
}
