/*
 * Builds the yes/no prompts for buying a weapon, refilling ammo and spending repair kits to
 * continue, applies confirmed purchases, and runs the in-game tutorials. Each prompt method stores
 * the deal in buying, buyingWeapon and askingPrice and disables the colliders of the panel beneath
 * it. It then shows and tweens menuPanels[10] and writes the label text plus the command and panel
 * links on the GUI_RUSR_Yes component. Finally it saves previousMenuState, sets menuState to 10
 * and calls MyBackWas. The Buy methods read those stored fields, so the matching prompt has to run
 * first. The tutorial coroutines wait on enemy spawns and player input, count their wait loops in
 * whiles, skip their remaining steps once Gameplay.stopWhiles is set, and store progress through
 * SecuredPlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GUI_Control : MonoBehaviour {

	/// <summary>
	/// Opens the refill prompt for one weapon or, when wpn is "All Weapons", for every weapon; in
	/// each case coins are compared with price to choose between a confirm prompt and an offer to
	/// move to menuPanels[4].
	/// </summary>
	public virtual void BuyingWpnRefill(string wpn, int price){
		buying="Refill";
		buyingWeapon=wpn;
		askingPrice=price;

		//	SINGLE BUY
		if(buyingWeapon != "All Weapons"){
			// Equal counts as enough: with 500 coins and a price of 500, the confirm branch runs.
			if(GUI_Control.coins>=askingPrice){//	COINS ARE ENOUGH

				// For a single refill the panel underneath is always 14; BuyWeaponAmmo turns its
				// colliders back on for this case.
				menuPanels[14].GetComponent<GUI_PnlColliders>().DisableColliders();

				menuPanels[10].SetActive(true);
				menuPanels[10].GetComponent<GUI_PnlColliders>().DisableColliders();
				menuPanels[10].GetComponent<UIPlayTween>().Play(true);
				
				rusrElements[0].GetComponent<UILabel>().text = "Refill "+wpn + "\n" + "For "+ PretifyNumber(askingPrice)+" Coins?";
				
				// Every link on the yes component is set, so nothing left from an earlier prompt
				// carries into this one.
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().command="BuyWeaponAmmo";
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().previousPanel=null;
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().nextPanel=null;
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalPanel=null;
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalNextPanel=null;
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().backgroundPanel=null;
				rusrElements[3].SetActive(false);

				// The state pair is updated before MyBackWas runs, so that call sees 10 as current
				// and 14 as previous.
				previousMenuState=14;
				menuState=10;
				
				rusrElements[2].GetComponent<GUI_BackBtn>().MyBackWas();
			}else{//	COINS ARE NOT ENOUGH
				menuPanels[14].GetComponent<GUI_PnlColliders>().DisableColliders();
				
				menuPanels[10].SetActive(true);
				menuPanels[10].GetComponent<GUI_PnlColliders>().DisableColliders();
				menuPanels[10].GetComponent<UIPlayTween>().Play(true);
				
				rusrElements[0].GetComponent<UILabel>().text = "Not Enough Coins!" + "\n" + PretifyNumber(askingPrice)+" needed." + "\n" + "Get More Coins?";
				
				// When coins fall short, yes runs "GoToGetCoinsMenu" from panel 14 to panel 4 and
				// no purchase is made.
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().command="GoToGetCoinsMenu";
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().previousPanel=menuPanels[14];
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().nextPanel=menuPanels[4];
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalPanel=null;
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().backgroundPanel=null;
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalNextPanel=null;
				rusrElements[3].SetActive(false);
				
				previousMenuState=14;
				menuState=10;
				
				rusrElements[2].GetComponent<GUI_BackBtn>().MyBackWas();
			}//	TO BUY OR NOT TO BUY
		}

		//	ALL BUY
		else{
			if(GUI_Control.coins>=askingPrice){//	COINS ARE ENOUGH

				// An all-weapons refill can start from more than one panel, so the current
				// menuState picks whose colliders go off.
				menuPanels[menuState].GetComponent<GUI_PnlColliders>().DisableColliders();
				
				menuPanels[10].SetActive(true);
				menuPanels[10].GetComponent<GUI_PnlColliders>().DisableColliders();
				menuPanels[10].GetComponent<UIPlayTween>().Play(true);
				
				rusrElements[0].GetComponent<UILabel>().text = "Refill "+wpn + "\n" + "For "+ PretifyNumber(askingPrice)+" Coins?";

				// State 9 and state 5 get different commands; from state 9, panel 24 is also
				// disabled, as in the shop-info prompt.
				if(menuState==9){
					rusrElements[1].GetComponent<GUI_RUSR_Yes>().command="BuyAllWeaponAmmo";
					menuPanels[24].GetComponent<GUI_PnlColliders>().DisableColliders();
				}else if(menuState==5){
					rusrElements[1].GetComponent<GUI_RUSR_Yes>().command="BuyAllWeaponAmmoAtWpnMenu";
				}
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().previousPanel=null;
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().nextPanel=null;
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalPanel=null;
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalNextPanel=null;
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().backgroundPanel=null;
				rusrElements[3].SetActive(false);
				
				// previousMenuState must be saved before menuState becomes 10, or the panel the
				// prompt came from would be lost.
				previousMenuState=menuState;
				menuState=10;
				
				rusrElements[2].GetComponent<GUI_BackBtn>().MyBackWas();
			}else{//	COINS ARE NOT ENOUGH
				menuPanels[menuState].GetComponent<GUI_PnlColliders>().DisableColliders();
				
				menuPanels[10].SetActive(true);
				menuPanels[10].GetComponent<GUI_PnlColliders>().DisableColliders();
				menuPanels[10].GetComponent<UIPlayTween>().Play(true);
				
				rusrElements[0].GetComponent<UILabel>().text = "Not Enough Coins!" + "\n" + PretifyNumber(askingPrice)+" needed." + "\n" + "Get More Coins?";
				
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().command="GoToGetCoinsMenu";
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().previousPanel=menuPanels[menuState];//main weapon menu
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().nextPanel=menuPanels[4];//get coins menu
				rusrElements[3].SetActive(false);

				// From state 9 the yes component also carries menuPanels[1] as additionalPanel;
				// from state 5 it carries none.
				if(menuState==9){
					rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalPanel=menuPanels[1];
					menuPanels[24].GetComponent<GUI_PnlColliders>().DisableColliders();
				}else if(menuState==5){
					rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalPanel=null;
				}
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().backgroundPanel=null;
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalNextPanel=null;
				
				previousMenuState=menuState;
				menuState=10;
				
				rusrElements[2].GetComponent<GUI_BackBtn>().MyBackWas();
			}//	TO BUY OR NOT TO BUY
		}

	}
	
	/// <summary>
	/// Same flow as a single refill, but it sets buying to "Weapon" and uses the "BuyWeapon"
	/// command; the panel underneath is always 14.
	/// </summary>
	public virtual void BuyingWeapon(string wpn, int price){
		buying="Weapon";
		buyingWeapon=wpn;
		askingPrice=price;

		if(GUI_Control.coins>=askingPrice){//	COINS ARE ENOUGH
			
			menuPanels[14].GetComponent<GUI_PnlColliders>().DisableColliders();
			
			menuPanels[10].SetActive(true);
			menuPanels[10].GetComponent<GUI_PnlColliders>().DisableColliders();
			menuPanels[10].GetComponent<UIPlayTween>().Play(true);
			
			rusrElements[0].GetComponent<UILabel>().text = "Buy "+wpn + "\n" + "For "+ PretifyNumber(askingPrice)+" Coins?";
			
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().command="BuyWeapon";
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().previousPanel=null;
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().nextPanel=null;
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalPanel=null;
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalNextPanel=null;
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().backgroundPanel=null;
			rusrElements[3].SetActive(false);
			
			previousMenuState=14;
			menuState=10;
			
			rusrElements[2].GetComponent<GUI_BackBtn>().MyBackWas();
		}else{//	COINS ARE NOT ENOUGH
			menuPanels[14].GetComponent<GUI_PnlColliders>().DisableColliders();
			
			menuPanels[10].SetActive(true);
			menuPanels[10].GetComponent<GUI_PnlColliders>().DisableColliders();
			menuPanels[10].GetComponent<UIPlayTween>().Play(true);
			
			rusrElements[0].GetComponent<UILabel>().text = "Not Enough Coins!" + "\n" + PretifyNumber(askingPrice)+" needed." + "\n" + "Get More Coins?";
			
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().command="GoToGetCoinsMenu";
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().previousPanel=menuPanels[14];
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().nextPanel=menuPanels[4];
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalPanel=null;
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().backgroundPanel=null;
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalNextPanel=null;
			rusrElements[3].SetActive(false);
			
			previousMenuState=14;
			menuState=10;
			
			rusrElements[2].GetComponent<GUI_BackBtn>().MyBackWas();
		}//	TO BUY OR NOT TO BUY

	}

	/// <summary>
	/// Uses the askingPrice and buyingWeapon that BuyingWeapon stored, so that prompt must come
	/// first; SetCoinsNo runs right after the deduction.
	/// </summary>
	public virtual void BuyWeapon(){
		coins -= askingPrice;
		SetCoinsNo();
		menuPanels[14].GetComponent<GUI_PnlColliders>().EnableColliders();
		
		weaponManager.UnlockWeapon(buyingWeapon);

		// The flag is written and saved only the first time a weapon is bought;
		// CompleteTutorialHand does nothing until it is true.
		if(!weaponBought){
			weaponBought=true;
			SecuredPlayerPrefs.SetBool("weaponBought", weaponBought);
			SecuredPlayerPrefs.Save();
		}

		// Mission skips are enabled after every weapon purchase, not only the first.
		missionManager.EnableMissionSkips();
	}

	/// <summary>
	/// Waits one second and then until at least three enemies have spawned before showing the swipe
	/// hint at the player cannon.
	/// </summary>
	public virtual IEnumerator StartTutorialHand(){
		yield return new WaitForSeconds(1);

		// whiles counts the wait loops now running; each loop raises it before waiting and lowers
		// it after, whether it ended normally or through stopWhiles.
		whiles++;
		while(gameplay.enemiesSpawnedSoFar<3 && !Gameplay.stopWhiles){
			yield return null;
		}
		whiles--;

		// The loop also ends when stopWhiles is set, so it is checked again; in that case no hint
		// is shown.
		if(!Gameplay.stopWhiles){
			// Ships stay at 0.01 until CompleteTutorialHand puts globalShipPauser back to 1.
			Gameplay.globalShipPauser=0.01f;
			
			cannon.tutorialActive = true;
			
			tutorialHand.transform.Find("Sprite_Hand/Label_Hand").gameObject.GetComponent<UILabel>().text = "SWIPE";
			tutorialHand.SetActive(true);
			tutorialHand.transform.position = NGuiFromWorldPosition(playerCannonObj.transform.position);
			
			tutorialInfo.transform.Find("Label").gameObject.GetComponent<UILabel>().text = "SWITCH WEAPON" + "\n" +"TO LASER";
			tutorialInfo.transform.position = NGuiFromWorldPosition(Vector3.zero);
			tutorialInfo.SetActive(true);
			
			// Resets the two flags SetTutorialStatus reads: the switch-back hint has not been
			// shown, and no timed wait is pending.
			tutHalfDone=false;
			tutHandWaiting=false;
		}

	}


	/// <summary>
	/// Disables the current panel and panel 24, tags doShowPopup on panels 9 and 24, then polls
	/// every frame until both adFinishedForShopInfo and shopInfoAvailable are true.
	/// </summary>
	public virtual IEnumerator PrepareShopInfo(){
		menuPanels[menuState].GetComponent<GUI_PnlColliders>().DisableColliders();
		menuPanels[24].GetComponent<GUI_PnlColliders>().DisableColliders();
		
		menuPanels[9].GetComponent<GUI_PnlColliders>().doShowPopup="secondary";
		menuPanels[24].GetComponent<GUI_PnlColliders>().doShowPopup="ShopInfo";

		while(!adFinishedForShopInfo || !shopInfoAvailable){
			yield return null;
		}

		// Conditions are checked again after the wait, because the menu may have changed or a
		// short message may be queued; ShowShopInfo checks them once more a frame later.
		if(menuState==9 && !shortMessageDisplayed && shortMessages.Count==0) 
			StartCoroutine(ShowShopInfo());
	}
	public virtual IEnumerator ShowShopInfo(){
		// Waiting one frame lets state changes made earlier in that frame be seen by the check
		// below.
		yield return null;
		if(menuState==9 && !shortMessageDisplayed && shortMessages.Count==0){//	COINS OR REPAIR KITS
			menuPanels[menuState].GetComponent<GUI_PnlColliders>().DisableColliders();
			menuPanels[24].GetComponent<GUI_PnlColliders>().DisableColliders();
			
			menuPanels[10].SetActive(true);
			menuPanels[10].GetComponent<GUI_PnlColliders>().DisableColliders();
			menuPanels[10].GetComponent<UIPlayTween>().Play(true);

			rusrElements[0].GetComponent<UILabel>().text = "You can get coins and repair-kits for" + "\n" + "FREE!" + "\n" + "Take a look?";
			
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().command="GoToShopArbitrary";
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().previousPanel=menuPanels[menuState];
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().nextPanel=menuPanels[4];
			// Unlike the other prompts, this one shows rusrElements[3].
			rusrElements[3].SetActive(true);

			if(menuState==9){
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalPanel=menuPanels[1];
				menuPanels[24].GetComponent<GUI_PnlColliders>().DisableColliders();
			}else if(menuState==5){
				rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalPanel=null;
			}
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().backgroundPanel=null;
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalNextPanel=null;		
			
			previousMenuState=menuState;
			menuState=10;
			
			rusrElements[2].GetComponent<GUI_BackBtn>().MyBackWas();	
			
			// Stores the playthrough number in which this prompt was last shown.
			missionManager.shopShownLastTime = Gameplay.localPlaythroughNo;	
		}
	}

	/// <summary>
	/// Tap-to-shoot tutorial: control is blocked, and the hint waits for three spawned enemies plus
	/// 2.5 seconds. It then points at the first active enemy and follows up on the next active
	/// enemy.
	/// </summary>
	public virtual IEnumerator StartGeneralTutorial(){
		yield return new WaitForSeconds(1);

		// Control stays off until the hint appears; each path that ends without stopWhiles turns
		// it back on.
		Gameplay.canControl = false;

		whiles++;
		while(gameplay.enemiesSpawnedSoFar<3 && !Gameplay.stopWhiles){
			yield return null;
		}
		whiles--;
		
		// The enemy is picked once here and checked for null again after the delay.
		GameObject activeEnemy = GetActiveEnemy();
		if(!Gameplay.stopWhiles && activeEnemy != null){
			
			float timer=0;
			whiles++;
			// timer adds scaled frame time, so a time scale of 0 holds the tutorial in this loop.
			while(timer<2.5f && !Gameplay.stopWhiles){
				timer+=Time.deltaTime;
				yield return null;
			}
			whiles--;

			if(!Gameplay.stopWhiles && activeEnemy != null){	
				Gameplay.globalShipPauser=0.01f;
				
				tutorialHand.transform.Find("Sprite_Hand/Label_Hand").gameObject.GetComponent<UILabel>().text = "TAP";
				tutorialHand.SetActive(true);
				tutorialHand.transform.position = NGuiFromWorldPosition(activeEnemy.transform.position);
				
				tutorialInfo.transform.Find("Label").gameObject.GetComponent<UILabel>().text = "TAP TO SHOOT"+ "\n" +"THE ENEMY";
				tutorialInfo.transform.position = NGuiFromWorldPosition(playerCannonObj.transform.position+new Vector3(0,0,4));
				tutorialInfo.SetActive(true);

				Gameplay.canControl = true;

				whiles++;
				// Waits until the pointed-at enemy is deactivated, whatever the cause.
				while(activeEnemy.activeSelf && !Gameplay.stopWhiles){
					yield return null;
				}
				whiles--;
				
				if(!Gameplay.stopWhiles){
					HideTutorialHand();
					ScheduleShortMessage("Great!"+ "\n" +"Static targets are easy." + "\n" + "Try shooting the moving enemies.");
					

					// A second active enemy is looked up; if there is none, the tutorial is marked
					// complete straight away.
					activeEnemy = GetActiveEnemy();
					if(activeEnemy!=null){
						whiles++;
						while(activeEnemy.activeSelf && !Gameplay.stopWhiles){
							yield return null;
						}
						whiles--;

						if(!Gameplay.stopWhiles){
							// Completion is stored on both branches; only a player hit also
							// schedules the extra message.
							if(activeEnemy.GetComponent<Enemy>().playerDidHit){
								generalTutorialComplete=true;
								SecuredPlayerPrefs.SetBool("generalTutorialComplete", true);
								ScheduleShortMessage("Great! You got it!"+ "\n" +"Tutorial will last for 2 playthrougs.");


							}else{//	enemy destroyed by players ship
								if(!Gameplay.stopWhiles){
									generalTutorialComplete=true;
									SecuredPlayerPrefs.SetBool("generalTutorialComplete", true);
								}
							}
						}
					}else{
						generalTutorialComplete=true;
						SecuredPlayerPrefs.SetBool("generalTutorialComplete", true);
					}
				}
			}else if(!Gameplay.stopWhiles) Gameplay.canControl = true;//	no enemy to point at: control comes back
		}else if(!Gameplay.stopWhiles) Gameplay.canControl = true;//	no enemy to point at: control comes back
	}

	/// <summary>
	/// Returns the first active object in spawner.allEnemies in list order, or null when the list
	/// is empty or none is active.
	/// </summary>
	public virtual GameObject GetActiveEnemy(){
		foreach(GameObject go in spawner.allEnemies){
			if(go.activeSelf){
				return go;
			}
		}
		return null;
	}

	public virtual void HideTutorialHand(){
		tutorialHand.SetActive(false);
		tutorialInfo.SetActive(false);
	}

	/// <summary>
	/// Drives the second half of the weapon-switch tutorial. "selectedWpn" waits up to 6 seconds,
	/// then shows the switch-back hint and sets tutHalfDone if the tutorial is still open and
	/// tutHandWaiting is still true. "toCannon" completes the tutorial only after that; any other
	/// status does nothing.
	/// </summary>
	public virtual IEnumerator SetTutorialStatus(string status){
		if(status=="selectedWpn"){
			float tutTimeout=0;
			tutHandWaiting=true;
			whiles++;
			// The wait ends early when the tutorial completes, when stopWhiles is set, or when the
			// toCannon path clears tutHandWaiting.
			while(tutTimeout<6 && !Gameplay.stopWhiles && !tutorialHandComplete && tutHandWaiting){
				tutTimeout+=Time.deltaTime;
				yield return null;
			}
			whiles--;
			if(!Gameplay.stopWhiles && !tutorialHandComplete && tutHandWaiting){
				tutorialHand.transform.Find("Sprite_Hand/Label_Hand").gameObject.GetComponent<UILabel>().text = "TAP &" +"\n"+ "HOLD";
				tutorialInfo.transform.Find("Label").gameObject.GetComponent<UILabel>().text = "SWITCH BACK" + "\n" + "TO CANNON";
				ShowTutorialHand();
				tutHalfDone=true;
			}
		}else if(tutHalfDone && status=="toCannon"){
			CompleteTutorialHand();
			tutHandWaiting=false;
		}
	}
	
	/// <summary>
	/// The hand keeps its last position, while the info label is placed again at the world origin.
	/// </summary>
	public virtual void ShowTutorialHand(){
		tutorialHand.SetActive(true);
		
		tutorialInfo.transform.position = NGuiFromWorldPosition(Vector3.zero);
		tutorialInfo.SetActive(true);
	}

	/// <summary>
	/// Runs once, and only after a weapon has been bought. It hides both hint objects, saves the
	/// flag, ends the cannon's tutorial mode and returns globalShipPauser to 1.
	/// </summary>
	public virtual void CompleteTutorialHand(){
		if(!tutorialHandComplete && weaponBought){
			tutorialHand.SetActive(false);
			tutorialInfo.SetActive(false);
			
			tutorialHandComplete=true;
			
			SecuredPlayerPrefs.SetBool("tutorialHandComplete", tutorialHandComplete);
			cannon.tutorialActive = false;
			SecuredPlayerPrefs.Save();
			
			Gameplay.globalShipPauser=1;
		}
	}

	/// <summary>
	/// Uses whatever askingPrice and buyingWeapon were stored last; this method sets neither.
	/// </summary>
	public virtual void BuyWeaponUpgrade(){
		coins -= askingPrice;
		SetCoinsNo();
		menuPanels[14].GetComponent<GUI_PnlColliders>().EnableColliders();

		weaponManager.UpgradeWeapon(buyingWeapon);
	}

	/// <summary>
	/// An "All Weapons" refill may have come from panel 9 or panel 5, so colliders come back on
	/// whichever is active; a single refill always returns to panel 14.
	/// </summary>
	public virtual void BuyWeaponAmmo(){
		coins -= askingPrice;
		SetCoinsNo();

		if(buyingWeapon != "All Weapons"){
			menuPanels[14].GetComponent<GUI_PnlColliders>().EnableColliders();
		}else{
			if(menuPanels[9].activeSelf)
				menuPanels[9].GetComponent<GUI_PnlColliders>().EnableColliders();
			if(menuPanels[5].activeSelf)
				menuPanels[5].GetComponent<GUI_PnlColliders>().EnableColliders();
		}

		// buyingWeapon is passed on unchanged, including the value "All Weapons".
		weaponManager.RefillWeapon(buyingWeapon);
	}

	/// <summary>
	/// Continuing is paid in repair kits, not coins, at continuePrice.
	/// </summary>
	public virtual void CheckForContinueGame(){
		buying ="Continue";
		askingPrice=continuePrice;

		if(GUI_Control.repairKits>=askingPrice){//	KITS ARE ENOUGH
			// Both branches set continueCntDwnPauser to 0 before the prompt appears.
			continueCntDwnPauser=0;

			menuPanels[8].GetComponent<GUI_PnlColliders>().DisableColliders();
			
			menuPanels[10].SetActive(true);
			menuPanels[10].GetComponent<GUI_PnlColliders>().DisableColliders();
			menuPanels[10].GetComponent<UIPlayTween>().Play(true);
			
			// A price of exactly 1 uses the singular wording; any other price goes through
			// PretifyNumber with the plural wording.
			if(continuePrice==1){
				rusrElements[0].GetComponent<UILabel>().text = "Use 1 Repair Kit" + "\n" + "To Continue?";
			}else{
				rusrElements[0].GetComponent<UILabel>().text = "Use "+PretifyNumber(askingPrice)+" Repair Kits" + "\n" + "To Continue?";	
			}
			
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().command="ContinueGame";
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().previousPanel=menuPanels[8];
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().nextPanel=menuPanels[6];
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalPanel=null;
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalNextPanel=null;
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().backgroundPanel=null;
			rusrElements[3].SetActive(false);

			previousMenuState=8;
			menuState=10;
			
			rusrElements[2].GetComponent<GUI_BackBtn>().MyBackWas();
		}else{//	KITS ARE NOT ENOUGH
			continueCntDwnPauser=0;
			menuPanels[8].GetComponent<GUI_PnlColliders>().DisableColliders();
			
			menuPanels[10].SetActive(true);
			menuPanels[10].GetComponent<GUI_PnlColliders>().DisableColliders();
			menuPanels[10].GetComponent<UIPlayTween>().Play(true);
			
			rusrElements[0].GetComponent<UILabel>().text = "Not Enough Repair Kits!" + "\n" + PretifyNumber(askingPrice)+" needed." + "\n" + "Shop For More?";
			
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().command="GoToGetCoinsMenu";
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().previousPanel=menuPanels[8];
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().nextPanel=menuPanels[4];
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalPanel=null;
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().backgroundPanel=menuPanels[0];//to go back to main menu before leaving for shop
			rusrElements[1].GetComponent<GUI_RUSR_Yes>().additionalNextPanel=null;
			rusrElements[3].SetActive(false);
			
			previousMenuState=8;
			menuState=10;
			
			rusrElements[2].GetComponent<GUI_BackBtn>().MyBackWas();
			
			// Only the not-enough branch sends this message by name to the scene object found as
			// "AdColonyManager".
			GameObject.Find("AdColonyManager").SendMessage("CheckIfV4vCAvailableForContinue");	
		}
	}

}
