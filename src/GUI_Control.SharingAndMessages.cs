/*
 * Handles the social-sharing and short-message flow of the GUI controller. The Ask methods open a
 * confirmation panel and wire its yes button to a command string. The Do methods send a named
 * message to the scene's SocialManager object, which reports back through the failure, time-out,
 * lock and success methods here. Those reports, and ad callbacks, queue player-facing notices in
 * shortMessages; ScheduleShortMessage, ShowShortMessage, HidingShortMessage and ShortMessageClosed
 * must run in that cycle so the queue head stays the visible message. The file also holds sound,
 * button-tint, coordinate and number-format helpers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GUI_Control : MonoBehaviour
{
	public virtual IEnumerator InstaPostSuccessful()
	{
		// The reward is granted only after about four seconds of RealTime.deltaTime have been
		// summed, one frame per yield; at 60 frames per second that is roughly 240 frames.
		float timeout = 0;
		while (timeout < 4)
		{
			timeout += RealTime.deltaTime;
			yield return null;
		}
		// The coin total is added after the message is queued, so the text shows instaCoins, not
		// the new balance.
		ScheduleShortMessage("Great! Instagram Post Successful" + " \n" + "Enjoy Your Prize" + "\n" + instaCoins + " Coins!");
		coins += instaCoins;
		SetCoinsNo();
		// Saving right after SetCoinsNo stores the reward even if the game closes before the next
		// save point.
		SecuredPlayerPrefs.Save();
	}

	/// <summary>
	/// Both permission prompts reuse panel 10 and the same rusrElements widgets, changing only the
	/// label and the yes command, so whichever Ask method ran last decides what the yes button
	/// does.
	/// </summary>
	public virtual void AskForTwtPermission()
	{
		((GUI_PnlColliders)menuPanels[menuState].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		// The current panel's colliders are turned off first, so only the prompt receives input
		// while it tweens in.
		menuPanels[10].SetActive(true);
		((GUI_PnlColliders)menuPanels[10].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		((UIPlayTween)menuPanels[10].GetComponent(typeof(UIPlayTween))).Play(true);
		((UILabel)rusrElements[0].GetComponent(typeof(UILabel))).text = "Allow Coastal Defense " + "\n" + "To Post To Your Twitter?";
		((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).command = "AuthorizeTwt";
		((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).previousPanel = null;
		((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).nextPanel = null;
		((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalPanel = null;
		((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalNextPanel = null;
		((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).backgroundPanel = null;
		// rusrElements[3] is hidden for this prompt; nothing here turns it back on.
		rusrElements[3].SetActive(false);
		// previousMenuState must be copied before menuState is overwritten, or the earlier state
		// would be lost.
		previousMenuState = menuState;
		menuState = 10;
		((GUI_BackBtn)rusrElements[2].GetComponent(typeof(GUI_BackBtn))).MyBackWas();
	}

	public virtual void DoTwtAuthorization()
	{
		// GameObject.Find returns null when no active object has this name, so the call needs
		// SocialManager present and active in the scene.
		GameObject.Find("SocialManager").SendMessage("WaitForTwtAuthorization");
	}

	/// <summary>
	/// The share confirmation uses panel 23 and shareElements; the image and caption shown there
	/// come from SetShareImage and SetShareCaption, which are separate calls.
	/// </summary>
	public virtual void AskForTwtPost()
	{
		((GUI_PnlColliders)menuPanels[menuState].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		menuPanels[23].SetActive(true);
		((GUI_PnlColliders)menuPanels[23].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		((UIPlayTween)menuPanels[23].GetComponent(typeof(UIPlayTween))).Play(true);
		((UILabel)shareElements[4].GetComponent(typeof(UILabel))).text = "Twitter Share";
		((GUI_RUSR_Yes)shareElements[1].GetComponent(typeof(GUI_RUSR_Yes))).command = "PostTwt";
		((GUI_RUSR_Yes)shareElements[1].GetComponent(typeof(GUI_RUSR_Yes))).previousPanel = null;
		((GUI_RUSR_Yes)shareElements[1].GetComponent(typeof(GUI_RUSR_Yes))).nextPanel = null;
		((GUI_RUSR_Yes)shareElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalPanel = null;
		((GUI_RUSR_Yes)shareElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalNextPanel = null;
		((GUI_RUSR_Yes)shareElements[1].GetComponent(typeof(GUI_RUSR_Yes))).backgroundPanel = null;
		// The state is saved and switched in the same order as in the permission prompts, so the
		// back button sees the panel that was open before.
		previousMenuState = menuState;
		menuState = 23;
		((GUI_BackBtn)shareElements[2].GetComponent(typeof(GUI_BackBtn))).MyBackWas();
	}

	public virtual void DoTwtPost()
	{
		// Only the message name reaches SocialManager; the image and caption must already have
		// been set elsewhere before this runs.
		GameObject.Find("SocialManager").SendMessage("PostImageToTwt");
	}

	public virtual void TwtAuthTimedOut()
	{
		ScheduleShortMessage("Twitter Authorization Timed Out." + " \n" + "Check Your Internet Connection.");
	}

	public virtual void TwtPostFailed()
	{
		ScheduleShortMessage("Ooops! Posting To Twitter Failed." + " \n" + "Check Your Internet Connection.");
	}

	public virtual void TwtPostSuccessful()
	{
		// twtCoins is both shown in the text and added to coins, so the displayed prize matches
		// the amount credited.
		ScheduleShortMessage("Great! Twitter Post Successful." + " \n" + "Enjoy Your Prize" + "\n" + twtCoins + " Coins!");
		coins += twtCoins;
		SetCoinsNo();
		SecuredPlayerPrefs.Save();
	}

	public virtual void AskForFBPermission()
	{
		((GUI_PnlColliders)menuPanels[menuState].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		// Same prompt panel and widgets as the Twitter permission prompt; only the label and the
		// command "AuthorizeFB" differ.
		menuPanels[10].SetActive(true);
		((GUI_PnlColliders)menuPanels[10].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		((UIPlayTween)menuPanels[10].GetComponent(typeof(UIPlayTween))).Play(true);
		((UILabel)rusrElements[0].GetComponent(typeof(UILabel))).text = "Allow Coastal Defense " + "\n" + "To Post To Your Facebook Wall?";
		((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).command = "AuthorizeFB";
		((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).previousPanel = null;
		((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).nextPanel = null;
		((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalPanel = null;
		((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalNextPanel = null;
		((GUI_RUSR_Yes)rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).backgroundPanel = null;
		rusrElements[3].SetActive(false);
		previousMenuState = menuState;
		menuState = 10;
		((GUI_BackBtn)rusrElements[2].GetComponent(typeof(GUI_BackBtn))).MyBackWas();
	}

	public virtual void DoFbAuthorization()
	{
		GameObject.Find("SocialManager").SendMessage("WaitForFBAuthorization");
	}

	public virtual void AskForFBPost()
	{
		((GUI_PnlColliders)menuPanels[menuState].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		// Shares panel 23 with the Twitter share, with "PostFB" as the yes command.
		menuPanels[23].SetActive(true);
		((GUI_PnlColliders)menuPanels[23].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
		((UIPlayTween)menuPanels[23].GetComponent(typeof(UIPlayTween))).Play(true);
		((UILabel)shareElements[4].GetComponent(typeof(UILabel))).text = "Facebook Share";
		((GUI_RUSR_Yes)shareElements[1].GetComponent(typeof(GUI_RUSR_Yes))).command = "PostFB";
		((GUI_RUSR_Yes)shareElements[1].GetComponent(typeof(GUI_RUSR_Yes))).previousPanel = null;
		((GUI_RUSR_Yes)shareElements[1].GetComponent(typeof(GUI_RUSR_Yes))).nextPanel = null;
		((GUI_RUSR_Yes)shareElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalPanel = null;
		((GUI_RUSR_Yes)shareElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalNextPanel = null;
		((GUI_RUSR_Yes)shareElements[1].GetComponent(typeof(GUI_RUSR_Yes))).backgroundPanel = null;
		previousMenuState = menuState;
		menuState = 23;
		((GUI_BackBtn)shareElements[2].GetComponent(typeof(GUI_BackBtn))).MyBackWas();
	}

	/// <summary>
	/// The texture is assigned to the UITexture on shareElements[3] as is; nothing here checks it
	/// for null or resizes it.
	/// </summary>
	public virtual void SetShareImage(Texture2D shareImage)
	{
		((UITexture)shareElements[3].GetComponent(typeof(UITexture))).mainTexture = (Texture)shareImage;
	}

	public virtual void SetShareCaption(string shareCaption)
	{
		((UILabel)shareElements[0].GetComponent(typeof(UILabel))).text = shareCaption;
	}

	public virtual void DoFbPost()
	{
		GameObject.Find("SocialManager").SendMessage("PostImageToFB");
	}

	public virtual void FBAuthFailed()
	{
		ScheduleShortMessage("Facebook Authorization Failed." + " \n" + "Check Your Internet Connection.");
	}

	public virtual void FBAuthTimedOut()
	{
		ScheduleShortMessage("Facebook Authorization Timed Out." + " \n" + "Check Your Internet Connection.");
	}

	public virtual void FBPostFailed()
	{
		ScheduleShortMessage("Ooops! Posting To Facebook Failed." + " \n" + "Check Your Internet Connection.");
	}

	public virtual void FBPostSuccessful()
	{
		ScheduleShortMessage("Great! Facebook Post Successful." + " \n" + "Enjoy Your Prize" + "\n" + fbCoins + " Coins!");
		// Credited once per call, so each success report from SocialManager adds fbCoins again.
		coins += fbCoins;
		SetCoinsNo();
		SecuredPlayerPrefs.Save();
	}

	public virtual void SharingLockFb(int hoursLeft)
	{
		// Only exactly 1 gets the "less than one hour" wording. Any other value, including 0, uses
		// the count, so 5 gives "Please wait 5 hours." and 0 gives "Please wait 0 hours."
		if (hoursLeft != 1)
		{
			ScheduleShortMessage("Posting to Facebook is allowed once per day. Please wait " + hoursLeft + " hours.");
		}
		else
		{
			ScheduleShortMessage("Posting to Facebook is allowed once per day. It will be available in less than one hour.");
		}
	}

	public virtual void SharingLockTwt(int hoursLeft)
	{
		// Same rule as the Facebook lock: 1 is the only special case.
		if (hoursLeft != 1)
		{
			ScheduleShortMessage("Posting to Twitter is allowed once per day. Please wait " + hoursLeft + " hours.");
		}
		else
		{
			ScheduleShortMessage("Posting to Twitter is allowed once per day. It will be available in less than one hour.");
		}
	}

	public virtual void SharingLockInsta(int hoursLeft)
	{
		// Same rule as the other two locks, with Instagram wording.
		if (hoursLeft != 1)
		{
			ScheduleShortMessage("Posting to Instagram is allowed once per day. Please wait " + hoursLeft + " hours.");
		}
		else
		{
			ScheduleShortMessage("Posting to Instagram is allowed once per day. It will be available in less than one hour.");
		}
	}

	/// <summary>
	/// The list is a FIFO queue in which index 0 is always the message being shown. A new message
	/// is displayed at once only when nothing is showing; otherwise it waits for ShortMessageClosed
	/// to remove the head.
	/// </summary>
	public virtual void ScheduleShortMessage(string message)
	{
		shortMessages.Add(message);
		if (!shortMessageDisplayed)
		{
			// Showing shortMessages[0] rather than the new argument matters only when the queue
			// was not empty, and it keeps the oldest message first.
			ShowShortMessage(shortMessages[0]);
		}
	}

	/// <summary>
	/// Called for each queued message in turn. It blocks input and nearly freezes ships while the
	/// message is up, then picks which panels to lock based on menuState.
	/// </summary>
	public virtual void ShowShortMessage(string message)
	{
		shortMessageDisplayed = true;
		// canControl is captured before being cleared so ShortMessageClosed can restore it. When a
		// queued message follows, ShortMessageClosed restores control before calling back here, so
		// the value captured is the real one, not false.
		couldControl = Gameplay.canControl;
		Gameplay.canControl = false;
		// Ships are slowed to 0.01 rather than 0; ShortMessageClosed sets the value back.
		Gameplay.globalShipPauser = 0.01f;
		// The colliders locked here are collected and handed to the message panel along with the
		// text.
		List<GUI_PnlColliders> list = new List<GUI_PnlColliders>();
		// The general case covers any state other than 1, 9, 50 and 51 whose panel exists (Unity's
		// implicit bool check) and has a GUI_PnlColliders component. A state without that panel or
		// component falls through to the final else and locks nothing.
		if (menuState != 1 && menuState != 9 && menuState != 50 && menuState != 51 && menuPanels[menuState] && (GUI_PnlColliders)menuPanels[menuState].GetComponent(typeof(GUI_PnlColliders)))
		{
			((GUI_PnlColliders)menuPanels[menuState].GetComponent(typeof(GUI_PnlColliders))).DisableCollidersAbsolute();
			// Only the current panel goes into the list in this branch.
			list.Add((GUI_PnlColliders)menuPanels[menuState].GetComponent(typeof(GUI_PnlColliders)));
			((UIPlayTween)menuPanels[22].GetComponent(typeof(UIPlayTween))).Play(true);
			((GUI_ShortMessage)menuPanels[22].GetComponent(typeof(GUI_ShortMessage))).ShowMessage(message, list);
		}
		else if (menuState == 1)
		{
			((GUI_PnlColliders)menuPanels[2].GetComponent(typeof(GUI_PnlColliders))).DisableCollidersAbsolute();
			((GUI_PnlColliders)menuPanels[17].GetComponent(typeof(GUI_PnlColliders))).DisableCollidersAbsolute();
			((GUI_PnlColliders)menuPanels[18].GetComponent(typeof(GUI_PnlColliders))).DisableCollidersAbsolute();
			// In state 1 three panels are locked at once: 2, 17 and 18.
			list.Add((GUI_PnlColliders)menuPanels[2].GetComponent(typeof(GUI_PnlColliders)));
			list.Add((GUI_PnlColliders)menuPanels[17].GetComponent(typeof(GUI_PnlColliders)));
			list.Add((GUI_PnlColliders)menuPanels[18].GetComponent(typeof(GUI_PnlColliders)));
			((UIPlayTween)menuPanels[22].GetComponent(typeof(UIPlayTween))).Play(true);
			((GUI_ShortMessage)menuPanels[22].GetComponent(typeof(GUI_ShortMessage))).ShowMessage(message, list);
		}
		else if (menuState == 50)
		{
			((GUI_PnlColliders)menuPanels[10].GetComponent(typeof(GUI_PnlColliders))).DisableCollidersAbsolute();
			((UIPlayTween)menuPanels[22].GetComponent(typeof(UIPlayTween))).Play(true);
			((GUI_ShortMessage)menuPanels[22].GetComponent(typeof(GUI_ShortMessage))).ShowMessage(message, list);
		}
		else if (menuState == 9)
		{
			((GUI_PnlColliders)menuPanels[9].GetComponent(typeof(GUI_PnlColliders))).DisableCollidersAbsolute();
			((GUI_PnlColliders)menuPanels[1].GetComponent(typeof(GUI_PnlColliders))).DisableCollidersAbsolute();
			// In state 9 both panel 9 and panel 1 are locked and listed.
			list.Add((GUI_PnlColliders)menuPanels[9].GetComponent(typeof(GUI_PnlColliders)));
			list.Add((GUI_PnlColliders)menuPanels[1].GetComponent(typeof(GUI_PnlColliders)));
			((UIPlayTween)menuPanels[22].GetComponent(typeof(UIPlayTween))).Play(true);
			((GUI_ShortMessage)menuPanels[22].GetComponent(typeof(GUI_ShortMessage))).ShowMessage(message, list);
		}
		else
		{
			((UIPlayTween)menuPanels[22].GetComponent(typeof(UIPlayTween))).Play(true);
			((GUI_ShortMessage)menuPanels[22].GetComponent(typeof(GUI_ShortMessage))).ShowMessage(message, list);
		}
	}

	/// <summary>
	/// Arms the flag that ShortMessageClosed checks, so a close event only counts after this hiding
	/// step has run.
	/// </summary>
	public virtual void HidingShortMessage()
	{
		listenToMsgClosingEvent = true;
	}

	/// <summary>
	/// Without a prior HidingShortMessage the flag is false and the whole method does nothing,
	/// leaving the message at the queue head.
	/// </summary>
	public virtual void ShortMessageClosed()
	{
		// When the flag is set, it is cleared before the head is removed, so one close event
		// removes one message.
		if (listenToMsgClosingEvent)
		{
			shortMessageDisplayed = false;
			if (couldControl)
			{
				// Control is restored only if it was on when the message appeared, so a message
				// shown during a no-control phase does not unlock input.
				Gameplay.canControl = true;
			}
			// With no tutorial running, ship speed is set to 1 after the player's first two
			// playthroughs and to 0.6 before that. While a tutorial is active, neither branch runs
			// and the 0.01 slowdown stays in place.
			if (!cannon.tutorialActive && Gameplay.playthroughNo > 2)
			{
				Gameplay.globalShipPauser = 1f;
			}
			else if (!cannon.tutorialActive && Gameplay.playthroughNo <= 2)
			{
				Gameplay.globalShipPauser = 0.6f;
			}
			listenToMsgClosingEvent = false;
			// The head is removed before the next message is shown, which keeps index 0 equal to
			// the visible message.
			shortMessages.RemoveAt(0);
			if (shortMessages.Count > 0)
			{
				// The next message is shown straight away, and the state 50 and 51 clean-up waits
				// until the queue is empty.
				ShowShortMessage(shortMessages[0]);
			}
			else if (menuState == 50)
			{
				((GUI_PnlColliders)menuPanels[10].GetComponent(typeof(GUI_PnlColliders))).EnableCollidersAbsolute();
				((GUI_PnlColliders)menuPanels[10].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
				((UIPlayTween)menuPanels[10].GetComponent(typeof(UIPlayTween))).Play(true);
				((GUI_PnlColliders)menuPanels[8].GetComponent(typeof(GUI_PnlColliders))).EnableCollidersAbsolute();
				// After the last message, state 50 unlocks and replays panel 10, unlocks panel 8
				// and moves the menu to state 8.
				menuState = 8;
			}
			else if (menuState == 51)
			{
				((GUI_PnlColliders)menuPanels[8].GetComponent(typeof(GUI_PnlColliders))).EnableCollidersAbsolute();
				// State 51 only unlocks panel 8 before moving to state 8.
				menuState = 8;
			}
		}
	}

	/// <summary>
	/// Falls back to another ad provider by sending ShowInterstitial to the object named
	/// ChartBoostManager, which must be active for Find to return it.
	/// </summary>
	public virtual void AdcolonyInterstitialUnavailable()
	{
		Debug.Log("TRYING CHARTBOOST AD, adcolony not available");
		// The Debug.Log line above is the only trace that the fallback ran.
		GameObject.Find("ChartBoostManager").SendMessage("ShowInterstitial");
	}

	/// <summary>
	/// Re-enables the same four panels as FinishedVideoAd and sets adFinishedForShopInfo, but does
	/// not count the ad or queue a notice.
	/// </summary>
	public virtual void ChartboostFinished()
	{
		((GUI_PnlColliders)menuPanels[9].GetComponent(typeof(GUI_PnlColliders))).EnableCollidersAbsolute();
		((GUI_PnlColliders)menuPanels[1].GetComponent(typeof(GUI_PnlColliders))).EnableCollidersAbsolute();
		((GUI_PnlColliders)menuPanels[16].GetComponent(typeof(GUI_PnlColliders))).EnableCollidersAbsolute();
		((GUI_PnlColliders)menuPanels[19].GetComponent(typeof(GUI_PnlColliders))).EnableCollidersAbsolute();
		// Set whether or not the ad actually showed.
		adFinishedForShopInfo = true;
	}

	/// <summary>
	/// Panels 9, 1, 16 and 19 are unlocked whatever the outcome, so a failed ad still gives input
	/// back.
	/// </summary>
	public virtual void FinishedVideoAd(bool didShow)
	{
		MonoBehaviour.print("finished video ad: " + didShow);
		if (didShow)
		{
			// Only ads that actually showed while the menu was in state 9, 16 or 19 raise the
			// counter.
			if (menuState == 9 || menuState == 19 || menuState == 16)
			{
				adShown++;
			}
		}
		((GUI_PnlColliders)menuPanels[9].GetComponent(typeof(GUI_PnlColliders))).EnableCollidersAbsolute();
		((GUI_PnlColliders)menuPanels[1].GetComponent(typeof(GUI_PnlColliders))).EnableCollidersAbsolute();
		((GUI_PnlColliders)menuPanels[16].GetComponent(typeof(GUI_PnlColliders))).EnableCollidersAbsolute();
		// The notice appears only for the first counted ad: in state 16 the first shown ad takes
		// adShown from 0 to 1 and queues it, and the next takes it to 2, so no notice.
		if (adShown == 1)
		{
			if (didShow)
			{
				if (menuState == 9 || menuState == 19 || menuState == 16)
				{
					ScheduleShortMessage("Any In-App Purchase Will Remove Ads.");
				}
			}
		}
		((GUI_PnlColliders)menuPanels[19].GetComponent(typeof(GUI_PnlColliders))).EnableCollidersAbsolute();
		// Set whether or not the ad showed, as in ChartboostFinished.
		adFinishedForShopInfo = true;
	}

	/// <summary>
	/// Stops three looped emitters: the spawner object, its SubmarineSoundObj child, and the object
	/// named LockOnSeeker.
	/// </summary>
	public virtual void StopLoopedSounds()
	{
		// transform.Find returns null when no child has that name, so the spawner needs a child
		// named SubmarineSoundObj.
		SoundManager.StopSFXObject(spawnerObj);
		SoundManager.StopSFXObject(spawnerObj.transform.Find("SubmarineSoundObj").gameObject);
		SoundManager.StopSFXObject(GameObject.Find("LockOnSeeker"));
	}

	public virtual void ResumeLoopedSounds()
	{
		// Loops restart only when EnemySpawner reports live enemies, so resuming on an empty field
		// plays nothing.
		if (EnemySpawner.activeSubmarines > 0)
		{
			SoundManager.PlaySFXLoop(spawnerObj.transform.Find("SubmarineSoundObj").gameObject, SoundManager.Load("Submarine_Mix"), true, 1f, 1f);
		}
		if (EnemySpawner.activeShips > 0)
		{
			SoundManager.PlaySFXLoop(spawnerObj, SoundManager.Load("Boat_engine"), true, 0.5f, 1f);
		}
		GameObject gameObject = GameObject.Find("LockOnSeeker");
		// The radar loop is resumed only when the seeker object is found and active.
		if (gameObject && gameObject.activeSelf)
		{
			SoundManager.PlaySFXLoop(gameObject, SoundManager.Load("Radar_Scanning_Noise"), true, 0.8f, 1f);
		}
	}

	public virtual void SetSfxButtons(bool isOn)
	{
		// The ambience source's isOn flag is set to the same value as isOn.
		if (isOn)
		{
			((AmbienceSource)ambienceSource.GetComponent(typeof(AmbienceSource))).isOn = true;
		}
		else
		{
			((AmbienceSource)ambienceSource.GetComponent(typeof(AmbienceSource))).isOn = false;
		}
		// Each sfx button gets the same tint: full white when on, white at 0.2 alpha when off.
		foreach (GameObject button in sfxButtons)
		{
			if (isOn)
			{
				ColorizeButton(button, Color.white);
			}
			else
			{
				ColorizeButton(button, new Color(1f, 1f, 1f, 0.2f));
			}
		}
	}

	public virtual void SetMusicButtons(bool isOn)
	{
		// The music volume update runs before the buttons are tinted.
		if (isOn)
		{
			((MusicManager)musicManager.GetComponent(typeof(MusicManager))).UpdateMusicVolume(true);
		}
		else
		{
			((MusicManager)musicManager.GetComponent(typeof(MusicManager))).UpdateMusicVolume(false);
		}
		// Music buttons follow the same white or faded-white rule as the sfx buttons.
		foreach (GameObject button in musicButtons)
		{
			if (isOn)
			{
				ColorizeButton(button, Color.white);
			}
			else
			{
				ColorizeButton(button, new Color(1f, 1f, 1f, 0.2f));
			}
		}
	}

	/// <summary>
	/// Setting the normal, hover, pressed and disabled colors to one value stops the button from
	/// changing tint when touched, so the on/off fade stays visible.
	/// </summary>
	public virtual void ColorizeButton(GameObject button, Color toColor)
	{
		((UIButtonColor)button.GetComponent(typeof(UIButtonColor))).defaultColor = toColor;
		((UIButtonColor)button.GetComponent(typeof(UIButtonColor))).hover = toColor;
		((UIButtonColor)button.GetComponent(typeof(UIButtonColor))).pressed = toColor;
		((UIButtonColor)(UIButton)button.GetComponent(typeof(UIButton))).disabledColor = toColor;
		((UIButton)button.GetComponent(typeof(UIButton))).UpdateColor(true, true);
	}

	/// <summary>
	/// Maps a point seen by the main camera onto the GUI camera's plane, for placing GUI widgets
	/// over world objects.
	/// </summary>
	public virtual Vector3 NGuiFromWorldPosition(Vector3 worldPos)
	{
		// The screen point keeps the main camera's depth in z, and nGuiCam uses that z as its own
		// distance.
		Vector3 position = Camera.main.WorldToScreenPoint(worldPos);
		Vector3 result = nGuiCam.ScreenToWorldPoint(position);
		// z is set to 0 so the result lies flat on the GUI plane.
		return new Vector3(result.x, result.y, 0f);
	}

	/// <summary>
	/// Groups digits in threes with spaces using a custom format, where '#' is a digit slot.
	/// </summary>
	public virtual string PretifyNumber(int number)
	{
		string result = string.Empty;
		// Example: 1234567 becomes "1 234 567". Values of a billion or more put the extra digits
		// in the first group, so 1234567890 becomes "1234 567 890".
		if (number >= 1000000)
		{
			result = number.ToString("### ### ###");
		}
		else if (number >= 1000)
		{
			// Example: 1234 becomes "1 234" and 12345 becomes "12 345".
			result = number.ToString("### ###");
		}
		else
		{
			// Values under 1000, including negative numbers, are not grouped, so -5000 stays
			// "-5000".
			result = number.ToString();
		}
		return result;
	}

	public virtual void EnteredFreeStuff()
	{
		// The flag is set both in memory and in SecuredPlayerPrefs, so it persists once
		// SecuredPlayerPrefs is saved.
		beenAtFreeStuff = true;
		SecuredPlayerPrefs.SetBool("beenAtFreeStuff", true);
	}

	public virtual void Main()
	{
	}
}
