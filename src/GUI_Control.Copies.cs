using UnityEngine;
using System.Collections;

public partial class GUI_Control : MonoBehaviour {
	private IEnumerator StartCopy()
	{
		// Caches scene references first, since the later steps read the gameplay and weapon
		// objects, the health bar sprites and the continue price label found here.
		nGuiCam = GameObject.Find("NGUI_Camera").camera;
		gameplay = (Gameplay)gameplayObj.GetComponent(typeof(Gameplay));
		cannon = (Cannon)playerCannonObj.GetComponent(typeof(Cannon));
		spawner = (EnemySpawner)spawnerObj.GetComponent(typeof(EnemySpawner));
		weaponManager = (WeaponManager)GameObject.Find("WeaponManager").GetComponent(typeof(WeaponManager));
		missionManager = (MissionManager)GameObject.Find("MissionManager").GetComponent(typeof(MissionManager));
		healthBar = healthBarComplete.transform.Find("Foreground").gameObject;
		healthBarSprite = (UISprite)healthBar.GetComponent(typeof(UISprite));
		p2_healthBar = p2_healthBarComplete.transform.Find("Foreground").gameObject;
		p2_healthBarSprite = (UISprite)p2_healthBar.GetComponent(typeof(UISprite));
		ammoBarSprite = (UISprite)ammoBarComplete.transform.Find("Foreground").gameObject.GetComponent(typeof(UISprite));
		ammoBarLabel = (UILabel)ammoBarComplete.transform.Find("Label").gameObject.GetComponent(typeof(UILabel));
		ammoShieldMiniBarSprite = (UISprite)ammoShieldMiniBar.GetComponent(typeof(UISprite));
		healthBarPosWas = healthBarComplete.transform.localPosition.y;
		var nGuiAnchor = GameObject.Find("UI Root (2D)");
		var continuePriceLblObj = nGuiAnchor.transform.Find("NGUI_Camera/Anchor_Central/Container_Continue/Panel_Continue/Btn_Continue/Lbl_ContinuePrice/Label").gameObject;
		continuePriceLabel = (UILabel)continuePriceLblObj.GetComponent(typeof(UILabel));
		numberOfContinues = 0;
		// The assignment inside the condition sets the flag to true only when the stored value is
		// 1, 2 or 3, and to false when the key is missing or holds any other value.
		if(bossFightFreshlyUnlocked=(SecuredPlayerPrefs.HasKey("bossFightFreshlyUnlocked") ? (SecuredPlayerPrefs.GetInt("bossFightFreshlyUnlocked", 0)==1||SecuredPlayerPrefs.GetInt("bossFightFreshlyUnlocked", 0)==2||SecuredPlayerPrefs.GetInt("bossFightFreshlyUnlocked", 0)==3) : false))
		{
			bossFightFreshlyUnlocked = true;
			bossFreshlyUnlocked = SecuredPlayerPrefs.GetInt("bossFightFreshlyUnlocked", 0);
		}
		if(bossFightFreshlyUnlocked){
			unlockedBossFightExclamation.SetActive(true);
			bossButtonExclamation.SetActive(true);
			homeButtonExclamation.SetActive(true);
			// The stored value counts from 1, so a stored 2 moves the exclamation under
			// bossButtons[1], and a local y of 15 places it on that button.
			bossButtonExclamation.transform.parent = bossButtons[bossFreshlyUnlocked-1].transform;
			bossButtonExclamation.transform.localPosition = new Vector3(bossButtonExclamation.transform.localPosition.x, 15f, bossButtonExclamation.transform.localPosition.z);
		}
		else{
			unlockedBossFightExclamation.SetActive(false);
			bossButtonExclamation.SetActive(false);
			homeButtonExclamation.SetActive(false);
		}
		// This works like the freshly unlocked check, so bossUnlocked keeps its earlier value
		// whenever the flag comes out false.
		if(bossFightUnlocked=(SecuredPlayerPrefs.HasKey("bossFightUnlocked") ? (SecuredPlayerPrefs.GetInt("bossFightUnlocked", 0)==1||SecuredPlayerPrefs.GetInt("bossFightUnlocked", 0)==2||SecuredPlayerPrefs.GetInt("bossFightUnlocked", 0)==3) : false))
		{
			bossFightUnlocked = true;
			bossUnlocked = SecuredPlayerPrefs.GetInt("bossFightUnlocked", 0);
		}
		// The stored boss number is passed straight through, so a stored 3 starts boss mission 3
		// without the second-argument behaviour.
		if(bossFightUnlocked) BossMissionStarted(bossUnlocked, false);
		coinsLabel = (UILabel)coinsLabelObj.GetComponent(typeof(UILabel));
		coinsLabel.text = coins.ToString();
		repairLabel = (UILabel)repairLabelObj.GetComponent(typeof(UILabel));
		repairLabel.text = repairKits.ToString();
		survivedStatsLabel = (UILabel)survivedStatsLabelObj.GetComponent(typeof(UILabel));

		continueCntDwnPauser = 1;
		menuState = 1;
		previousMenuState = 0;
		playTime = 0;
		SetCoinsNo();
		SetKitsNo();
		// This runs after the saved-progress call, so when unlockAllBosses is set, boss 3 is
		// applied last whatever was stored.
		if(gameplay.unlockAllBosses) BossMissionStarted(3, false);

		// Converts the cannon's world position to NGUI space so the hand sprite sits over the
		// cannon.
		tutorialHand.transform.position = NGuiFromWorldPosition(playerCannonObj.transform.position);

		weaponBought = SecuredPlayerPrefs.GetBool ("weaponBought", false);
		tutorialHandComplete = SecuredPlayerPrefs.GetBool ("tutorialHandComplete", false);
		twoPlayerExclamation = menuPanels[18].transform.Find("Sprite_2PExclamation").gameObject;
		// The button can carry several TweenScale components, and only the one in tween group 2 is
		// kept as the attention pulse.
		foreach(var tweenCombo in menuPanels[18].transform.Find("Logo/Btn_2P_Game").gameObject.GetComponents(typeof(TweenScale))){
			if(((UITweener)tweenCombo).tweenGroup == 2) twoPlayerBtnScaler = (TweenScale)tweenCombo;
		}
		// The pulse stays on until the 2P button has been clicked once.
		if(SecuredPlayerPrefs.GetBool ("clicked2Pgame", false)) twoPlayerBtnScaler.enabled = false; else twoPlayerBtnScaler.enabled = true;
		// Waits one frame, so the rank icons, social coin labels and later steps run on the next
		// frame.
		yield return null;
		SetRankIcons();
		SetRankSwitchIcons();
		((UILabel)fbCoinlabel.GetComponent(typeof(UILabel))).text = "+" + fbCoins;
		((UILabel)twtCoinlabel.GetComponent(typeof(UILabel))).text = "+" + twtCoins;
		((UILabel)instaCoinlabel.GetComponent(typeof(UILabel))).text = "+" + instaCoins;
		p1Wins = 0;
		p2Wins = 0;
		// Like the 2P button, only the tween in group 2 is taken as the boss button's pulse.
		foreach(var tweenCombo in menuPanels[18].transform.Find("Btn_NewBossFight").gameObject.GetComponents(typeof(TweenScale))){
			if(((UITweener)tweenCombo).tweenGroup == 2) bossBtnScaler = (TweenScale)tweenCombo;
		}
		if(SecuredPlayerPrefs.GetBool ("clickedBossBtn", false)) bossBtnScaler.enabled = false; else{
			bossBtnScaler.enabled = true;
			menuPanels[18].transform.Find("Tut_Hand_Boss").gameObject.SetActive(true);
		}
		// Hints are shown in turn: the boss hand appears until the boss button is clicked, and the
		// 2P hand appears only after that and only until 2P has been clicked.
		if(!SecuredPlayerPrefs.GetBool ("clicked2Pgame", false) && SecuredPlayerPrefs.GetBool ("clickedBossBtn", false)) menuPanels[18].transform.Find("Tut_Hand_2P").gameObject.SetActive(true);
		beenAtFreeStuff = SecuredPlayerPrefs.GetBool ("beenAtFreeStuff", false);
		// A one-time grant: "rewarded" is saved as true whether or not the coins were added, so
		// the check never runs twice.
		if(checkForReward&&!SecuredPlayerPrefs.GetBool ("rewarded", false)) {
			if(SecuredPlayerPrefs.HasKey("BtShield") && !SecuredPlayerPrefs.HasKey("BtHoming")) {
				coins+=40000;
				SetCoinsNo();
			}
			SecuredPlayerPrefs.SetBool("rewarded", true);
		}
		if(gameplay.testing) forceFinishButton.SetActive(true);
	}

	/// <summary>
	/// With restarting true the scene and menu setup is skipped, and with nextRound true the
	/// round-1 intro and countdown are skipped.
	/// </summary>
	private IEnumerator StartTwoPlayerGameCopy(bool restarting, bool nextRound)
	{
		if(!restarting){
			Gameplay.twoPlayerGame=true;
			spawner.ClearAllEnemies();
			tutorialHand.SetActive(false);
			tutorialInfo.SetActive(false);		
			var envParent = GameObject.Find("Environment").transform;
			// Swaps the coast colliders for the duel colliders on both coast pieces and shows the
			// dock backgrounds.
			envParent.Find("Env_Coast/Env_CoastCollider").gameObject.SetActive(false);
			envParent.Find("Env_Coast_2/Env_CoastCollider").gameObject.SetActive(false);
			envParent.Find("Env_Coast/Env_DuelCollider").gameObject.SetActive(true);
			envParent.Find("Env_Coast_2/Env_DuelCollider").gameObject.SetActive(true);
			envParent.Find("Env_Coast/background_coast_dock_L").gameObject.SetActive(true);
			envParent.Find("Env_Coast/background_coast_dock_R").gameObject.SetActive(true);
			
			// The menu panels are opened and their colliders disabled only when the game starts
			// from menu state 1, and previousMenuState records that state.
			if(menuState == 1){
				previousMenuState = 1;		
				menuState = 6;
				menuPanels[2].SetActive(true);
				((GUI_PnlColliders)menuPanels[2].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
				((UIPlayTween)menuPanels[2].GetComponent(typeof(UIPlayTween))).Play(true);
				menuPanels[18].SetActive(true);
				((GUI_PnlColliders)menuPanels[18].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
				((UIPlayTween)menuPanels[18].GetComponent(typeof(UIPlayTween))).Play(true);
				menuPanels[12].SetActive(true);
				((UIPlayTween)menuPanels[12].GetComponent(typeof(UIPlayTween))).Play(true);
				menuPanels[17].SetActive(true);
				((GUI_PnlColliders)menuPanels[17].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
				((UIPlayTween)menuPanels[17].GetComponent(typeof(UIPlayTween))).Play(true);
			}
			else menuState = 6;
			gameplay.SetPlayerForGame(2);
			// The separator goes at the screen height of the world origin.
			playerSeparator.transform.position = new Vector3(playerSeparator.transform.position.x, NGuiFromWorldPosition(Vector3.zero).y, playerSeparator.transform.position.z);
			// Player 1's bar sits 7 pixels above the bottom edge and player 2's bar 7 pixels below
			// the top, both scaled to 0.6.
			healthBarComplete.transform.position = new Vector3(healthBarComplete.transform.position.x, NGuiFromWorldPosition(Camera.main.ScreenToWorldPoint(new Vector3(0, 7f, Camera.main.nearClipPlane))).y, healthBarComplete.transform.position.z);
			healthBarComplete.transform.localScale = Vector3.one*0.6F;
			p2_healthBarComplete.SetActive(true);
			p2_healthBarComplete.transform.localScale = Vector3.one*0.6F;
			p2_healthBarComplete.transform.position = new Vector3(p2_healthBarComplete.transform.position.x, NGuiFromWorldPosition(Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height-7f, Camera.main.nearClipPlane))).y, p2_healthBarComplete.transform.position.z);
			missionManager.ResetLocalStats();
			gameplay.isBoss = false;
			((MusicManager)musicManager.GetComponent(typeof(MusicManager))).SetMusicVolume(1f);
			((MusicManager)musicManager.GetComponent(typeof(MusicManager))).PlayMusic("Game");
			((AmbienceSource)ambienceSource.GetComponent(typeof(AmbienceSource))).playAmbience=false;
			gameplayObj.SendMessage("Start2PGame", SendMessageOptions.DontRequireReceiver);			
		}
		// Restores normal time and full bars on every entry, including restarts and next rounds.
		Time.timeScale = 1;
		healthBarSprite.fillAmount = 1F;
		p2_healthBarSprite.fillAmount = 1F;
		((GUI_PnlColliders)menuPanels[12].GetComponent(typeof(GUI_PnlColliders))).EnableCollidersAbsolute();
		if(!nextRound){
			((MusicManager)musicManager.GetComponent(typeof(MusicManager))).SetMusicVolume(1f);
			((MusicManager)musicManager.GetComponent(typeof(MusicManager))).PlayMusic("Game");
			SetDuelMedals(false);
			gameplay.round = 1;
			var roundWonPanel = roundsPanel.transform.Find("Bkgnd_RoundWon").gameObject;
			roundWonPanel.SetActive(false);
			playerSeparator.SetActive(false);
			ToggleDuelWaveLabel(gameplay.round);
			// After a fixed 2 second pause, the code waits while stopWhiles is set, then clears it
			// and runs the timed loop.
			yield return new WaitForSeconds(2F);
			while(Gameplay.stopWhiles) yield return null;
			float restartBlinkTime = 0f;
			Gameplay.stopWhiles = false;
			// The whiles counter is raised only while the loop is running.
			whiles++;
			// Runs up to 2 seconds of frames and ends early if stopWhiles is set meanwhile.
			while(restartBlinkTime < 2 && !Gameplay.stopWhiles){
				restartBlinkTime += Time.deltaTime;
				yield return null;
			}
			whiles--;
			ToggleDuelWaveLabel(0);
			playerSeparator.SetActive(true);
			SetDuelMedals(true);
		}
		// Skipped if a stop was requested during the intro.
		if(!Gameplay.stopWhiles) gameplay.StartGame();
	}

	private IEnumerator RestartingCoroutineCopy()
	{
		// In any menu state other than 9, the playthrough counter is lowered and saved before the
		// reset.
		if(menuState != 9){
			Gameplay.playthroughNo--;
			SecuredPlayerPrefs.SetInt("playthroughNo", Gameplay.playthroughNo);
		}
		ResetGame();
		// Waits a frame after ResetGame, then waits until stopWhiles clears before starting again.
		yield return null;
		while(Gameplay.stopWhiles) yield return null;
		// A boss fight wins over the two-player check, and a duel restart passes restarting true
		// so the scene setup is not repeated.
		if(gameplay.isBoss) StartBossFight(currentBoss); else if(Gameplay.twoPlayerGame) StartCoroutine(StartTwoPlayerGame(true, false)); else StartGame();
	}

	private IEnumerator DoMinesCountdownCopy()
	{
		cannon.placingMines = true;
		Cannon.canPlaceMines = true;
		minesCntdwnPanelObj.SetActive(true);
		((UIPlayTween)minesCntdwnPanelObj.GetComponent(typeof(UIPlayTween))).Play(true);
		// Blocks until the countdown coroutine on the label finishes.
		yield return StartCoroutine(((GUI_MinesCountdown)(((minesCntdwnPanelObj.transform.Find("Lbl_MinesTime").gameObject)).GetComponent(typeof(GUI_MinesCountdown)))).CountDown());
		// If stopWhiles was raised, the mine flags are left set here.
		if(!Gameplay.stopWhiles){
			Cannon.canPlaceMines = false;
			cannon.placingMines = false;
		}
	}

	/// <summary>
	/// Animates one player's bar toward a 0–1 health fraction, then updates its colour and handles
	/// a player reaching zero.
	/// </summary>
	public IEnumerator ChangeHealthTo(float health, int player)
	{
		whiles++;
		GameObject ourHealthBar = null;
		UISprite ourHealthBarSprite = null;
		var varToWatch = 0f;
		if(player==1){
			ourHealthBar = healthBar;
			ourHealthBarSprite = healthBarSprite;
		}
		else{
			ourHealthBar = p2_healthBar;
			ourHealthBarSprite = p2_healthBarSprite;
		}
		// The loop below ends early once the gameplay health no longer equals this target, so a
		// newer call takes over the bar.
		var oldHealth = health;
		var was = ((UIWidget)ourHealthBar.GetComponent(typeof(UIWidget))).color;
		// The bar is red while it falls and green while it rises.
		if(ourHealthBarSprite.fillAmount > health) ((UIWidget)ourHealthBar.GetComponent(typeof(UIWidget))).color = Color.red;
		else ((UIWidget)ourHealthBar.GetComponent(typeof(UIWidget))).color = Color.green;
		if(player == 1){
			while(ourHealthBarSprite.fillAmount != health && oldHealth == gameplay.health){
				// MoveTowards with deltaTime moves the fill at 1 unit per second, so a drop from 1
				// to 0.6 takes about 0.4 seconds.
				ourHealthBarSprite.fillAmount = Mathf.MoveTowards(ourHealthBarSprite.fillAmount, health, Time.deltaTime);
				yield return null;
			}
		}
		else{
			while(ourHealthBarSprite.fillAmount != health && oldHealth == gameplay.p2health){
				ourHealthBarSprite.fillAmount = Mathf.MoveTowards(ourHealthBarSprite.fillAmount, health, Time.deltaTime);
				yield return null;
			}
		}
		whiles--;
		if(oldHealth == health && !finishingOnDemand){
			var ourHealthBarTweener = (TweenColor)ourHealthBar.GetComponent(typeof(TweenColor));
			var colorToAim = new Color();
			// Colour tiers: 0.25 or below gives red, above 0.25 up to 0.5 gives yellow, and above
			// 0.5 gives green, so 0.3 gives yellow.
			if(health <= 0.5f){
				if(health <= 0.25f) colorToAim = Color.red;
				else colorToAim = Color.yellow;
			}
			else colorToAim = Color.green;
			// Tweens from the colour held before the animation only when the tier changes, and
			// otherwise puts that colour back.
			if(was != colorToAim){
				ourHealthBarTweener.from = was;
				ourHealthBarTweener.to = colorToAim;
				ourHealthBarTweener.PlayForward();
			}
			else{
				((UIWidget)ourHealthBar.GetComponent(typeof(UIWidget))).color = was;
			}
			if(player == 1) varToWatch = gameplay.health; else varToWatch = gameplay.p2health;
			// Fires only on an exact zero, and the gameOver check keeps the call from running
			// twice.
			if(varToWatch == 0 && !gameplay.gameOver){
				gameplay.GameOver();
				if(!Gameplay.twoPlayerGame) FinishToCountdown();
				else{
					var playerWon = 0;
					// The player who did not reach zero wins the round.
					if(player == 2){
						playerWon = 1;
						gameplay.p1RoundsWon++;
					}
					else{
						playerWon = 2;
						gameplay.p2RoundsWon++;
					}
					// The first to win two rounds wins the duel: if player 1 already has one round
					// and player 2 drops to zero, p1RoundsWon becomes 2 and DuelWon(1) runs, and
					// otherwise the next round starts.
					if(gameplay.p1RoundsWon==2) DuelWon(1);
					else if(gameplay.p2RoundsWon==2) DuelWon(2);
					else StartCoroutine(FinishRound(playerWon));
				}
			}
		}
	}
}
