/*
 * Plays two timed UI sequences as coroutines that share GUI_Control's fields. The rank celebration
 * dims the music, opens a panel, reveals a rank image and label chosen from the gameplay
 * difficulty, and tells the gameplay object which rank was reached. PostImage pays the post reward
 * after a fixed delay, shows a message and saves the player prefs. Both wait on
 * RealTime.deltaTime, NGUI's frame time that ignores Time.timeScale. During each wait loop the
 * shared whiles counter is raised and then lowered again.
 */
using UnityEngine;
using System.Collections;

public partial class GUI_Control : MonoBehaviour {

	/// <summary>
	/// Runs for about five seconds in all: a 1 s wait, the first arrow tween, another 1 s wait, the
	/// rank reveal, then a 3 s hold before the panel tween plays again and the music is set to full
	/// volume.
	/// </summary>
	public IEnumerator RankCelebrationRoutine() {
		GameObject effect = menuPanels[21];
		((MusicManager)musicManager.GetComponent(typeof(MusicManager))).SetMusicVolume(0.5f);
		(effect.GetComponent(typeof(UIPlayTween)) as UIPlayTween).Play(true);
		UITexture rankTex = effect.transform.Find("Bkgnd_RankHeadline/Bkgnd_Rank").gameObject.GetComponent(typeof(UITexture)) as UITexture;
		UIWidget rankGlow = effect.transform.Find("Bkgnd_RankHeadline/Bkgnd_Rank/Bkgnd_RankGlow").gameObject.GetComponent(typeof(UIWidget)) as UIWidget;
		UILabel rankLabel = effect.transform.Find("Bkgnd_RankHeadline/Label_Rank").gameObject.GetComponent(typeof(UILabel)) as UILabel;
		UIPlayTween rankArrows = effect.transform.Find("Bkgnd_RankHeadline").gameObject.GetComponent(typeof(UIPlayTween)) as UIPlayTween;
		// The glow starts at 0.2 alpha and is raised to 1.0 only once the rank has been revealed.
		float targetAlpha = 0.2f;
		Color tempCol = rankGlow.color;
		tempCol.a = targetAlpha;
		rankGlow.color = tempCol;
		
		float elapsed = 0;
		whiles++;
		// Adds up the unscaled frame time until one second has passed, yielding once per frame.
		while(elapsed < 1) {
			elapsed += RealTime.deltaTime;
			yield return null;
		}
		whiles--;
		
		rankArrows.tweenGroup = 1;
		rankArrows.Play(true);
		
		SoundManager.PlaySFX(SoundManager.Load("mss_popup_close_31"), 1, 1);
		
		elapsed = 0;
		whiles++;
		while(elapsed < 1) {
			elapsed += RealTime.deltaTime;
			yield return null;
		}
		whiles--;
		
		// Takes the first matching branch from the top, e.g. progressDifficulty 3 gives VETERAN
		// and reports the fighter-tier wave stat. Values of 1 or below show ROOKIE and send no
		// messages. DontRequireReceiver stops SendMessage from raising an error when nothing
		// handles it.
		if(gameplay.progressDifficulty > 3) {
			rankTex.mainTexture = AtlasManager.rankTextures[3];
			rankLabel.text = "ELITE";
			gameplayObj.SendMessage("ReachedRank", "Elite", SendMessageOptions.DontRequireReceiver);
			gameplayObj.SendMessage("MaxVeteranWave", MissionManager.stats[(int)Stat.maximumWaveReachedVeteran], SendMessageOptions.DontRequireReceiver);
		} else if(gameplay.progressDifficulty > 2) {
			rankTex.mainTexture = AtlasManager.rankTextures[2];
			rankLabel.text = "VETERAN";
			gameplayObj.SendMessage("ReachedRank", "Veteran", SendMessageOptions.DontRequireReceiver);
			gameplayObj.SendMessage("MaxFighterWave", MissionManager.stats[(int)Stat.maximumWaveReachedFighter], SendMessageOptions.DontRequireReceiver);
		} else if(gameplay.progressDifficulty > 1) {
			rankTex.mainTexture = AtlasManager.rankTextures[1];
			rankLabel.text = "FIGHTER";
			gameplayObj.SendMessage("ReachedRank", "Fighter", SendMessageOptions.DontRequireReceiver);
			gameplayObj.SendMessage("MaxRookieWave", MissionManager.stats[(int)Stat.maximumWaveReachedRookie], SendMessageOptions.DontRequireReceiver);
		} else {
			rankTex.mainTexture = AtlasManager.rankTextures[0];
			rankLabel.text = "ROOKIE";
		}
		
		float newAlpha = 1.0f;
		Color newCol = rankGlow.color;
		newCol.a = newAlpha;
		rankGlow.color = newCol;
		
		rankArrows.tweenGroup = 2;
		rankArrows.Play(true);
		
		SoundManager.PlaySFX(SoundManager.Load("Fanfare 10"), 1, 1);
		
		
		elapsed = 0;
		whiles++;
		while(elapsed < 3) {
			elapsed += RealTime.deltaTime;
			yield return null;
		}
		whiles--;
		
		(effect.GetComponent(typeof(UIPlayTween)) as UIPlayTween).Play(true);
		((MusicManager)musicManager.GetComponent(typeof(MusicManager))).SetMusicVolume(1);
	}
	
	/// <summary>
	/// Waits four seconds, then announces the reward using the instaCoins value, adds it to the
	/// coin total, refreshes the coin display and saves.
	/// </summary>
	public IEnumerator PostImage() {
		float elapsed = 0;
		while(elapsed < 4.0f) {
			elapsed += RealTime.deltaTime;
			yield return null;
		}
		
		ScheduleShortMessage("Great! Instagram Post Successful" + " \n" + "Enjoy Your Prize" + "\n" + instaCoins + " Coins!");
		
		//--Add awarding bonus
		coins += instaCoins;
		SetCoinsNo();
		
		//--Save
		SecuredPlayerPrefs.Save();
	}
}
