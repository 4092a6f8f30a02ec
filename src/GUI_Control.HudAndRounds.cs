/*
 * Drives the in-game HUD and the moves between rounds: the wave and duel round banners, the mine
 * countdown, the ammo, shield and health bars, and the pause, restart, boss end and duel end
 * screens. A health change reaches ChangeHealthBar, a coroutine that eases the bar toward the new
 * value. Once a health of zero settles, it ends the run, the duel round or the whole duel; a duel
 * round goes through FinishRound, which restarts play through StartTwoPlayerGame. Timed waits
 * raise and lower the static whiles counter and end early when Gameplay.stopWhiles is set. Screen
 * changes set menuState, usually after storing the old value in previousMenuState, and play the
 * UIPlayTween of the menuPanels involved; Time.timeScale is 0 while paused and 1 on resume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class GUI_Control : MonoBehaviour 
{
	/// <summary>
	/// Wave 0 hides the banner, and it is the only point where a mine countdown can begin. A
	/// positive wave shows the banner, either as the text "Wave n" or, with usingMissions_2, as
	/// enemy icons. enemyTypeNos holds 1-based indices into waveSpriteNames, and its count must not
	/// exceed enemyWaveIcons.Length.
	/// </summary>
	virtual public void  ToggleWaveLabel( int waveNo ,   List< int>  enemyTypeNos ) 
	{
		//Manages the toggling of the Wave banner, showing and hiding as well as playing the proper animations on it
		if(waveNo == 0) 
			wavePanel.SetActive(false);
		else
			wavePanel.SetActive(true);

		
		// The label is looked up on every call; in icon mode it is disabled and its EnemyIcons
		// child carries the display instead.
		UILabel waveLabel = (UILabel)wavePanel.transform.Find("Label").gameObject.GetComponent(typeof(UILabel));
		if(waveNo > 0 && !usingMissions_2) 
		{
			waveLabel.enabled = true;
			waveLabel.text = "Wave " + waveNo;
	
			SoundManager.PlaySFX(SoundManager.Load("mss_popup_close_31"),1.0f,1.0f);
			((UIPlayTween)wavePanel.GetComponent(typeof(UIPlayTween))).Play(true);
			((UIPlayTween)wavePanel.transform.Find("Label").gameObject.GetComponent(typeof(UIPlayTween))).Play(true);
			((UIPlayTween)wavePanel.transform.Find("Background").gameObject.GetComponent(typeof(UIPlayTween))).Play(true);
	
			// The expression reduces to ((waveNo-1) mod 5) + 5, so it equals 5 on waves 1, 6, 11,
			// 16 and so on. For example, wave 6 gives 5 - 5*(1-1) = 5, while wave 7 gives 6. Wave
			// 1 is then excluded by waveNo > 4, so the coin multiplier first goes up on wave 6.
			if((waveNo-1) - 5*(Mathf.FloorToInt((float)(waveNo-1)/5)-1) == 5)
			{
				if(waveNo > 4) 
				{
					// StartGame resets waveCoinsMultiplier to 1, so wave 6 shows "2X" and wave 11
					// shows "3X".
					waveCoinsMultiplier++;
					
					waveCoin.SetActive(true);
					
					((UILabel)waveCoin.transform.Find("Label_Multiplier").gameObject.GetComponent(typeof(UILabel))).text = waveCoinsMultiplier + "X";
					
					((UITweener)waveCoin.GetComponent(typeof(UITweener))).ResetToBeginning();
					((UITweener)waveCoin.GetComponent(typeof(UITweener))).PlayForward();
				}
				else
					waveCoin.SetActive(false);
			}
			else
			{
				waveCoin.SetActive(false);
			}
		}
		else if(waveNo > 0 && usingMissions_2) {	//Show enemy icons instead of text
			waveLabel.enabled = false;
			
			
			//Show the enemy icons of this wave
			wavePanel.transform.Find("Label/EnemyIcons").gameObject.SetActive(true);
			// Icons fill from slot 0 in the order of enemyTypeNos. For example, types {2, 5} put
			// waveSpriteNames[1] and waveSpriteNames[4] in the first two slots, and the second
			// loop hides every slot after them.
			int i = 0;
			for(i=0; i<enemyTypeNos.Count; i++) {
				enemyWaveIcons[i].SetActive(true);
				((UISprite)enemyWaveIcons[i].GetComponent(typeof(UISprite))).spriteName = waveSpriteNames[ enemyTypeNos[i] - 1 ];
			}
			
			//Hide the rest of the icons
			for(i=enemyTypeNos.Count; i<enemyWaveIcons.Length; i++) {
				enemyWaveIcons[i].SetActive(false);
			}
			
			
			SoundManager.PlaySFX(SoundManager.Load("mss_popup_close_31"),1.0f,1.0f);
			((UIPlayTween)wavePanel.GetComponent(typeof(UIPlayTween))).Play(true);
			((UIPlayTween)wavePanel.transform.Find("Label").gameObject.GetComponent(typeof(UIPlayTween))).Play(true);
			((UIPlayTween)wavePanel.transform.Find("Label/EnemyIcons/Bkgnd_SwooshGlow").gameObject.GetComponent(typeof(UIPlayTween))).Play(true);	//Swoosh the icons background
			((UIPlayTween)wavePanel.transform.Find("Background").gameObject.GetComponent(typeof(UIPlayTween))).Play(true);
	
			// This is the same every-fifth-wave test and multiplier step as in the text banner, so
			// both display modes raise waveCoinsMultiplier on the same waves.
			if((waveNo-1) - 5*(Mathf.FloorToInt((float)(waveNo-1)/5)-1) == 5)
			{
				if(waveNo > 4) 
				{
					waveCoinsMultiplier++;
					
					waveCoin.SetActive(true);
					
					((UILabel)waveCoin.transform.Find("Label_Multiplier").gameObject.GetComponent(typeof(UILabel))).text = waveCoinsMultiplier + "X";
					
					((UITweener)waveCoin.GetComponent(typeof(UITweener))).ResetToBeginning();
					((UITweener)waveCoin.GetComponent(typeof(UITweener))).PlayForward();
				}
				else
					waveCoin.SetActive(false);
			}
			else
			{
				waveCoin.SetActive(false);
			}
		}
		
		//Initiate mine placement if the current weapon is mines
		if(waveNo == 0 && !Gameplay.stopWhiles && cannon.equippedWpn == "Mine" && Cannon.placedMines < WeaponManager.mineLimitStatic)
			StartMinesCountdown();
	}
	
	/// <summary>
	/// Round 0 hides the duel round panel. A positive round writes "Round n" on both player labels
	/// and replays the panel, label and background tweens with the popup sound. FinishRound and
	/// StartTwoPlayerGame show it, wait up to two seconds, and then call it again with 0.
	/// </summary>
	virtual public void  ToggleDuelWaveLabel( int roundNo ) 
	{
		if(roundNo == 0) 
			roundsPanel.SetActive(false);
		else
			roundsPanel.SetActive(true);
		
		if(roundNo > 0) {
			//Change the roundNo texts
			((UILabel)roundsPanel.transform.Find("Lbl_DuelSwipe_P1").gameObject.GetComponent(typeof(UILabel))).text = "Round "+ roundNo;
			((UILabel)roundsPanel.transform.Find("Lbl_DuelSwipe_P2").gameObject.GetComponent(typeof(UILabel))).text = "Round "+ roundNo;

			
			SoundManager.PlaySFX(SoundManager.Load("mss_popup_close_31"),1.0f,1.0f);
			((UIPlayTween)roundsPanel.GetComponent(typeof(UIPlayTween))).Play(true);
			((UIPlayTween)roundsPanel.transform.Find("Lbl_DuelSwipe_P1").gameObject.GetComponent(typeof(UIPlayTween))).Play(true);
			((UIPlayTween)roundsPanel.transform.Find("Lbl_DuelSwipe_P2").gameObject.GetComponent(typeof(UIPlayTween))).Play(true);
			((UIPlayTween)roundsPanel.transform.Find("Bkgnd_DuelSwipe_P1").gameObject.GetComponent(typeof(UIPlayTween))).Play(true);
			((UIPlayTween)roundsPanel.transform.Find("Bkgnd_DuelSwipe_P2").gameObject.GetComponent(typeof(UIPlayTween))).Play(true);
		}
	}
	
	virtual public void  StartMinesCountdown() 
	{
		// The string form of StartCoroutine is the form that StopCoroutine("DoMinesCountdown") can
		// halt by name.
		StartCoroutine("DoMinesCountdown");
	}	
	
	/// <summary>
	/// Both mine flags stay true for as long as the CountDown coroutine of GUI_MinesCountdown on
	/// the Lbl_MinesTime label runs. While Cannon.canPlaceMines is true, Update adds nothing to
	/// playTime.
	/// </summary>
	virtual public IEnumerator  DoMinesCountdown() 
	{
		cannon.placingMines = true;
		Cannon.canPlaceMines = true;
		
		minesCntdwnPanelObj.SetActive(true);
		((UIPlayTween)minesCntdwnPanelObj.GetComponent(typeof(UIPlayTween))).Play(true);
		
		// Yielding on the nested coroutine holds this one until CountDown has finished, and only
		// then are the flags below handled.
		yield return StartCoroutine(((GUI_MinesCountdown)minesCntdwnPanelObj.transform.Find("Lbl_MinesTime").gameObject.GetComponent(typeof(GUI_MinesCountdown))).CountDown());
		
		// With Gameplay.stopWhiles set, the end of the countdown leaves both flags as they are
		// instead of closing mine placement.
		if(!Gameplay.stopWhiles) {
			Cannon.canPlaceMines = false;
			cannon.placingMines = false;
		}
    }
	
	virtual public void  ShowAmmoBar() 
	{
		if(!ammoBarComplete.activeSelf)
			ammoBarComplete.SetActive(true);
	}
	
	virtual public void  HideAmmoBar() 
	{
		if(ammoBarComplete.activeSelf)
			ammoBarComplete.SetActive(false);
	}

	virtual public void  ChangeAmmoBar( float ammo ,   float maxAmmo ) 
	{
		// fillAmount is the ammo fraction, so 3 of 12 fills 0.25 of the bar. The "##" format
		// writes nothing for 0, hence the explicit "0"; other values round to whole numbers, so
		// 3.6 shows "4".
		ammoBarSprite.fillAmount = ammo/maxAmmo;
		
		if(ammo == 0) {
			ammoBarLabel.text = "0";
		}
		else {
			ammoBarLabel.text = ammo.ToString("##");
		}
	}

	virtual public void  ChangeLinearAmmoBar( float ammo ,   float maxAmmo ) 
	{
		// The fill uses the same fraction as ChangeAmmoBar. The label keeps one decimal up to 9.9,
		// so 4.26 shows "4.3", and shows whole numbers above that, so 12.4 shows "12".
		ammoBarSprite.fillAmount = ammo/maxAmmo;
		// "#.#" leaves out the leading zero, so it is added by hand: 0.5 becomes "0" + ".5" =
		// "0.5", and 0 becomes "0". From 0.95 up "#.#" rounds to "1", so those take "#.0".
		if(ammo < 0.95f)
			ammoBarLabel.text = "0"+ammo.ToString("#.#");
		else if(ammo <= 9.9f)
			ammoBarLabel.text = ammo.ToString("#.0");
		else
			ammoBarLabel.text = ammo.ToString("##");
	}

	virtual public void  ChangeShieldMiniBar( float ammo ,   float maxAmmo ) 
	{
		ammoShieldMiniBarSprite.fillAmount = ammo/maxAmmo;
	}

	virtual public void  DisplayOutOfAmmo( String forWpn ) 
	{
		// A jammed shield gets its own wording on the same popup. Every other case, including an
		// unjammed shield, says "Out Of Ammo".
		if(forWpn == "Shield" && WeaponManager.shieldJammed)
			((UILabel)outOfAmmoPanel.transform.Find("Lbl_OutOfAmmo").gameObject.GetComponent(typeof(UILabel))).text = "Shield Jammed";
		else
			((UILabel)outOfAmmoPanel.transform.Find("Lbl_OutOfAmmo").gameObject.GetComponent(typeof(UILabel))).text = "Out Of Ammo";

		((UIPlayTween)outOfAmmoPanel.GetComponent(typeof(UIPlayTween))).Play(true);
		
		SoundManager.PlayCappedSFX(SoundManager.Load("OutOfAmmo_Warning"),"OutOfAmmo", 0.4f, 1.0f);
	}

	/// <summary>
	/// Eases one player's health bar toward health, a fill fraction from 0 to 1, and then settles
	/// its colour and the end of play. Player 1 uses the first bar and gameplay.health; any other
	/// value uses the second bar and gameplay.p2health. health must equal that stored value when
	/// the call starts, or the loop and the final block are both skipped.
	/// </summary>
	virtual public IEnumerator  ChangeHealthBar( float health, int player ) 
	{	
		// whiles is raised here and lowered again right after the easing loop, before the colour
		// and game over checks.
		whiles++;
		GameObject playerHealthBar = null;
		UISprite playerHealthBarSprite = null;
		
		float gameplayHealth = 0f;	//Set the parameter for player 1 or player 2, and remember to change whichever object correspondingly on empty ifs in the loop below
		
		if(player == 1) {
			playerHealthBar = healthBar;
			playerHealthBarSprite = healthBarSprite;
		}
		else {
			playerHealthBar = p2_healthBar;
			playerHealthBarSprite = p2_healthBarSprite;
		}
		float healthWhileStart = health;
		
		// The colour from before this call is kept because the red (falling) or green (rising)
		// flash set next is replaced at the end, either by a tween from this colour or by
		// restoring it.
		Color healthColorWas = ((UIWidget)playerHealthBar.GetComponent(typeof(UIWidget))).color;
		
		if(playerHealthBarSprite.fillAmount > health)
			((UIWidget)playerHealthBar.GetComponent(typeof(UIWidget))).color = Color.red;
		else
			((UIWidget)playerHealthBar.GetComponent(typeof(UIWidget))).color = Color.green;
		
		//Gradually lower the bars fill amount until it catches up with the health the player has
		if(player == 1) {
			// MoveTowards with Time.deltaTime moves the fill one full bar per second of scaled
			// time, so a drop from 1.0 to 0.6 takes about 0.4 s, and the bar freezes while
			// Time.timeScale is 0. The loop ends early once gameplay.health differs from the value
			// this call began with, which lets the newer call take over the bar.
			while(playerHealthBarSprite.fillAmount != health && healthWhileStart == gameplay.health) {
	
				playerHealthBarSprite.fillAmount = Mathf.MoveTowards(playerHealthBarSprite.fillAmount, health, Time.deltaTime);
				yield return null;
			}
		}
		else {
			// This is the player 2 version of the same loop, watching gameplay.p2health.
			while(playerHealthBarSprite.fillAmount != health && healthWhileStart == gameplay.p2health) {
	
				playerHealthBarSprite.fillAmount = Mathf.MoveTowards(playerHealthBarSprite.fillAmount, health, Time.deltaTime);
				yield return null;
			}
		}
		
		whiles--;
		
		// Only the newest call finishes the bar: a call whose health has since changed leaves the
		// colour and the game over check to the call that changed it.
		if(healthWhileStart == (player == 1 ? gameplay.health : gameplay.p2health) && !finishingOnDemand) {
			
			//When the health runs out, the bar gets red
			TweenColor healthColorTweener = ((TweenColor)playerHealthBar.GetComponent(typeof(TweenColor)));
			Color tweenHealthTo = new Color();
			
			// The settled health picks a colour band: above 0.5 is green, above 0.25 up to 0.5 is
			// yellow, and 0.25 or below is red. For example, 0.3 is yellow and 0.25 is red.
			if(health > 0.5f)
					tweenHealthTo = Color.green;
			else if(health<=0.5f && health >0.25f)
					tweenHealthTo = Color.yellow;
			else if(health<=0.25f)
					tweenHealthTo = Color.red;
	
			// The tween runs only when the band changes. Within the same band, the temporary red
			// or green is undone by restoring the earlier colour.
			if(healthColorWas != tweenHealthTo) {
				healthColorTweener.from = healthColorWas;
				healthColorTweener.to = tweenHealthTo;
				healthColorTweener.PlayForward();
			}
			else {
				((UIWidget)playerHealthBar.GetComponent(typeof(UIWidget))).color = healthColorWas;
			}
				
			//Check if game should be over
			float healthAtGameplay = 0f;
			if(player == 1) healthAtGameplay = gameplay.health;
			else healthAtGameplay = gameplay.p2health;
			
			// Play ends only when the stored health is exactly 0 and gameplay.gameOver is not yet
			// set.
			if(healthAtGameplay == 0 && !gameplay.gameOver) {
				gameplay.GameOver();
				
				if(!Gameplay.twoPlayerGame) 
					FinishToCountdown();
				else {	//Check for 2 rounds win a player
						
					// In a duel, the player whose health hit 0 loses the round and the other
					// player's tally goes up. Two wins end the duel in DuelWon; for example,
					// player 1 dying with p2RoundsWon at 1 makes it 2 and calls DuelWon(2).
					// Otherwise FinishRound shows the round result and starts the next round.
					int playerWon = 0;
					if(player == 2) {
						playerWon = 1;
						gameplay.p1RoundsWon += 1;
					}
					else {
						playerWon = 2;
						gameplay.p2RoundsWon += 1;
					}
						
					if(gameplay.p1RoundsWon == 2)
						DuelWon(1);
					else if(gameplay.p2RoundsWon == 2)
						DuelWon(2);						
					else
						StartCoroutine(FinishRound(playerWon));	//After this ends, starting coroutines is screwed
				}
			}
		}
	}
	
	/// <summary>
	/// Runs between duel rounds: it resets the duel but keeps the round tallies, counts up
	/// gameplay.round, and shows the winner's banner and medal. It then waits and starts the next
	/// round unless Gameplay.stopWhiles was set.
	/// </summary>
	virtual public IEnumerator FinishRound(int playerWon) 
	{				
		// The tallies are saved before ResetTwoPlayerGame(false) and written back after it, so
		// they carry into the next round whatever that call does to them.
		Vector2 savedRoundsWon = new Vector2(gameplay.p1RoundsWon, gameplay.p2RoundsWon);
		
		ResetTwoPlayerGame(false);
		
		// gameOver stays true while the banner shows and is cleared only just before the next
		// round starts.
		gameplay.gameOver = true;
		gameplay.p1RoundsWon = (int)savedRoundsWon.x;
		gameplay.p2RoundsWon = (int)savedRoundsWon.y;
		
		gameplay.round += 1;
		
		//Display which player won the round in the form of a texture optionally with an animation
		GameObject roundWonTexture = roundsPanel.transform.Find("Bkgnd_RoundWon").gameObject;
		roundWonTexture.SetActive(true);
		
		//Display Stars for the last round
		float roundWonPosZ = 0;
		GameObject firstMedal = null;
		
		//Play the Sound and different animations for each player
		SoundManager.PlaySFX(SoundManager.Load("Fanfare 10"),1.0f,1.0f);
		
		if(playerWon == 1) {
			// The banner sits a quarter of the field's height in from the winner's edge. For
			// example, with realBottomLimit -8 and upperLimit 8, player 1's banner is at z -4 and
			// player 2's at z 4, turned 180 degrees to face the top side.
			roundWonPosZ = Gameplay.realBottomLimit + (Gameplay.upperLimit - Gameplay.realBottomLimit)/4;
			roundWonTexture.transform.eulerAngles = new Vector3(0,0,0);
			
			// Only medal R1 is ever filled here, because a player's second round win goes to
			// DuelWon instead of FinishRound.
			firstMedal = duelMedalsParent.transform.Find("Anchor_BottomLeft/MedalIconR1").gameObject;
		}
		else {
			roundWonPosZ = Gameplay.upperLimit - (Gameplay.upperLimit - Gameplay.realBottomLimit)/4;
			roundWonTexture.transform.eulerAngles = new Vector3(0,0,180);
			
			firstMedal = duelMedalsParent.transform.Find("Anchor_TopRight/MedalIconR1").gameObject;
		}
			
		((UISprite)firstMedal.GetComponent(typeof(UISprite))).spriteName = "DuelMedal_Full";	//Add the star to the total of each player
		((UIPlayTween)firstMedal.GetComponent(typeof(UIPlayTween))).Play(true);

		roundWonTexture.transform.position = NGuiFromWorldPosition(new Vector3(0,0, roundWonPosZ));
		
		playerSeparator.SetActive(false);
		
		// Shows "Round n" for the round number just counted up.
		ToggleDuelWaveLabel(gameplay.round);
		
		yield return null;
		yield return null;
		
		// stopWhiles is cleared two frames after the banner appears, so the two-second wait below
		// ends early only if something sets it again during the wait.
		Gameplay.stopWhiles = false;
		
		//Wait for 2 seconds for the wave label, or if stopWhiles becomes true, wait till the end
		whiles++;
		float labelWaitingTime = 0;
		while(labelWaitingTime < 2 && !Gameplay.stopWhiles) {
			labelWaitingTime += Time.deltaTime;
			yield return null;
		}

		whiles--;
		
		ToggleDuelWaveLabel(0);
		playerSeparator.SetActive(true);

		// With restarting and nextRound both true, StartTwoPlayerGame skips scene setup and the
		// round-1 banner, and only refills the bars and starts play.
		if(!Gameplay.stopWhiles) {
			gameplay.gameOver = false;
			StartCoroutine(StartTwoPlayerGame(true, true));
		}
	}
	
	/// <summary>
	/// Moves from the duel result panel (19) back to play (6). Passing restarting true skips scene
	/// setup, while nextRound false brings back round 1, empty medals and the banner. p1Wins and
	/// p2Wins are left alone, so the result panel score keeps counting across rematches.
	/// </summary>
	virtual public void  Rematch() 
	{
		//Start a completely new game
		previousMenuState = 19;
		menuState = 6;
		
		((GUI_PnlColliders)menuPanels[19].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		((UIPlayTween)menuPanels[19].GetComponent(typeof(UIPlayTween))).Play(true);
		((UIPlayTween)menuPanels[0].GetComponent(typeof(UIPlayTween))).Play(true);
		
		StartCoroutine(StartTwoPlayerGame(true, false));
		
		((MusicManager)musicManager.GetComponent(typeof(MusicManager))).SetMusicVolume(1.0f);
		((MusicManager)musicManager.GetComponent(typeof(MusicManager))).PlayMusic("Game");
	}
	
	/// <summary>
	/// Ends the duel for the player with two round wins: it counts the win, shows the win and lose
	/// textures and both totals on panel 19, switches to menu music and may play a video ad.
	/// </summary>
	virtual public void  DuelWon( int playerWon ) 
	{
		// adPlay only starts counting once adCounter passes 2. For example, with adsOnEvery 2,
		// duels 1 and 2 leave adPlay at 0, duel 3 makes it 1, and duel 4 makes it 2, so the ad
		// plays.
		missionManager.adCounter += 1;
		if(missionManager.adCounter > 2)
			adPlay += 1;
		
		ResetTwoPlayerGame(true);
		
		//Change the panel to whoever won
		previousMenuState = 6;
		menuState = 19;
		
		if(playerWon == 1) {
			p1Wins += 1;
			
			((UITexture)menuPanels[19].transform.Find("P1_WinLose/Background").gameObject.GetComponent(typeof(UITexture))).mainTexture = AtlasManager.winTexture;
			((UITexture)menuPanels[19].transform.Find("P2_WinLose/Background").gameObject.GetComponent(typeof(UITexture))).mainTexture = AtlasManager.loseTexture;
		}
		else {
			p2Wins += 1;
			
			((UITexture)menuPanels[19].transform.Find("P1_WinLose/Background").gameObject.GetComponent(typeof(UITexture))).mainTexture = AtlasManager.loseTexture;
			((UITexture)menuPanels[19].transform.Find("P2_WinLose/Background").gameObject.GetComponent(typeof(UITexture))).mainTexture = AtlasManager.winTexture;
		}
		
		((UILabel)menuPanels[19].transform.Find("P1_Score").gameObject.GetComponent(typeof(UILabel))).text = p1Wins+"";
		((UILabel)menuPanels[19].transform.Find("P2_Score").gameObject.GetComponent(typeof(UILabel))).text = p2Wins+"";
		
		((GUI_PnlColliders)menuPanels[12].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		menuPanels[19].SetActive(true);
		
		((GUI_PnlColliders)menuPanels[19].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		((UIPlayTween)menuPanels[19].GetComponent(typeof(UIPlayTween))).Play(true);
		
		menuPanels[0].SetActive(true);
		((UIPlayTween)menuPanels[0].GetComponent(typeof(UIPlayTween))).Play(true);
		
		((MusicManager)musicManager.GetComponent(typeof(MusicManager))).SetMusicVolume(1.0f);
		((MusicManager)musicManager.GetComponent(typeof(MusicManager))).PlayMusic("Menu");

		// The ad plays only when ads are active, adCounter is 2 or more and adPlay has reached
		// adsOnEvery. adPlay then goes back to 0, panel 19's colliders go off through the absolute
		// call, and the ad object, found by name, gets the play message.
		if(adsActive && missionManager.adCounter >= 2 && adPlay >= missionManager.adsOnEvery) {
			adPlay = 0;
			((GUI_PnlColliders)menuPanels[19].GetComponent(typeof(GUI_PnlColliders))).DisableCollidersAbsolute();
			GameObject.Find("AdColonyManager").SendMessage("PlayVideoAd");
		}
		
	}
	
	/// <summary>
	/// Runs after a boss is beaten: it releases the shield, marks the boss destroyed in
	/// MissionManager.stats, ends and pauses play, and opens the boss finish screen (menuState 16).
	/// Only after all that does it leave boss mode.
	/// </summary>
	virtual public void  BossFinished() 
	{
		if(gameplay.health == 0)	//If the player is dead then don't come here cuz if he's Pirate main boss he might take advantage and game over resets his level to 2 without killing the main boss :)) so yea dreads on it now
			return;
		
		weaponManager.ReleaseShield();
		
		coinsPanel.SetActive(true);
		((UIPlayTween)coinsPanel.GetComponent(typeof(UIPlayTween))).Play(true);
		homeButtonExclamation.SetActive(false);
		StopLoopedSounds();
		
		// currentBoss is the 1-based number set by StartBossFight; values outside 1 to 3 record
		// nothing.
		if(currentBoss == 1)
			MissionManager.stats[(int)Stat.destroyedBoss_1_Local] = 1;
		else if(currentBoss == 2)
			MissionManager.stats[(int)Stat.destroyedBoss_2_Local] = 1;
		else if(currentBoss == 3)
			MissionManager.stats[(int)Stat.destroyedBoss_3_Local] = 1;
		
		gameplay.GameOver();
		
		// PauseGame runs while gameplay.isBoss is still true, so it also calls
		// missionManager.ResetLocalStats; ExitBossLogic clears isBoss afterwards.
		PauseGame();
		
		FinishGame();
		
		GoToBossFinishMenu();
		
		ExitBossLogic();
		
		previousMenuState = menuState;
		menuState = 16;
		((GUI_PnlColliders)menuPanels[6].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		((UIPlayTween)menuPanels[6].GetComponent(typeof(UIPlayTween))).Play(true);
		((UIPlayTween)menuPanels[11].GetComponent(typeof(UIPlayTween))).Play(true);
	}
	
	/// <summary>
	/// Adds the boss reward for the level reached: the base reward plus the increment for each
	/// level past 2, clamped to 0..2000000. For example, base 1000, increment 500 and atlevel 4
	/// give 1000 + 500*2 = 2000, and atlevel 2 or below gives just the base. A bossNo outside 1 to
	/// 3 adds nothing but still refreshes the coin label.
	/// </summary>
	virtual public void  BossLevelReward( int bossNo ,   int atlevel ) 
	{
		int reward = 0;
		
		if(bossNo == 1) {
			reward = missionManager.boss_1_levelReward + Mathf.Clamp(missionManager.boss_1_levelIncrement*(atlevel-2),0, 2000000);
			coins = coins + reward;
			ScheduleShortMessage("Congratulations!"+"\n"+PretifyNumber(reward)+" Coins Won.");
		}
		else if(bossNo == 2) {
			reward = missionManager.boss_2_levelReward + Mathf.Clamp(missionManager.boss_2_levelIncrement*(atlevel-2),0, 2000000);
			coins = coins + reward;
			ScheduleShortMessage("Congratulations!"+"\n"+PretifyNumber(reward)+" Coins Won.");
		}
		else if(bossNo == 3) {
			reward = missionManager.boss_3_levelReward + Mathf.Clamp(missionManager.boss_3_levelIncrement*(atlevel-2),0, 2000000);
			coins = coins + reward;
			ScheduleShortMessage("Congratulations!"+"\n"+PretifyNumber(reward)+" Coins Won.");
		}
		
		SetCoinsNo();
	}
	
	virtual public void  PauseByButton() 
	{
		//This is different than pause by switching to background
		if(!Gameplay.twoPlayerGame) {
			// A health of 0 means play is ending, so the button does nothing then; in a duel,
			// either player at 0 blocks it.
			if(gameplay.health != 0)
				DoPauseByButton();
		}
		else {
			if(gameplay.health != 0 && gameplay.p2health != 0)
				DoPauseByButton();	//In two player sync the pausing seemed desirable too but I suspect it could cause errors in the health check coroutines
		}
	}

	/// <summary>
	/// Opens the pause screen (menuState 7): colliders of panels 7, 6 and 1 go off, their tweens
	/// play along with those of panel 0 and the coins panel, and then PauseGame stops play.
	/// </summary>
	virtual public void DoPauseByButton() {
		previousMenuState = menuState;
		menuState = 7;

		missionManager.DisableMissionSkips();

		((GUI_PnlColliders)menuPanels[7].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		((GUI_PnlColliders)menuPanels[6].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		((GUI_PnlColliders)menuPanels[1].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		
		((UIPlayTween)menuPanels[7].GetComponent(typeof(UIPlayTween))).Play(true);
		((UIPlayTween)menuPanels[1].GetComponent(typeof(UIPlayTween))).Play(true);
		((UIPlayTween)menuPanels[0].GetComponent(typeof(UIPlayTween))).Play(true);
		((UIPlayTween)menuPanels[6].GetComponent(typeof(UIPlayTween))).Play(true);
		((UIPlayTween)coinsPanel.GetComponent(typeof(UIPlayTween))).Play(true);
		
		PauseGame();
	}
	
	/// <summary>
	/// Button pause, DuelFoul and BossFinished all share this method. Setting Time.timeScale to 0
	/// makes Time.deltaTime 0, which halts the health bar easing, the banner waits and the playTime
	/// count in Update.
	/// </summary>
	virtual public void  PauseGame() 
	{
		// Boss runs have their local mission stats reset on each pause, while DefineMissions runs
		// in every mode.
		if(gameplay.isBoss)
			missionManager.ResetLocalStats();
		
		missionManager.DefineMissions();
		
		((MusicManager)musicManager.GetComponent(typeof(MusicManager))).SetMusicVolume(0.5f);
		gameplay.PauseGame();
		
		Time.timeScale = 0;
		
		// In a duel, panel 20 shows the pause; DuelFoul replaces this text after calling here.
		if(Gameplay.twoPlayerGame)
			((UILabel)menuPanels[20].transform.Find("Lbl_Paused").gameObject.GetComponent(typeof(UILabel))).text = "PAUSED";
		
		StopLoopedSounds();
	}
	
	virtual public void  PauseToggle() 
	{
	
	}

	/// <summary>
	/// Undoes PauseGame: looped sounds come back, music returns to full volume, gameplay resumes
	/// and time runs normally. menuState is not changed here.
	/// </summary>
	virtual public void  ResumeGame() 
	{	
		ResumeLoopedSounds();
		((MusicManager)musicManager.GetComponent(typeof(MusicManager))).SetMusicVolume(1.0f);
		gameplay.ResumeGame();
		
		Time.timeScale = 1;
	}
	
	virtual public void  RestartGame() 
	{
		if(!Gameplay.twoPlayerGame) {
			coinsPanel.SetActive(true);
			((UIPlayTween)coinsPanel.GetComponent(typeof(UIPlayTween))).Play(true);
		}
		
		//Restart playthrough number only the first time, so that restarting many times wont have a message
		StartCoroutine("RestartingCoroutine");
	}
	
	/// <summary>
	/// Runs as a coroutine so that two frames pass between ResetGame and the start of the new run.
	/// The new run is picked from the current mode: a boss fight with currentBoss, a duel restart,
	/// or single play.
	/// </summary>
	virtual public IEnumerator RestartingCoroutine () 
	{
		//Count the playthroughNo times the player (jail-)broke out, but dont count it if the player reset when it died for the playthroughNo times
		if(menuState != 9)
		{
			// The lowered count is saved at once; for example, 3 becomes 2.
			Gameplay.playthroughNo -= 1;
			SecuredPlayerPrefs.SetInt("playthroughNo", Gameplay.playthroughNo);
		}
			
		ResetGame();
		
		yield return null;
		yield return null;
		
		if(gameplay.isBoss)
			StartBossFight (currentBoss);
		else if(Gameplay.twoPlayerGame)
			StartCoroutine(StartTwoPlayerGame(true, false));
		else
			StartGame();
	}


	/// <summary>
	/// Handles a boss button tap. It records the first tap so the hand and scaling tween stay off
	/// on later launches (Start checks clickedBossBtn), then shows the two-player hand if that
	/// button has not been tapped yet. With a boss unlocked, it opens the boss menu (menuState 15)
	/// and fills its level icons; otherwise it shows the first boss info message.
	/// </summary>
	virtual public void  GoToBossMenu() 
	{
		bossBtnScaler.enabled = false;
		SecuredPlayerPrefs.SetBool("clickedBossBtn", true);
		menuPanels[18].transform.Find("Tut_Hand_Boss").gameObject.SetActive(false);
		
		if(SecuredPlayerPrefs.GetBool("clicked2Pgame", false) == false) 
			menuPanels[18].transform.Find("Tut_Hand_2P").gameObject.SetActive(true);
		
		if(bossFightUnlocked == true) {
			StartCoroutine( SetBossLevelIcons() );
			previousMenuState = menuState;
			menuState = 15;
			((GUI_PnlColliders)menuPanels[2].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
			((GUI_PnlColliders)menuPanels[15].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
			((GUI_PnlColliders)menuPanels[17].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
			((GUI_PnlColliders)menuPanels[18].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
			((UIPlayTween)menuPanels[2].GetComponent(typeof(UIPlayTween))).Play(true);
			((UIPlayTween)menuPanels[15].GetComponent(typeof(UIPlayTween))).Play(true);
			((UIPlayTween)menuPanels[0].GetComponent(typeof(UIPlayTween))).Play(true);
			((UIPlayTween)menuPanels[18].GetComponent(typeof(UIPlayTween))).Play(true);
			((UIPlayTween)coinsPanel.GetComponent(typeof(UIPlayTween))).Play(true);
			((UIPlayTween)menuPanels[17].GetComponent(typeof(UIPlayTween))).Play(true);
		}
		else
			missionManager.ShowBoss1InfoMessage();
	}
}
