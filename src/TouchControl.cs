/*
 * Turns touch input into gameplay actions for one cannon in single-player mode, or for two cannons
 * in a duel. Update keeps up to four finger ids in fixed slots, finds each slot's Touch for the
 * frame, and dispatches by phase: single player to OnClickDown, OnClickHeld and OnClickRelease,
 * duel to DoDuelTouches and OnClickDownDuel. Press, hold and release share fields such as swiping,
 * wentOut, scheduledWeapon and selectedOutOfAmmo, so one finger can open the weapon selector, drag
 * to a weapon, and close it on release. Homing missiles show a lock-on seeker while held and fire
 * on release, with static canShoot cleared until that volley ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TouchControl:MonoBehaviour{
	public GameObject cannonObj;
	public GameObject cannonP2Obj;
	public GameObject particleManagerObj;
	public GameObject lockOnSeeker;
	/// <summary>
	/// Static, so every instance shares it; Start sets it to true, and ShootAtLockedEnemies holds
	/// it false for the length of a volley, which blocks each firing path that checks it.
	/// </summary>
	public static bool canShoot=true;
	/// <summary>
	/// The two seeker renderers, filled in Start; they are switched on or off one frame after the
	/// seeker object is activated or deactivated.
	/// </summary>
	List<Renderer> seekers=new List<Renderer>();
	/// <summary>
	/// Set in Start: layerMask (layers 11, 12, 21) is used for single-player presses, layerDuelMask
	/// (layers 9, 11, 12, 13) for duel presses.
	/// </summary>
	int layerMask,layerDuelMask;
	RaycastHit hit;
	Cannon cannon,cannonP2;
	ParticleSystem targetRipple;
	Gameplay gameplay;
	GUI_Control guiControl;
	/// <summary>
	/// Reused buffer for particle collision events; it grows in OnParticleCollision when the
	/// emitter's safe size is larger, and is never shrunk.
	/// </summary>
	ParticleSystem.CollisionEvent[] collisionEvents=new ParticleSystem.CollisionEvent[16];
	RaycastHit enemyHit;
	ParticleManager particleManager;
	int enemiesMask;
	/// <summary>
	/// Selects only layer 19; OnClickHeld uses it to find which selector segment the drag points
	/// at.
	/// </summary>
	int wpnSelectorMask=1<<19;
	RaycastHit hitLockEnemy;
	RaycastHit hitWpnSelector;
	GameObject scheduledWeapon;
	/// <summary>
	/// scheduledWeaponName falls back to "Cannon" whenever a selection is dropped;
	/// wpnSelectLabelText holds the last text written to the label, so the label and ammo bar
	/// change only when the name does.
	/// </summary>
	string scheduledWeaponName="Cannon",wpnSelectLabelText;
	public GameObject wpnSelectorLbl;
	/// <summary>
	/// swiping marks a press that opened the selector; wentOut marks a drag beyond radius 1;
	/// selectedOutOfAmmo keeps an out-of-ammo pick from being reported every frame;
	/// ignoreInputHoldAndRelease is set by ShieldOutOfAmmo and cleared on the next press.
	/// </summary>
	bool swiping,wentOut,selectedOutOfAmmo,ignoreInputHoldAndRelease,clickedDownWpnButton,firstTouchBeginDone;
	string touch_1_info,touch_2_info,touch_3_info,touch_4_info;
	string touchNfo;
	int noOfTouches;
	/// <summary>
	/// Each slot holds a fingerId, or -1 when free; single-player mode uses only the first slot.
	/// </summary>
	bool firstIdAssigned=false,secondIdAssigned=false,thirdIdAssigned=false,fourthIdAssigned=false;
	int firstTouchId=-1,secondTouchId=-1,thirdTouchId=-1,fourthTouchId=-1;
	bool seeking;
	UITweener warningTween;
	public GameObject warningSprite;

	void Start(){
		canShoot=true;
		seeking=false;
		// These are the four layers that OnParticleCollision tells apart when dealing damage.
		enemiesMask=(1<<9)|(1<<16)|(1<<17)|(1<<18);
		layerMask=(1<<11)|(1<<12)|(1<<21);
		layerDuelMask=(1<<9)|(1<<11)|(1<<12)|(1<<13);
		cannon=(Cannon)cannonObj.GetComponent(typeof(Cannon));
		cannonP2=(Cannon)cannonP2Obj.GetComponent(typeof(Cannon));
		// Needs this object to sit exactly two levels below the object that holds Gameplay.
		gameplay=transform.parent.parent.gameObject.GetComponent(typeof(Gameplay)) as Gameplay;
		particleManager=(ParticleManager)particleManagerObj.GetComponent(typeof(ParticleManager));
		guiControl=(GUI_Control)GameObject.Find("GUI_Control").GetComponent(typeof(GUI_Control));
		SoundManager.PlaySFXLoop(lockOnSeeker,SoundManager.Load("Radar_Scanning_Noise"),true,0.8f,1);
		seekers.Add(lockOnSeeker.transform.Find("homming_seeker/seeker01").gameObject.GetComponent(typeof(Renderer)) as Renderer);
		seekers.Add(lockOnSeeker.transform.Find("homming_seeker/seeker02").gameObject.GetComponent(typeof(Renderer)) as Renderer);
		warningTween=warningSprite.GetComponent(typeof(TweenAlpha)) as TweenAlpha;
	}

	/// <summary>
	/// Projects the touch onto the world at the near clip plane, flattens it and the cannon to y =
	/// 10, and returns their distance in the XZ plane. Example: touch at world (3, z 4) and cannon
	/// at (0, z 0) gives 5. Callers treat more than 1 as outside the selector.
	/// </summary>
	public virtual float GetDistance(Vector2 touchAt){
		Vector3 cameraTouchPosition=Camera.main.ScreenToWorldPoint(new Vector3(touchAt.x,touchAt.y,Camera.main.nearClipPlane));
		Vector3 cannonOffsetPosition=new Vector3(cannonObj.transform.position.x,10,cannonObj.transform.position.z);
		Vector3 touchNCannonDelta=new Vector3(cameraTouchPosition.x,10,cameraTouchPosition.z)-cannonOffsetPosition;
		return touchNCannonDelta.magnitude;
	}

	public virtual void Update(){
		// Only one to four touches are handled; more than four during a controllable duel calls
		// DuelFoul, and no touches resets the count.
		if(Input.touchCount>0 && Input.touchCount<=4){
			noOfTouches=Input.touchCount;
			// Defaults stay in place for any slot whose finger is not found this frame.
			Touch touch1=new Touch();
			Touch touch2=new Touch();
			Touch touch3=new Touch();
			Touch touch4=new Touch();
			// Slots above the current touch count are cleared so a lifted finger's id cannot be
			// matched again. The first slot is freed on its Ended phase, or once its finger is gone.
			if(noOfTouches<4){
				fourthTouchId=-1;
				fourthIdAssigned=false;
			}
			if(noOfTouches<3){
				thirdTouchId=-1;
				thirdIdAssigned=false;
			}
			if(noOfTouches<2){
				secondTouchId=-1;
				secondIdAssigned=false;
			}
			// Fills free slots from this frame's touches. Example in a duel with fingers 0 and 1
			// down and no slots set: i = 0 takes the first slot, and i = 1 differs from it, so it
			// takes the second slot and continue stops it from reaching later slots.
			for(int i=0;i<noOfTouches;i++){
				if(firstIdAssigned==false){
					firstTouchId=Input.GetTouch(i).fingerId;
					firstIdAssigned=true;
				}else if(Gameplay.twoPlayerGame){
					if(secondIdAssigned==false && noOfTouches>1){
						if(Input.GetTouch(i).fingerId!=firstTouchId){
							secondTouchId=Input.GetTouch(i).fingerId;
							touchNfo="assigning second id: "+secondTouchId;
							secondIdAssigned=true;
							continue;
						}
					}if(thirdIdAssigned==false && noOfTouches>2){
						if(Input.GetTouch(i).fingerId!=firstTouchId){
							if(Input.GetTouch(i).fingerId!=secondTouchId){
								thirdTouchId=Input.GetTouch(i).fingerId;
								thirdIdAssigned=true;
								continue;
							}
						}
					}
					if(fourthIdAssigned==false && noOfTouches>3){
						if(Input.GetTouch(i).fingerId!=firstTouchId){
							if(Input.GetTouch(i).fingerId!=secondTouchId){
								if(Input.GetTouch(i).fingerId!=thirdTouchId){
									fourthTouchId=Input.GetTouch(i).fingerId;
									fourthIdAssigned=true;
								}
							}
						}
					}
				}
			}
			// Copies the current Touch for each slot by matching fingerId, since a finger's index
			// in Input can change between frames.
			bool firstFound=false;
			for(int i=0;i<noOfTouches;i++){
				if(Input.GetTouch(i).fingerId==firstTouchId){
					touch1=Input.GetTouch(i);
					firstFound=true;
				}if(Gameplay.twoPlayerGame==true){
					if(Input.GetTouch(i).fingerId==secondTouchId){
						touch2=Input.GetTouch(i);
					}if(Input.GetTouch(i).fingerId==thirdTouchId){
						touch3=Input.GetTouch(i);
					}if(Input.GetTouch(i).fingerId==fourthTouchId){
						touch4=Input.GetTouch(i);
					}
				}
			}
			if(Gameplay.twoPlayerGame==false){
				// A first finger that went without an Ended phase here (cancelled, or lifted while
				// more than four touches were down) frees its slot, so its default Touch is not used.
				if(!firstFound){firstIdAssigned=false;
				}else switch(touch1.phase){
					case TouchPhase.Began:
						touch_1_info="begin";
						InitializeClickDown();
						if(UICamera.hoveredObject==null && Gameplay.canControl){OnClickDown(touch1.position);}break;
					case TouchPhase.Stationary:
						touch_1_info="stat";
						if(!ignoreInputHoldAndRelease && Gameplay.canControl){OnClickHeld(touch1.position);}break;
					case TouchPhase.Moved:
						if(!ignoreInputHoldAndRelease && Gameplay.canControl){OnClickHeld(touch1.position);}break;
					case TouchPhase.Canceled:
					case TouchPhase.Ended:
						touch_1_info="end";
						firstIdAssigned=false;
						// The slot is freed before the release handler runs, so the next press
						// gets a new id even when release handling is suppressed.
						if(!ignoreInputHoldAndRelease && Gameplay.canControl){OnClickRelease(touch1.position);}break;
					default: break;
				}
			}else{
				// Each touch that matches a slot is dispatched once with that slot's Touch.
				for(int i=0;i<noOfTouches;i++){
					if(Input.GetTouch(i).fingerId==firstTouchId){DoDuelTouches(touch1);}
					else if(Input.GetTouch(i).fingerId==secondTouchId){DoDuelTouches(touch2);}
					else if(Input.GetTouch(i).fingerId==thirdTouchId){DoDuelTouches(touch3);}
					else if(Input.GetTouch(i).fingerId==fourthTouchId){DoDuelTouches(touch4);}
				}
			}
		}else if(Input.touchCount>4 && Gameplay.twoPlayerGame && Gameplay.canControl){
			guiControl.DuelFoul();
		}else{noOfTouches=0;}
	}

	/// <summary>
	/// In a duel only Began and Ended or Canceled act; moving a finger does nothing. Ending a touch
	/// frees its slot with id -1 so a new finger can take it next frame; the info strings only
	/// record positions.
	/// </summary>
	public virtual void DoDuelTouches(Touch thisTouch){
		switch(thisTouch.phase){
			case TouchPhase.Began:
				if(UICamera.hoveredObject==null && Gameplay.canControl){OnClickDownDuel(thisTouch.position);}
				if(thisTouch.fingerId==firstTouchId){touch_1_info="firstPos: "+thisTouch.position.x;
				}else if(thisTouch.fingerId==secondTouchId){touch_2_info="secondPos: "+thisTouch.position.x;
				}else if(thisTouch.fingerId==thirdTouchId){touch_3_info="thirdPos: "+thisTouch.position.x;
				}else if(thisTouch.fingerId==fourthTouchId){touch_4_info="fourthPos: "+thisTouch.position.x;}
				break;
			case TouchPhase.Canceled:
			case TouchPhase.Ended:
				if(thisTouch.fingerId==firstTouchId){
					touch_1_info=string.Empty;
					firstIdAssigned=false;
					firstTouchId=-1;
				}else if(thisTouch.fingerId==secondTouchId){
					touch_2_info=string.Empty;
					secondIdAssigned=false;
					secondTouchId=-1;
				}else if(thisTouch.fingerId==thirdTouchId){
					touch_3_info=string.Empty;
					thirdIdAssigned=false;
					thirdTouchId=-1;
				}else if(thisTouch.fingerId==fourthTouchId){
					touch_4_info=string.Empty;
					fourthIdAssigned=false;
					fourthTouchId=-1;
				}break;
			default: break;
		}
	}

	/// <summary>
	/// Picks the player by which half of the field was hit. Example: a hit at z = -3 uses cannon as
	/// player 1, and z = 2 uses cannonP2 as player 2. Layer 11 fires at the point; an enemy
	/// collider on layer 9 is fired at unless it belongs to this player and is standing still, in
	/// which case it is started with Go.
	/// </summary>
	public virtual void OnClickDownDuel(Vector2 inputDownPosition){
		Cannon playerCannon=null;
		int player=1;
		Ray ray=Camera.main.ScreenPointToRay(inputDownPosition);
		if(Physics.Raycast(ray,out hit,100,layerDuelMask)){
			if(hit.point.z<0){playerCannon=cannon;}else{player=2;playerCannon=cannonP2;}
			if(playerCannon && !playerCannon.rotatingTurret){
				if(hit.collider.gameObject.layer==11){
					if(canShoot){LaunchWeapon(hit.point,playerCannon);}
				}else if(hit.collider.gameObject.layer==9){
					// Enemy targets are aimed at a fixed height of 0.75 rather than the raw hit
					// point.
					Vector3 adjustedHit=new Vector3(hit.point.x,0.75f,hit.point.z);
					EnemyCollider exInfo=hit.collider.gameObject.GetComponent(typeof(EnemyCollider)) as EnemyCollider;
					if(exInfo){
						if(exInfo.affiliation!=player){LaunchWeapon(adjustedHit,playerCannon);
						}else{
							if((exInfo.uberparent.GetComponent(typeof(Enemy)) as Enemy).moving==true){
								LaunchWeapon(adjustedHit,playerCannon);
							}else{
								(exInfo.uberparent.GetComponent(typeof(Enemy)) as Enemy).Go();
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A press farther than 1 unit from the cannon closes an open selector with "none" before the
	/// press is handled. wentOut and swiping are reset for each press.
	/// </summary>
	public virtual void OnClickDown(Vector2 inputDownPosition){
		Vector3 cameraTouchPosition=Vector3.zero;
		if(cannon && !cannon.rotatingTurret){
			if(cannon.wpnSelectorOpened){
				float touchANDselectorDistance=GetDistance(inputDownPosition);
				if(touchANDselectorDistance>1){
					cannon.CloseWpnSelector("none",false,false);
				}
			}
			wentOut=false;
			swiping=false;
			Ray ray=Camera.main.ScreenPointToRay(inputDownPosition);
			if(Physics.Raycast(ray,out hit,100,layerMask)){
				if(hit.collider.gameObject.layer==11 || hit.collider.gameObject.layer==21){
					// Projectile weapons fire on layers 11 or 21; Mine counts only while
					// Cannon.canPlaceMines allows it.
					if(cannon.wpnType=="Cannon"||cannon.wpnType=="Cluster Bomb"||cannon.wpnType=="Splash"||cannon.wpnType=="Torpedo" || (cannon.wpnType=="Mine" && Cannon.canPlaceMines)){
						if(canShoot){
							// A hit tagged Player always launches; otherwise, while mines are
							// being placed, only layer 11 surfaces accept a launch.
							if(hit.collider.gameObject.tag=="Player"){
								LaunchWeapon(hit.point,cannon);
							}else if(canShoot && cannon.placingMines && hit.collider.gameObject.layer==11){
								LaunchWeapon(hit.point,cannon);
							}else if(canShoot && !cannon.placingMines){
								LaunchWeapon(hit.point,cannon);
							}
						}
					}else if((cannon.wpnType=="Laser"||cannon.wpnType=="Machine Gun"||cannon.wpnType=="Flamethrower") && canShoot && !cannon.placingMines){
						// Linear weapons start from the touch's XZ position on the near clip
						// plane.
						cameraTouchPosition=Camera.main.ScreenToWorldPoint(new Vector3(inputDownPosition.x,inputDownPosition.y,Camera.main.nearClipPlane));
						StartCoroutine(cannon.StartLinearWeapon(new Vector2(cameraTouchPosition.x,cameraTouchPosition.z)));
					}else if(cannon.wpnType=="Homing Missile" && canShoot && !cannon.placingMines){
						// seeking gates the homing logic in OnClickHeld, so the seeker follows
						// only a press that began here.
						if(!lockOnSeeker.activeSelf){
							seeking=true;
							lockOnSeeker.transform.position=new Vector3(cameraTouchPosition.x,5,cameraTouchPosition.z);
							StartCoroutine(ActivateLockOnSeeker());
						}
					}else if(canShoot && cannon.placingMines && hit.collider.gameObject.layer==11){
						LaunchWeapon(hit.point,cannon);
					}
				}else if(hit.collider.gameObject.layer==12){
					// Setting swiping marks this press as the one that opened the selector, so
					// dragging picks a weapon and release closes it.
					if(canShoot && !cannon.wpnSelectorOpened){
						swiping=true;
						cannon.OpenWpnSelector();
					}
				}
			}
		}
	}

	/// <summary>
	/// Steers a linear weapon in use, moves the homing seeker and locks enemies under the finger,
	/// and drives the weapon selector when this press opened it or began on a weapon button.
	/// </summary>
	public virtual void OnClickHeld(Vector2 inputHeldPosition){
		Vector3 cameraTouchPosition=Camera.main.ScreenToWorldPoint(new Vector3(inputHeldPosition.x,inputHeldPosition.y,Camera.main.nearClipPlane));
		if(cannon.wpnType=="Laser" || cannon.wpnType=="Machine Gun" || cannon.wpnType=="Flamethrower"){
			if(cannon.linearWeaponInUse && canShoot && !cannon.placingMines){
				cannon.UseLinearWeapon(new Vector2(cameraTouchPosition.x,cameraTouchPosition.z));
			}
		}else if(cannon.wpnType=="Homing Missile"){
			if(seeking){
				if(canShoot && !cannon.placingMines){
					if(lockOnSeeker.activeSelf==true){
						lockOnSeeker.transform.position=new Vector3(cameraTouchPosition.x,5,cameraTouchPosition.z);
					}else{
						lockOnSeeker.transform.position=new Vector3(cameraTouchPosition.x,5,cameraTouchPosition.z);
						StartCoroutine(ActivateLockOnSeeker());
					}
					Ray ray=Camera.main.ScreenPointToRay(inputHeldPosition);
					if(Physics.Raycast(ray,out hitLockEnemy,100,enemiesMask)){
						// Every object hit on the enemies mask must carry an EnemyCollider; only
						// unlocked, vulnerable ones are locked.
						if(((EnemyCollider)hitLockEnemy.collider.gameObject.GetComponent(typeof(EnemyCollider))).locked==false && ((EnemyCollider)hitLockEnemy.collider.gameObject.GetComponent(typeof(EnemyCollider))).vulnerable==true){
							cannon.TargetLockEnemy(hitLockEnemy.collider.gameObject);
						}
					}
				}
			}
		}if(cannon.wpnSelectorOpened){
			if(swiping || clickedDownWpnButton){
				Vector3 cameraTouchSelect=Camera.main.ScreenToWorldPoint(new Vector3(inputHeldPosition.x,inputHeldPosition.y,Camera.main.nearClipPlane));
				Vector3 cannonOffset=new Vector3(cannonObj.transform.position.x,10,cannonObj.transform.position.z);
				Vector3 cameraToCannonVector=new Vector3(cameraTouchSelect.x,10,cameraTouchSelect.z)-cannonOffset;
				float touchNcannonDistance=cameraToCannonVector.magnitude;
				// Past radius 1, a ray from the cannon at y = 10 toward the touch, 10 units long
				// on layer 19, finds the segment being pointed at. Example: a touch 3 units east
				// of the cannon casts the ray east.
				if(touchNcannonDistance>1){
					if(swiping || (!swiping && UICamera.hoveredObject!=null)){
						wentOut=true;
						if(Physics.Raycast(cannonOffset,cameraToCannonVector,out hitWpnSelector,10,wpnSelectorMask)){
							GUI_WpnButton wpnButton=(GUI_WpnButton)((GUI_WeaponSelector)hitWpnSelector.collider.gameObject.GetComponent(typeof(GUI_WeaponSelector))).myPair.GetComponent(typeof(GUI_WpnButton));
							// An out-of-ammo button is reported once while the finger stays on it;
							// reaching a stocked button clears the flag.
							if(wpnButton.outOfAmmo==true && selectedOutOfAmmo==false){
								guiControl.DisplayOutOfAmmo(wpnButton.wpn);
								selectedOutOfAmmo=true;
								if(hitWpnSelector.collider.gameObject){
									(hitWpnSelector.collider.gameObject.GetComponent(typeof(GUI_WeaponSelector)) as GUI_WeaponSelector).TweenMyIcon();
								}
							}else if(!wpnButton.outOfAmmo){selectedOutOfAmmo=false;}
							// Only stocked weapons get scheduled; moving to a new segment
							// unschedules the previous icon first.
							if(selectedOutOfAmmo==false){
								cannon.OpenDoor();
								if(scheduledWeapon){
									if(scheduledWeapon!=hitWpnSelector.collider.gameObject){
										(scheduledWeapon.GetComponent(typeof(GUI_WeaponSelector)) as GUI_WeaponSelector).UnscheduleMyIcon();
										scheduledWeapon=hitWpnSelector.collider.gameObject;
										scheduledWeaponName=hitWpnSelector.collider.gameObject.name;
									}
								}else{
									scheduledWeapon=hitWpnSelector.collider.gameObject;
									scheduledWeaponName=hitWpnSelector.collider.gameObject.name;
								}
							}
						}
					}
				}else if(wentOut || (cannon.wpnSelectorOpened && swiping)){
					cannon.CloseDoor();
					scheduledWeaponName="Cannon";
				}if(wpnSelectLabelText!=scheduledWeaponName){
					wpnSelectLabelText=scheduledWeaponName;
					((UILabel)wpnSelectorLbl.GetComponent(typeof(UILabel))).text=wpnSelectLabelText;
					cannon.UpdateAmmoBar(scheduledWeaponName);
					if(scheduledWeaponName!="Cannon"){
						if(hitWpnSelector.collider.gameObject){
							(hitWpnSelector.collider.gameObject.GetComponent(typeof(GUI_WeaponSelector)) as GUI_WeaponSelector).TweenMyIcon();
						}
					}else if(scheduledWeapon){
						(scheduledWeapon.GetComponent(typeof(GUI_WeaponSelector)) as GUI_WeaponSelector).UnscheduleMyIcon();
						scheduledWeapon=null;
					}
				}
			}
		}
	}

	/// <summary>
	/// Stops a linear weapon, or hides the seeker and fires at locked enemies, before settling the
	/// selector. The homing volley starts only while canShoot is true, so a release during a volley
	/// starts no second one.
	/// </summary>
	public virtual void OnClickRelease(Vector2 inputReleasedPosition){
		if(cannon.wpnType=="Laser" || cannon.wpnType=="Machine Gun" || cannon.wpnType=="Flamethrower"){
			if(cannon.linearWeaponInUse){
				cannon.StopLinearWeapon();
			}
		}else if(cannon.wpnType=="Homing Missile"){
			if(canShoot){
				seeking=false;
				StartCoroutine(DeactivateLockOnSeeker());
				StartCoroutine(ShootAtLockedEnemies());
			}
		}if(cannon.wpnSelectorOpening || cannon.wpnSelectorClosing || cannon.wpnSelectorOpened==false){
			swiping=false;
		}if(cannon.wpnSelectorOpened){
			// Releasing within radius 1 without a swipe cancels the choice back to Cannon.
			float touchNcannonD=GetDistance(inputReleasedPosition);
			if(touchNcannonD<1 && !swiping){
				cannon.CloseDoor();
				scheduledWeaponName="Cannon";
				wpnSelectLabelText=scheduledWeaponName;
				((UILabel)wpnSelectorLbl.GetComponent(typeof(UILabel))).text=wpnSelectLabelText;
				cannon.UpdateAmmoBar(scheduledWeaponName);
				if(scheduledWeapon){
					(scheduledWeapon.GetComponent(typeof(GUI_WeaponSelector)) as GUI_WeaponSelector).UnscheduleMyIcon();
					scheduledWeapon=null;
				}
			}if(!selectedOutOfAmmo){
				cannon.CloseWpnSelector(scheduledWeaponName,swiping,false);
			}else if(swiping){
				cannon.CloseWpnSelector(scheduledWeaponName,swiping,false);
			}
		}
		selectedOutOfAmmo=false;
	}

	/// <summary>
	/// Called on each first-finger press. A press that begins over any UI object except Btn_Pause
	/// counts as a weapon-button press, which lets OnClickHeld drive the selector without swiping.
	/// </summary>
	public virtual void InitializeClickDown(){
		ignoreInputHoldAndRelease=false;
		clickedDownWpnButton=false;
		if(UICamera.hoveredObject!=null){
			if(UICamera.hoveredObject.name != "Btn_Pause"){
				clickedDownWpnButton=true;
			}
		}
	}

	/// <summary>
	/// canShoot stays false until the cannon's coroutine ends.
	/// </summary>
	public virtual IEnumerator ShootAtLockedEnemies(){
		canShoot=false;
		yield return StartCoroutine(cannon.ShootAtLockedEnemies());
		canShoot=true;
	}

	/// <summary>
	/// Mine placement takes priority. Otherwise the launch test groups as (projectile type and
	/// launchedWeapons under the limit) or (Mine and the static placedMines under the limit) or
	/// Homing Missile.
	/// </summary>
	public virtual void LaunchWeapon(Vector3 tgtPos,Cannon playerCannon){
		if(playerCannon.placingMines){
			playerCannon.PlaceMine(tgtPos);
		}else if((playerCannon.wpnType=="Cannon"||playerCannon.wpnType=="Cluster Bomb"||playerCannon.wpnType=="Splash"||playerCannon.wpnType=="Torpedo") && playerCannon.launchedWeapons<playerCannon.usedWpnCountLimit||(playerCannon.wpnType=="Mine" && Cannon.placedMines<playerCannon.usedWpnCountLimit||playerCannon.wpnType=="Homing Missile")){
			StartCoroutine(playerCannon.Launch(tgtPos,null));
		}else if(playerCannon.wpnType=="Cannon"||playerCannon.wpnType=="Cluster Bomb"||playerCannon.wpnType=="Splash"||playerCannon.wpnType=="Torpedo"){
			if(playerCannon.launchedWeapons>=playerCannon.usedWpnCountLimit){
				SoundManager.PlaySFX(SoundManager.Load("CannonEmpty"),1,1);
				warningTween.ResetToBeginning();
				warningTween.Play(true);
			}
		}
	}

	/// <summary>
	/// Unknown item names are ignored.
	/// </summary>
	public virtual void GetItem(string item){
		switch(item){
			case "Healer": gameplay.Heal(); break;
			case "Shield": cannon.ActivateShield(); break;
			default: break;
		}
	}

	/// <summary>
	/// Plays a capped hit sound with pitch between 0.8 and 1.2, then damages whatever lies above
	/// each collision point.
	/// </summary>
	public virtual void OnParticleCollision(GameObject other){
		float pitcValue=UnityEngine.Random.Range(0.8f,1.2f);
		SoundManager.PlayCappedSFX(SoundManager.Load("ExplosionRockDebr EXP027101"),"Clusters",1,pitcValue);
		ParticleSystem othParticle=null;
		othParticle=(ParticleSystem)other.GetComponent(typeof(ParticleSystem));
		// Grows the buffer so GetCollisionEvents can write every event this emitter reports.
		int safeLength=othParticle.safeCollisionEventSize;
		if(collisionEvents.Length<safeLength){
			collisionEvents=new ParticleSystem.CollisionEvent[safeLength];
		}
		int numCollisionEvents=othParticle.GetCollisionEvents(gameObject,collisionEvents);
		for(int i=0;i<numCollisionEvents;i++){
			Vector3 intersection=collisionEvents[i].intersection;
			// The ray starts 10 units below the intersection and runs up 100 units, so it finds
			// the target above the point wherever the particle struck; the target must carry an
			// EnemyCollider and be vulnerable. Damage is chosen by layer: 18 takes 3, 16 takes 10,
			// 9 and 17 take 1.5.
			if((Physics.Raycast(intersection-Vector3.up*10,Vector3.up,out enemyHit,100,enemiesMask)) && (((EnemyCollider)enemyHit.collider.gameObject.GetComponent(typeof(EnemyCollider))).vulnerable==true)){
				if(enemyHit.collider.gameObject.layer==18){
					((EnemyWeaponInfo)enemyHit.collider.gameObject.GetComponent(typeof(EnemyWeaponInfo))).HitBullet(3);
				}else if(enemyHit.collider.gameObject.layer==16){
					((Crate)enemyHit.collider.gameObject.GetComponent(typeof(Crate))).HitCrate(10,other.tag);
				}else if(enemyHit.collider.gameObject.layer==9){
					((Enemy)((EnemyCollider)enemyHit.collider.gameObject.GetComponent(typeof(EnemyCollider))).uberparent.GetComponent(typeof(Enemy))).HitEnemy(1.5f,other.tag);
				}else if(enemyHit.collider.gameObject.layer==17){
					((BossParts)enemyHit.collider.gameObject.GetComponent(typeof(BossParts))).HitBoss(1.5f,new Vector3(enemyHit.point.x,1,enemyHit.point.z),other.tag);
				}
			}
		}
	}

	/// <summary>
	/// With the selector closed and no swipe, the weapon switches straight to Cannon. An open
	/// selector is forced shut to Cannon instead.
	/// </summary>
	public virtual void ShieldOutOfAmmo(){
		if(swiping==false && cannon.wpnSelectorOpened==false){
			cannon.ChangeWeapon("Cannon");
			ResetWpnIcons();
		}if(cannon.wpnSelectorOpened){
			ignoreInputHoldAndRelease=true;
			swiping=false;
			cannon.CloseWpnSelector("Cannon",swiping,false);
			ResetWpnIcons();
		}
	}

	/// <summary>
	/// Drops the scheduled icon and sets the name and label back to Cannon; the ammo bar and
	/// wpnSelectLabelText are left as they are.
	/// </summary>
	public virtual void ResetWpnIcons(){
		if(scheduledWeapon){
			(scheduledWeapon.GetComponent(typeof(GUI_WeaponSelector)) as GUI_WeaponSelector).UnscheduleMyIcon();
			(scheduledWeapon.GetComponent(typeof(GUI_WeaponSelector)) as GUI_WeaponSelector).UnscheduleMyIcon();
		}
		scheduledWeaponName="Cannon";
		scheduledWeapon=null;
		((UILabel)wpnSelectorLbl.GetComponent(typeof(UILabel))).text="Cannon";
	}

	/// <summary>
	/// The loop sound restarts on each activation, and the seeker renderers turn on one frame after
	/// the object becomes active.
	/// </summary>
	public virtual IEnumerator ActivateLockOnSeeker(){
		lockOnSeeker.SetActive(true);
		SoundManager.PlaySFXLoop(lockOnSeeker,SoundManager.Load("Radar_Scanning_Noise"),true,0.8f,1);
		yield return null;
		foreach(Renderer seeker in seekers){seeker.enabled=true;}
	}

	/// <summary>
	/// Renderers are disabled a frame later, so the next activation starts with them off until its
	/// own frame delay.
	/// </summary>
	public virtual IEnumerator DeactivateLockOnSeeker(){
		lockOnSeeker.SetActive(false);
		yield return null;
		foreach(Renderer seeker in seekers){seeker.enabled=false;}
	}
}
