/*
 * Runs the player's three concurrent missions. It keeps every watched counter in the static stats
 * list, indexed by Stat, holds the three active goals in active_Missions, and persists both
 * through SecuredPlayerPrefs. Start sizes the lists, loads saved values and fills any empty slot
 * from MissionReader.allMissionsList. Each CheckMissions call tests the visible goals, clears
 * per-game counters and rebuilds the labels; completed slots go through FinishAndGetNewMission,
 * which finishes, pays, re-ranks, replaces and animates them before banking coins and saving.
 * Weapon unlocks, boss starts, rank changes and ad pacing follow the mission counters, and Update
 * redraws live progress every frame.
 */
#pragma warning disable 240402,168
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MissionManager : MonoBehaviour
{
	/// <summary>
	/// Mission number (a value of Stat.lastMission) at which the first boss mission is handed out
	/// and paid; StartNewMissions and FinishMission compare against it. At -1 it matches no number
	/// StartNewMissions hands out, because that number is raised from 0 before its first use.
	/// </summary>
	public static int boss_1_at = -1;
	
	/// <summary>
	/// Same rule for the second boss; FinishMission checks the bosses in the order 1, 2, 3 and pays
	/// only the first match.
	/// </summary>
	public static int boss_2_at = -1;
	
	/// <summary>
	/// Same rule for the third boss; DefineMissionsInfoText points at it once
	/// guiControl.bossUnlocked is 2.
	/// </summary>
	public static int boss_3_at = -1;
	
	/// <summary>
	/// Base unit of the completion payout: FinishMission pays Stat.missionsFinished times this, so
	/// with 10 the 1st completion pays 10 and the 20th pays 200.
	/// </summary>
	public int missionCoinsIncrement;
	
	/// <summary>
	/// Read only by the loop in Start that sums the payouts of the first this-many completions.
	/// </summary>
	public int printCoinsAfterHowManyMissions;
	
	/// <summary>
	/// The three mission rows, where index i is slot i+1. CheckMissions tests only rows that are
	/// active, and rows are hidden when their slot is blocked.
	/// </summary>
	public GameObject[] missionObjs;
	
	/// <summary>
	/// Per-slot completion highlights, shown and scaled up during FinishMission and hidden again
	/// once the row has slid away.
	/// </summary>
	public GameObject[] missionFinishedLights;
	
	public GameObject missionInfoLabel1;
	
	public GameObject missionInfoLabel2;
	
	public GameObject allMissionsCompleteImage;
	
	/// <summary>
	/// Per-slot skip buttons; EnableMissionSkips reads active_Missions at the same index.
	/// </summary>
	public GameObject[] missionSkips;
	
	private GUI_Control guiControl;
	
	private GUI_Effects effects;
	
	/// <summary>
	/// Coins earned during one finishing sequence. They collect here and are added to
	/// GUI_Control.coins in one step at the end of FinishAndGetNewMission.
	/// </summary>
	public static int temporaryCoins;
	
	/// <summary>
	/// Small icon objects; their scene y positions, captured in Start, become the three rows that
	/// SortMissionIcons assigns.
	/// </summary>
	public GameObject[] missionIconSmallObjs;
	
	public GameObject[] missionIconObjs;
	
	/// <summary>
	/// Progress labels paired by index with the small icons; Update fills them through
	/// displayedMissionInds.
	/// </summary>
	public GameObject[] missionLabelObjs;
	
	public GameObject missionCoinsIconObj;
	
	public GameObject missionCoinsLabelObj;
	
	/// <summary>
	/// Y positions of the small icons as laid out in the scene, captured once in Start before the
	/// first DefineMissions. Row 0 is the one survival goals take first.
	/// </summary>
	private List<float> missionIconPos = new List<float>();
	
	private List<UISprite> missionIconsSmall = new List<UISprite>();
	
	private List<UISprite> missionIcons = new List<UISprite>();
	
	private List<UILabel> missionLabels = new List<UILabel>();
	
	private UILabel missionCoinsLabel;
	
	private Gameplay gameplay;
	
	/// <summary>
	/// Set by SetMissionIcons when the slot shows the boss indicator; ColorMissionLabels greys out
	/// the other slots during boss games.
	/// </summary>
	private bool m1_isBoss;
	
	private bool m2_isBoss;
	
	private bool m3_isBoss;
	
	/// <summary>
	/// Set by SetMissionIcons for coin goals, which get no small icon.
	/// </summary>
	private bool m1_isCoin;
	
	private bool m2_isCoin;
	
	private bool m3_isCoin;
	
	/// <summary>
	/// True when a slot got a new goal since the icons were last built; DefineMissions rebuilds
	/// icons only then and clears it.
	/// </summary>
	private bool newMissions;
	
	/// <summary>
	/// Bonus added on top of the normal completion payout when the finished mission's number equals
	/// boss_1_at; BossMissionReward shows the same sum in advance.
	/// </summary>
	public int boss_1_reward;
	
	public int boss_2_reward;
	
	public int boss_3_reward;
	
	public int boss_1_levelReward;
	
	public int boss_2_levelReward;
	
	public int boss_3_levelReward;
	
	public int boss_1_levelIncrement;
	
	public int boss_2_levelIncrement;
	
	public int boss_3_levelIncrement;
	
	public GameObject statsLabel;
	
	/// <summary>
	/// Completed-mission count that unlocks the two-player mode. StartNewMissions needs an exact
	/// match, while LoadMissions accepts any count at or above it.
	/// </summary>
	public int duelGameUnlockAt;
	
	/// <summary>
	/// Stat.missionsFinished thresholds for ranks 2, 3 and 4 in CheckProgressDifficulty; below
	/// fighterAt the rank is 1. The bands assume fighterAt &lt;= veteranAt &lt;= eliteAt.
	/// </summary>
	public int fighterAt;
	
	public int veteranAt;
	
	public int eliteAt;
	
	/// <summary>
	/// Mission number of the next boss still to unlock, or -1 when all three are unlocked.
	/// DefineMissionsInfoText sets it from guiControl.bossUnlocked, and for values outside 0 to 3
	/// it keeps its previous value.
	/// </summary>
	private int nextBossAt;
	
	private WeaponManager weaponManager;
	
	/// <summary>
	/// Counts CheckMissions calls in this session; ad pacing advances only once it passes 2, so the
	/// first two results never count toward an ad.
	/// </summary>
	public int adCounter;
	
	/// <summary>
	/// Number of counted results between video ads; Start primes GUI_Control.adPlay one below it.
	/// </summary>
	public int adsOnEvery = 5;
	
	private TutorialManager tutorialManager;
	
	/// <summary>
	/// Compared in CheckMissions with Gameplay.localPlaythroughNo: shop info is prepared only once
	/// more than three playthroughs have passed beyond this value.
	/// </summary>
	public int shopShownLastTime;
	
	/// <summary>
	/// Every counter the missions watch, one float per Stat name, shared with other scripts through
	/// MissionManager.stats. Total entries are lifetime values; Local entries cover one game and
	/// are zeroed by ResetLocalStats.
	/// </summary>
	public static List<float> stats = new List<float>();
	
	public static Stat stat;
	
	/// <summary>
	/// Start adds three slots, one per mission row. missionNo, goalMin, goalMax, atStart and
	/// toWatch come from the catalogue; isTotal, usedIcon and localPair are recomputed by
	/// DefineMissions.
	/// </summary>
	public static List<MissionData> active_Missions = new List<MissionData>();
	
	public UnityEngine.Texture2D[] missionIconTextures;
	
	/// <summary>
	/// Sprite names indexed by an M_Indicators value stored in MissionData.usedIcon.
	/// </summary>
	public string[] missionIconSprites;
	
	/// <summary>
	/// Maps each shown small-icon position to the mission slot it stands for. SetMissionIcons fills
	/// it with one entry per distinct icon, and Update and SortMissionIcons read it.
	/// </summary>
	private List<int> displayedMissionInds = new List<int>();
	
	/// <summary>
	/// Weapon unlock thresholds. CheckWeaponUnlock compares them with Stat.lastMission, and
	/// MissionsLeftToUnlock subtracts Stat.missionsFinished plus three from them.
	/// </summary>
	public int laserUnlockAt;
	
	public int shieldUnlockAt;
	
	public int homingUnlockAt;
	
	public int machineGunUnlockAt;
	
	public int torpedoUnlockAt;
	
	public int clusterUnlockAt;
	
	public int flamethrowerUnlockAt;
	
	/// <summary>
	/// Sets up references and lists, restores saved progress, then draws the missions. The lists
	/// must be sized before LoadMissions writes by index. guiControl and weaponManager must be
	/// found before that call because StartNewMissions uses them, and missionIconPos must be filled
	/// before DefineMissions sorts icons.
	/// </summary>
	public virtual IEnumerator Start()
	{
		// Clears any unbanked coins left in the static field.
		temporaryCoins = 0;
		// Found by fixed object names, so these objects must exist in the scene when Start runs.
		gameplay = ((Gameplay)GameObject.Find("_GamePlay").GetComponent(typeof(Gameplay)));
		weaponManager = ((WeaponManager)GameObject.Find("WeaponManager").GetComponent(typeof(WeaponManager)));
		tutorialManager = ((TutorialManager)GameObject.Find("TutorialManager").GetComponent(typeof(TutorialManager)));
		newMissions = true;
		missionCoinsLabel = ((UILabel)missionCoinsLabelObj.GetComponent(typeof(UILabel)));
		// Primes the ad counter one below adsOnEvery. With adsOnEvery 5, adPlay starts at 4 and
		// the third CheckMissions raises it to 5, so an ad may play; after an ad it restarts at 0
		// and needs five more counted results.
		GUI_Control.adPlay = adsOnEvery - 1;
		int coinsGainedForAllMissions = 0;
		
		// Sums the increment times n for n = 1 to printCoinsAfterHowManyMissions; with 3 and an
		// increment of 10 this is 10 + 20 + 30 = 60.
		for (int oneMission = 1; (oneMission <= printCoinsAfterHowManyMissions); oneMission++)
		{
			coinsGainedForAllMissions += missionCoinsIncrement * oneMission;
		}
		
		GameObject[] smallIconObjs = missionIconSmallObjs;
		for (int iconNo = 0, iconCount = smallIconObjs.Length; iconNo < iconCount; iconNo++)
		{
			GameObject oneIconObj = smallIconObjs[iconNo];
			missionIconsSmall.Add(((UISprite)oneIconObj.GetComponent(typeof(UISprite))));
		}
		
		GameObject[] iconObjs = missionIconObjs;
		for (int iconNo = 0, iconCount = iconObjs.Length; iconNo < iconCount; iconNo++)
		{
			GameObject oneIconObj = iconObjs[iconNo];
			missionIcons.Add(((UISprite)oneIconObj.GetComponent(typeof(UISprite))));
		}
		
		GameObject[] labelObjs = missionLabelObjs;
		for (int labelNo = 0, labelCount = labelObjs.Length; labelNo < labelCount; labelNo++)
		{
			GameObject oneLabelObj = labelObjs[labelNo];
			missionLabels.Add(((UILabel)oneLabelObj.GetComponent(typeof(UILabel))));
		}
		
		// Creates one slot for each Stat name. The code indexes up to Stat.destroyedBoss_3_Total for
		// the third boss flag, so this count must cover that index. SaveStats and LoadMissions pair
		// slot i with the i-th name of the Stat enum.
		for (int statsNo = 0; (statsNo < (int)Stat.NumberOfElements); statsNo++)
		{
			stats.Add(0);
		}
		
		// Three placeholder slots, so LoadMissions and StartNewMissions can assign
		// active_Missions[0] to [2] by index.
		active_Missions.Add(new MissionData(0, 0, 0, 0, 0, 0, 0, 0));
		active_Missions.Add(new MissionData(0, 0, 0, 0, 0, 0, 0, 0));
		active_Missions.Add(new MissionData(0, 0, 0, 0, 0, 0, 0, 0));
		guiControl = ((GUI_Control)GameObject.Find("GUI_Control").GetComponent(typeof(GUI_Control)));
		effects = ((GUI_Effects)GameObject.Find("Panel_Effects").GetComponent(typeof(GUI_Effects)));
		// Clears per-game counters before loading; LoadMissions then replaces every entry with its
		// saved value or 0.
		ResetLocalStats();
		LoadMissions();
		GameObject[] smallIcons = missionIconSmallObjs;
		for (int iconNo = 0, iconCount = smallIcons.Length; iconNo < iconCount; iconNo++)
		{
			GameObject icon = smallIcons[iconNo];
			// Records the scene y of each small icon as one of the fixed rows that
			// SortMissionIcons assigns.
			missionIconPos.Add(icon.transform.localPosition.y);
		}
		
		// First render of the three goals; newMissions is still true, so the icons are built as
		// well.
		DefineMissions();
		// Waits two frames before saving and refreshing the stats label and weapon icons.
		yield return null;
		yield return null;
		// Writes back anything LoadMissions just started, such as a new lastMission and fresh
		// slots.
		SaveStats();
		SaveMissions();
		((GUI_StatsLabel)statsLabel.GetComponent(typeof(GUI_StatsLabel))).SetStatsText();
		weaponManager.CheckNextUnlock();
		weaponManager.UpdateWpnIcons("All");
	}
	
	/// <summary>
	/// Called when a game result is ready. It tests each visible slot against the stats as they
	/// stand, then clears per-game counters and rebuilds labels. Completed slots go to
	/// FinishAndGetNewMission; otherwise saving and the unlock, shop, ad and tutorial follow-ups
	/// run here.
	/// </summary>
	public virtual void CheckMissions()
	{
		// adPlay advances only from the third call onward.
		adCounter++;
		if ((adCounter > 2))
		{
			GUI_Control.adPlay++;
		}
		
		// Holds 1-based slot numbers, the form that FinishMission and StartNewMissions take.
		List<int> missionsToChange = new List<int>();
		
		for (int i = 0; (i < 3); i++)
		{
			if (missionObjs[i].activeSelf)
			{
				// toWatch is stored as a float, so it is rounded before being used as a stats
				// index.
				int toWatch = (int)Mathf.Round(active_Missions[i].toWatch);
				float statToWatch = stats[toWatch];
				float atStart = active_Missions[i].atStart;
				float goalMin = active_Missions[i].goalMin;
				float goalMax = active_Missions[i].goalMax;
				
				// A goalMax of 0 marks an open goal, where progress since atStart must reach
				// goalMin: atStart 120, stat 175 and goalMin 50 give 55, so it is done. Any other
				// goalMax makes a band on the raw value: goalMin 10 and goalMax 20 are met by 15
				// but not by 21.
				if ((Mathf.Round(goalMax) == 0))
				{
					if ((statToWatch - atStart) >= goalMin)
					{
						missionsToChange.Add(i + 1);
					}
				}
				else if (((statToWatch >= goalMin) && (statToWatch <= goalMax)))
				{
					missionsToChange.Add(i + 1);
				}
			}
		}
		
		// Runs after the test because the test reads the per-game counters that this clears.
		ResetLocalStats();
		DefineMissions();
		
		if ((missionsToChange.Count > 0))
		{
			// In this branch saving, unlocks and the ad check happen at the end of that coroutine
			// instead of here.
			StartCoroutine(FinishAndGetNewMission(missionsToChange));
		}
		else
		{
			SaveStats();
			SaveMissions();
			// Stat.lastMission is the index of the last mission handed out. Weapon unlocks are keyed to
			// that index, not to the completed count in Stat.missionsFinished.
			CheckWeaponUnlock(Mathf.RoundToInt(stats[(int)Stat.lastMission]));
			
			// Shop info is prepared only on menu 9, after more than three playthroughs since
			// shopShownLastTime, and while guiControl.beenAtFreeStuff is false.
			if (((Gameplay.localPlaythroughNo > (3 + shopShownLastTime)) && (GUI_Control.menuState == 9)) && !guiControl.beenAtFreeStuff)
			{
				guiControl.shopInfoAvailable = false;
				guiControl.adFinishedForShopInfo = false;
				StartCoroutine(guiControl.PrepareShopInfo());
			}
			
			// When an ad plays, the panel 9 colliders are disabled before the video request;
			// otherwise, on menu 9, they are re-enabled.
			if ((GUI_Control.adsActive && (GUI_Control.menuState == 9)) && (adCounter > 2) && (GUI_Control.adPlay >= adsOnEvery))
			{
				GUI_Control.adPlay = 0;
				((GUI_PnlColliders)guiControl.menuPanels[9].GetComponent(typeof(GUI_PnlColliders))).DisableCollidersAbsolute();
				GameObject.Find("AdColonyManager").SendMessage("PlayVideoAd");
			}
			else if ((GUI_Control.menuState == 9))
			{
				((GUI_PnlColliders)guiControl.menuPanels[9].GetComponent(typeof(GUI_PnlColliders))).EnableCollidersAbsolute();
			}
			
			if ((GUI_Control.menuState == 9))
			{
				tutorialManager.CheckWeaponTuts();
				
				// The tutorial end message shows only when Gameplay.playthroughNo is exactly 2.
				if ((Gameplay.playthroughNo == 2))
				{
					guiControl.ScheduleShortMessage(((("This concludes the tutorial.") + ("\n")) + ("Finish more missions to progress your rank and unlock new weapons!")));
				}
			}
		}
	}
	
	/// <summary>
	/// Order matters here. Finish every mission (which bumps Stat.missionsFinished), then update the
	/// rank, then start replacements, then redraw, then animate. Coins are added only at the end, so one total
	/// is banked and saved.
	/// </summary>
	public virtual IEnumerator FinishAndGetNewMission(List<int> missionsToChange)
	{
		// Starts with no unbanked coins, so only this sequence's payouts are banked.
		temporaryCoins = 0;
		((GUI_PnlColliders)guiControl.menuPanels[9].GetComponent(typeof(GUI_PnlColliders))).DisableCollidersAbsolute();
		((GUI_PnlColliders)guiControl.menuPanels[1].GetComponent(typeof(GUI_PnlColliders))).DisableCollidersAbsolute();
		((GUI_PnlColliders)guiControl.menuPanels[16].GetComponent(typeof(GUI_PnlColliders))).DisableCollidersAbsolute();
		
		// Panels 9, 1 and 16 stay without colliders until the end. Each slot is finished in turn,
		// so the finishing animations never overlap.
		foreach (int finishMissionNo in missionsToChange)
		{
			yield return StartCoroutine(FinishMission(finishMissionNo, false));
		}
		
		// True when missionsFinished has reached the threshold of a rank above the current
		// gameplay.progressDifficulty; the rank is then updated and the rank-switch animation
		// plays. For example, fighterAt 10, progressDifficulty 1 and missionsFinished 10 take this
		// branch.
		if ((((gameplay.progressDifficulty < 2) && (MissionManager.stats[(int)Stat.missionsFinished] >= fighterAt)) || (((gameplay.progressDifficulty < 3) && (MissionManager.stats[(int)Stat.missionsFinished] >= veteranAt)) || ((gameplay.progressDifficulty < 4) && !(MissionManager.stats[(int)Stat.missionsFinished] < eliteAt)))))
		{
			CheckProgressDifficulty(Mathf.RoundToInt(MissionManager.stats[(int)Stat.missionsFinished]));
			yield return StartCoroutine(guiControl.RankSwitch());
			guiControl.SetRankIcons();
		}
		else
		{
			// Still recomputes the rank, which keeps it matched to missionsFinished when no
			// threshold was crossed.
			CheckProgressDifficulty(Mathf.RoundToInt(MissionManager.stats[(int)Stat.missionsFinished]));
		}
		
		foreach (int missionToStart in missionsToChange)
		{
			// Each replacement advances Stat.lastMission by one, with a frame between slots.
			StartNewMissions(missionToStart);
			yield return null;
		}
		
		// Redraws the labels once after all replacements; newMissions is now true, so the icons
		// are rebuilt.
		DefineMissions();
		
		foreach (int missionToAnimate in missionsToChange)
		{
			yield return StartCoroutine(AnimateNewMissions(missionToAnimate));
		}
		
		// Banks the sequence's coins in one step and writes the new balance.
		GUI_Control.coins += temporaryCoins;
		SecuredPlayerPrefs.SetInt("Coins", GUI_Control.coins);
		temporaryCoins = 0;
		SaveStats();
		SaveMissions();
		
		// If an ad plays here, this method leaves the three panels' colliders disabled; otherwise
		// all three are re-enabled.
		if ((((GUI_Control.adsActive && (GUI_Control.menuState == 9)) && (adCounter > 2)) && (GUI_Control.adPlay >= adsOnEvery)))
		{
			GUI_Control.adPlay = 0;
			GameObject.Find("AdColonyManager").SendMessage("PlayVideoAd");
		}
		else
		{
			((GUI_PnlColliders)guiControl.menuPanels[9].GetComponent(typeof(GUI_PnlColliders))).EnableCollidersAbsolute();
			((GUI_PnlColliders)guiControl.menuPanels[1].GetComponent(typeof(GUI_PnlColliders))).EnableCollidersAbsolute();
			((GUI_PnlColliders)guiControl.menuPanels[16].GetComponent(typeof(GUI_PnlColliders))).EnableCollidersAbsolute();
		}
		
		if ((GUI_Control.menuState == 9))
		{
			tutorialManager.CheckWeaponTuts();
			
			if ((Gameplay.playthroughNo == 2))
			{
				guiControl.ScheduleShortMessage(((("This concludes the tutorial.") + ("\n")) + ("Finish more missions to progress your rank and unlock new weapons!")));
			}
		}
	}
	
	/// <summary>
	/// missionToFinish is 1-based. Stat.missionsFinished goes up before the reward is worked out, so
	/// the payout uses the new completed count. For example, the 5th completion with an increment of 10 pays
	/// 50 coins.
	/// </summary>
	public virtual IEnumerator FinishMission(int missionToFinish, bool skipping)
	{
		// Slot index into the per-slot arrays and active_Missions.
		int missionIndex = missionToFinish - 1;
		
		MissionManager.stats[(int)Stat.missionsFinished] = (MissionManager.stats[(int)Stat.missionsFinished] + 1);
		float finishingAnimationTime = 0;
		
		// A 0.5 second pause, measured with RealTime.deltaTime, before the light appears.
		while ((finishingAnimationTime < 0.5f))
		{
			finishingAnimationTime += RealTime.deltaTime;
			yield return null;
		}
		
		finishingAnimationTime = 0;
		missionFinishedLights[missionIndex].SetActive(true);
		// The light starts at a tenth of its size and grows through its TweenScale.
		missionFinishedLights[missionIndex].transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		TweenScale finishedTween = ((TweenScale)missionFinishedLights[missionIndex].GetComponent(typeof(TweenScale)));
		finishedTween.PlayForward();
		SoundManager.PlaySFX(SoundManager.Load("mss_cancel_60"), 1, 1);
		// Uses the count already raised above; the float stat times the int increment is truncated
		// to int.
		int coinsGained = (int)((MissionManager.stats[(int)Stat.missionsFinished] * missionCoinsIncrement));
		
		// A boss reward applies only when the finished mission's number equals a boss_N_at. It
		// also sets that boss's defeated flag in Stat.destroyedBoss_1_Total to destroyedBoss_3_Total.
		if ((Mathf.RoundToInt(active_Missions[missionIndex].missionNo) == boss_1_at))
		{
			coinsGained += boss_1_reward;
			MissionManager.stats[(int)Stat.destroyedBoss_1_Total] = 1;
		}
		else if ((Mathf.RoundToInt(active_Missions[missionIndex].missionNo) == boss_2_at))
		{
			coinsGained += boss_2_reward;
			MissionManager.stats[(int)Stat.destroyedBoss_2_Total] = 1;
		}
		else if ((Mathf.RoundToInt(active_Missions[missionIndex].missionNo) == boss_3_at))
		{
			coinsGained += boss_3_reward;
			MissionManager.stats[(int)Stat.destroyedBoss_3_Total] = 1;
		}
		
		// A skipped mission still counts toward Stat.missionsFinished and the boss flags, but it pays
		// no coins and shows no coin effect.
		if (!skipping)
		{
			temporaryCoins += coinsGained;
		}
		
		if (!skipping)
		{
			effects.DisplayCoinEffect(missionFinishedLights[missionIndex].transform.position, coinsGained, false, 1, "coins", string.Empty);
		}
		
		// GUI_Control.whiles is raised before each wait loop and lowered after it, so it is
		// nonzero while a finishing animation runs; every ++ here has a matching --.
		GUI_Control.whiles++;
		
		// finishingAnimationTime was reset after the first pause, so this second wait lasts about
		// one second from the moment the light appears.
		while ((finishingAnimationTime < 1))
		{
			finishingAnimationTime += RealTime.deltaTime;
			yield return null;
		}
		
		GUI_Control.whiles--;
		float labelFinXPos = 0;
		SoundManager.PlaySFX(SoundManager.Load("mss_popup_open_31"), 1, 1);
		GUI_Control.whiles++;
		
		// Slides the row right at 2000 units per second until x reaches 600, about 0.3 s. The last
		// step is not clamped, so x can end past 600; from 590, a 33-unit step ends at 623.
		while ((labelFinXPos < 600))
		{
			labelFinXPos += (((RealTime.deltaTime * 2000)));
			Vector3 missionPosition = missionObjs[missionIndex].transform.localPosition;
			missionPosition.x = labelFinXPos;
			missionObjs[missionIndex].transform.localPosition = missionPosition;
			yield return null;
		}
		
		GUI_Control.whiles--;
		// The light is hidden once the row has moved off, then the weapon labels refresh.
		missionFinishedLights[missionIndex].SetActive(false);
		weaponManager.UpdateWpnLabels();
	}
	
	/// <summary>
	/// Replaces one slot without paying for it; in testing mode it runs the normal finishing
	/// sequence with its payout instead.
	/// </summary>
	public virtual IEnumerator SkipMission(int skipMissionNo)
	{
		if (gameplay.testing)
		{
			List<int> missionsToForceFinish = new List<int>();
			missionsToForceFinish.Add(skipMissionNo);
			// Not awaited: the testing path starts the sequence and this coroutine ends.
			StartCoroutine(FinishAndGetNewMission(missionsToForceFinish));
		}
		else
		{
			// Only panels 9 and 1 lose their colliders here, while the full sequence also covers
			// panel 16.
			temporaryCoins = 0;
			((GUI_PnlColliders)guiControl.menuPanels[9].GetComponent(typeof(GUI_PnlColliders))).DisableCollidersAbsolute();
			((GUI_PnlColliders)guiControl.menuPanels[1].GetComponent(typeof(GUI_PnlColliders))).DisableCollidersAbsolute();
			// Passing true makes FinishMission count the completion and boss flags but add no
			// coins.
			yield return StartCoroutine(FinishMission(skipMissionNo, true));
			// Same rank test as in FinishAndGetNewMission.
			if ((((gameplay.progressDifficulty < 2) && (MissionManager.stats[(int)Stat.missionsFinished] >= fighterAt)) || (((gameplay.progressDifficulty < 3) && (MissionManager.stats[(int)Stat.missionsFinished] >= veteranAt)) || ((gameplay.progressDifficulty < 4) && !(MissionManager.stats[(int)Stat.missionsFinished] < eliteAt)))))
			{
				CheckProgressDifficulty(Mathf.RoundToInt(MissionManager.stats[(int)Stat.missionsFinished]));
				yield return StartCoroutine(guiControl.RankSwitch());
				guiControl.SetRankIcons();
			}
			else
			{
				CheckProgressDifficulty(Mathf.RoundToInt(MissionManager.stats[(int)Stat.missionsFinished]));
			}
			
			StartNewMissions(skipMissionNo);
			yield return null;
			DefineMissions();
			// Skip buttons refresh because the new goal may be a boss or an unbought weapon.
			EnableMissionSkips();
			yield return StartCoroutine(AnimateNewMissions(skipMissionNo));
			// temporaryCoins stays empty on this path, so the coin balance saved below is
			// unchanged.
			temporaryCoins = 0;
			SecuredPlayerPrefs.SetInt("Coins", GUI_Control.coins);
			SaveStats();
			SaveMissions();
			((GUI_PnlColliders)guiControl.menuPanels[9].GetComponent(typeof(GUI_PnlColliders))).EnableCollidersAbsolute();
			((GUI_PnlColliders)guiControl.menuPanels[1].GetComponent(typeof(GUI_PnlColliders))).EnableCollidersAbsolute();
		}
	}
	
	/// <summary>
	/// missionToStart is 1-based. Stat.lastMission moves forward to the next catalogue entry before
	/// that entry is read.
	/// </summary>
	public virtual void StartNewMissions(int missionToStart)
	{
		// lastMission starts at 0, so the first goal handed out is catalogue entry 1 and this
		// method never reads entry 0; a catalogue of Count entries yields Count - 1 missions.
		stats[(int)Stat.lastMission] = (stats[(int)Stat.lastMission] + 1);
		newMissions = true;
		// Unlocks are tested against the new number, so a weapon whose threshold equals it unlocks
		// as that mission is handed out.
		CheckWeaponUnlock(Mathf.RoundToInt(stats[(int)Stat.lastMission]));
		
		// These are separate checks, so two bosses sharing a number would both be started.
		if ((Mathf.RoundToInt(stats[(int)Stat.lastMission]) == boss_1_at))
		{
			guiControl.BossMissionStarted(1, true);
		}
		
		if ((Mathf.RoundToInt(stats[(int)Stat.lastMission]) == boss_2_at))
		{
			guiControl.BossMissionStarted(2, true);
		}
		
		if ((Mathf.RoundToInt(stats[(int)Stat.lastMission]) == boss_3_at))
		{
			guiControl.BossMissionStarted(3, true);
		}
		
		// Exact match: the mode unlocks only on the call where missionsFinished equals
		// duelGameUnlockAt; LoadMissions handles counts past it.
		if (((stats[(int)Stat.missionsFinished] == duelGameUnlockAt) && !guiControl.twoPlayerGameUnlocked))
		{
			guiControl.Unlock2PGame(true, true);
		}
		
		// When Stat.missionsFinished reaches the last catalogue index, all three slots are blocked and
		// hidden.
		// Stat.lastMission is rolled back so it does not point past the catalogue.
		if ((stats[(int)Stat.missionsFinished] == (MissionReader.allMissionsList.Count - 1)))
		{
			ShowAllMissionsComplete(true);
			
			// All three slot numbers are blocked, so LoadMissions will not restore any of them.
			for (int i = 1; (i <= 3); i++)
			{
				BlockMission(i);
				missionObjs[i - 1].SetActive(false);
			}

			stats[(int)Stat.lastMission] = stats[(int)Stat.lastMission] - 1;
			gameplay.gameObject.SendMessage("AllMissionsComplete", SendMessageOptions.DontRequireReceiver);
		}
		else if (((MissionReader.allMissionsList.Count - 1) < stats[(int)Stat.lastMission]))
		{
			// Runs when the catalogue is used up while other slots still hold goals, so only this
			// slot is hidden and blocked. With 101 entries, lastMission 101 passes the last index,
			// 100, and is rolled back to 100.
			missionObjs[missionToStart - 1].SetActive(false);
			BlockMission(missionToStart);
			stats[(int)Stat.lastMission] = stats[(int)Stat.lastMission] - 1;
		}
		else
		{
			// Builds the goal from catalogue entry lastMission. atStart records the watched stat
			// now, so total goals count progress from this moment; a destroy-50 goal with a total
			// of 320 records atStart 320.
			int missionIndex = (int)Mathf.Round(MissionReader.allMissionsList[(int)(stats[(int)Stat.lastMission])].toWatch);
			float missionNo = (float)(stats[(int)Stat.lastMission]);
			float goalMin = (float)(MissionReader.allMissionsList[(int)(stats[(int)Stat.lastMission])].goalMin);
			float goalMax = (float)(MissionReader.allMissionsList[(int)(stats[(int)Stat.lastMission])].goalMax);
			float atStart = stats[missionIndex];
			float toWatch = (float)(MissionReader.allMissionsList[(int)(stats[(int)Stat.lastMission])].toWatch);
			// isTotal, usedIcon and localPair start at 0 and are filled in by the next
			// DefineMissions.
			active_Missions[missionToStart - 1] = new MissionData(missionNo, goalMin, goalMax, atStart, toWatch, 0, 0, 0);
			gameplay.gameObject.SendMessage("StartMission", stats[(int)Stat.lastMission], SendMessageOptions.DontRequireReceiver);
			// Clears the slot's blocked flag, so a reload restores this goal instead of starting
			// another.
			UnblockMission(missionToStart);
		}
	}
	
	/// <summary>
	/// Maps a completed count to rank 1 to 4 and applies it. With fighterAt 10, veteranAt 30 and
	/// eliteAt 60, a count of 9 gives 1, 10 gives 2, 45 gives 3 and 60 gives 4. The ifs are
	/// independent, so with thresholds out of order several can fire and the last one wins.
	/// </summary>
	public virtual void CheckProgressDifficulty(int atMission)
	{
		if ((atMission < fighterAt))
		{
			gameplay.progressDifficulty = 1;
			gameplay.SetProgressDifficulty();
		}
		
		if ((((atMission >= fighterAt) && (atMission < veteranAt))))
		{
			gameplay.progressDifficulty = 2;
			gameplay.SetProgressDifficulty();
		}
		
		if ((((atMission >= veteranAt) && (atMission < eliteAt))))
		{
			gameplay.progressDifficulty = 3;
			gameplay.SetProgressDifficulty();
		}
		
		if ((atMission >= eliteAt))
		{
			gameplay.progressDifficulty = 4;
			gameplay.SetProgressDifficulty();
		}
	}
	
	public virtual IEnumerator AnimateNewMissions(int missionToAnimate)
	{
		// Rows hidden by blocking are not animated.
		if (missionObjs[missionToAnimate - 1].activeInHierarchy)
		{
			// The row starts 600 units left and slides to 0 at 2000 units per second, about 0.3 s;
			// the clamp lands it exactly at x 0.
			float labelStartXPos = -600;
			Vector3 missionPosition = missionObjs[missionToAnimate - 1].transform.localPosition;
			missionPosition.x = labelStartXPos;
			missionObjs[missionToAnimate - 1].transform.localPosition = missionPosition;
			SoundManager.PlaySFX(SoundManager.Load("mss_popup_open_31"), 1, 1);
			GUI_Control.whiles++;
			
			while ((labelStartXPos < 0))
			{
				labelStartXPos += (RealTime.deltaTime * 2000);
				labelStartXPos = Mathf.Clamp(labelStartXPos, -600, 0);
				Vector3 movedPosition = missionObjs[missionToAnimate - 1].transform.localPosition;
				movedPosition.x = labelStartXPos;
				missionObjs[missionToAnimate - 1].transform.localPosition = movedPosition;
				yield return null;
			}
			
			GUI_Control.whiles--;
		}
	}
	
	/// <summary>
	/// With doPlay false the image shows without its tween, as LoadMissions uses it for a save that
	/// was already complete.
	/// </summary>
	public virtual void ShowAllMissionsComplete(bool doPlay)
	{
		allMissionsCompleteImage.SetActive(true);
		
		if (doPlay)
		{
			((UIPlayTween)allMissionsCompleteImage.GetComponent(typeof(UIPlayTween))).Play(true);
		}
	}
	
	/// <summary>
	/// Persists a per-slot flag under "mission_N_blocked" for N from 1 to 3; LoadMissions starts a
	/// fresh goal instead of restoring a blocked slot.
	/// </summary>
	public virtual void BlockMission(int blockMissionNo)
	{
		string keyName = ((("mission_") + (blockMissionNo)) + ("_blocked"));
		SecuredPlayerPrefs.SetBool(keyName, true);
	}
	
	/// <summary>
	/// Writes only when the flag is set, so an unset key stays absent.
	/// </summary>
	public virtual void UnblockMission(int unblockMissionNo)
	{
		string keyName = ((("mission_") + (unblockMissionNo)) + ("_blocked"));
		
		if (SecuredPlayerPrefs.GetBool(keyName, false))
		{
			SecuredPlayerPrefs.SetBool(keyName, false);
		}
	}
	
	/// <summary>
	/// Counts completions before this boss mission is handed out. On a fresh save LoadMissions
	/// starts three goals, leaving lastMission at 3 with missionsFinished at 0, and each finish
	/// path here is followed by StartNewMissions. While the catalogue lasts, lastMission therefore
	/// stays three ahead, and subtracting 3 turns the boss number into completions. Example:
	/// boss_1_at 15 with 4 finished gives 8.
	/// </summary>
	public virtual void ShowBoss1InfoMessage()
	{
		guiControl.ScheduleShortMessage((((("Complete ") + (MissionManager.boss_1_at - MissionManager.stats[(int)Stat.missionsFinished] - 3)) + (" More Missions To Unlock")) + ("\n")) + ("Boss Fight"));
	}
	
	/// <summary>
	/// Same count as ShowBoss1InfoMessage, against boss_2_at.
	/// </summary>
	public virtual void ShowBoss2InfoMessage()
	{
		guiControl.ScheduleShortMessage((("Complete ") + (MissionManager.boss_2_at - stats[(int)Stat.missionsFinished] - 3)) + (" More Missions To Unlock This Boss Fight"));
	}
	
	/// <summary>
	/// Same count again, against boss_3_at.
	/// </summary>
	public virtual void ShowBoss3InfoMessage()
	{
		guiControl.ScheduleShortMessage((("Complete ") + (MissionManager.boss_3_at - stats[(int)Stat.missionsFinished] - 3)) + (" More Missions To Unlock This Boss Fight"));
	}
	
	/// <summary>
	/// Builds one status string from the next boss threshold, the completed count, the next payout
	/// and any unclaimed boss reward, and writes it to both info labels.
	/// </summary>
	public virtual void DefineMissionsInfoText()
	{
		string missionInfoText = string.Empty;
		
		// bossUnlocked n makes boss n+1 the next to unlock; 3 means none is left.
		if ((guiControl.bossUnlocked == 3))
		{
			nextBossAt = -1;
		}
		else if ((guiControl.bossUnlocked == 2))
		{
			nextBossAt = boss_3_at;
		}
		else if ((guiControl.bossUnlocked == 1))
		{
			nextBossAt = boss_2_at;
		}
		else if ((guiControl.bossUnlocked == 0))
		{
			nextBossAt = boss_1_at;
		}
		
		if ((nextBossAt == -1))
		{
			missionInfoText = "... ALL BOSSES UNLOCKED ...     ";
		}
		else
		{
			// Example: nextBossAt 20 with Stat.missionsFinished at 12 shows "COMPLETE 5 MORE".
			missionInfoText = (((("... COMPLETE ") + (nextBossAt - stats[(int)Stat.missionsFinished] - 3))) + (" MORE MISSIONS TO UNLOCK NEXT BOSS FIGHT ...     "));
		}
		
		// Count - 1 is the number of missions the catalogue yields, so this means all are done.
		// With 101 entries and 40 finished, the text reads 40 completed and 60 more to go.
		if ((stats[(int)Stat.missionsFinished] == (MissionReader.allMissionsList.Count - 1)))
		{
			missionInfoText += "... ALL MISSIONS COMPLETED ...     ... ALL MISSIONS COMPLETED ...     ";
		}
		else if ((stats[(int)Stat.missionsFinished] == 1))
		{
			// Singular wording for exactly one completion.
			missionInfoText += (((("... ") + (stats[(int)Stat.missionsFinished])) + (" MISSION COMPLETED ... ")) + ((MissionReader.allMissionsList.Count - 1 - stats[(int)Stat.missionsFinished]))) + (" MORE TO GO ...     ");
		}
		else
		{
			missionInfoText += (((("... ") + (stats[(int)Stat.missionsFinished])) + (" MISSIONS COMPLETED ... ")) + ((MissionReader.allMissionsList.Count - 1 - stats[(int)Stat.missionsFinished]))) + (" MORE TO GO ...     ");
		}
		
		if ((stats[(int)Stat.missionsFinished] != (MissionReader.allMissionsList.Count - 1)))
		{
			// This repeats FinishMission's payout: the next completion pays (Stat.missionsFinished + 1) *
			// increment.
			missionInfoText += (((("... REWARD FOR COMPLETING NEXT MISSION: ") + ((stats[(int)Stat.missionsFinished] + 1) * missionCoinsIncrement))) + (" COINS! ...     "));
		}
		
		// A boss's reward shows only while that boss is the latest unlocked and its defeated flag
		// is still 0.
		if ((guiControl.bossUnlocked == 1) && (stats[(int)Stat.destroyedBoss_1_Total] == 0))
		{
			missionInfoText += (((("... REWARD FOR DEFEATING CONTINENTAL DESTROYER BOSS: ") + (BossMissionReward(1)))) + (" COINS! ...     "));
		}
		
		if ((guiControl.bossUnlocked == 2) && (stats[(int)Stat.destroyedBoss_2_Total] == 0))
		{
			missionInfoText += (((("... REWARD FOR DEFEATING NUCLEAR SUBMARINE BOSS: ") + (BossMissionReward(2)))) + (" COINS! ...     "));
		}
		
		if ((guiControl.bossUnlocked == 3) && (stats[(int)Stat.destroyedBoss_3_Total] == 0))
		{
			missionInfoText += (((("... REWARD FOR DEFEATING AIRCRAFT CARRIER BOSS: ") + (BossMissionReward(3)))) + (" COINS! ...     "));
		}
		
		((UILabel)missionInfoLabel1.GetComponent(typeof(UILabel))).text = missionInfoText;
		((UILabel)missionInfoLabel2.GetComponent(typeof(UILabel))).text = missionInfoText;
		((GUI_MissionsInfo)missionInfoLabel1.GetComponent(typeof(GUI_MissionsInfo))).UpdateWidthsOnTextUpdate();
	}
	
	/// <summary>
	/// Returns the boss bonus plus the normal payout of the next completion, which is what
	/// FinishMission pays when the boss mission finishes. Example: boss_1_reward 500, 9 finished
	/// and an increment of 10 give 500 + 100 = 600. A bossNo other than 1 to 3 returns an empty
	/// string.
	/// </summary>
	public virtual string BossMissionReward(int bossNo)
	{
		string bossMissionReward = string.Empty;
		
		if ((bossNo == 1))
		{
			bossMissionReward = PretifyNumber((int)((boss_1_reward + ((stats[(int)Stat.missionsFinished] + 1) * missionCoinsIncrement))));
		}
		else if ((bossNo == 2))
		{
			bossMissionReward = PretifyNumber((int)((boss_2_reward + ((stats[(int)Stat.missionsFinished] + 1) * missionCoinsIncrement))));
		}
		else if ((bossNo == 3))
		{
			bossMissionReward = PretifyNumber((int)((boss_3_reward + ((stats[(int)Stat.missionsFinished] + 1) * missionCoinsIncrement))));
		}
		
		return bossMissionReward;
	}
	
	/// <summary>
	/// Rewrites each slot's label from its toWatch stat and fills in isTotal, usedIcon, localPair
	/// and atStart, which StartNewMissions and LoadMissions leave at 0. Per-game goals get atStart
	/// 0 because their counter is zeroed every game.
	/// </summary>
	public virtual void DefineMissions()
	{
		DefineMissionsInfoText();
		string missionInfo1 = null;
		string clampHelper = null;
		int toGo = 0;
		
		for (int i = 0; (i <= 2); i++)
		{
			// Band text used when goalMax is not 0, such as BETWEEN 10 AND 20.
			clampHelper = ((("BETWEEN ") + (active_Missions[i].goalMin))) + (" AND ") + (active_Missions[i].goalMax);
			
			if ((active_Missions[i].toWatch == (int)Stat.coinsLocal))
			{
				active_Missions[i].isTotal = 0;
				active_Missions[i].usedIcon = (int)M_Indicators.coins;
				active_Missions[i].atStart = 0;
				
				if ((active_Missions[i].goalMax == 0))
				{
					missionInfo1 = ((("COLLECT ") + (active_Missions[i].goalMin))) + (" COINS IN ONE GAME");
				}
				else
				{
					missionInfo1 = ((("COLLECT ") + (clampHelper))) + (" COINS");
				}
			}
			
			if ((active_Missions[i].toWatch == (int)Stat.survivedTotal))
			{
				active_Missions[i].usedIcon = (int)M_Indicators.survive;
				active_Missions[i].isTotal = 1;
				active_Missions[i].localPair = (int)Stat.coinsLocal;
				// The remaining seconds count the lifetime total plus this game's playTime, minus
				// the value at start. goalMin 300, a total of 250, playTime 20 and atStart 100
				// give 130.
				toGo = (int)Mathf.Round(active_Missions[i].goalMin - (stats[(int)Stat.survivedTotal] + GUI_Control.playTime - active_Missions[i].atStart));
				// Clamp(toGo, 0, toGo) turns a negative remainder into 0 and leaves a positive one
				// unchanged.
				missionInfo1 = ((((("PLAY FOR ") + (active_Missions[i].goalMin))) + (" SECONDS [")) + (Mathf.Clamp(toGo, 0, toGo))) + (" TO GO]");
			}
			
			if ((active_Missions[i].toWatch == (int)Stat.survivedLocal))
			{
				active_Missions[i].usedIcon = (int)M_Indicators.survive;
				active_Missions[i].isTotal = 0;
				active_Missions[i].atStart = 0;
				
				if ((active_Missions[i].goalMax == 0))
				{
					missionInfo1 = ((("SURVIVE FOR ") + (active_Missions[i].goalMin))) + (" SECONDS");
				}
				else
				{
					missionInfo1 = ((("DIE ") + (clampHelper))) + (" SECONDS");
				}
			}
			
			if ((active_Missions[i].toWatch == (int)Stat.destroyedBoss_1_Local))
			{
				active_Missions[i].usedIcon = (int)M_Indicators.boss;
				active_Missions[i].isTotal = 0;
				active_Missions[i].atStart = 0;
				missionInfo1 = "WIN A BOSS FIGHT AGAINST THE CONTINENTAL DESTROYER!";
			}
			
			if ((active_Missions[i].toWatch == (int)Stat.destroyedBoss_2_Local))
			{
				active_Missions[i].usedIcon = (int)M_Indicators.boss;
				active_Missions[i].isTotal = 0;
				active_Missions[i].atStart = 0;
				missionInfo1 = "WIN A BOSS FIGHT AGAINST THE NUCLEAR SUBMARINE!";
			}
			
			if ((active_Missions[i].toWatch == (int)Stat.destroyedBoss_3_Local))
			{
				active_Missions[i].usedIcon = (int)M_Indicators.boss;
				active_Missions[i].isTotal = 0;
				active_Missions[i].atStart = 0;
				missionInfo1 = "WIN A BOSS FIGHT AGAINST THE AIRCRAFT CARRIER!";
			}
			
			if ((active_Missions[i].toWatch == (int)Stat.enemiesDestroyedTotal))
			{
				active_Missions[i].usedIcon = (int)M_Indicators.enemies;
				active_Missions[i].isTotal = 1;
				active_Missions[i].localPair = (int)Stat.enemiesDestroyedLocal;
				// Same remainder using this game's kills: goalMin 50, a total of 30, 5 local and
				// atStart 10 give 25.
				toGo = (int)Mathf.Round(active_Missions[i].goalMin - (stats[(int)Stat.enemiesDestroyedTotal] + stats[(int)Stat.enemiesDestroyedLocal] - active_Missions[i].atStart));
				missionInfo1 = ((((("DESTROY ") + (active_Missions[i].goalMin))) + (" ENEMIES [")) + (Mathf.Clamp(toGo, 0, toGo))) + (" TO GO]");
			}
			
			if ((active_Missions[i].toWatch == (int)Stat.enemiesDestroyedLocal))
			{
				active_Missions[i].usedIcon = (int)M_Indicators.enemies;
				active_Missions[i].isTotal = 0;
				active_Missions[i].atStart = 0;
				
				if ((active_Missions[i].goalMax == 0))
				{
					missionInfo1 = ((("DESTROY ") + (active_Missions[i].goalMin))) + (" ENEMIES IN ONE GAME");
				}
				else
				{
					missionInfo1 = ((("DESTROY ") + (clampHelper))) + (" ENEMIES");
				}
			}
			
			// Catches the per-kind and per-weapon counters, which this code expects to lie between
			// enemiesDestroyedLocal and destroyedBoss_1_Local in Stat.
			if ((!((active_Missions[i].toWatch <= (int)Stat.enemiesDestroyedLocal)) && !((active_Missions[i].toWatch >= (int)Stat.destroyedBoss_1_Local))))
			{
				bool Total = true;
				bool Local = true;
				// Also sets the slot's usedIcon as a side effect.
				string enemyType = GetGoalTypeName(i);
				
				// Counters after airplanesDestroyedTotal and before destroyedDefaultTotal, or
				// after destroyedTorpedoTotal, count as per-game; the rest of the range counts as
				// totals.
				if ((((active_Missions[i].toWatch > (int)Stat.airplanesDestroyedTotal) && (active_Missions[i].toWatch < (int)Stat.destroyedDefaultTotal))) || (active_Missions[i].toWatch > (int)Stat.destroyedTorpedoTotal))
				{
					Total = false;
				}
				else
				{
					Total = true;
				}
				
				if (Total)
				{
					active_Missions[i].isTotal = 1;
				}
				else
				{
					active_Missions[i].isTotal = 0;
				}
				
				// Local is true for the enemy-kind block, up to airplanesDestroyedLocal, and false
				// for the weapon block.
				if ((active_Missions[i].toWatch <= (int)Stat.airplanesDestroyedLocal))
				{
					Local = true;
				}
				else
				{
					Local = false;
				}
				
				if (Local)
				{
					if (Total)
					{
						// Relies on each enemy-kind local counter sitting nine entries after its
						// total in Stat, which matches the nine kinds GetGoalTypeName lists.
						active_Missions[i].localPair = active_Missions[i].toWatch + 9;
						toGo = (int)Mathf.Round(active_Missions[i].goalMin - (stats[(int)active_Missions[i].toWatch] + stats[(int)(active_Missions[i].toWatch + 9)] - active_Missions[i].atStart));
						missionInfo1 = ((((((("DESTROY ") + (active_Missions[i].goalMin))) + (enemyType))) + ("[")) + (Mathf.Clamp(toGo, 0, toGo))) + (" TO GO]");
					}
					else
					{
						// Per-game goal, so progress starts from 0.
						active_Missions[i].atStart = 0;
						
						if ((active_Missions[i].goalMax == 0))
						{
							missionInfo1 = ((("DESTROY ") + (active_Missions[i].goalMin) + (enemyType))) + ("IN ONE GAME");
						}
						else
						{
							missionInfo1 = ((("DESTROY ") + (clampHelper))) + (enemyType);
						}
					}
				}
				else if (Total)
				{
					// Relies on each weapon's local counter sitting eight entries after its total,
					// which matches the eight weapons GetGoalTypeName lists.
					active_Missions[i].localPair = active_Missions[i].toWatch + 8;
					toGo = (int)Mathf.Round(active_Missions[i].goalMin - (stats[(int)active_Missions[i].toWatch] + stats[(int)(active_Missions[i].toWatch + 8)] - active_Missions[i].atStart));
					missionInfo1 = ((((((("DESTROY ") + (active_Missions[i].goalMin))) + (" ENEMIES USING ")) + (enemyType)) + ("[")) + (Mathf.Clamp(toGo, 0, toGo))) + (" TO GO]");
				}
				else
				{
					active_Missions[i].atStart = 0;
					
					if ((active_Missions[i].goalMax == 0))
					{
						missionInfo1 = ((((("DESTROY ") + (active_Missions[i].goalMin))) + (" ENEMIES USING ")) + (enemyType)) + ("IN ONE GAME");
					}
					else
					{
						missionInfo1 = ((("DESTROY ") + (clampHelper))) + (" ENEMIES USING ") + enemyType;
					}
				}
			}
			
			((UILabel)missionObjs[i].transform.Find("Label").gameObject.GetComponent(typeof(UILabel))).text = missionInfo1;
		}
		
		if (newMissions)
		{
			SetMissionIcons();
			newMissions = false;
		}
	}
	
	/// <summary>
	/// Sets each slot's big icon and shows at most one small icon per distinct icon type, recording
	/// in displayedMissionInds which slot each small icon stands for. Icons enemies, enemies, boats
	/// give small icon 0 for slot 0, small icon 1 for slot 2 and a hidden small icon 2, so
	/// displayedMissionInds is [0, 2].
	/// </summary>
	public virtual void SetMissionIcons()
	{
		displayedMissionInds.Clear();
		int usedIcon1 = (int)((active_Missions[0].usedIcon));
		int usedIcon2 = (int)((active_Missions[1].usedIcon));
		int usedIcon3 = (int)((active_Missions[2].usedIcon));
		missionIcons[0].spriteName = missionIconSprites[usedIcon1];
		missionIcons[1].spriteName = missionIconSprites[usedIcon2];
		missionIcons[2].spriteName = missionIconSprites[usedIcon3];
		m1_isBoss = false;
		m2_isBoss = false;
		m3_isBoss = false;
		
		if ((usedIcon1 == (int)M_Indicators.boss))
		{
			m1_isBoss = true;
		}
		
		if ((usedIcon2 == (int)M_Indicators.boss))
		{
			m2_isBoss = true;
		}
		
		if ((usedIcon3 == (int)M_Indicators.boss))
		{
			m3_isBoss = true;
		}
		
		m1_isCoin = false;
		m2_isCoin = false;
		m3_isCoin = false;
		
		if ((usedIcon1 == (int)M_Indicators.coins))
		{
			m1_isCoin = true;
		}
		
		if ((usedIcon2 == (int)M_Indicators.coins))
		{
			m2_isCoin = true;
		}
		
		if ((usedIcon3 == (int)M_Indicators.coins))
		{
			m3_isCoin = true;
		}
		
		// Needs the boss flags set just above.
		ColorMissionLabels();
		missionIconsSmall[0].spriteName = missionIconSprites[usedIcon1];
		// Slot 0 is always recorded, even when its small icon is hidden because it is a boss or
		// coin goal or its row is inactive.
		displayedMissionInds.Add(0);
		
		if ((!m1_isBoss && !m1_isCoin && missionObjs[0].activeSelf))
		{
			missionIconSmallObjs[0].SetActive(true);
		}
		else
		{
			missionIconSmallObjs[0].SetActive(false);
		}
		
		if ((usedIcon2 != usedIcon1))
		{
			missionIconsSmall[1].spriteName = missionIconSprites[usedIcon2];
			displayedMissionInds.Add(1);
			
			if ((!m2_isBoss && !m2_isCoin && missionObjs[1].activeSelf))
			{
				missionIconSmallObjs[1].SetActive(true);
			}
			else
			{
				missionIconSmallObjs[1].SetActive(false);
			}
			
			if (((usedIcon3 != usedIcon1) && (usedIcon3 != usedIcon2)))
			{
				missionIconsSmall[2].spriteName = missionIconSprites[usedIcon3];
				displayedMissionInds.Add(2);
				
				if ((!m3_isBoss && !m3_isCoin && missionObjs[2].activeSelf))
				{
					missionIconSmallObjs[2].SetActive(true);
				}
				else
				{
					missionIconSmallObjs[2].SetActive(false);
				}
			}
			else
			{
				missionIconSmallObjs[2].SetActive(false);
			}
		}
		else if ((usedIcon3 != usedIcon1))
		{
			// The third slot takes small icon 1 when the second slot repeated the first slot's
			// icon.
			missionIconsSmall[1].spriteName = missionIconSprites[usedIcon3];
			displayedMissionInds.Add(2);
			
			if ((!m3_isBoss && !m3_isCoin && missionObjs[2].activeSelf))
			{
				missionIconSmallObjs[1].SetActive(true);
			}
			else
			{
				missionIconSmallObjs[1].SetActive(false);
			}
			
			missionIconSmallObjs[2].SetActive(false);
		}
		else
		{
			missionIconSmallObjs[1].SetActive(false);
			missionIconSmallObjs[2].SetActive(false);
		}
		
		// During a boss game the coin icon and all small icons are hidden and no sorting is done.
		if (!gameplay.isBoss)
		{
			missionCoinsIconObj.SetActive(true);
			SortMissionIcons();
		}
		else
		{
			missionCoinsIconObj.SetActive(false);
			missionIconSmallObjs[0].SetActive(false);
			missionIconSmallObjs[1].SetActive(false);
			missionIconSmallObjs[2].SetActive(false);
		}
	}
	
	/// <summary>
	/// Places the visible small icons on the rows in missionIconPos: survival icons first on row 0,
	/// then coin icons, then the rest on the next free row. Icon position i belongs to slot
	/// displayedMissionInds[i].
	/// </summary>
	public virtual void SortMissionIcons()
	{
		// putSurviveA and putSurviveB stay true while rows 0 and 1 are still free.
		bool putSurviveA = true;
		bool putSurviveB = true;
		
		for (int icon = 0; (icon < displayedMissionInds.Count); icon++)
		{
			if ((missionIconSmallObjs[icon].activeSelf && (active_Missions[displayedMissionInds[icon]].usedIcon == (int)M_Indicators.survive)))
			{
				float newPosition = missionIconPos[0];
				Vector3 iconPosition = missionIconSmallObjs[icon].transform.localPosition;
				iconPosition.y = newPosition;
				missionIconSmallObjs[icon].transform.localPosition = iconPosition;
				putSurviveA = false;
			}
		}
		
		for (int icon = 0; (icon < displayedMissionInds.Count); icon++)
		{
			if ((missionIconSmallObjs[icon].activeSelf && (active_Missions[displayedMissionInds[icon]].usedIcon == (int)M_Indicators.coins)))
			{
				if (putSurviveA)
				{
					float newPosition = missionIconPos[0];
					Vector3 iconPosition = missionIconSmallObjs[icon].transform.localPosition;
					iconPosition.y = newPosition;
					missionIconSmallObjs[icon].transform.localPosition = iconPosition;
					putSurviveA = false;
				}
				else
				{
					float newPosition = missionIconPos[1];
					Vector3 iconPosition = missionIconSmallObjs[icon].transform.localPosition;
					iconPosition.y = newPosition;
					missionIconSmallObjs[icon].transform.localPosition = iconPosition;
					putSurviveB = false;
				}
			}
		}
		
		for (int icon = 0; (icon < displayedMissionInds.Count); icon++)
		{
			if ((missionIconSmallObjs[icon].activeSelf && ((active_Missions[displayedMissionInds[icon]].usedIcon != (int)M_Indicators.survive) && (active_Missions[displayedMissionInds[icon]].usedIcon != (int)M_Indicators.coins))))
			{
				if (putSurviveA)
				{
					float newPosition = missionIconPos[0];
					Vector3 iconPosition = missionIconSmallObjs[icon].transform.localPosition;
					iconPosition.y = newPosition;
					missionIconSmallObjs[icon].transform.localPosition = iconPosition;
					putSurviveA = false;
				}
				else if (putSurviveB)
				{
					float newPosition = missionIconPos[1];
					Vector3 iconPosition = missionIconSmallObjs[icon].transform.localPosition;
					iconPosition.y = newPosition;
					missionIconSmallObjs[icon].transform.localPosition = iconPosition;
					putSurviveB = false;
				}
				else
				{
					// Both earlier rows are taken, so this icon goes on row 2.
					float newPosition = missionIconPos[2];
					Vector3 iconPosition = missionIconSmallObjs[icon].transform.localPosition;
					iconPosition.y = newPosition;
					missionIconSmallObjs[icon].transform.localPosition = iconPosition;
				}
			}
		}
	}
	
	/// <summary>
	/// Each frame shows this game's coins and, for each small icon whose label is visible, the live
	/// value of its slot.
	/// </summary>
	public virtual void Update()
	{
		if (missionCoinsLabelObj.activeSelf)
		{
			missionCoinsLabel.text = stats[(int)Stat.coinsLocal].ToString();
		}
		
		for (int icon = 0; (icon < displayedMissionInds.Count); icon++)
		{
			if (missionLabelObjs[icon].activeInHierarchy)
			{
				int missionIndex = displayedMissionInds[icon];
				
				// The survival times show as seconds with one decimal. Example: playTime 12.37 shows
				// "12.3s".
				if ((((active_Missions[missionIndex].toWatch == (int)Stat.survivedTotal)) || ((active_Missions[missionIndex].toWatch == (int)Stat.survivedLocal))))
				{
					if ((active_Missions[missionIndex].isTotal == 0))
					{
						missionLabels[icon].text = ((((Mathf.FloorToInt(GUI_Control.playTime)) + (".")) + (Mathf.FloorToInt(GUI_Control.playTime * 10 - Mathf.FloorToInt(GUI_Control.playTime) * 10)))) + ("s");
					}
					else
					{
						// Total survival goals show playTime plus survivedLocal.
						float playTimeDisplay = (GUI_Control.playTime + stats[(int)Stat.survivedLocal]);
						missionLabels[icon].text = ((((Mathf.FloorToInt(playTimeDisplay)) + (".")) + (Mathf.FloorToInt(playTimeDisplay * 10 - Mathf.FloorToInt(playTimeDisplay) * 10)))) + ("s");
					}
				}
				else if ((active_Missions[missionIndex].isTotal == 0))
				{
					// Per-game goals show the watched counter itself.
					missionLabels[icon].text = stats[(int)active_Missions[missionIndex].toWatch].ToString();
				}
				else
				{
					// Total goals show the paired per-game counter, not the lifetime total.
					missionLabels[icon].text = stats[(int)active_Missions[missionIndex].localPair].ToString();
				}
			}
		}
	}
	
	/// <summary>
	/// Stores entry i under the i-th Stat name, so the order of the enum defines the keys; stats
	/// must not hold more entries than the enum has names.
	/// </summary>
	public virtual void SaveStats()
	{
		string[] statNames = Enum.GetNames(typeof(Stat));
		
		for (int i = 0; (i < stats.Count); i++)
		{
			SecuredPlayerPrefs.SetFloat(statNames[i], stats[i]);
		}
	}
	
	/// <summary>
	/// Seven fields per slot. localPair is not stored, so LoadMissions passes 0 for it until
	/// DefineMissions recomputes it.
	/// </summary>
	public virtual void SaveMissions()
	{
		SecuredPlayerPrefs.SetFloat("mission_1_No", active_Missions[0].missionNo);
		SecuredPlayerPrefs.SetFloat("mission_1_goalMin", active_Missions[0].goalMin);
		SecuredPlayerPrefs.SetFloat("mission_1_goalMax", active_Missions[0].goalMax);
		SecuredPlayerPrefs.SetFloat("mission_1_atStart", active_Missions[0].atStart);
		SecuredPlayerPrefs.SetFloat("mission_1_toWatch", active_Missions[0].toWatch);
		SecuredPlayerPrefs.SetFloat("mission_1_isTotal", active_Missions[0].isTotal);
		SecuredPlayerPrefs.SetFloat("mission_1_usedIcon", active_Missions[0].usedIcon);
		SecuredPlayerPrefs.SetFloat("mission_2_No", active_Missions[1].missionNo);
		SecuredPlayerPrefs.SetFloat("mission_2_goalMin", active_Missions[1].goalMin);
		SecuredPlayerPrefs.SetFloat("mission_2_goalMax", active_Missions[1].goalMax);
		SecuredPlayerPrefs.SetFloat("mission_2_atStart", active_Missions[1].atStart);
		SecuredPlayerPrefs.SetFloat("mission_2_toWatch", active_Missions[1].toWatch);
		SecuredPlayerPrefs.SetFloat("mission_2_isTotal", active_Missions[1].isTotal);
		SecuredPlayerPrefs.SetFloat("mission_2_usedIcon", active_Missions[1].usedIcon);
		SecuredPlayerPrefs.SetFloat("mission_3_No", active_Missions[2].missionNo);
		SecuredPlayerPrefs.SetFloat("mission_3_goalMin", active_Missions[2].goalMin);
		SecuredPlayerPrefs.SetFloat("mission_3_goalMax", active_Missions[2].goalMax);
		SecuredPlayerPrefs.SetFloat("mission_3_atStart", active_Missions[2].atStart);
		SecuredPlayerPrefs.SetFloat("mission_3_toWatch", active_Missions[2].toWatch);
		SecuredPlayerPrefs.SetFloat("mission_3_isTotal", active_Missions[2].isTotal);
		SecuredPlayerPrefs.SetFloat("mission_3_usedIcon", active_Missions[2].usedIcon);
		// Flushes the writes.
		SecuredPlayerPrefs.Save();
	}
	
	/// <summary>
	/// Restores stats and slots; it must run after stats holds one entry per Stat name, as Start
	/// arranges.
	/// </summary>
	public virtual void LoadMissions()
	{
		string[] statNames = Enum.GetNames(typeof(Stat));
		
		for (int i = 0; (i < stats.Count); i++)
		{
			// A missing key loads as 0, so counters without a saved value start fresh.
			if (SecuredPlayerPrefs.HasKey(statNames[i]))
			{
				stats[i] = SecuredPlayerPrefs.GetFloat(statNames[i], 0);
			}
			else
			{
				stats[i] = 0;
			}
		}
		
		// The rank is restored from the completed count before any slot is filled.
		CheckProgressDifficulty(Mathf.RoundToInt(stats[(int)Stat.missionsFinished]));
		
		// For each boss already defeated, its level key is read with a default of 2 and written
		// back, so afterwards the key exists and holds 2 if it was absent.
		if (GUI_Control.V1051FirstTime)
		{
			if ((stats[(int)Stat.destroyedBoss_1_Total] == 1))
			{
				int level = SecuredPlayerPrefs.GetInt("boss1level", 2);
				SecuredPlayerPrefs.SetInt("boss1level", level);
			}
			
			if ((stats[(int)Stat.destroyedBoss_2_Total] == 1))
			{
				int level = SecuredPlayerPrefs.GetInt("boss2level", 2);
				SecuredPlayerPrefs.SetInt("boss2level", level);
			}
			
			if ((stats[(int)Stat.destroyedBoss_3_Total] == 1))
			{
				int level = SecuredPlayerPrefs.GetInt("boss3level", 2);
				SecuredPlayerPrefs.SetInt("boss3level", level);
			}
		}
		
		// Slots are filled only while missions remain; Count - 1 completions means the catalogue
		// is done.
		if ((MissionManager.stats[(int)Stat.missionsFinished] < (MissionReader.allMissionsList.Count - 1)))
		{
			float missionNo;
			float goalMin;
			float goalMax;
			float atStart;
			float toWatch;
			float isTotal;
			float usedIcon;
			
			// A saved slot is restored only if it exists and is not blocked. Otherwise a fresh
			// mission is started, which advances Stat.lastMission.
			if ((SecuredPlayerPrefs.HasKey("mission_1_goalMin") && !SecuredPlayerPrefs.GetBool("mission_1_blocked", false)))
			{
				missionNo = SecuredPlayerPrefs.GetFloat("mission_1_No", 0);
				goalMin = SecuredPlayerPrefs.GetFloat("mission_1_goalMin", 0);
				goalMax = SecuredPlayerPrefs.GetFloat("mission_1_goalMax", 0);
				atStart = SecuredPlayerPrefs.GetFloat("mission_1_atStart", 0);
				toWatch = SecuredPlayerPrefs.GetFloat("mission_1_toWatch", 0);
				isTotal = SecuredPlayerPrefs.GetFloat("mission_1_isTotal", 0);
				usedIcon = SecuredPlayerPrefs.GetFloat("mission_1_usedIcon", 0);
				active_Missions[0] = new MissionData(missionNo, goalMin, goalMax, atStart, toWatch, isTotal, usedIcon, 0);
			}
			else
			{
				// Advances lastMission, so on a fresh save the three slots receive catalogue
				// entries 1, 2 and 3 in order.
				StartNewMissions(1);
			}

			if ((SecuredPlayerPrefs.HasKey("mission_2_goalMin") && !SecuredPlayerPrefs.GetBool("mission_2_blocked", false)))
			{
				missionNo = SecuredPlayerPrefs.GetFloat("mission_2_No", 0);
				goalMin = SecuredPlayerPrefs.GetFloat("mission_2_goalMin", 0);
				goalMax = SecuredPlayerPrefs.GetFloat("mission_2_goalMax", 0);
				atStart = SecuredPlayerPrefs.GetFloat("mission_2_atStart", 0);
				toWatch = SecuredPlayerPrefs.GetFloat("mission_2_toWatch", 0);
				isTotal = SecuredPlayerPrefs.GetFloat("mission_2_isTotal", 0);
				usedIcon = SecuredPlayerPrefs.GetFloat("mission_2_usedIcon", 0);
				active_Missions[1] = new MissionData(missionNo, goalMin, goalMax, atStart, toWatch, isTotal, usedIcon, 0);
			}
			else
			{
				StartNewMissions(2);
			}

			if ((SecuredPlayerPrefs.HasKey("mission_3_goalMin") && !SecuredPlayerPrefs.GetBool("mission_3_blocked", false)))
			{
				missionNo = SecuredPlayerPrefs.GetFloat("mission_3_No", 0);
				goalMin = SecuredPlayerPrefs.GetFloat("mission_3_goalMin", 0);
				goalMax = SecuredPlayerPrefs.GetFloat("mission_3_goalMax", 0);
				atStart = SecuredPlayerPrefs.GetFloat("mission_3_atStart", 0);
				toWatch = SecuredPlayerPrefs.GetFloat("mission_3_toWatch", 0);
				isTotal = SecuredPlayerPrefs.GetFloat("mission_3_isTotal", 0);
				usedIcon = SecuredPlayerPrefs.GetFloat("mission_3_usedIcon", 0);
				active_Missions[2] = new MissionData(missionNo, goalMin, goalMax, atStart, toWatch, isTotal, usedIcon, 0);
			}
			else
			{
				StartNewMissions(3);
			}
		}
		else
		{
			// Already complete: the image shows without its tween and all rows are hidden.
			ShowAllMissionsComplete(false);
			missionObjs[0].SetActive(false);
			missionObjs[1].SetActive(false);
			missionObjs[2].SetActive(false);
		}
		
		// Uses at-or-above, so a save past the threshold still unlocks the mode; both arguments
		// are false here, unlike the true, true that StartNewMissions passes.
		if (((stats[(int)Stat.missionsFinished] >= duelGameUnlockAt) && !guiControl.twoPlayerGameUnlocked))
		{
			guiControl.Unlock2PGame(false, false);
		}
		
		EnableMissionSkips();
	}
	
	/// <summary>
	/// Seven independent checks against lastMission, so one call can unlock several weapons when it
	/// passes several thresholds, as on a load after many missions. The static flag is tested
	/// first, so each weapon goes through this once; each unlock saves the flag, updates icons,
	/// queues a message, sends the current coin count to gameplay and lets the weapon manager pick
	/// the next unlock.
	/// </summary>
	public virtual void CheckWeaponUnlock(int lastMission)
	{
		if (((lastMission >= laserUnlockAt) && !WeaponManager.laserUnlocked))
		{
			WeaponManager.laserUnlocked = true;
			SecuredPlayerPrefs.SetBool("laserUnlocked", WeaponManager.laserUnlocked);
			weaponManager.UpdateWpnIcons("Laser");
			guiControl.ScheduleShortMessage("Laser Unlocked!");
			gameplay.gameObject.SendMessage("UnlockedLaser", GUI_Control.coins, SendMessageOptions.DontRequireReceiver);
			weaponManager.CheckNextUnlock();
		}
		
		if (((lastMission >= shieldUnlockAt) && !WeaponManager.shieldUnlocked))
		{
			WeaponManager.shieldUnlocked = true;
			SecuredPlayerPrefs.SetBool("shieldUnlocked", WeaponManager.shieldUnlocked);
			weaponManager.UpdateWpnIcons("Shield");
			guiControl.ScheduleShortMessage("Shield Unlocked!");
			gameplay.gameObject.SendMessage("UnlockedShield", GUI_Control.coins, SendMessageOptions.DontRequireReceiver);
			weaponManager.CheckNextUnlock();
		}
		
		if (((lastMission >= homingUnlockAt) && !WeaponManager.homingUnlocked))
		{
			WeaponManager.homingUnlocked = true;
			SecuredPlayerPrefs.SetBool("homingUnlocked", WeaponManager.homingUnlocked);
			weaponManager.UpdateWpnIcons("Homing Missile");
			guiControl.ScheduleShortMessage("Homing Missile Unlocked!");
			gameplay.gameObject.SendMessage("UnlockedHoming", GUI_Control.coins, SendMessageOptions.DontRequireReceiver);
			weaponManager.CheckNextUnlock();
		}
		
		if (((lastMission >= machineGunUnlockAt) && !WeaponManager.machineGunUnlocked))
		{
			WeaponManager.machineGunUnlocked = true;
			SecuredPlayerPrefs.SetBool("machineGunUnlocked", WeaponManager.machineGunUnlocked);
			weaponManager.UpdateWpnIcons("Machine Gun");
			guiControl.ScheduleShortMessage("Machine Gun Unlocked!");
			gameplay.gameObject.SendMessage("UnlockedMGun", GUI_Control.coins, SendMessageOptions.DontRequireReceiver);
			weaponManager.CheckNextUnlock();
		}
		
		if (((lastMission >= torpedoUnlockAt) && !WeaponManager.torpedoUnlocked))
		{
			WeaponManager.torpedoUnlocked = true;
			SecuredPlayerPrefs.SetBool("torpedoUnlocked", WeaponManager.torpedoUnlocked);
			weaponManager.UpdateWpnIcons("Torpedo");
			guiControl.ScheduleShortMessage("Torpedo Unlocked!");
			gameplay.gameObject.SendMessage("UnlockedTorpedo", GUI_Control.coins, SendMessageOptions.DontRequireReceiver);
			weaponManager.CheckNextUnlock();
		}
		
		if (((lastMission >= clusterUnlockAt) && !WeaponManager.clusterUnlocked))
		{
			WeaponManager.clusterUnlocked = true;
			SecuredPlayerPrefs.SetBool("clusterUnlocked", WeaponManager.clusterUnlocked);
			weaponManager.UpdateWpnIcons("Cluster Bomb");
			guiControl.ScheduleShortMessage("Cluster Bomb Unlocked!");
			gameplay.gameObject.SendMessage("UnlockedCluster", GUI_Control.coins, SendMessageOptions.DontRequireReceiver);
			weaponManager.CheckNextUnlock();
		}
		
		if (((lastMission >= flamethrowerUnlockAt) && !WeaponManager.flamethrowerUnlocked))
		{
			WeaponManager.flamethrowerUnlocked = true;
			SecuredPlayerPrefs.SetBool("flamethrowerUnlocked", WeaponManager.flamethrowerUnlocked);
			weaponManager.UpdateWpnIcons("Flamethrower");
			guiControl.ScheduleShortMessage("Flamethrower Unlocked!");
			gameplay.gameObject.SendMessage("UnlockedFlamethrower", GUI_Control.coins, SendMessageOptions.DontRequireReceiver);
			weaponManager.CheckNextUnlock();
		}
	}
	
	/// <summary>
	/// Zeroes playTime and the per-game counters; CheckMissions calls it only after testing the
	/// goals.
	/// </summary>
	public virtual void ResetLocalStats()
	{
		GUI_Control.playTime = 0;
		MissionManager.stats[(int)Stat.survivedLocal] = 0;
		MissionManager.stats[(int)Stat.coinsLocal] = 0;
		MissionManager.stats[(int)Stat.enemiesDestroyedLocal] = 0;
		MissionManager.stats[(int)Stat.boatsDestroyedLocal] = 0;
		MissionManager.stats[(int)Stat.shipsDestroyedLocal] = 0;
		MissionManager.stats[(int)Stat.zigZagsDestroyedLocal] = 0;
		MissionManager.stats[(int)Stat.destroyersDestroyedLocal] = 0;
		MissionManager.stats[(int)Stat.submarinesDestroyedLocal] = 0;
		MissionManager.stats[(int)Stat.torpedosDestroyedLocal] = 0;
		MissionManager.stats[(int)Stat.bulletsDestroyedLocal] = 0;
		MissionManager.stats[(int)Stat.missilesDestroyedLocal] = 0;
		MissionManager.stats[(int)Stat.airplanesDestroyedLocal] = 0;
		MissionManager.stats[(int)Stat.destroyedDefaultLocal] = 0;
		MissionManager.stats[(int)Stat.destroyedLaserLocal] = 0;
		MissionManager.stats[(int)Stat.destroyedClusterLocal] = 0;
		MissionManager.stats[(int)Stat.destroyedShieldLocal] = 0;
		MissionManager.stats[(int)Stat.destroyedMGunLocal] = 0;
		MissionManager.stats[(int)Stat.destroyedFthrowLocal] = 0;
		MissionManager.stats[(int)Stat.destroyedHomingLocal] = 0;
		MissionManager.stats[(int)Stat.destroyedTorpedoLocal] = 0;
		
		// During a boss game the three boss local counters are left as they are.
		if (!gameplay.isBoss)
		{
			MissionManager.stats[(int)Stat.destroyedBoss_1_Local] = 0;
			MissionManager.stats[(int)Stat.destroyedBoss_2_Local] = 0;
			MissionManager.stats[(int)Stat.destroyedBoss_3_Local] = 0;
		}
	}
	
	/// <summary>
	/// In a boss game non-boss slots are greyed and boss slots stay white; otherwise all slots are
	/// white. It reads m1_isBoss to m3_isBoss, so SetMissionIcons sets those first.
	/// </summary>
	public virtual void ColorMissionLabels()
	{
		if (gameplay.isBoss)
		{
			if (!m1_isBoss)
			{
				missionIcons[0].color = Color.gray;
				((UILabel)missionObjs[0].transform.Find("Label").gameObject.GetComponent(typeof(UILabel))).color = Color.gray;
			}
			else
			{
				missionIcons[0].color = Color.white;
				((UILabel)missionObjs[0].transform.Find("Label").gameObject.GetComponent(typeof(UILabel))).color = Color.white;
			}
			
			if (!m2_isBoss)
			{
				missionIcons[1].color = Color.gray;
				((UILabel)missionObjs[1].transform.Find("Label").gameObject.GetComponent(typeof(UILabel))).color = Color.gray;
			}
			else
			{
				missionIcons[1].color = Color.white;
				((UILabel)missionObjs[1].transform.Find("Label").gameObject.GetComponent(typeof(UILabel))).color = Color.white;
			}
			
			if (!m3_isBoss)
			{
				missionIcons[2].color = Color.gray;
				((UILabel)missionObjs[2].transform.Find("Label").gameObject.GetComponent(typeof(UILabel))).color = Color.gray;
			}
			else
			{
				missionIcons[2].color = Color.white;
				((UILabel)missionObjs[2].transform.Find("Label").gameObject.GetComponent(typeof(UILabel))).color = Color.white;
			}
		}
		else
		{
			missionIcons[0].color = Color.white;
			((UILabel)missionObjs[0].transform.Find("Label").gameObject.GetComponent(typeof(UILabel))).color = Color.white;
			missionIcons[1].color = Color.white;
			((UILabel)missionObjs[1].transform.Find("Label").gameObject.GetComponent(typeof(UILabel))).color = Color.white;
			missionIcons[2].color = Color.white;
			((UILabel)missionObjs[2].transform.Find("Label").gameObject.GetComponent(typeof(UILabel))).color = Color.white;
		}
	}
	
	/// <summary>
	/// Hides every skip button.
	/// </summary>
	public virtual void DisableMissionSkips()
	{
		GameObject[] skips = missionSkips;
		for (int skipNo = 0, skipCount = skips.Length; skipNo < skipCount; skipNo++)
		{
			GameObject mSkip = skips[skipNo];
			mSkip.SetActive(false);
		}
	}
	
	/// <summary>
	/// A skip button is hidden for boss goals and for weapon goals whose weapon has not been
	/// bought; every other goal can be skipped.
	/// </summary>
	public virtual void EnableMissionSkips()
	{
		for (int missionNo = 0; (missionNo < missionSkips.Length); missionNo++)
		{
			if ((active_Missions[missionNo].usedIcon == (int)M_Indicators.boss))
			{
				missionSkips[missionNo].SetActive(false);
			}
			else if (((active_Missions[missionNo].usedIcon == (int)M_Indicators.laser) && !WeaponManager.laserBought))
			{
				missionSkips[missionNo].SetActive(false);
			}
			else if (((active_Missions[missionNo].usedIcon == (int)M_Indicators.cluster) && !WeaponManager.casetBought))
			{
				missionSkips[missionNo].SetActive(false);
			}
			else if (((active_Missions[missionNo].usedIcon == (int)M_Indicators.shield) && !WeaponManager.shieldBought))
			{
				missionSkips[missionNo].SetActive(false);
			}
			else if (((active_Missions[missionNo].usedIcon == (int)M_Indicators.mgun) && !WeaponManager.machineGunBought))
			{
				missionSkips[missionNo].SetActive(false);
			}
			else if (((active_Missions[missionNo].usedIcon == (int)M_Indicators.fthrow) && !WeaponManager.flamethrowerBought))
			{
				missionSkips[missionNo].SetActive(false);
			}
			else if (((active_Missions[missionNo].usedIcon == (int)M_Indicators.homing) && !WeaponManager.homingBought))
			{
				missionSkips[missionNo].SetActive(false);
			}
			else if (((active_Missions[missionNo].usedIcon == (int)M_Indicators.torpedo) && !WeaponManager.torpedoBought))
			{
				missionSkips[missionNo].SetActive(false);
			}
			else
			{
				missionSkips[missionNo].SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// wpn must match the names CheckWeaponUnlock passes to UpdateWpnIcons; an unknown name leaves
	/// the threshold at 0 and yields "0".
	/// </summary>
	public virtual string MissionsLeftToUnlock(string wpn)
	{
		int missionToGo = 0;
		string scrutinee = wpn;
		
		if ((scrutinee == "Homing Missile"))
		{
			missionToGo = homingUnlockAt;
		}
		else
		{
			if ((scrutinee == "Cluster Bomb"))
			{
				missionToGo = clusterUnlockAt;
			}
			else
			{
				if ((scrutinee == "Torpedo"))
				{
					missionToGo = torpedoUnlockAt;
				}
				else
				{
					if ((scrutinee == "Machine Gun"))
					{
						missionToGo = machineGunUnlockAt;
					}
					else
					{
						if ((scrutinee == "Shield"))
						{
							missionToGo = shieldUnlockAt;
						}
						else
						{
							if ((scrutinee == "Flamethrower"))
							{
								missionToGo = flamethrowerUnlockAt;
							}
							else
							{
								if ((scrutinee == "Laser"))
								{
									missionToGo = laserUnlockAt;
								}
							}
						}
					}
				}
			}
		}

		// lastMission runs three ahead of missionsFinished (see ShowBoss1InfoMessage), so this
		// counts completions until the unlock, kept within 0 to 1000. homingUnlockAt 25 with 12
		// finished gives 10.
		return Mathf.Clamp(missionToGo - stats[(int)Stat.missionsFinished] - 3, 0, 1000).ToString();
	}
	
	/// <summary>
	/// Returns the padded label word for a kind or weapon counter and sets the slot's usedIcon to
	/// match; the total and local counters of one kind map the same way.
	/// </summary>
	public virtual string GetGoalTypeName(int missionIndex)
	{
		string wpnName = string.Empty;
		
		if (((active_Missions[missionIndex].toWatch == (int)Stat.boatsDestroyedTotal)
		|| (active_Missions[missionIndex].toWatch == (int)Stat.boatsDestroyedLocal)))
		{
			wpnName = " BOATS ";
			active_Missions[missionIndex].usedIcon = (int)M_Indicators.boats;
		}
		else if (((active_Missions[missionIndex].toWatch == (int)Stat.shipsDestroyedTotal)
		|| (active_Missions[missionIndex].toWatch == (int)Stat.shipsDestroyedLocal)))
		{
			wpnName = " SHIPS ";
			active_Missions[missionIndex].usedIcon = (int)M_Indicators.ships;
		}
		else if (((active_Missions[missionIndex].toWatch == (int)Stat.zigZagsDestroyedTotal)
		|| (active_Missions[missionIndex].toWatch == (int)Stat.zigZagsDestroyedLocal)))
		{
			wpnName = " ZIG-ZAG BOATS ";
			active_Missions[missionIndex].usedIcon = (int)M_Indicators.zigZags;
		}
		else if (((active_Missions[missionIndex].toWatch == (int)Stat.destroyersDestroyedTotal)
		|| (active_Missions[missionIndex].toWatch == (int)Stat.destroyersDestroyedLocal)))
		{
			wpnName = " DESTROYERS ";
			active_Missions[missionIndex].usedIcon = (int)M_Indicators.destroyers;
		}
		else if (((active_Missions[missionIndex].toWatch == (int)Stat.submarinesDestroyedTotal)
		|| (active_Missions[missionIndex].toWatch == (int)Stat.submarinesDestroyedLocal)))
		{
			wpnName = " SUBMARINES ";
			active_Missions[missionIndex].usedIcon = (int)M_Indicators.submarines;
		}
		else if (((active_Missions[missionIndex].toWatch == (int)Stat.torpedosDestroyedTotal)
		|| (active_Missions[missionIndex].toWatch == (int)Stat.torpedosDestroyedLocal)))
		{
			wpnName = " SUBMARINE TORPEDOS ";
			active_Missions[missionIndex].usedIcon = (int)M_Indicators.enTorpedos;
		}
		else if (((active_Missions[missionIndex].toWatch == (int)Stat.bulletsDestroyedTotal)
		|| (active_Missions[missionIndex].toWatch == (int)Stat.bulletsDestroyedLocal)))
		{
			wpnName = " BOSS BULLETS ";
			active_Missions[missionIndex].usedIcon = (int)M_Indicators.enBullets;
		}
		else if (((active_Missions[missionIndex].toWatch == (int)Stat.missilesDestroyedTotal)
		|| (active_Missions[missionIndex].toWatch == (int)Stat.missilesDestroyedLocal)))
		{
			wpnName = " BOSS MISSILES ";
			active_Missions[missionIndex].usedIcon = (int)M_Indicators.enMissiles;
		}
		else if (((active_Missions[missionIndex].toWatch == (int)Stat.airplanesDestroyedTotal)
		|| (active_Missions[missionIndex].toWatch == (int)Stat.airplanesDestroyedLocal)))
		{
			wpnName = " AIRPLANES ";
			active_Missions[missionIndex].usedIcon = (int)M_Indicators.airplanes;
		}
		else if (((active_Missions[missionIndex].toWatch == (int)Stat.destroyedDefaultTotal)
		|| (active_Missions[missionIndex].toWatch == (int)Stat.destroyedDefaultLocal)))
		{
			// Cannon goals reuse the boats icon.
			wpnName = " CANNON ";
			active_Missions[missionIndex].usedIcon = (int)M_Indicators.boats;
		}
		else if (((active_Missions[missionIndex].toWatch == (int)Stat.destroyedLaserTotal)
		|| (active_Missions[missionIndex].toWatch == (int)Stat.destroyedLaserLocal)))
		{
			wpnName = " LASER ";
			active_Missions[missionIndex].usedIcon = (int)M_Indicators.laser;
		}
		else if (((active_Missions[missionIndex].toWatch == (int)Stat.destroyedClusterTotal)
		|| (active_Missions[missionIndex].toWatch == (int)Stat.destroyedClusterLocal)))
		{
			wpnName = " CLUSTER BOMBS ";
			active_Missions[missionIndex].usedIcon = (int)M_Indicators.cluster;
		}
		else if (((active_Missions[missionIndex].toWatch == (int)Stat.destroyedShieldTotal)
		|| (active_Missions[missionIndex].toWatch == (int)Stat.destroyedShieldLocal)))
		{
			wpnName = " SHIELD ";
			active_Missions[missionIndex].usedIcon = (int)M_Indicators.shield;
		}
		else if (((active_Missions[missionIndex].toWatch == (int)Stat.destroyedMGunTotal)
		|| (active_Missions[missionIndex].toWatch == (int)Stat.destroyedMGunLocal)))
		{
			wpnName = " MACHINE GUN ";
			active_Missions[missionIndex].usedIcon = (int)M_Indicators.mgun;
		}
		else if (((active_Missions[missionIndex].toWatch == (int)Stat.destroyedFthrowTotal)
		|| (active_Missions[missionIndex].toWatch == (int)Stat.destroyedFthrowLocal)))
		{
			wpnName = " FLAMETHROWER ";
			active_Missions[missionIndex].usedIcon = (int)M_Indicators.fthrow;
		}
		else if (((active_Missions[missionIndex].toWatch == (int)Stat.destroyedHomingTotal)
		|| (active_Missions[missionIndex].toWatch == (int)Stat.destroyedHomingLocal)))
		{
			wpnName = " HOMING MISSILES ";
			active_Missions[missionIndex].usedIcon = (int)M_Indicators.homing;
		}
		else if (((active_Missions[missionIndex].toWatch == (int)Stat.destroyedTorpedoTotal)
		|| (active_Missions[missionIndex].toWatch == (int)Stat.destroyedTorpedoLocal)))
		{
			wpnName = " TORPEDO ";
			active_Missions[missionIndex].usedIcon = (int)M_Indicators.torpedo;
		}
		
		// A toWatch with no match logs an error, and the label gets an empty word.
		if ((wpnName == string.Empty))
		{
			Debug.LogError("missionGoalType String NOT FOUND !!!");
		}
		
		return wpnName;
	}
	
	/// <summary>
	/// Groups digits with spaces through custom format strings: 5000 gives "5 000" and 1234567
	/// gives "1 234 567". With "### ### ###", digits past nine join the first group, so 1234567890
	/// gives "1234 567 890". Numbers under 1000, negatives included, use plain ToString.
	/// </summary>
	public virtual string PretifyNumber(int number)
	{
		string pretifiedNumber = string.Empty;
		
		if ((number >= 1000000))
		{
			pretifiedNumber = number.ToString("### ### ###");
		}
		else
		{
			if ((number >= 1000))
			{
				pretifiedNumber = number.ToString("### ###");
			}
			else
			{
				pretifiedNumber = number.ToString();
			}
		}
		
		return pretifiedNumber;
	}
}
