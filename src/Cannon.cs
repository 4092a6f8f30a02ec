/*
 * Runs one player's turret. It holds the selected weapon, aims the barrel and fires projectiles
 * taken from SpajzSystem pools or created with Instantiate. It also keeps the ammo bar, the icon
 * rows and the shield state in step with the static ammo counters in WeaponManager. A weapon is
 * chosen through OpenWpnSelector, CloseWpnSelector and ChangeWeapon, which set wpnType, wpnInUse
 * and the shot limits that Launch, the linear-weapon coroutines and the icon methods then read.
 * Every waiting loop here raises GUI_Control.whiles on entry, lowers it on exit, and stops once
 * Gameplay.stopWhiles is set. Player two's cannon skips weapon switching, ammo-bar updates and the
 * selector setup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Cannon : MonoBehaviour
{
    /// <summary>
    /// When true this is the second player's cannon: ChangeWeapon and UpdateAmmoBar do nothing,
    /// Start skips the player-one GUI setup, launched weapons get affiliation 2 instead of 1, and
    /// ResetCannon turns it to a heading of 180 degrees.
    /// </summary>
    public bool player_2;
    public GameObject cannon;
    public GameObject toucher;
    /// <summary>
    /// Spawn point and direction for barrel shots, the laser, machine-gun rounds and flamethrower
    /// hits.
    /// </summary>
    public Transform bulletOrigin;
    /// <summary>
    /// Crosshair prefab, instantiated only when the shared crosshair pool has no inactive entry.
    /// </summary>
    public GameObject target;
    
    public GameObject wpnDefault;
    public GameObject wpnCaset;
    public GameObject wpnSplash;
    public GameObject wpnLaser;
    public GameObject wpnHoming;
    public GameObject wpnMine;
    public GameObject wpnMchnGun;
    public GameObject wpnFlamethrower;
    public GameObject wpnTorpedo;
    
    /// <summary>
    /// Indices 0 and 1 are always switched on and off together, so the array needs at least two
    /// entries.
    /// </summary>
    public GameObject[] shields;
    
    public GameObject shootParticlesObj;
    public GameObject shellParticlesObj;
    public GameObject flamethrowerParticlesObj;
    public GameObject heatingTextureObj;
    public GameObject laserBzzOriginObj;
    public GameObject mGunShootingAnimObj;
    /// <summary>
    /// Seconds of continuous fire between two single machine-gun or flamethrower projectiles in
    /// MachineGunFthrowerShooting.
    /// </summary>
    public float shootingPauseLimit;

    /// <summary>
    /// The point the turret LookAts; RotateCannon and UseLinearWeapon move it, and lookAtSpeed sets
    /// how fast RotateCannon's lerp factor rises.
    /// </summary>
    public GameObject cannonLookAt;
    public float lookAtSpeed;
    
    public GameObject wpnSelector;
    /// <summary>
    /// Tweened forward and back together with wpnSelector on every open and close.
    /// </summary>
    public GameObject nGuiWpnSelector;

    /// <summary>
    /// equippedWpn is what ToggleWeapon switches to; wpnType is the active type string that Launch
    /// and the linear-weapon code compare against.
    /// </summary>
    public string equippedWpn;
    public string wpnType;
    
    public bool linearWeaponInUse;
    public bool doorOpen;
    public bool shieldOn;
    public bool protectionOn;
    /// <summary>
    /// Gates opening the door for a Shield in ToggleWeapon.
    /// </summary>
    bool shieldAvailable = true;
    
    /// <summary>
    /// Prefab instantiated whenever the matching pool is empty; ChangeWeapon sets it per weapon
    /// type.
    /// </summary>
    GameObject wpnInUse;
    ParticleSystem shootParticles;
    ParticleSystem shellParticles;
    ParticleSystem laserBzzOrigin;
    ParticleSystem flamethrower;

    WeaponManager weaponManager;
    
    public float coolDownSpeed;
    
    /// <summary>
    /// Static, so Start and ResetCannon on either cannon clear it for both.
    /// </summary>
    [System.NonSerialized]
    public static bool canPlaceMines = false;
    
    /// <summary>
    /// Copies of the WeaponManager counters for the weapon last passed to UpdateAmmoBar;
    /// CloseWpnSelector, TargetLockEnemy and Launch decide on ammoLeft.
    /// </summary>
    public float ammoMax;
    public float ammoLeft;
    /// <summary>
    /// Shots fired since the last weapon change; the icon rows dim one icon per shot.
    /// </summary>
    public int launchedWeapons;

    /// <summary>
    /// Static counter shared by both cannons, raised by PlaceMine and by Launch for mines.
    /// </summary>
    [System.NonSerialized]
    public static int placedMines;
    
    float gunHeatingTime;
    /// <summary>
    /// Number of shots the bullet and torpedo rows represent for the current weapon.
    /// </summary>
    public int usedWpnCountLimit;
    float usedWpnTimeLimit;
    int usedWpnAmount;
    int usedWpnAmountLeft;
    
    /// <summary>
    /// Upper bound on simultaneous locks in TargetLockEnemy; ChangeWeapon and SetBulletIcons
    /// overwrite the default of 3 with the homing limit.
    /// </summary>
    int maxLockEnemies = 3;
    List <GameObject> lockedEnemies = new List<GameObject>();
    
    /// <summary>
    /// Set for the duration of a RotateCannon turn; clearing it from elsewhere ends the turn early.
    /// </summary>
    public bool rotatingTurret;
    public bool wpnSelectorOpening;
    public bool wpnSelectorClosing;
    public bool wpnSelectorOpened;
    GUI_Control guiControl;
    
    /// <summary>
    /// Shown while the door is open; its MeshAtlas, wpnSprite, has its sprite name swapped by
    /// ChangeWeapon and is redrawn with UpdateMesh.
    /// </summary>
    public GameObject wpnTexture;
    /// <summary>
    /// Chooses between the mission icon names and the atlas weapon names when ChangeWeapon sets the
    /// sprite.
    /// </summary>
    public bool useWpnMissionIcons = true;
    MeshAtlas wpnSprite;

    public bool tutorialActive;
    
    //Weapon bullet icons
    public GameObject bulletIconParent;
    /// <summary>
    /// Each GameObject list and its sprite list are filled in the same order in Start, so index i
    /// in both refers to the same icon.
    /// </summary>
    List<GameObject> bulletIcons = new List<GameObject>();
    List<UISprite> bulletSprites = new List<UISprite>();
    
    public GameObject torpedoIconParent;
    List <GameObject> torpedoIcons= new List <GameObject>();
    List <UISprite> torpedoSprites = new List <UISprite>();
    
    public GameObject missileIconParent;
    List <GameObject> missileIcons = new List <GameObject>();
    List <UISprite> missileSprites = new List <UISprite>();

    /// <summary>
    /// Its width is set from usedWpnCountLimit by ChangeWeapon and SetBulletIcons.
    /// </summary>
    public GameObject warningIcon;
    UIWidget warningIconSprite;
    
    public bool placingMines;
    
    public void Awake ()
    {
        // Both lookups run in Awake, so the references exist before Start or any later call.
        // GameObject.Find returns null when no object has that name, and the chained GetComponent
        // call would then throw.
        guiControl = (GUI_Control) GameObject.Find("GUI_Control").GetComponent(typeof(GUI_Control));
        weaponManager = (WeaponManager) GameObject.Find("WeaponManager").GetComponent(typeof(WeaponManager));
    }

	public void Start ()
    {   
        // The icon lists are filled only when all three parents are assigned; otherwise they stay
        // empty and every icon loop elsewhere does nothing.
        if (bulletIconParent != null && missileIconParent != null && torpedoIconParent != null)
        {
            foreach (Transform bulletIcon in bulletIconParent.transform)
                bulletIcons.Add(bulletIcon.gameObject);

            foreach (GameObject bulletGM in bulletIcons)
                bulletSprites.Add ((UISprite) bulletGM.GetComponent(typeof(UISprite)));

            foreach (Transform torpedoIcon in torpedoIconParent.transform)
                torpedoIcons.Add (torpedoIcon.gameObject);
        
            foreach (GameObject torpedoGM in torpedoIcons)
                torpedoSprites.Add ((UISprite)torpedoGM.GetComponent(typeof(UISprite)));

            foreach (Transform missileIcon in missileIconParent.transform)
                missileIcons.Add (missileIcon.gameObject);

            foreach (GameObject missileGM in missileIcons)
                missileSprites.Add ((UISprite)missileGM.GetComponent(typeof(UISprite)));
        }

        // Mine placement state is cleared on every Start; canPlaceMines is static, so this clears
        // it for the other cannon too.
        canPlaceMines = false;
        placingMines = false;

        // Each cannon starts on the basic weapon, with the door shut and no turret turn or
        // continuous fire in progress.
        wpnType = "Cannon";
		wpnInUse = wpnDefault;
		doorOpen = false;
		rotatingTurret = false;
		linearWeaponInUse = false;
        shootParticles = (ParticleSystem) shootParticlesObj.GetComponent(typeof(ParticleSystem));
		shellParticles = (ParticleSystem) shellParticlesObj.GetComponent(typeof(ParticleSystem));
        
        // For player two the flamethrower, laser particles, warning sprite and wpnSprite stay
        // unassigned; ChangeWeapon and UpdateAmmoBar return early for that cannon.
        if (!player_2)
        {
            warningIconSprite = (UIWidget) warningIcon.GetComponent(typeof(UIWidget));
            
            wpnTexture.renderer.enabled = false;
            flamethrower = (ParticleSystem) flamethrowerParticlesObj.GetComponent(typeof(ParticleSystem));
            // Flame particle lifetime scales with the flamethrower's relativeDistanceLimit and the
            // playground height, so the visible flame length follows the playground size.
            flamethrower.startLifetime = ((FlamethrowerHit) wpnFlamethrower.GetComponent(typeof(FlamethrowerHit))).relativeDistanceLimit * Gameplay.playGroundSize.y/19;
            laserBzzOrigin = (ParticleSystem) laserBzzOriginObj.GetComponent(typeof(ParticleSystem));
            
            // Moves the selector onto the cannon's z while keeping its own x and y.
            float tempZ = transform.position.z;
            Vector3 tempPos = wpnSelector.transform.position;
            tempPos.z = tempZ;
            wpnSelector.transform.position = tempPos;

            wpnSprite = (MeshAtlas) wpnTexture.GetComponent(typeof(MeshAtlas));
        }

        // The shot count and heating time start at zero and the shot limit at the cannon default;
        // placedMines is static, so it is zeroed for both cannons.
        launchedWeapons = 0;
        placedMines = 0;
        gunHeatingTime = 0;
        usedWpnCountLimit = WeaponManager.defaultLimitStatic;
	}
    
    public void CloseDoor ()
    {
		// The animation, texture hide and sound play only when the door is open, but shieldOn is
		// cleared on every call. That ends a running CountdownShield at its next check, so any
		// path that closes the door also ends the shield.
		if (doorOpen)
        {
            wpnTexture.renderer.enabled = false;
            cannon.animation.Play("player_door_close");
            doorOpen = false;
            
            SoundManager.PlaySFX (SoundManager.Load("btn_back"), 1, 1);
        }

        shieldOn = false;
    }

    public void OpenDoor ()
    {
        // Guarded so a repeated call does not restart the open animation.
        if (!doorOpen)
        {
            cannon.animation.Play ("player_door_open");
            doorOpen = true;
            wpnTexture.renderer.enabled = true;
        }
    }
    
    public void OpenWpnSelector ()
    {
        // Opening is refused while the selector object is active or an opening tween runs. After a
        // close, FinishWpnSelectorAnim deactivates the selector, and that is what allows the next
        // open. The ammo bars are refreshed before the tweens play.
        if (!wpnSelector.activeSelf && !wpnSelectorOpening)
        {
            if (tutorialActive) guiControl.HideTutorialHand();
            
            wpnSelectorOpening = true;
            weaponManager.UpdateAmmoBars();
            ((UIPlayTween) wpnSelector.GetComponent(typeof(UIPlayTween))).Play(true);
            ((UIPlayTween) nGuiWpnSelector.GetComponent (typeof (UIPlayTween))).Play (true);
            
            SoundManager.PlaySFX (SoundManager.Load ("wpnSelector_openSelector_03"), 1, 1);
        }
    }

    public void FinishWpnSelectorAnim ()
    {
        // Completes whichever transition is flagged, checking opening first. An opening ends as
        // opened. A closing ends as not opened and deactivates the selector. With neither flag set
        // the call does nothing.
        if (wpnSelectorOpening)
        {
            wpnSelectorOpening = false;
            wpnSelectorOpened = true;
        }
        else if (wpnSelectorClosing)
        {
            wpnSelectorClosing = false;
            wpnSelectorOpened = false;
            wpnSelector.SetActive(false);
        }
    }

    public void CloseWpnSelector (string atWpn, bool isSwiping, bool resetting)
    {
        // "Cannon" always closes the selector, shuts the door and reverts to the cannon. The
        // resetting flag only silences the close sound in every branch.
        if (atWpn == "Cannon")
        {
            if (!resetting) SoundManager.PlaySFX (SoundManager.Load ("wpnSelector_closeSelector_03"), 1, 1);
            wpnSelectorClosing = true;
            ((UIPlayTween) wpnSelector.GetComponent(typeof(UIPlayTween))).Play(false);
            ((UIPlayTween) nGuiWpnSelector.GetComponent (typeof (UIPlayTween))).Play (false);
            CloseDoor();
            ChangeWeapon("Cannon");
            UpdateAmmoBar("Cannon");
            if (tutorialActive) StartCoroutine(guiControl.SetTutorialStatus("toCannon"));
        }
        else if (ammoLeft > 0)
        {
            if (!resetting) SoundManager.PlaySFX (SoundManager.Load ("wpnSelector_closeSelector_03"), 1, 1);
            wpnSelectorClosing = true;
            ((UIPlayTween) wpnSelector.GetComponent(typeof(UIPlayTween))).Play(false);
            ((UIPlayTween) nGuiWpnSelector.GetComponent (typeof (UIPlayTween))).Play (false);
            ChangeWeapon(atWpn);
            UpdateAmmoBar(atWpn);
            if (tutorialActive) StartCoroutine(guiControl.SetTutorialStatus("selectedWpn"));
        }
        else if (ammoLeft <= 0)
        {
            // With no ammo the selector closes only on a swipe or a "none" pick, resetting the
            // touch icons and leaving the weapon unchanged; a plain tap on an empty weapon leaves
            // the selector open.
            if ((isSwiping) || (!isSwiping && atWpn == "none"))
            {
                if (!resetting) SoundManager.PlaySFX (SoundManager.Load ("wpnSelector_closeSelector_03"), 1, 1);
                wpnSelectorClosing = true;
                ((UIPlayTween) wpnSelector.GetComponent(typeof(UIPlayTween))).Play(false);
                ((UIPlayTween) nGuiWpnSelector.GetComponent (typeof (UIPlayTween))).Play (false);
                ((TouchControl) toucher.GetComponent(typeof(TouchControl))).ResetWpnIcons();
            }
        }
    }
    
    public void UpdateAmmoBar (string forWpn)
    {
        // Copies the static counters for the named weapon into ammoLeft and ammoMax. Cannon,
        // Splash, Mine and unknown names leave both fields as they were.
        if (!player_2)
        {
            switch (forWpn)
            {
            case "Homing Missile":
                ammoLeft = WeaponManager.homingAmmoLeft;
                ammoMax = WeaponManager.homingAmmoStatic;
                break;
            
            case "Shield":
                ammoLeft = WeaponManager.shieldAmmoLeft;
                ammoMax = WeaponManager.shieldAmmoStatic;
                break;
            
            case "Laser":
                ammoLeft = WeaponManager.laserAmmoLeft;
                ammoMax = WeaponManager.laserAmmoStatic;
                break;
            
            case "Cluster Bomb":
                ammoLeft = WeaponManager.clusterAmmoLeft;
                ammoMax = WeaponManager.clusterAmmoStatic;
                break;
            
            case "Flamethrower":
                ammoLeft = WeaponManager.flamethrowerAmmoLeft;
                ammoMax = WeaponManager.flamethrowerAmmoStatic;
                break;
            
            case "Machine Gun":
                ammoLeft = WeaponManager.machineGunAmmoLeft;
                ammoMax = WeaponManager.machineGunAmmoStatic;
                break;
            
            case "Torpedo":
                ammoLeft =  WeaponManager.torpedoAmmoLeft;
                ammoMax = WeaponManager.torpedoAmmoStatic;
                break;
            }

            // For Cannon the bar is hidden unless a shield is running, so the shield's bar stays
            // visible.
            if (forWpn == "Cannon")
            {
                if (!shieldOn)
                    guiControl.HideAmmoBar();
            }
            else if (forWpn == "Machine Gun" || forWpn == "Flamethrower" || forWpn == "Laser" || forWpn == "Shield")
            {
                guiControl.ShowAmmoBar();
                guiControl.ChangeLinearAmmoBar(ammoLeft, ammoMax);
            }
            else
            {
                guiControl.ShowAmmoBar();
                guiControl.ChangeAmmoBar(ammoLeft, ammoMax);
            }
        }
    }
    
    public void ToggleWeapon ()
    {
        // Opening switches to equippedWpn, but a Shield opens only while shieldAvailable is true.
        // Unlike OpenDoor and CloseDoor, this path neither shows nor hides wpnTexture.
        if (!doorOpen)
        {
            if (equippedWpn != "Shield" || (equippedWpn == "Shield" && shieldAvailable))
            {
                cannon.animation.Play ("player_door_open");
                doorOpen = true;
                ChangeWeapon(equippedWpn);
            }
        }
        else
        {
            // Closing is skipped when Shield is equipped, so this method never folds a shield
            // away; CloseDoor does that.
            if (equippedWpn != "Shield")
            {
                cannon.animation.Play ("player_door_close");
                doorOpen = false;
                ChangeWeapon("Cannon");
            }
        }
    }

    public void TargetLockEnemy (GameObject enemyToLock)
    {
        // At the cap a further lock is ignored without feedback. Each lock reserves a shot, so
        // ammoLeft must exceed the locks already held: with ammoLeft 2 and one lock, 2 > 1 allows
        // a second, and a third call finds 2 > 2 false and shows out of ammo.
        if (lockedEnemies.Count < maxLockEnemies)
        {
            
            if (ammoLeft > lockedEnemies.Count)
            {
                GameObject targetCrosshair = null;
            
                // Reuses the first inactive crosshair from the shared pool. One instantiated below
                // is not added to the pool by this method.
                for (int tgtIndex = 0; tgtIndex < SpajzSystem.targetList.Count; tgtIndex++)
                {
                    if (!SpajzSystem.targetList[tgtIndex].activeSelf)
                    {
                        targetCrosshair = SpajzSystem.targetList[tgtIndex];
                        targetCrosshair.SetActive(true);
                        break;
                    }
                }
                
                if (!targetCrosshair)
                {
                    targetCrosshair = ((GameObject) Instantiate(target, enemyToLock.transform.position + (Vector3.up * 0.1f), Quaternion.identity));
                }
                
                // Parenting makes the crosshair follow the enemy. The world y is then forced to
                // the enemy's y plus 0.1, so the height above the enemy stays 0.1 world units
                // whatever the enemy's scale.
                targetCrosshair.transform.parent = enemyToLock.transform;
                targetCrosshair.transform.localPosition = new Vector3(0, 0.1f, 0);

                float tempY = enemyToLock.transform.position.y + 0.1f;
                Vector3 tempPos = targetCrosshair.transform.position;
                tempY = tempY + 0.0f;
                tempPos.y = tempY;
                targetCrosshair.transform.position = tempPos;

                ((EnemyCollider) enemyToLock.GetComponent(typeof(EnemyCollider))).locked = true;
                ((EnemyCollider) enemyToLock.GetComponent(typeof(EnemyCollider))).homed = true;
                // The list is not searched first, so locking the same enemy twice fills two slots.
                // ShootAtLockedEnemies fires only at enemies whose EnemyCollider locked flag is
                // still true.
                lockedEnemies.Add(enemyToLock);
                //ENEMY LOCKON SOUND
                SoundManager.PlaySFX (SoundManager.Load ("popup_open_64"), 1, 1);
            }
            else
            {
                guiControl.DisplayOutOfAmmo (wpnType);
            }
        }
    }
    
    public IEnumerator ShootAtLockedEnemies ()
    {
        // Starting at 0.5 makes the first shot go out at once. After each shot the pause resets,
        // and the next enemy waits until 0.5 seconds accumulate; the wait is skipped for an enemy
        // that is gone or no longer locked.
        float shootingPause = 0.5f;

        foreach (GameObject lockedEnemy in lockedEnemies)
        {
            GUI_Control.whiles++;
            while (shootingPause < 0.5f && !Gameplay.stopWhiles && lockedEnemy && ((EnemyCollider) lockedEnemy.GetComponent(typeof(EnemyCollider))).locked)
            {
                shootingPause += Time.deltaTime;
                yield return null;
            }
            GUI_Control.whiles--;
            
            shootingPause = 0;
            
            // An enemy destroyed, deactivated or unlocked by now is passed over without spending
            // ammo.
            if (lockedEnemy != null  && !Gameplay.stopWhiles && lockedEnemy.activeInHierarchy)
            {
                // When wpnType is Homing Missile, Launch reaches its ammo decrement and
                // UpdateAmmoBar before any yield, so ammoLeft already reflects this shot when
                // StartCoroutine returns.
                if (lockedEnemy && ((EnemyCollider) lockedEnemy.GetComponent(typeof(EnemyCollider))).locked)
                    StartCoroutine(Launch(Vector3.zero, lockedEnemy));
            }
        }
        
        // The lock list is emptied only after the whole volley. If the volley used the last ammo,
        // the cannon reverts to the basic weapon.
        lockedEnemies.Clear();
        if (ammoLeft == 0)
        {
            guiControl.DisplayOutOfAmmo (wpnType);
            CloseDoor ();
            ChangeWeapon ("Cannon");
            UpdateAmmoBar ("Cannon");
        }
        else
        {
            yield break;
        }
    }
    
    public void PlaceMine (Vector3 targetPos)
    {
        // The mine is placed one unit above the tapped point. The pool is taken from the front,
        // and wpnMine is instantiated when the pool is empty.
        Vector3 minePos = targetPos+Vector3.up;
        List<GameObject> mineList = SpajzSystem.minesAmmo;
        GameObject mineInUse = null;
        
        if (mineList.Count > 0)
        {
            mineInUse = mineList[0];
            mineList.RemoveAt(0);
            mineInUse.SetActive(true);
            mineInUse.transform.position = minePos;
        }
        else
        {
            mineInUse = (GameObject) Instantiate (wpnMine, minePos, Quaternion.identity);
        }
        
        // LaunchThisWpn gets no crosshair, particle system or homing target. No ammo counter is
        // checked or reduced in this method.
        StartCoroutine ( ((WeaponInfo) mineInUse.GetComponent(typeof(WeaponInfo))).LaunchThisWpn (null, null, null, this));
        SpajzSystem.existingMines.Add ( mineInUse );
        placedMines++;
        SoundManager.PlaySFX (SoundManager.Load ("place_mine"), 1, 1);
    }

    public IEnumerator Launch (Vector3 targetCursorPos, GameObject myHomingTarget)
    {
        // A non-cannon weapon whose ammoLeft is exactly zero reverts to the cannon instead of
        // firing.
        if (wpnType != "Cannon" && ammoLeft == 0)
        {
            guiControl.DisplayOutOfAmmo (wpnType);
            CloseDoor ();
            ChangeWeapon ("Cannon");
            UpdateAmmoBar ("Cannon");
            yield break;
        }
        
        GameObject targetCursor = null;
        ParticleSystem targetParticleSystem = null;
        
        // targetList and targetPSystemList are parallel: index i of each belongs to the same
        // crosshair, and every add appends to both. The first inactive entry is reused, and a new
        // crosshair is instantiated and pooled only when none is free.
        if (wpnType == "Cannon" || wpnType == "Cluster Bomb" || wpnType == "Splash" || wpnType == "Torpedo")
        {   //choose one of crosshair list
            if (SpajzSystem.targetList.Count > 0)
            {
                for (int tgtIndex = 0; tgtIndex < SpajzSystem.targetList.Count; tgtIndex++)
                {
                    if (!SpajzSystem.targetList[tgtIndex].activeSelf)
                    {
                        targetCursor = SpajzSystem.targetList[tgtIndex];
                        targetParticleSystem = SpajzSystem.targetPSystemList[tgtIndex];
                        targetCursor.SetActive(true);
                        targetCursor.transform.position = targetCursorPos + Vector3.up;
                        break;
                    }
                }

                if (!targetCursor)
                {
                    targetCursor = ((GameObject) Instantiate(target, targetCursorPos + Vector3.up, Quaternion.identity));
                    targetParticleSystem = (ParticleSystem) targetCursor.transform.Find("targgeting_system/target_ripple").GetComponent(typeof(ParticleSystem));
                    SpajzSystem.targetList.Add(targetCursor);
                    SpajzSystem.targetPSystemList.Add(targetParticleSystem);
                }         
            }
            else
            {
                targetCursor = ((GameObject) Instantiate(target, targetCursorPos + Vector3.up, Quaternion.identity));
                targetParticleSystem = (ParticleSystem) targetCursor.transform.Find("targgeting_system/target_ripple").GetComponent(typeof(ParticleSystem));
                SpajzSystem.targetList.Add(targetCursor);
                SpajzSystem.targetPSystemList.Add(targetParticleSystem);
            }
            
            // The ripple plays at the aim point for every aimed shot, whether reused or new.
            targetParticleSystem.Play();
            
            // The turret turn is awaited, so Launch continues only after RotateCannon ends. A
            // Torpedo skips the turn because it does not start from the barrel.
            if (wpnType != "Torpedo")
                yield return StartCoroutine(RotateCannon(new Vector2 (targetCursorPos.x, targetCursorPos.z)));
        }
        
        // If Gameplay.stopWhiles was set during the turn, no projectile is spawned and the
        // crosshair goes back to the pool below.
        if (!Gameplay.stopWhiles)
        {
            Vector3 weaponPos = new Vector3();
            
            // Barrel weapons start at bulletOrigin and play the shoot animation. A Mine starts one
            // unit above the target. A Torpedo starts at the target's x, fixed height 0.77, and
            // the z of the bottom-centre screen point on the near clip plane. Other types keep the
            // zero vector.
            if (wpnType == "Cannon" || wpnType == "Cluster Bomb" || wpnType == "Homing Missile" || wpnType == "Splash")
            {
                cannon.animation.Play("player_gun_shoot");
                weaponPos = bulletOrigin.position;
            }
            else if (wpnType == "Mine")
            {
                weaponPos = targetCursorPos + Vector3.up;
            }
            else if (wpnType == "Torpedo")
            {
                Vector3 centerBottomPoint = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, Camera.main.nearClipPlane));
                weaponPos = new Vector3(targetCursorPos.x, 0.77f, centerBottomPoint.z);
            }
            
            GameObject launchedWeapon = null;
            List<GameObject> wpnSpajz = null;
            
            // Only Cluster Bomb, Homing Missile and Torpedo spend from the WeaponManager counters
            // here. Cannon draws from a pool but has no counter, and Splash and Mine have neither,
            // so those two always instantiate.
            if (wpnType == "Cannon")        wpnSpajz = SpajzSystem.defaultAmmo;
            if (wpnType == "Cluster Bomb")  
            {
                wpnSpajz = SpajzSystem.casetAmmo;
                WeaponManager.clusterAmmoLeft -= 1;
            }
            if (wpnType == "Homing Missile")
            {
                wpnSpajz = SpajzSystem.homingAmmo;
                WeaponManager.homingAmmoLeft -= 1;
            }
            if (wpnType == "Torpedo")
            {
                wpnSpajz = SpajzSystem.torpedoAmmo;
                WeaponManager.torpedoAmmoLeft -= 1;
            }
            
            // Reloads ammoLeft from the just-reduced counter, so the next Launch's zero check
            // counts this shot.
            UpdateAmmoBar(wpnType);

            // Pooled projectiles come from the front of the list. A pooled Torpedo keeps its
            // stored orientation; the others face the turret's forward. Instantiated ones use
            // wpnInUse with identity rotation.
            if (wpnSpajz != null && wpnSpajz.Count > 0)
            {
                launchedWeapon = wpnSpajz[0];
                wpnSpajz.RemoveAt(0);
                
                launchedWeapon.SetActive(true);
                launchedWeapon.transform.position = weaponPos;
                if (wpnType != "Torpedo")
                    launchedWeapon.transform.forward = this.transform.forward;
            }
            else
            {
                launchedWeapon = (GameObject) Instantiate(wpnInUse, weaponPos, Quaternion.identity);
            }
            
            // affiliation marks whose shot this is: 2 for player two, 1 otherwise.
            if (player_2)   ((WeaponInfo) launchedWeapon.GetComponent(typeof(WeaponInfo))).affiliation = 2;
            else            ((WeaponInfo) launchedWeapon.GetComponent(typeof(WeaponInfo))).affiliation = 1;
            StartCoroutine ( ((WeaponInfo) launchedWeapon.GetComponent(typeof(WeaponInfo))).LaunchThisWpn (targetCursor, targetParticleSystem, myHomingTarget, this) );
            
            // Mines launched this way also raise the static placedMines, as PlaceMine does.
            if (wpnType == "Mine")
                placedMines++;
            
            // Mines are excluded here, so they neither raise launchedWeapons nor update an icon
            // row. The pitch varies randomly between 0.8 and 1.2 on each shot.
            if (wpnType == "Cannon" || wpnType == "Cluster Bomb" || wpnType == "Homing Missile" || wpnType == "Splash" || wpnType == "Torpedo")
            {
                launchedWeapons++;
                
                float randomPitch = UnityEngine.Random.Range (0.8f, 1.2f);
                if (wpnType == "Torpedo")
                {
                    UpdateTorpedoIcons();
                    SoundManager.PlaySFX (SoundManager.Load ("Torpedo_Launch"), 0.6f, randomPitch);
                }
                else if (wpnType == "Homing Missile")
                {
                    UpdateMissileIcons();
                    SoundManager.PlaySFX (SoundManager.Load ("06647 flare deploy 1"), 1, randomPitch);
                    SoundManager.PlaySFXLoop (launchedWeapon, SoundManager.Load ("Rocket Flight 1"), true, 0.5f, randomPitch);
                }
                else
                {
                    UpdateBulletIcons();
                    shootParticles.Stop();
                    shootParticles.Play();
                    shellParticles.Stop();
                    shellParticles.Play();
                    SoundManager.PlaySFX (SoundManager.Load ("ExploMiningCharge CM046201"), 1, randomPitch);
                }
            }
        }
        else
        {
            // targetCursor is null for weapons that take no crosshair, so nothing is returned for
            // them.
            if (targetCursor != null && targetCursor.activeInHierarchy)
                DestroyTarget(targetCursor, targetParticleSystem);
        }
    }

    public void SetDefaultBulletLimit ()
    {
        // Restores the cannon shot limit, but only while the cannon is the current weapon.
        if (wpnType == "Cannon") usedWpnCountLimit = WeaponManager.defaultLimitStatic;
    }
    
    public void UpdateBulletIcons ()
    {
        // Icon i is fully opaque while i < usedWpnCountLimit - launchedWeapons and dimmed to alpha
        // 0.3 otherwise, so the row empties from the end. With limit 5 and 2 shots fired, icons 0
        // to 2 stay opaque and 3 and 4 are dimmed. Inactive icons are skipped.
        for (int spriteGM = 0; spriteGM < bulletIcons.Count; spriteGM ++)
        {
            if (bulletIcons[spriteGM].activeInHierarchy)
            {
                if (spriteGM < usedWpnCountLimit - launchedWeapons)
                    bulletSprites[spriteGM].color = new Color(1, 1, 1, 1);
                else
                    bulletSprites[spriteGM].color = new Color(1, 1, 1, 0.3f);
            }
        }
    }

    public void UpdateTorpedoIcons ()
    {
        // Same rule as UpdateBulletIcons, applied to the torpedo row with the same limit and shot
        // count.
        for (int spriteGM = 0; spriteGM < torpedoIcons.Count; spriteGM ++)
        {
            if (torpedoIcons[spriteGM].activeInHierarchy)
            {
                if (spriteGM < usedWpnCountLimit - launchedWeapons)
                    torpedoSprites[spriteGM].color = new Color(1, 1, 1, 1);
                else
                    torpedoSprites[spriteGM].color = new Color(1, 1, 1, 0.3f);
            }
        }
    }

    public void UpdateMissileIcons ()
    {
        // The missile row uses maxLockEnemies as its limit: with 3 locks allowed and 1 launch,
        // icons 0 and 1 stay opaque.
        for (int spriteGM = 0; spriteGM < missileIcons.Count; spriteGM ++)
        {
            if (missileIcons[spriteGM].activeInHierarchy)
            {
                if (spriteGM < maxLockEnemies - launchedWeapons)
                    missileSprites[spriteGM].color = new Color(1, 1, 1, 1);
                else
                    missileSprites[spriteGM].color = new Color(1, 1, 1, 0.3f);
            }
        }
    }

    public void SetBulletIcons ()
    {
        // Each row shows as many icons as its WeaponManager limit. The missile row uses
        // maxLockEnemies as it stands before this call's update.
        for (int spriteGM = 0; spriteGM < missileIcons.Count; spriteGM++)            
        {
            if (spriteGM < maxLockEnemies) missileIcons[spriteGM].SetActive(true);
            else                           missileIcons[spriteGM].SetActive(false);
        }
        
        for (int spriteGM = 0; spriteGM < bulletIcons.Count; spriteGM++)            
        {
            if (spriteGM < WeaponManager.defaultLimitStatic) bulletIcons[spriteGM].SetActive(true);
            else                                             bulletIcons[spriteGM].SetActive(false);
        }
        
        for (int spriteGM = 0; spriteGM < torpedoIcons.Count; spriteGM++)            
        {
            if (spriteGM < WeaponManager.torpedoLimitStatic) torpedoIcons[spriteGM].SetActive(true);
            else                    torpedoIcons[spriteGM].SetActive(false);
        }

        // A Homing Missile changes maxLockEnemies instead of usedWpnCountLimit, and types not
        // listed keep the previous limit.
        if (wpnType == "Cannon") usedWpnCountLimit = WeaponManager.defaultLimitStatic;
        else if (wpnType == "Torpedo") usedWpnCountLimit = (int) WeaponManager.torpedoLimitStatic;
        else if (wpnType == "Homing Missile") maxLockEnemies = WeaponManager.homingLimitStatic;
        else if (wpnType == "Cluster Bomb") usedWpnCountLimit = WeaponManager.casetLimitStatic;
        
        UpdateBulletIcons ();
        UpdateTorpedoIcons ();
        UpdateMissileIcons ();
        
        if (warningIconSprite != null)
        {
            // The width grows with the shot limit, 6 plus 20 per shot: a limit of 3 gives 66.
            int spriteWidth = 6 + (20 * usedWpnCountLimit);
            warningIconSprite.width = spriteWidth;
        }
    }
    
    public void DestroyTarget (GameObject targetToDestroy, ParticleSystem targetToDestroyPSystem)
    {
        // Returns a crosshair to the pool rather than destroying it. Detaching frees it from a
        // locked enemy, and x = 20 moves it aside.
        targetToDestroy.transform.parent = null;
        Vector3 tempPos = targetToDestroy.transform.position;
        tempPos.x = 20;
        targetToDestroy.transform.position = tempPos;

        targetToDestroyPSystem.Stop();

        // The crosshair and its particle system are appended together, keeping the two pool lists
        // index-aligned. Deactivating it makes the pool search in Launch and TargetLockEnemy pick
        // it again.
        SpajzSystem.targetList.Add(targetToDestroy);
        SpajzSystem.targetPSystemList.Add(targetToDestroyPSystem);

        targetToDestroy.SetActive(false);
    }
    
    public IEnumerator StartLinearWeapon (Vector2 target2D)
    {
        // Set first, so StopLinearWeapon called during the turn wait below can cancel the start.
        linearWeaponInUse = true;

        // The laser is placed at the barrel and its charge effect plays. The beam object itself is
        // activated later, by UseLinearWeapon.
        if (wpnType == "Laser" && WeaponManager.laserAmmoLeft > 0)
        {
            laserBzzOrigin.Play ();

            SpajzSystem.laserWpn.transform.position = bulletOrigin.transform.position;
            SpajzSystem.laserWpn.transform.forward = bulletOrigin.transform.forward;
            SoundManager.PlaySFX (SoundManager.Load ("AJ_SpaceLaserCharging_by_fxprosound_Edited"), 0.7f, 1.3f);
        }
        else if (wpnType == "Machine Gun" || wpnType == "Flamethrower")
        {
            StartCoroutine(MachineGunFthrowerShooting ());
        }

        // RotateCannon sets rotatingTurret before its first yield, so the wait below sees the turn
        // in progress. For the laser the turn is not awaited.
        StartCoroutine(RotateCannon (target2D));
        
        // Machine Gun and Flamethrower start their looping animation, flame and sounds only after
        // the turn. If StopLinearWeapon ran meanwhile, nothing starts.
        if (wpnType == "Machine Gun" || wpnType == "Flamethrower")
        {
            if (wpnType == "Flamethrower" && WeaponManager.flamethrowerAmmoLeft > 0)
            {
                SoundManager.PlaySFX (SoundManager.Load ("AJ_GasFlamerPack_by_sampleuser_Edited-beginning"), 0.7f, 1.3f);
            }

            GUI_Control.whiles++;
            while(rotatingTurret && !Gameplay.stopWhiles)
                yield return null;
            GUI_Control.whiles--;

            if (!Gameplay.stopWhiles && linearWeaponInUse)
            {
                if (wpnType == "Machine Gun" && WeaponManager.machineGunAmmoLeft > 0)
                {
                    mGunShootingAnimObj.animation.Play ();
                    mGunShootingAnimObj.SetActive (true);
                    SoundManager.PlaySFX (mGunShootingAnimObj, SoundManager.Load ("m_14_machine_gun_firing"), true, 0.8f);
                }
                else if (wpnType == "Flamethrower" && WeaponManager.flamethrowerAmmoLeft > 0)
                {
                    flamethrower.Play ();
                    SoundManager.PlaySFX (gameObject, SoundManager.Load ("AJ_GasFlamerPack_by_sampleuser_Edit-loop"), true, 1);
                }
            }
        }
    }

    public void UseLinearWeapon (Vector2 target2D)
    {
        // Ignored entirely while the turret is turning. The look point moves to the target at
        // turret height with z clamped to -6.5..100, so a touch at z = -9 aims at z = -6.5.
        if (!rotatingTurret)
        {
            cannonLookAt.transform.position = new Vector3(target2D.x, transform.position.y, target2D.y);

            float tempZ = Mathf.Clamp(cannonLookAt.transform.position.z, -6.5f, 100);
            Vector3 tempPos = cannonLookAt.transform.position;
            tempPos.z = tempZ;
            cannonLookAt.transform.position = tempPos;
            
            transform.LookAt(cannonLookAt.transform.position);
        
            if (wpnType == "Laser" && WeaponManager.laserAmmoLeft > 0)
            {
                // Drains Time.deltaTime per call, so laser ammo counts seconds only when this is
                // called once per frame. Clamping to zero makes the exact zero test below
                // reliable.
                WeaponManager.laserAmmoLeft -= Time.deltaTime;
                WeaponManager.laserAmmoLeft = Mathf.Clamp(WeaponManager.laserAmmoLeft, 0, WeaponManager.laserAmmoStatic);
                guiControl.ChangeLinearAmmoBar(WeaponManager.laserAmmoLeft, WeaponManager.laserAmmoStatic);
                SpajzSystem.laserWpn.transform.position = bulletOrigin.transform.position;
                SpajzSystem.laserWpn.transform.forward = bulletOrigin.transform.forward;
                if (!SpajzSystem.laserWpn.activeSelf)
                {
                    SpajzSystem.laserWpn.SetActive(true);
                    SoundManager.PlaySFX (SpajzSystem.laserWpn, SoundManager.Load ("AJ_Laser_Paweqq_Edited"), true, 1);
                }
            }
            
            // With the laser empty the beam is hidden. The message and crackle loop start only
            // while the heating audio is silent, so they are not restarted on every call.
            if (wpnType == "Laser" && WeaponManager.laserAmmoLeft == 0)
            {
                if (SpajzSystem.laserWpn.activeSelf)
                    SpajzSystem.laserWpn.SetActive(false);
                
                if (!((AudioSource) heatingTextureObj.GetComponent(typeof(AudioSource))).isPlaying)
                {
                    guiControl.DisplayOutOfAmmo("Laser");
                    SoundManager.PlaySFX (heatingTextureObj, SoundManager.Load ("AJ_Digital_Crackle_Bought"), true, 1);
                }
            }
            // Draws the aim direction in the editor scene view for one frame.
            Debug.DrawRay(bulletOrigin.transform.position, bulletOrigin.transform.forward*10 , Color.green, Time.deltaTime);
        }
    }
    
    public IEnumerator MachineGunFthrowerShooting ()
    {
        // Runs for as long as linearWeaponInUse stays true. The inner loop drains ammo while the
        // turret is still and ammo remains, until shootingPause reaches shootingPauseLimit; then
        // one projectile is spawned. Ammo therefore counts seconds of fire: with limit 0.2 and 3
        // seconds of ammo, about 15 shots.
        float shootingPause = 0;
		
        GUI_Control.whiles++;
        while (linearWeaponInUse && !Gameplay.stopWhiles)
        {
            GUI_Control.whiles++;
            while (!rotatingTurret && shootingPause < shootingPauseLimit && ((wpnType == "Machine Gun" && WeaponManager.machineGunAmmoLeft > 0)
            || (wpnType == "Flamethrower" && WeaponManager.flamethrowerAmmoLeft > 0)) && !Gameplay.stopWhiles)
            {
                if (wpnType == "Machine Gun")
                {
                    WeaponManager.machineGunAmmoLeft -= Time.deltaTime;
                    WeaponManager.machineGunAmmoLeft = Mathf.Clamp(WeaponManager.machineGunAmmoLeft, 0, WeaponManager.machineGunAmmoStatic);
                    guiControl.ChangeLinearAmmoBar(WeaponManager.machineGunAmmoLeft, WeaponManager.machineGunAmmoStatic);
                }
                else if (wpnType == "Flamethrower")
                {
                    WeaponManager.flamethrowerAmmoLeft -= Time.deltaTime;
                    WeaponManager.flamethrowerAmmoLeft = Mathf.Clamp(WeaponManager.flamethrowerAmmoLeft, 0, WeaponManager.flamethrowerAmmoStatic);
                    guiControl.ChangeLinearAmmoBar(WeaponManager.flamethrowerAmmoLeft, WeaponManager.flamethrowerAmmoStatic);
                }
                
                // Clamping lets the inner loop end exactly at the limit. While the turret turns,
                // the inner loop is skipped, so no ammo is spent and no shot fires.
                shootingPause += Time.deltaTime;
                shootingPause = Mathf.Clamp(shootingPause, 0, shootingPauseLimit);
                yield return null;
            }
            GUI_Control.whiles--;
            
			//BULLET GENERATION "single shots"
			shootingPause  = 0;
            
         	// Once the clamped counter reads exactly zero, the looping effects stop. The
         	// out-of-ammo message and empty sound then start only while the heating audio is
         	// silent.
         	if (wpnType == "Machine Gun")
          	{
            	if (!Gameplay.stopWhiles && linearWeaponInUse && !rotatingTurret && WeaponManager.machineGunAmmoLeft > 0) ShootMGunBullet();
              	if (WeaponManager.machineGunAmmoLeft == 0)                
                {
                    if (mGunShootingAnimObj.animation.isPlaying)
                    {
                        mGunShootingAnimObj.SetActive(false);
                        mGunShootingAnimObj.animation.Stop();
                    }
                    
                 	if (!((AudioSource) heatingTextureObj.GetComponent(typeof(AudioSource))).isPlaying)
                  	{
						guiControl.DisplayOutOfAmmo(wpnType);
						SoundManager.PlaySFX (heatingTextureObj, SoundManager.Load ("office_stapler_single_sound_manual"), true, 1);
                   	}
                }
            }
            else if (wpnType == "Flamethrower")
			{
		        if (!Gameplay.stopWhiles && linearWeaponInUse && !rotatingTurret && WeaponManager.flamethrowerAmmoLeft != 0) ShootFirethrowerHit();
				if (WeaponManager.flamethrowerAmmoLeft == 0)                
           		{
                    if (flamethrower.isPlaying)
                    {
                        flamethrower.Stop();
                        SoundManager.StopSFXObject(gameObject);
                    }
                		
                 	if (!((AudioSource) heatingTextureObj.GetComponent(typeof(AudioSource))).isPlaying)
                  	{
						guiControl.DisplayOutOfAmmo(wpnType);
						SoundManager.PlaySFX (heatingTextureObj, SoundManager.Load ("AJ_Digital_Crackle_Bought"), true, 1);
                   	}
                }
            }
			yield return null;
        }
        GUI_Control.whiles--;
    }
    
    public void ShootMGunBullet ()
    {
        // Takes the last machine-gun round from the pool, places it at the barrel facing along it
        // and activates it. With an empty pool it instantiates wpnInUse, which this method does
        // not add to the pool.
        if (SpajzSystem.mGunAmmo.Count > 0)
        {
            SpajzSystem.mGunAmmo[SpajzSystem.mGunAmmo.Count-1].transform.position = bulletOrigin.transform.position;
            SpajzSystem.mGunAmmo[SpajzSystem.mGunAmmo.Count-1].transform.forward = bulletOrigin.transform.forward;
            SpajzSystem.mGunAmmo[SpajzSystem.mGunAmmo.Count-1].SetActive(true);
            SpajzSystem.mGunAmmo.RemoveAt(SpajzSystem.mGunAmmo.Count-1);
        }
        else
        {
            Instantiate(wpnInUse, bulletOrigin.transform.position, bulletOrigin.transform.rotation);
        }
    }
    
    public void ShootFirethrowerHit ()
    {
        // Same pooling as ShootMGunBullet, using the flamethrower pool.
        if (SpajzSystem.firethrowerAmmo.Count > 0)
        {
            SpajzSystem.firethrowerAmmo[SpajzSystem.firethrowerAmmo.Count-1].transform.position = bulletOrigin.transform.position;
            SpajzSystem.firethrowerAmmo[SpajzSystem.firethrowerAmmo.Count-1].transform.forward = bulletOrigin.transform.forward;
            SpajzSystem.firethrowerAmmo[SpajzSystem.firethrowerAmmo.Count-1].SetActive(true);
            SpajzSystem.firethrowerAmmo.RemoveAt(SpajzSystem.firethrowerAmmo.Count-1);
        }
        else
        {
            Instantiate(wpnInUse, bulletOrigin.transform.position, bulletOrigin.transform.rotation);
        }
    }
    
    public void StopLinearWeapon ()
    {
        // Clearing rotatingTurret ends any RotateCannon loop at its next check, and clearing
        // linearWeaponInUse ends MachineGunFthrowerShooting.
        rotatingTurret = false;
        linearWeaponInUse = false;

        if (wpnType == "Laser")
        {
            laserBzzOrigin.Stop ();
            SpajzSystem.laserWpn.SetActive(false);
        }
        else if (wpnType == "Machine Gun")
        {
            mGunShootingAnimObj.SetActive (false);
        }
        else if (wpnType == "Flamethrower")
        {
            SoundManager.StopSFXObject (gameObject);
            flamethrower.Stop ();
        }

        // The heating sound is silenced for every weapon type, not only the linear ones.
        SoundManager.StopSFXObject (heatingTextureObj);
        
        // If the current weapon's counter is exactly zero, the cannon reverts to the basic weapon
        // and the touch icons reset.
        if ( (wpnType == "Laser" && WeaponManager.laserAmmoLeft == 0)
        ||  (wpnType == "Machine Gun" && WeaponManager.machineGunAmmoLeft == 0)
        ||  (wpnType == "Flamethrower" && WeaponManager.flamethrowerAmmoLeft == 0) )
        {
            CloseDoor();
            ChangeWeapon("Cannon");
            UpdateAmmoBar("Cannon");
            ((TouchControl) toucher.GetComponent(typeof(TouchControl))).ResetWpnIcons();
        }
    }
    
    public IEnumerator RotateCannon (Vector2 rotateTo)
    {
        // The lerp factor rises by Time.deltaTime * lookAtSpeed and is clamped, so it reaches
        // exactly 1 and the loop ends; with lookAtSpeed 2 that takes 0.5 seconds. Each frame lerps
        // from the current position, so the point moves fast at first and eases in.
        rotatingTurret = true;
        float lookAtLerp = 0.0f;
        
        GUI_Control.whiles++;
        while (lookAtLerp != 1 && !Gameplay.stopWhiles && rotatingTurret)
        {
            lookAtLerp += Time.deltaTime * lookAtSpeed;
            lookAtLerp = Mathf.Clamp(lookAtLerp, 0.0f, 1.0f);
            cannonLookAt.transform.position = Vector3.Lerp(cannonLookAt.transform.position, new Vector3(rotateTo.x, transform.position.y, rotateTo.y), lookAtLerp);
            transform.LookAt(cannonLookAt.transform.position);
            yield return null;
        }
        GUI_Control.whiles--;
        // The flag is shared, so another RotateCannon finishing, or StopLinearWeapon, also stops
        // this one early.
        rotatingTurret = false;
    }
    
    public void ChangeWeapon(string toWpnType)
    {
        // For known types each branch assigns the prefab and loads limits from WeaponManager
        // statics. Counted weapons reset launchedWeapons and set usedWpnCountLimit. Laser, Machine
        // Gun and Flamethrower set usedWpnTimeLimit and keep launchedWeapons. "none" changes no
        // weapon.
        if (!player_2)
        {
            if (toWpnType != "none")
                wpnType = toWpnType;

            if (toWpnType == "Cannon")
            {
                wpnInUse = wpnDefault;

                launchedWeapons = 0;
                usedWpnCountLimit = WeaponManager.defaultLimitStatic;
                usedWpnAmountLeft = 1000000;
                //possible NGUI operations
                wpnSprite.mSpriteName="atlas_window_02";
                wpnSprite.UpdateMesh();

                bulletIconParent.SetActive(true);
                torpedoIconParent.SetActive(false);
                missileIconParent.SetActive(false);
                
                // Shows the first usedWpnCountLimit bullet icons and hides the rest.
                for (int spriteGM = 0; spriteGM < bulletIcons.Count; spriteGM++)
                {
                    if (spriteGM < usedWpnCountLimit) bulletIcons[spriteGM].SetActive(true);
                    else bulletIcons[spriteGM].SetActive(false);
                }
            }
            else if (toWpnType == "Cluster Bomb")
            {
                wpnInUse = wpnCaset;

                launchedWeapons = 0;
                usedWpnCountLimit = WeaponManager.casetLimitStatic;
                usedWpnAmountLeft = WeaponManager.casetAmountLeftStatic;
                //possible NGUI operations
                if (useWpnMissionIcons)
                    wpnSprite.mSpriteName="mission_icon_casetbomb";
                else
                    wpnSprite.mSpriteName="atlas_wpn_Cluster Bomb";
                wpnSprite.UpdateMesh();
                
                bulletIconParent.SetActive(true);
                torpedoIconParent.SetActive(false);
                missileIconParent.SetActive(false);

                for (int spriteGM = 0; spriteGM < bulletIcons.Count; spriteGM++)            
                {
                    if (spriteGM < usedWpnCountLimit) bulletIcons[spriteGM].SetActive(true);
                    else bulletIcons[spriteGM].SetActive(false);
                }
            }
            else if (toWpnType == "Splash")
            {
                // Splash only changes the prefab and limits; the sprite and icon rows stay as the
                // previous weapon left them.
                wpnInUse = wpnSplash;

                launchedWeapons = 0;
                usedWpnCountLimit = WeaponManager.splashLimitStatic;
                usedWpnAmountLeft = WeaponManager.splashAmountLeftStatic;
            }
            else if (toWpnType == "Torpedo")
            {
                wpnInUse = wpnTorpedo;
                // These weapons turn the turret to face straight ahead at the default look point
                // (0, 2, 6), given as its x and z. That is the same point ResetCannon uses.
                StartCoroutine (RotateCannon (new Vector2(0, 6)));

                launchedWeapons = 0;
                usedWpnCountLimit = (int) WeaponManager.torpedoLimitStatic;
                usedWpnAmountLeft = WeaponManager.torpedoAmountLeftStatic;
                if (useWpnMissionIcons)
                    wpnSprite.mSpriteName="mission_icon_torpedo";
                else
                    wpnSprite.mSpriteName="atlas_wpn_Torpedo";
                wpnSprite.UpdateMesh();
                
                bulletIconParent.SetActive(false);
                torpedoIconParent.SetActive(true);
                missileIconParent.SetActive(false);

                for (int spriteGM = 0; spriteGM < torpedoIcons.Count; spriteGM++)            
                {
                    if (spriteGM < usedWpnCountLimit) torpedoIcons[spriteGM].SetActive(true);
                    else torpedoIcons[spriteGM].SetActive(false);
                }
            }
            else if (toWpnType == "Laser")
            {
                // Time-based weapons hide all three icon rows; UpdateAmmoBar shows their remaining
                // ammo on the linear bar.
                wpnInUse = wpnLaser;

                usedWpnTimeLimit = WeaponManager.laserLimitStatic;
                //possible NGUI operations
                if (useWpnMissionIcons)
                    wpnSprite.mSpriteName="mission_icon_laser";
                else
                    wpnSprite.mSpriteName="atlas_wpn_Laser";
                wpnSprite.UpdateMesh();
                
                bulletIconParent.SetActive(false);
                torpedoIconParent.SetActive(false);
                missileIconParent.SetActive(false);
            }
            else if (toWpnType == "Machine Gun")
            {
                wpnInUse = wpnMchnGun;

                usedWpnTimeLimit = WeaponManager.mchnGunLimitStatic;
                //possible NGUI operations
                if (useWpnMissionIcons)
                    wpnSprite.mSpriteName="mission_icon_machinegun";
                else
                    wpnSprite.mSpriteName="atlas_wpn_Machine Gun";
                wpnSprite.UpdateMesh();
                
                bulletIconParent.SetActive(false);
                torpedoIconParent.SetActive(false);
                missileIconParent.SetActive(false);
            }
            else if (toWpnType == "Flamethrower")
            {
                wpnInUse = wpnFlamethrower;

                usedWpnTimeLimit = WeaponManager.flamethrowerLimitStatic;
                //possible NGUI operations
                if (useWpnMissionIcons)
                    wpnSprite.mSpriteName="mission_icon_fire";
                else
                    wpnSprite.mSpriteName="atlas_wpn_Flamethrower";
                wpnSprite.UpdateMesh();
                
                bulletIconParent.SetActive(false);
                torpedoIconParent.SetActive(false);
                missileIconParent.SetActive(false);
            }
            else if (toWpnType == "Homing Missile")
            {
                wpnInUse = wpnHoming;
                // The missile row is sized by maxLockEnemies, the number of enemies
                // TargetLockEnemy may lock.
                StartCoroutine (RotateCannon (new Vector2(0, 6)));
                
                launchedWeapons = 0;
                maxLockEnemies = WeaponManager.homingLimitStatic;
                usedWpnAmountLeft = WeaponManager.homingAmountLeftStatic;
                //possible NGUI operations
                if (useWpnMissionIcons)
                    wpnSprite.mSpriteName="mission_icon_homming";
                else
                    wpnSprite.mSpriteName="atlas_wpn_Homing Missile";
                wpnSprite.UpdateMesh();
                
                bulletIconParent.SetActive(false);
                torpedoIconParent.SetActive(false);
                missileIconParent.SetActive(true);

                for (int spriteGM = 0; spriteGM < missileIcons.Count; spriteGM++)            
                {
                    if (spriteGM < maxLockEnemies) missileIcons[spriteGM].SetActive(true);
                    else missileIcons[spriteGM].SetActive(false);
                }
            }
            else if (toWpnType == "Mine")
            {
                // Mine only changes the prefab, limit and turret heading; the sprite and icon rows
                // are left as they were.
                wpnInUse = wpnMine;
                StartCoroutine (RotateCannon (new Vector2(0, 6)));
                
                launchedWeapons = 0;
                usedWpnCountLimit = WeaponManager.mineLimitStatic;
            }
            else if (toWpnType == "Shield")
            {
                // When shield ammo remains, ActivateShield calls ChangeWeapon("Cannon") from
                // inside this branch. The cannon's wpnType, prefab and limits are in place before
                // the lines below run, and the shield sprite then overrides the cannon sprite.
                // With no shield ammo, wpnType stays "Shield".
                StartCoroutine (RotateCannon (new Vector2(0, 6)));
                
                usedWpnTimeLimit = WeaponManager.shieldLimitStatic;
                ActivateShield();
                //possible NGUI operations
                if (useWpnMissionIcons)
                    wpnSprite.mSpriteName="mission_icon_shield";
                else
                    wpnSprite.mSpriteName="atlas_wpn_Shield";
                wpnSprite.UpdateMesh();
                
                bulletIconParent.SetActive(true);
                torpedoIconParent.SetActive(false);
                missileIconParent.SetActive(false);
                
                for (int spriteGM = 0; spriteGM < bulletIcons.Count; spriteGM++)
                {
                    if (spriteGM < usedWpnCountLimit) bulletIcons[spriteGM].SetActive(true);
                    else bulletIcons[spriteGM].SetActive(false);
                }
            }
            
            // Runs on every call, including "none". For Homing, the width uses the
            // usedWpnCountLimit left by the previous weapon.
            if (warningIconSprite != null)
            {
                int spriteWidth = 6 + (20 * usedWpnCountLimit);
                warningIconSprite.width = spriteWidth;
            }
            
            // Any wpnType other than Shield or Cannon ends a running shield. A shield started
            // through the Shield branch leaves wpnType at "Cannon", so it survives this check.
            if (wpnType != "Shield" && wpnType != "Cannon")
                shieldOn = false;
        }
    }
    
    public void ActivateShield()
    {
        // Does nothing when the shield counter is zero or below. Otherwise it shows both shield
        // objects, sets the weapon state back to Cannon, and starts CountdownShield by name.
        if (WeaponManager.shieldAmmoLeft > 0)
        {
            // A shield picked again while it runs keeps its one countdown.
            bool counting = shieldOn;
            shieldOn = true;
            shields[0].SetActive(true);
            shields[1].SetActive(true);

            ChangeWeapon ("Cannon");

            if (!counting) StartCoroutine ("CountdownShield");
        }
    }

    public IEnumerator CountdownShield ()
    {
        // Drains the shield counter by Time.deltaTime each frame while shieldOn stays true, and
        // updates both the linear bar and the mini bar.
        GUI_Control.whiles++;
        while (WeaponManager.shieldAmmoLeft > 0 && !Gameplay.stopWhiles && shieldOn)
        {
            WeaponManager.shieldAmmoLeft -= Time.deltaTime;
            WeaponManager.shieldAmmoLeft = Mathf.Clamp(WeaponManager.shieldAmmoLeft, 0, WeaponManager.shieldAmmoStatic);
            guiControl.ChangeLinearAmmoBar(WeaponManager.shieldAmmoLeft, WeaponManager.shieldAmmoStatic);
            guiControl.ChangeShieldMiniBar(WeaponManager.shieldAmmoLeft, WeaponManager.shieldAmmoStatic);
            yield return null;
        }
        GUI_Control.whiles--;

        // When CloseDoor or ChangeWeapon ends the shield early, the remaining ammo is kept. Only a
        // counter clamped to exactly zero takes the out-of-ammo path, which closes the door and
        // notifies TouchControl.
        shieldOn = false;
        shields[0].SetActive(false);
        shields[1].SetActive(false);
        if (WeaponManager.shieldAmmoLeft == 0)
        {
            guiControl.DisplayOutOfAmmo ("Shield");
            CloseDoor();
            weaponManager.UpdateAmmoBars ();
            ((TouchControl) toucher.GetComponent(typeof(TouchControl))).ShieldOutOfAmmo ();
        }
    }

    public void ActivateContinueProtection()
    {
        // Gives four seconds of protection using the same shield objects, but only while no shield
        // is running.
        if (!shieldOn)
        {
            protectionOn = true;
            shields[0].SetActive (true);
            shields[1].SetActive (true);
            StartCoroutine ("CountdownContinueProtection");
        }
    }

    public IEnumerator CountdownContinueProtection ()
    {
        float protectionTime = 0;
        GUI_Control.whiles++;
        while (protectionTime < 4 && !Gameplay.stopWhiles && protectionOn)
        {
            protectionTime += Time.deltaTime;

            yield return null;
        }
        GUI_Control.whiles--;
        
        protectionOn = false;
        // If a shield was turned on during the protection, its objects stay visible.
        if (!shieldOn)
        {
            shields[0].SetActive(false);
            shields[1].SetActive(false);
        }
    }

    public void ResetLinearWpns()
    {
        // The flag is always true, so this stops the linear weapon exactly when linearWeaponInUse
        // is true and does nothing otherwise.
        bool forceResetMGunAndFthrw = true;
        if (linearWeaponInUse == forceResetMGunAndFthrw)
        {
            linearWeaponInUse = false;
            StopLinearWeapon();
        }
    }
    
    public void ResetCannon()
    {
        // Returns the cannon to its starting state. Clearing shieldOn and protectionOn ends both
        // countdowns at their next frame, and those countdowns hide the shield objects.
        tutorialActive = false;
        placingMines = false;
        canPlaceMines = false;
        launchedWeapons = 0;
        placedMines = 0;
        gunHeatingTime = 0;
        shieldOn = false;
        protectionOn = false;

        // Player one faces a heading of 0 degrees and player two 180.
        if (!player_2)
        {
            int initY = 0;
            Vector3 tempRot = transform.eulerAngles;
            tempRot.y = initY;
            transform.eulerAngles = tempRot;
        }
        else
        {
            int initY = 180;
            Vector3 tempRot = transform.eulerAngles;
            tempRot.y = initY;
            transform.eulerAngles = tempRot;
        }
        
        rotatingTurret = false;
        // The next RotateCannon lerps from this point.
        cannonLookAt.transform.position = new Vector3(0, 2, 6);
        ResetLinearWpns();
        // resetting is true, so the selector closes without a sound. The "Cannon" path also closes
        // the door and switches back to the cannon. Player two has no selector to close.
        if (!player_2) CloseWpnSelector("Cannon", false, true);
        // For player one these repeat the selector's work. For player two, CloseDoor still runs,
        // while ChangeWeapon and UpdateAmmoBar return at once.
        CloseDoor();
        ChangeWeapon("Cannon");
        UpdateAmmoBar ("Cannon");
        ((WeaponManager) GameObject.Find("WeaponManager").GetComponent(typeof(WeaponManager))).UpdateStaticVars();
    }
}
