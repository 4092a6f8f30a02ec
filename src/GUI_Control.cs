/*
 * Holds the state and setup of the game's menu and HUD controller and starts each mode of play.
 * Awake reads saved progress through SecuredPlayerPrefs into fields. Start then finds the scene
 * objects and components the rest of the class uses, sets the boss and tutorial hints, and opens
 * the main menu (menuState 1). StartGame, StartTwoPlayerGame and StartBossFight each reset shared
 * state for their mode, set Time.timeScale to 1, fill the health bar and end by calling
 * gameplay.StartGame. Update adds to playTime only while play runs at normal time, outside boss
 * fights and mine placement.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;
using System;


[System.SerializableAttribute]
public partial class GUI_Control : MonoBehaviour
{
	#region Early References, Variable Initalizations and Setup()
	public GameObject gameplayObj;
	public GameObject playerCannonObj;
	public GameObject player2CannonObj;
	public GameObject spawnerObj;
	/// <summary>
	/// Panels are addressed by number, and menuState values often match the index of the panel
	/// shown for them: 7 for button pause, 19 for the duel result and 20 for the duel warning.
	/// </summary>
	public GameObject[] menuPanels;
	public GameObject[] rusrElements;
	public GameObject[] shareElements;
	public GameObject coinsPanel;
	public GameObject coinsLabelObj;
	public GameObject repairLabelObj;
	public GameObject survivedStatsLabelObj;
	public GameObject minesCntdwnPanelObj;
	public GameObject wavePanel;
	public GameObject waveCoin;
	public GameObject roundsPanel;
	/// <summary>
	/// Icon slots for the enemy types of a wave; ToggleWaveLabel fills them from slot 0 and hides
	/// the rest.
	/// </summary>
	public GameObject[] enemyWaveIcons;
	/// <summary>
	/// Sprite names, picked by enemy type number minus one.
	/// </summary>
	public string[] waveSpriteNames;
	public GameObject continueProgress;
	private GameObject healthBar;
	private GameObject p2_healthBar;
	public GameObject healthBarComplete;
	public GameObject p2_healthBarComplete;
	public GameObject ammoBarComplete;
	public GameObject ammoShieldMiniBar;
	public Vector2 barsSize;
	public GameObject outOfAmmoPanel;
	public GameObject tutorialHand;
	public GameObject tutorialInfo;
	public GameObject[] sfxButtons;
	public GameObject[] musicButtons;
	public GameObject quitButton;
	public GameObject unlockedBossButton;
	public GameObject unlockedBossFightExclamation;
	public GameObject[] bossButtons;
	public GameObject[] bossQuasiButtons;
	public GameObject levelInfoBoss_1;
	public GameObject levelInfoBoss_2;
	public GameObject levelInfoBoss_3;
	public GameObject bossButtonExclamation;
	public GameObject homeButtonExclamation;
	public GameObject musicManager;
	public GameObject ambienceSource;

	/// <summary>
	/// Current screen number; screen changes usually store the old value in previousMenuState
	/// first. 1 is set for the main menu in Start, and 6 while a duel is played.
	/// </summary>
	public static int menuState;
	public static int previousMenuState;
	public static int coins;
	public static int repairKits;

	private int askingPrice;
	private string buying;
	private string buyingWeapon;

	private Gameplay gameplay;
	private Cannon cannon;
	private EnemySpawner spawner;
	private WeaponManager weaponManager;
	private MissionManager missionManager;

	private int continueCntDwnPauser;
	private bool continueBreak;
	/// <summary>
	/// Raised and lowered around the wait loops in the health bar and round banner coroutines of
	/// this class.
	/// </summary>
	public static int whiles;

	private UILabel coinsLabel;
	private UILabel repairLabel;
	private UILabel survivedStatsLabel;
	private UISprite healthBarSprite;
	private UISprite p2_healthBarSprite;

	/// <summary>
	/// Seconds of play counted in Update, reset to 0 in Start.
	/// </summary>
	public static float playTime;
	/// <summary>
	/// 1-based number of the current or last boss fight, set by StartBossFight and read by
	/// BossFinished and RestartingCoroutine.
	/// </summary>
	private int currentBoss;

	private UISprite ammoBarSprite;
	private UILabel ammoBarLabel;
	private UISprite ammoShieldMiniBarSprite;

	public static bool bossFightUnlocked;
	public static bool bossFightFreshlyUnlocked;
	private int bossFreshlyUnlocked;
	public int bossUnlocked;

	public Texture2D[] wpnTuts;
	private bool weaponBought;
	private bool tutorialHandComplete;
	private bool tutHalfDone;
	private bool tutHandWaiting;

	private int numberOfContinues;
	/// <summary>
	/// Local y of the player 1 health bar taken in Start and put back by QuitTwoPlayerGame after
	/// the duel moves the bar.
	/// </summary>
	private float healthBarPosWas;

	public bool twoPlayerGameUnlocked;
	public GameObject playerSeparator;
	public GameObject duelMedalsParent;
	private Camera nGuiCam;

	public int fbCoins;
	public GameObject fbCoinlabel;
	public int twtCoins;
	public GameObject twtCoinlabel;
	public int instaCoins;
	public GameObject instaCoinlabel;

	/// <summary>
	/// Saved coin multiplier, clamped to 1..3 in Awake.
	/// </summary>
	public static int coinMultiplier;
	/// <summary>
	/// Set to 1 at each StartGame and raised by one on every fifth wave from wave 6.
	/// </summary>
	public static int waveCoinsMultiplier;

	public bool shortMessageDisplayed;
	private bool listenToMsgClosingEvent;
	private List<string> shortMessages = new List<string>();

	public static int adShown;

	/// <summary>
	/// Duel wins shown on the result panel; both are reset in Start and QuitTwoPlayerGame.
	/// </summary>
	private int p1Wins;
	private int p2Wins;
	private bool couldControl;
	private UITweener bossBtnScaler;
	private UITweener twoPlayerBtnScaler;
	private GameObject twoPlayerExclamation;
	/// <summary>
	/// When true, ChangeHealthBar skips its colour and game over handling; StartGame clears it.
	/// </summary>
	private bool finishingOnDemand;

	/// <summary>
	/// Selects the mission system in use. It is decided once, while "V1051Played" is not yet saved,
	/// and then read back from the save on later runs.
	/// </summary>
	public static bool usingMissions_2;
	/// <summary>
	/// Set in Awake for players who already had coins saved, so that Start can give a one-time
	/// reward.
	/// </summary>
	private bool checkForReward;
	public bool generalTutorialComplete;
	public bool beenAtFreeStuff;
	public bool shopInfoAvailable;
	public bool adFinishedForShopInfo;
	private int coinsLocalLastTime;
	public GameObject forceFinishButton;

	/// <summary>
	/// Duels counted toward the next video ad in DuelWon; reset to 0 when an ad plays.
	/// </summary>
	public static int adPlay;
	public static bool V1051FirstTime;

	private bool displayDrawCallsWrnng;
	private string screenTestForBars;
	private UILabel continuePriceLabel;
	private int continuePrice;

	// data => to save/load
	public static bool adsActive = true;
	#endregion

	/// <summary>
	/// Reads saved progress and settings; none of it depends on scene references, which are only
	/// found later in Start.
	/// </summary>
	public void Awake()
	{
		// access encryption-key
		SecuredPlayerPrefs.SetSecretKey ("YOUR_SECRET_KEY");
		// tutorial
		generalTutorialComplete = SecuredPlayerPrefs.GetBool ("generalTutorialComplete", false);
		// A saved "Coins" key marks someone who has played before, so the general tutorial counts
		// as done for them.
		if (SecuredPlayerPrefs.HasKey("Coins")){generalTutorialComplete = true; SecuredPlayerPrefs.SetBool("generalTutorialComplete",true); SecuredPlayerPrefs.SetBool("playedBeforeV1051", true);}

		// missions system
		if (!SecuredPlayerPrefs.GetBool("V1051Played", false))
		{
			// While "V1051Played" is not yet saved, players with saved coins keep the first
			// mission system and are marked for the returning-player reward, and new players get
			// usingMissions_2.
			if(SecuredPlayerPrefs.HasKey("Coins"))
			{
				SecuredPlayerPrefs.SetBool("usingMissions_2", false); usingMissions_2 = false;
				checkForReward = true;
			}
			else
			{
				SecuredPlayerPrefs.SetBool("usingMissions_2", true); usingMissions_2 = true;
			}
			V1051FirstTime = true;
			SecuredPlayerPrefs.SetBool("V1051Played", true);
		}
		else
		{
			V1051FirstTime = false;
			usingMissions_2 = SecuredPlayerPrefs.GetBool("usingMissions_2", false);
		}

		// load
		if ( SecuredPlayerPrefs.HasKey("Coins") ) {coins = SecuredPlayerPrefs.GetInt("Coins", 0); Gameplay.playthroughNo = SecuredPlayerPrefs.GetInt("playthroughNo",3);}
		else { coins = 0;  Gameplay.playthroughNo = SecuredPlayerPrefs.GetInt("playthroughNo",0);}
		// A missing save gives 4 repair kits; for playthroughNo the line above falls back to 3 for
		// players with coins and 0 otherwise.
		repairKits = SecuredPlayerPrefs.GetInt("repairKits",4);

		// coin multiplier
		coinMultiplier = SecuredPlayerPrefs.GetInt("coinMultiplier",1);
		// Clamping keeps a saved value outside 1..3 out of play; for example, 5 becomes 3 and 0
		// becomes 1.
		coinMultiplier=Mathf.Clamp(coinMultiplier, 1, 3);

		// An unlock already set in the Inspector is kept; otherwise the saved flag decides.
		if (!twoPlayerGameUnlocked) twoPlayerGameUnlocked = SecuredPlayerPrefs.GetBool("twoPlayerGameUnlocked", false);
		adsActive = SecuredPlayerPrefs.GetBool("adsActive", true);

		// keep device on
		Screen.sleepTimeout = -1;
	}
	
	/// <summary>
	/// Runs as a coroutine: everything up to the yield happens on the first frame, and the rank
	/// icons, social labels and tutorial hints come one frame later. The references found here are
	/// what the HUD, round and pause methods work through.
	/// </summary>
	public IEnumerator Start()
	{
		nGuiCam = GameObject.Find("NGUI_Camera").camera;

		// load references
		gameplay = (Gameplay)gameplayObj.GetComponent(typeof(Gameplay));
		cannon = (Cannon)playerCannonObj.GetComponent(typeof(Cannon));
		spawner = (EnemySpawner)spawnerObj.GetComponent(typeof(EnemySpawner));
		weaponManager = (WeaponManager)GameObject.Find("WeaponManager").GetComponent(typeof(WeaponManager));
		missionManager = (MissionManager)GameObject.Find("MissionManager").GetComponent(typeof(MissionManager));

		// The bar fills are the "Foreground" children; ChangeHealthBar tweens the colour on these
		// objects and sets fillAmount on their sprites.
		healthBar = healthBarComplete.transform.Find("Foreground").gameObject;
		healthBarSprite = (UISprite)healthBar.GetComponent(typeof(UISprite));
		p2_healthBar  = p2_healthBarComplete.transform.Find("Foreground").gameObject;
		p2_healthBarSprite = (UISprite)p2_healthBar.GetComponent(typeof(UISprite));		

		ammoBarSprite = (UISprite)ammoBarComplete.transform.Find("Foreground").gameObject.GetComponent(typeof(UISprite));
		ammoBarLabel = (UILabel)ammoBarComplete.transform.Find("Label").gameObject.GetComponent(typeof(UILabel));
		ammoShieldMiniBarSprite = (UISprite)ammoShieldMiniBar.GetComponent(typeof(UISprite));


		
		
		
		healthBarPosWas=healthBarComplete.transform.localPosition.y;

		// continue price
		GameObject uiRoot = GameObject.Find("UI Root (2D)");
		GameObject continueLabelPriceObj = uiRoot.transform.Find("NGUI_Camera/Anchor_Central/Container_Continue/Panel_Continue/Btn_Continue/Lbl_ContinuePrice/Label").gameObject;
		continuePriceLabel = (UILabel)continueLabelPriceObj.GetComponent(typeof(UILabel));



		// number of continues used in path
		numberOfContinues=0;

		// a boss has been unlocked by completing a mission in the previous path
		bossFightFreshlyUnlocked=false;
		// Only the saved values 1, 2 and 3 count as a freshly unlocked boss, and the number picks
		// which boss button gets the exclamation.
		if (SecuredPlayerPrefs.HasKey("bossFightFreshlyUnlocked")) if (SecuredPlayerPrefs.GetInt("bossFightFreshlyUnlocked",0)==1 || SecuredPlayerPrefs.GetInt("bossFightFreshlyUnlocked",0)==2 || SecuredPlayerPrefs.GetInt("bossFightFreshlyUnlocked",0)==3)
		{
			bossFightFreshlyUnlocked=true;
			bossFreshlyUnlocked=SecuredPlayerPrefs.GetInt("bossFightFreshlyUnlocked",0);
		}
		
	
		// show exclamations for the freshly unlocked boss
		if(bossFightFreshlyUnlocked)
		{
			unlockedBossFightExclamation.SetActive(true);
			bossButtonExclamation.SetActive(true);
			homeButtonExclamation.SetActive(true);

			// The exclamation moves under the boss button for that number (index number minus 1)
			// and sits 15 units up in its local space.
			bossButtonExclamation.transform.parent = bossButtons[bossFreshlyUnlocked-1].transform;
			Vector3 exclamationPos = bossButtonExclamation.transform.localPosition;
			exclamationPos.y = 15;
			bossButtonExclamation.transform.localPosition = exclamationPos;

		}
		else
		{
			unlockedBossFightExclamation.SetActive(false);	
			bossButtonExclamation.SetActive(false);
			homeButtonExclamation.SetActive(false);
		}
		
		
		// load if boss unlocked
		bossFightUnlocked=false;
		// The same 1..3 check applies to the unlocked boss, and BossMissionStarted is then called
		// with that number.
		if (SecuredPlayerPrefs.HasKey("bossFightUnlocked")) if (SecuredPlayerPrefs.GetInt("bossFightUnlocked",0)==1 || SecuredPlayerPrefs.GetInt("bossFightUnlocked",0)==2 || SecuredPlayerPrefs.GetInt("bossFightUnlocked",0)==3)
		{
			bossFightUnlocked=true;
			bossUnlocked=SecuredPlayerPrefs.GetInt("bossFightUnlocked",0);
		}
		if (bossFightUnlocked) BossMissionStarted(bossUnlocked, false);

		
		coinsLabel = (UILabel)coinsLabelObj.GetComponent(typeof(UILabel));  coinsLabel.text = coins.ToString();
		repairLabel = (UILabel)repairLabelObj.GetComponent(typeof(UILabel));  repairLabel.text = repairKits.ToString();
		
		survivedStatsLabel =  (UILabel)survivedStatsLabelObj.GetComponent(typeof(UILabel));

		// continue countdown pauser
		continueCntDwnPauser = 1;


		// start with main menu
		menuState = 1;
		previousMenuState = 0;

		playTime = 0;
		
		SetCoinsNo();
		SetKitsNo();

		// unlockAllBosses
		if (gameplay.unlockAllBosses) BossMissionStarted(3, false);

		tutorialHand.transform.position = NGuiFromWorldPosition(playerCannonObj.transform.position);

		weaponBought=SecuredPlayerPrefs.GetBool("weaponBought",false);
		tutorialHandComplete = SecuredPlayerPrefs.GetBool("tutorialHandComplete",false);

		// 2-player related
		twoPlayerExclamation = menuPanels[18].transform.Find("Sprite_2PExclamation").gameObject;

		TweenScale[] twoPlayerBtnScalers = menuPanels[18].transform.Find("Logo/Btn_2P_Game").gameObject.GetComponents<TweenScale>();
		// Of the button's TweenScale components, the last one with tweenGroup 2 becomes the
		// attention tween, which stays off once the button has been tapped.
		for (int i=0; i < twoPlayerBtnScalers.Length; i++) {if (twoPlayerBtnScalers[i].tweenGroup==2) twoPlayerBtnScaler = twoPlayerBtnScalers[i];}

		if (SecuredPlayerPrefs.GetBool("clicked2Pgame",false)) twoPlayerBtnScaler.enabled = false;
		else twoPlayerBtnScaler.enabled = true;

		// One frame passes before the rank icons are set.
		yield return null;
		SetRankIcons();
		SetRankSwitchIcons();

		
		// social reward labels 
		((UILabel)fbCoinlabel.GetComponent(typeof(UILabel))).text = "+"+fbCoins;
		((UILabel)twtCoinlabel.GetComponent(typeof(UILabel))).text = "+"+twtCoins;
		((UILabel)instaCoinlabel.GetComponent(typeof(UILabel))).text = "+"+instaCoins;

		// duel related
		p1Wins = 0;
		p2Wins = 0;

		// boss btn tween scale i.e. finger waiting to tap 
		TweenScale[] bossBtnScalers = menuPanels[18].transform.Find("Btn_NewBossFight").gameObject.GetComponents<TweenScale>();

		for (int i=0; i < bossBtnScalers.Length; i++) {if (bossBtnScalers[i].tweenGroup==2) bossBtnScaler = bossBtnScalers[i];}

		if (SecuredPlayerPrefs.GetBool("clickedBossBtn",false)) bossBtnScaler.enabled = false;
		else  {bossBtnScaler.enabled = true; menuPanels[18].transform.Find("Tut_Hand_Boss").gameObject.SetActive(true);}

		// The two-player hand appears only after the boss button has been tapped, so the two hints
		// come one after the other.
		if ( !SecuredPlayerPrefs.GetBool("clicked2Pgame",false) && SecuredPlayerPrefs.GetBool("clickedBossBtn",false)) menuPanels[18].transform.Find("Tut_Hand_2P").gameObject.SetActive(true);

		beenAtFreeStuff = SecuredPlayerPrefs.GetBool("beenAtFreeStuff", false);




		// reward returning players
		if (checkForReward && !SecuredPlayerPrefs.GetBool("rewarded", false))
		{
			// Returning players whose save has "BtShield" but not "BtHoming" get 40000 coins once.
			// "rewarded" is saved either way, so later launches skip the check.
			if (SecuredPlayerPrefs.HasKey("BtShield") && !SecuredPlayerPrefs.HasKey("BtHoming")) { coins+=40000; SetCoinsNo(); }
			SecuredPlayerPrefs.SetBool("rewarded", true);
		}


		// test
		if (gameplay.testing) forceFinishButton.SetActive(true);

	}
	
	// playtime
	public void Update () 
	{
		// time scale != 1 => in menu; playtime is paused
		// !isPlaying => boss missions pause after Level Complete
		if (Time.timeScale==1 && Gameplay.isPlaying && !Cannon.canPlaceMines && !gameplay.isBoss) playTime += Time.deltaTime*Gameplay.globalShipPauser;
	}
	
	#region GameStart
	/// <summary>
	/// Starts single-player next path
	/// </summary>
	public void StartGame()
	{
		finishingOnDemand=false;

		shopInfoAvailable = false;
		adFinishedForShopInfo = false;

		missionManager.ResetLocalStats();

		// The wave coin multiplier starts at 1 every run, so the first raise in ToggleWaveLabel
		// shows 2X on wave 6.
		waveCoinsMultiplier=1;

		gameplay.isBoss = false;

		

		((AmbienceSource)ambienceSource.GetComponent(typeof(AmbienceSource))).playAmbience = false;
		((MusicManager)musicManager.GetComponent(typeof(MusicManager))).SetMusicVolume(1.0f);
		((MusicManager)musicManager.GetComponent(typeof(MusicManager))).PlayMusic("Game");
		((AmbienceSource)ambienceSource.GetComponent(typeof(AmbienceSource))).playAmbience = false;

		Time.timeScale = 1;
		healthBarSprite.fillAmount = 1.0f;

		missionManager.SetMissionIcons();
		// Duel leftovers are cleared by the spawner before gameplay starts.
		spawner.ClearAllDuelStuff ();

		gameplay.StartGame();
		
		
		
		cannon.SetBulletIcons();

		// playthroughNo 3 hides the tutorial sign, 2 or below shows it, and higher values leave it
		// as it is.
		if (Gameplay.playthroughNo == 3) ((TutorialManager)GameObject.Find("TutorialManager").GetComponent(typeof(TutorialManager))).HideTutorialSign();
		else if (Gameplay.playthroughNo<=2) ((TutorialManager)GameObject.Find("TutorialManager").GetComponent(typeof(TutorialManager))).ShowTutorialSign();
		if ( !generalTutorialComplete) StartCoroutine(StartGeneralTutorial());
		// The tutorial hand runs only after a weapon has been bought and until it has been
		// completed.
		if (weaponBought && !tutorialHandComplete) StartCoroutine(StartTutorialHand());

		GameObject.Find("AdColonyManager").SendMessage("WaitAndSetLabels", 0);
	}

	/// <summary>
	/// Starts the two-player duel, or shows the duel info while it is still locked
	/// </summary>
	public void StartTwoPlayerGame()
	{
		// The tap is saved at once, so Start keeps the button's attention tween off on later
		// launches.
		SecuredPlayerPrefs.SetBool("clicked2Pgame",true);

		if (twoPlayerBtnScaler.enabled)
		{
			twoPlayerBtnScaler.enabled = false;
			menuPanels[18].transform.Find("Tut_Hand_2P").gameObject.SetActive(false);
		}
		if (twoPlayerExclamation.activeSelf) twoPlayerExclamation.SetActive(false);
		// While the duel is locked, the info display shows instead and the gameplay object is told
		// through SendMessage. An unlocked duel starts with full scene setup.
		if (!twoPlayerGameUnlocked){ShowDuelInfoDisplay(); gameplayObj.SendMessage("Seen2PInfo", SendMessageOptions.DontRequireReceiver);}
		else StartCoroutine(StartTwoPlayerGame(false, false));
	}

	/// <summary>
	/// Sets up the duel scene and starts a two-player round
	/// </summary>
	public IEnumerator StartTwoPlayerGame(bool restarting, bool nextRound)
	{
		// restarting false builds the duel scene: colliders, docks, menus and bar layout. true
		// skips all of it for rematches, restarts and next rounds.
		if (!restarting)
		{
			Gameplay.twoPlayerGame = true;

			spawner.ClearAllEnemies();

			tutorialHand.SetActive(false);
			tutorialInfo.SetActive (false);

			Transform environment = GameObject.Find("Environment").transform;
			environment.Find("Env_Coast/Env_CoastCollider").gameObject.SetActive(false);
			environment.Find("Env_Coast_2/Env_CoastCollider").gameObject.SetActive(false);
			environment.Find("Env_Coast/Env_DuelCollider").gameObject.SetActive(true);
			environment.Find("Env_Coast_2/Env_DuelCollider").gameObject.SetActive(true);
			environment.Find("Env_Coast/background_coast_dock_L").gameObject.SetActive(true);
			environment.Find("Env_Coast/background_coast_dock_R").gameObject.SetActive(true);

			// From the main menu, the stats, bottom, gameplay and top panels are played in; from
			// anywhere else only menuState changes.
			if (menuState == 1)
			{
				previousMenuState = 1;
				menuState = 6;
				// Pnl_Stats_BtnsDown
				menuPanels[2].SetActive(true);
				((GUI_PnlColliders)menuPanels[2].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
				((UIPlayTween)menuPanels[2].GetComponent(typeof(UIPlayTween))).Play(true);
				// Pnl_MenuBottom
				menuPanels[18].SetActive(true);
				((GUI_PnlColliders)menuPanels[18].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
				((UIPlayTween)menuPanels[18].GetComponent(typeof(UIPlayTween))).Play(true);
				// Pnl_Gameplay
				menuPanels[12].SetActive(true);
				((UIPlayTween)menuPanels[12].GetComponent(typeof(UIPlayTween))).Play(true);
				// Pnl_MenuTop
				menuPanels[17].SetActive(true);
				((GUI_PnlColliders)menuPanels[17].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
				((UIPlayTween)menuPanels[17].GetComponent(typeof(UIPlayTween))).Play(true);
			}
			else menuState = 6;

			
			gameplay.SetPlayerForGame(2);

			// The separator moves to the NGUI height of the world origin.
			float posY =  NGuiFromWorldPosition(Vector3.zero).y;
			Vector3 separatorPos = playerSeparator.transform.position;
			separatorPos.y = posY;
			playerSeparator.transform.position = separatorPos;

			// healthbars P1 & P2
			float P1BarPosY = NGuiFromWorldPosition(Camera.main.ScreenToWorldPoint(new Vector3(0, 7, Camera.main.nearClipPlane))).y;
			Vector3 P1BarPos = healthBarComplete.transform.position;
			P1BarPos.y = P1BarPosY;
			healthBarComplete.transform.position = P1BarPos;
			healthBarComplete.transform.localScale = Vector3.one * 0.6f;
			p2_healthBarComplete.SetActive(true);
			p2_healthBarComplete.transform.localScale = Vector3.one * 0.6f;
			float P2BarPosY = NGuiFromWorldPosition(Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height - 7, Camera.main.nearClipPlane))).y;
			Vector3 P2BarPos = p2_healthBarComplete.transform.position;
			P2BarPos.y = P2BarPosY;
			p2_healthBarComplete.transform.position = P2BarPos;
		

			// mission manager
			missionManager.ResetLocalStats();

			// not boss fight
			gameplay.isBoss = false;
			
			
			// sfx
			((MusicManager)musicManager.GetComponent(typeof(MusicManager))).SetMusicVolume(1.0f);
			((MusicManager)musicManager.GetComponent(typeof(MusicManager))).PlayMusic("Game");
			((AmbienceSource)ambienceSource.GetComponent(typeof(AmbienceSource))).playAmbience = false;
			

			// notify gameplay of the 2-player start
			gameplayObj.SendMessage("Start2PGame", SendMessageOptions.DontRequireReceiver);

		}
		
		
		// fair start
		Time.timeScale = 1;
		// Both bars start full for every round, first or later.
		healthBarSprite.fillAmount = 1.0f;
		p2_healthBarSprite.fillAmount = 1.0f;

		((GUI_PnlColliders)menuPanels[12].GetComponent(typeof(GUI_PnlColliders))).EnableCollidersAbsolute();


		// nextRound false covers a new duel: medals hidden, round set to 1, and the banner shown
		// for up to two seconds of scaled time, after which the medals are shown empty.
		// FinishRound passes true because it has already shown its own banner.
		if (!nextRound)
		{
			((MusicManager)musicManager.GetComponent(typeof(MusicManager))).SetMusicVolume(1.0f);
			((MusicManager)musicManager.GetComponent(typeof(MusicManager))).PlayMusic("Game");
			
			SetDuelMedals(false);
			
			gameplay.round = 1;
			GameObject roundWonTexture = roundsPanel.transform.Find("Bkgnd_RoundWon").gameObject;
			roundWonTexture.SetActive(false);
			playerSeparator.SetActive(false);
			
			
			
			ToggleDuelWaveLabel(gameplay.round);
			yield return null;
			yield return null;
			
			// stopWhiles is cleared two frames after the banner appears, as in FinishRound; a stop
			// during the wait ends the wait early.
			Gameplay.stopWhiles = false;
			whiles++;
			
			float labelWaitingTime = 0;
			while (labelWaitingTime < 2 && !Gameplay.stopWhiles) 
			{
				labelWaitingTime += Time.deltaTime;
				yield return null;
			}
			
			whiles--;
			
			ToggleDuelWaveLabel(0);
			playerSeparator.SetActive(true);
			SetDuelMedals(true);



			
		}
		// Play starts only if no stop was requested while waiting.
		if (!Gameplay.stopWhiles) gameplay.StartGame();
	}

	public void DuelFoul()
	{
		// Acts only in a running duel; while already paused (timeScale 0) it does nothing, so it
		// cannot stack.
		if (Time.timeScale > 0 && Gameplay.twoPlayerGame)
		{
			// PauseGame writes "PAUSED" to panel 20 in a duel, so the warning text must be set
			// after this call.
			PauseGame();
			((GUI_PnlColliders)menuPanels[12].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
			previousMenuState = 6;
			menuState = 20;
			((GUI_PnlColliders)menuPanels[20].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
			((UIPlayTween)menuPanels[20].GetComponent(typeof(UIPlayTween))).Play(true);
			((UIPlayTween)menuPanels[0].GetComponent(typeof(UIPlayTween))).Play(true);
			((UILabel)menuPanels[20].transform.Find("Lbl_Paused").GetComponent(typeof(UILabel))).text = "WARNING!" + "\n" + "NO MORE THAN 4"+ "\n" + "SIMULTANEOUS" + "\n" + "TOUCHES ALLOWED";
		}
	}

	/// <summary>
	/// true shows the medals with all four empty, and false hides them; FinishRound fills a
	/// winner's first medal.
	/// </summary>
	public void SetDuelMedals(bool doActivate)
	{
		if (doActivate)
		{
			duelMedalsParent.SetActive(true);
			((UISprite)duelMedalsParent.transform.Find("Anchor_BottomLeft/MedalIconR1").gameObject.GetComponent(typeof(UISprite))).spriteName = "DuelMedal_Empty";
			((UISprite)duelMedalsParent.transform.Find("Anchor_BottomLeft/MedalIconR2").gameObject.GetComponent(typeof(UISprite))).spriteName = "DuelMedal_Empty";
			((UISprite)duelMedalsParent.transform.Find("Anchor_TopRight/MedalIconR1").gameObject.GetComponent(typeof(UISprite))).spriteName = "DuelMedal_Empty";
			((UISprite)duelMedalsParent.transform.Find("Anchor_TopRight/MedalIconR2").gameObject.GetComponent(typeof(UISprite))).spriteName = "DuelMedal_Empty";
		}
		
		else duelMedalsParent.SetActive(false);
	}

	/// <summary>
	/// Undoes the duel setup from StartTwoPlayerGame. Win tallies are zeroed and one-player mode is
	/// set. Both bars return to full size, with the player 2 bar hidden and player 1's bar back at
	/// its saved height. Medals are hidden, and coast colliders and docks are switched back.
	/// </summary>
	public void QuitTwoPlayerGame()
	{
		p1Wins=0;
		p2Wins=0;
		Gameplay.twoPlayerGame= false;
		gameplay.SetPlayerForGame(1);
		playerSeparator.SetActive(false);
		healthBarComplete.transform.localScale = Vector3.one;
		p2_healthBarComplete.transform.localScale = Vector3.one;
		p2_healthBarComplete.SetActive(false);
		Vector3 barPos = healthBarComplete.transform.localPosition;
		barPos.y = healthBarPosWas;
		healthBarComplete.transform.localPosition = barPos;
		SetDuelMedals(false);
		
		Transform environment = GameObject.Find("Environment").transform;
		environment.Find("Env_Coast/Env_CoastCollider").gameObject.SetActive(true);
		environment.Find("Env_Coast_2/Env_CoastCollider").gameObject.SetActive(true);
		environment.Find("Env_Coast/Env_DuelCollider").gameObject.SetActive(false);
		environment.Find("Env_Coast_2/Env_DuelCollider").gameObject.SetActive(false);
		environment.Find("Env_Coast/background_coast_dock_L").gameObject.SetActive(false);
		environment.Find("Env_Coast/background_coast_dock_R").gameObject.SetActive(false);
	}
	
	
	
	/// <summary>
	/// Starts the boss fight.
	/// </summary>
	/// <param name="bossNo">Boss no.</param>
	public void StartBossFight(int bossNo)
	{
		unlockedBossFightExclamation.SetActive(false);
		bossButtonExclamation.SetActive(false);
		homeButtonExclamation.SetActive(false);

		// The gameplay object learns of the boss through SendMessage before the local state is
		// set.
		gameplayObj.SendMessage("StartBoss", bossNo, SendMessageOptions.DontRequireReceiver);	
		
		
		currentBoss=bossNo;
		// bossNo is 1-based, so boss 1 uses spawner.bosses[0].
		spawner.currentBoss = spawner.bosses[currentBoss-1];
		
		// no mission counters
		missionManager.ResetLocalStats();
		
		
		
		// the boss is no longer freshly unlocked
		bossFightFreshlyUnlocked=false;
		// Saved as 0 so that the next Start shows no fresh-boss exclamations.
		SecuredPlayerPrefs.SetInt("bossFightFreshlyUnlocked",0);
		
		// it's a boss fight
		gameplay.isBoss = true;
		
		// set missions for boss fight as you may 'had to' exit gameplay to flip missions panel
		missionManager.SetMissionIcons();
		
		((AmbienceSource)ambienceSource.GetComponent(typeof(AmbienceSource))).playAmbience = false;
		((MusicManager)musicManager.GetComponent(typeof(MusicManager))).SetMusicVolume(1.0f);
		((MusicManager)musicManager.GetComponent(typeof(MusicManager))).PlayMusic("Boss");
		((AmbienceSource)ambienceSource.GetComponent(typeof(AmbienceSource))).playAmbience = false;
		
		Time.timeScale = 1;
		healthBarSprite.fillAmount = 1.0f;

		// The shield jam coroutine starts before play; ExitBossLogic and BossFinished release the
		// shield.
		StartCoroutine(weaponManager.JamShield());
		gameplay.StartGame();
		
		cannon.SetBulletIcons();
	}
	
	
	// used back in gameplay just before going base; but still in boss fight
	public void ExitBossLogic()
	{
		// Only a boss run releases the shield and leaves boss mode, while the mission icons are
		// refreshed in every case.
		if (gameplay.isBoss)
		{
			weaponManager.ReleaseShield();
			gameplay.isBoss=false;
		}
		missionManager.SetMissionIcons();
	}
	#endregion
	
}
