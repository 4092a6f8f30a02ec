/*
 * Controls one pooled enemy vessel: its movement, its single firing or surfacing action, submarine
 * surfacing and diving, damage and death. Awake caches scene managers once, and OnEnable resets
 * per-spawn state each time the object is reactivated; DestroyEnemy deactivates the object rather
 * than destroying it, so the same instance is reused. In single-player mode the ship moves as soon
 * as it is enabled and acts when its z falls to shootWhenAt. In two-player mode it waits parked
 * until Go is called, then acts on the distance it has travelled. HitEnemy takes all damage and
 * leads either to DamageShip at half health or to DestroyEnemy, coins and mission stats at zero.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Enemy : MonoBehaviour
{
	/// <summary>
	/// Compared as an exact string: OnEnable uses it to choose the shootWhenAt rule, and HitEnemy
	/// uses it to choose which per-type kill counter to increment.
	/// </summary>
	public string type;
	/// <summary>
	/// Types 1, 2 and 7 get the boosted damage for weapon code "l" in HitEnemy, and types 8 and 9
	/// crawl at 1% speed while surfacing.
	/// </summary>
	public int shipTypeNo;
	public float shipRelativeSpeed;
	public float health;
	public float shipSpeed;
	public int coinsIn;
	public float healthImpact;
	public bool destroyed;
	public bool zigZag;
	public bool shooting;
	public bool submarine;
	public float duelEmergeFactor;
	public float emergingSpeed;
	public float emergingWait;
	public GameObject weapon;
	/// <summary>
	/// In single-player mode this is a world z the ship must sail down to; in two-player mode it is
	/// a travel distance. OnEnable overwrites it only for the four listed types, and every other
	/// type keeps its serialized value.
	/// </summary>
	public float shootWhenAt;
	public GameObject bulletOrigin;
	public GameObject shootParticlesObj;
	public float width;
	public float length;
	public GameObject spawner;
	public EnemySpawner spawnerScript;
	/// <summary>
	/// Passed back to the spawner when the lane is unreserved and when the ship is removed; the
	/// submarine code also overwrites its z.
	/// </summary>
	public Vector3 myLane;
	public GameObject myColliderObj;
	public EnemyCollider myCollider;
	/// <summary>
	/// Gates all of Update, so a parked duel ship neither moves nor acts.
	/// </summary>
	public bool moving = true;
	public AnimationState zigZagAnim;
	public GameObject defaultMesh;
	public GameObject damagedMesh;
	private ParticleManager particleManager;
	public DuelSpawner myDuelSpawner;
	/// <summary>
	/// True while a duel ship waits for Go; DestroyEnemy uses it to decide whether to tear down the
	/// duel spawner.
	/// </summary>
	public bool parked = true;
	/// <summary>
	/// Kept between 0 and health by the clamp in HitEnemy, and refilled in both Awake and OnEnable.
	/// </summary>
	public float healthRemaining;
	/// <summary>
	/// Latches so the spawner lane is unreserved only once per spawn.
	/// </summary>
	private bool switchedlanes = false;
	/// <summary>
	/// Latches the ship's single action per spawn; DamageShip also sets it so a damaged shooting
	/// ship never fires.
	/// </summary>
	private bool didShoot;
	private ParticleSystem shootParticles;
	/// <summary>
	/// Set from the start of surfacing until the dive. It slows types 8 and 9 and lets the duel
	/// dive check in Update fire.
	/// </summary>
	private bool submarineEmerging = false;
	private float duelSubSubmergeAt;
	private float distanceTraveled;
	private GUI_Effects effects;
	private Gameplay gameplay;
	/// <summary>
	/// Set by every HitEnemy call and cleared in OnEnable.
	/// </summary>
	public bool playerDidHit;
	
	public void Awake()
	{
	   // Left null when no particle object is assigned.
	   if(shootParticlesObj)
	       shootParticles = shootParticlesObj.GetComponent<ParticleSystem>();
	   
	   healthRemaining = health;
	   // These lookups by exact object name run once per instance. The named objects must already
	   // exist when Awake runs, or the GetComponent call on a null result throws.
	   particleManager = GameObject.Find("ParticleManager").GetComponent<ParticleManager>();
	   
	   effects = GameObject.Find("Panel_Effects").GetComponent<GUI_Effects>();
	   gameplay = GameObject.Find("_GamePlay").GetComponent<Gameplay>();
	   
	   // The collider component is looked up only when none was assigned in the inspector.
	   if(! myCollider)
	       myCollider = myColliderObj.GetComponent<EnemyCollider>();
	}
	
	public void OnEnable ()
	{
	   // A duel ship starts still and parked, with its wake splash hidden, until Go releases it.
	   if(Gameplay.twoPlayerGame){
	        distanceTraveled = 0;
	        moving = false;
	        parked = true;
	        
	        // Toggle Splash Objects
	        if(!zigZag && !submarine)
	                transform.Find("splash").gameObject.SetActive(false);
	        else if (!submarine)
	                transform.Find("ZigZagAnim/splash").gameObject.SetActive(false);
	        
	   }else{
	        moving = true;
	        parked = false;
	   }
	   playerDidHit = false;

	   switchedlanes = false;
       healthRemaining = health;
	   didShoot = false;
       
	   // The firing point depends on type. For example, a Destroyer with bottomLimit -10,
	   // upperLimit 10 and length 2 gets a random z between -8 and 8. A DuelSubmarine gets 0, so
	   // it surfaces on its first moving frame, because distanceTraveled is already positive by
	   // then.
	   if(type == "Submarine")
	        shootWhenAt = Random.Range(Gameplay.bottomLimit + Gameplay.playGroundSize.y/2, Gameplay.upperLimit - length);
	   else if(type == "Destroyer")
	        shootWhenAt = Random.Range(Gameplay.bottomLimit + length, Gameplay.upperLimit - length);
	   else if(type == "DuelDestroyer")
	        shootWhenAt = (Gameplay.upperLimit - Gameplay.realBottomLimit) / 2 + .3f;
	   else if(type == "DuelSubmarine")
	        shootWhenAt = 0;
	        
       // Undoes a previous DamageShip, so a reused ship reappears undamaged.
       if(damagedMesh){
           if(damagedMesh.activeSelf){
               defaultMesh.SetActive(true);
               damagedMesh.SetActive(false);
           }
       }

       // A submarine starts hidden and invulnerable, with its collider centre dropped to -2.5. It
       // only becomes hittable when a surfacing coroutine raises the centre to 0.25.
       if(submarine){
            submarineEmerging = false;
            
            // The DuelSubmarine collider object is lifted to local y 2.8 while parked, and Go puts
            // it back at 0.
            if(type == "DuelSubmarine"){
                Vector3 colliderPosition = myColliderObj.transform.localPosition;
                colliderPosition.y = 2.8f;
                myColliderObj.transform.localPosition = colliderPosition;
            }
                
            myCollider = myColliderObj.GetComponent<EnemyCollider>();
            myCollider.vulnerable = false;
            BoxCollider boxCollider = myColliderObj.GetComponent<BoxCollider>();
            Vector3 center = boxCollider.center;
            center.y = -2.5f;
            boxCollider.center = center;
            
            defaultMesh.renderer.enabled = false;
       }
	}
	
	/// <summary>
	/// Releases a parked duel ship by turning its splash on, preparing the submarine dive point,
	/// notifying the duel spawner and starting movement. myDuelSpawner must be set for every ship
	/// this is called on.
	/// </summary>
	public void Go ()
	{
	   // Toggle Splash Objects
	   if(!zigZag && !submarine)
	           transform.Find("splash").gameObject.SetActive(true);
	   else if (!submarine)
	           transform.Find("ZigZagAnim/splash").gameObject.SetActive(true);

	   // Reset collider for Submarine
	   else if (submarine){
	           Vector3 colliderPosition = myColliderObj.transform.localPosition;
	           colliderPosition.y = 0;
	           myColliderObj.transform.localPosition = colliderPosition;
	           // dist is the absolute z of the duel spawner. With z 12 and duelEmergeFactor 3, the
	           // submarine dives after 12 + 4 = 16 units of travel. A factor of 0 makes the float
	           // division give infinity, so the submarine never dives.
	           var distance = Vector3.zero - new Vector3(0, 0, myDuelSpawner.transform.position.z);
	           var dist = distance.magnitude;
	           duelSubSubmergeAt = dist + dist/duelEmergeFactor;
	           
	   }
	   
	   myDuelSpawner.Release(type);
	   moving = true;
	   parked = false;
	}
	
	/// <summary>
	/// Moves the ship along its own forward axis every frame, then checks position or travelled
	/// distance against the action thresholds.
	/// </summary>
	public void Update () {
		// globalShipPauser scales every ship's speed. Types 8 and 9 that are surfacing use a fixed
		// 0.01 factor instead, which ignores the pauser.
		if(moving){
		      // Slooow folks
		      if(submarineEmerging && (shipTypeNo == 8 || shipTypeNo == 9))
                  transform.position = transform.position + transform.forward * shipSpeed * Time.deltaTime * .01f;
              else
                  transform.position = transform.position + transform.forward * shipSpeed * Time.deltaTime * Gameplay.globalShipPauser;
    		   
		   // SINGLE PLAYER
		   if(!Gameplay.twoPlayerGame){	   
		       // Free this lane once the ship has sailed half its length below the spawner (ships
		       // sail toward lower z)
		       if(transform.position.z <= spawner.transform.position.z - length/2 && !switchedlanes){
		              // The lane is freed once the ship is half its length past the spawner, so a
		              // new ship can use it.
		              spawnerScript.UnreserveLane(myLane);
		              switchedlanes = true;
		       }
		       
		       // Time to execute submarine or shooting action? Once the ship has come down to
		       // shootWhenAt inside the play area.
               if(transform.position.z <= shootWhenAt && !didShoot)
               {
                  // The flag is latched before acting, so a coroutine started here is not started
                  // again on the next frame.
                  didShoot = true;
                   
                  // The inner else binds to the inner if. A shooting surface ship fires, and any
                  // submarine surfaces; a shooting submarine then fires from within
                  // SubmarineEmerging. A non-shooting surface ship only latches the flag.
                  if(shooting)
                       if(! submarine)
                           EnemyShoot();
                       else
                           StartCoroutine( SubmarineEmerging(true) );
                   else if(submarine)
                       StartCoroutine( SubmarineEmerging(true) );
               }
           // TWO PLAYER DUEL MODE
		   }else{
               // Duel mode measures distance travelled instead of position, using the same speed
               // scaling as the movement above.
               distanceTraveled += shipSpeed * Time.deltaTime * Gameplay.globalShipPauser;
		       
		       // A non-shooting duel ship latches the flag with no action. The dive check below
		       // runs only on frames where this condition is false, which means after the latch.
		       if(distanceTraveled >= shootWhenAt && !didShoot){
		           didShoot = true;
		           // Submarine
		           if(shooting)
		               if(! submarine)
		                   EnemyShoot();
		               else
		                   StartCoroutine( DuelSubmarineEmerging(true) );
		       }else if (submarine){
                   // Requiring submarineEmerging means the dive starts only after surfacing began,
                   // and only once, because DuelSubmarineEmerging clears the flag at its start.
                   if(distanceTraveled >= duelSubSubmergeAt && submarineEmerging)
                       StartCoroutine( DuelSubmarineEmerging(false) );
               }
		   }
		}
	}
	
	/// <summary>
	/// Coroutine that surfaces or dives a duel submarine by stepping a sprite-sheet animation.
	/// Unlike SubmarineEmerging, it never fires after surfacing.
	/// </summary>
	public IEnumerator DuelSubmarineEmerging (bool emerging)
	{
	       int animationFrame;
	       float animationFrameCounter;
	       
	       // Immerge
	       if(emerging){
	           // Makes the submarine hittable and raises the collider centre to 0.25.
	           myCollider.vulnerable = true;
 	           float y = 0.25f;
               BoxCollider boxCollider = myColliderObj.GetComponent<BoxCollider>();
               Vector3 center = boxCollider.center;
               center.y = y;
               boxCollider.center = center;
               defaultMesh.renderer.enabled = true;
               // A scale of 0.25 by 0.5 shows the texture as 4 columns and 2 rows. Frame n sits at
               // x = the fractional part of n/4 and y = floor(n/4)*0.5 + 0.5; frame 5 gives (0.25,
               // 1.0) and frame 2 gives (0.5, 0.5).
               defaultMesh.renderer.material.SetTextureScale ("_MainTex", new Vector2(0.25f,0.5f));
               defaultMesh.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,0.5f));
	       
               submarineEmerging = true;
	           animationFrame = 0;
	           animationFrameCounter = animationFrame;
	           
	           // Sound
	           SoundManager.PlaySFX(SoundManager.Load("Sub_Emerging"), .7f, 1);

	           // GUI_Control.whiles counts running loops, rising before and falling after each
	           // one. Gameplay.stopWhiles ends the loops early.
	           GUI_Control.whiles++;
	           // The counter advances emergingSpeed frames per second. Frames 0 to 7 play, then
	           // the last frame holds for emergingWait seconds. With speed 10 and wait 1.5 the
	           // limit is 22: 0.7 s of animation, then a 1.5 s hold.
	           while(animationFrameCounter < 7 + emergingWait * emergingSpeed && ! Gameplay.stopWhiles){
                   animationFrameCounter += Time.deltaTime * emergingSpeed;
                   if(animationFrameCounter <= 8){
                       animationFrame = (int)Mathf.Floor(animationFrameCounter);
                       defaultMesh.renderer.material.SetTextureOffset ("_MainTex", 
                           new Vector2((animationFrame/4f - Mathf.Floor(animationFrame/4f)), 
                            Mathf.Floor(animationFrame/4f) * .5f + .5f));
                   }
                   yield return null;
	           }

	           GUI_Control.whiles--;

	           // Submerge
	       }else{
	       
	           // Cleared at once so Update does not start a second dive.
	           submarineEmerging = false;
	           // Truncated to an int, so 22.5 becomes 22.
	           animationFrame = (int)(7 + emergingWait * emergingSpeed);
	           animationFrameCounter = animationFrame;

	           GUI_Control.whiles++;
               // Hold phase: the counter drops to 7 without changing the frame, which takes 15
               // units, or 1.5 s at speed 10.
               while(animationFrameCounter > 7 && ! Gameplay.stopWhiles){
                   animationFrameCounter -= Time.deltaTime * emergingSpeed;
                   yield return null;
	           }
	           yield return null;
               GUI_Control.whiles--;
	           // Sound
               SoundManager.PlaySFX(SoundManager.Load("Sub_Submerging"), .4f, 1.1f);
	           yield return null;
	           GUI_Control.whiles++;
               // Plays the frames in reverse down to 0.
               while(animationFrameCounter > 0 && ! Gameplay.stopWhiles){
                   animationFrameCounter -= Time.deltaTime * emergingSpeed;
                   animationFrame = (int)Mathf.Floor(animationFrameCounter);
                   defaultMesh.renderer.material.SetTextureOffset ("_MainTex", 
                       new Vector2((animationFrame/4f - Mathf.Floor(animationFrame/4f)), 
                        Mathf.Floor(animationFrame/4f) * .5f + .5f));
                   yield return null;
	           }
               GUI_Control.whiles--;
               // Restores the submerged state: invulnerable, any homing target released, collider
               // lowered and mesh hidden.
               myCollider.vulnerable = false;
               if(myCollider.locked)
                   DestroyParentedHomingTarget();
               myCollider.homed = false;
               float y = -2.5f;
               BoxCollider boxCollider = myColliderObj.GetComponent<BoxCollider>();
               Vector3 center = boxCollider.center;
               center.y = y;
               boxCollider.center = center;
               myLane.z = shipSpeed;
               defaultMesh.renderer.enabled = false;
	       }
	}
	
	/// <summary>
	/// Single-player surfacing or diving. After surfacing, the submarine either fires or dives on
	/// its own. submarineEmerging is cleared only at the end of the dive, so types 8 and 9 crawl
	/// through the whole exposure.
	/// </summary>
	public IEnumerator SubmarineEmerging(bool emerging)
	{
	       int animationFrame;
	       float animationFrameCounter;
	       
	       // Immerge
	       if(emerging){
	           myCollider.vulnerable = true;
 	           float y = 0.25f;
               BoxCollider boxCollider = myColliderObj.GetComponent<BoxCollider>();
               Vector3 center = boxCollider.center;
               center.y = y;
               boxCollider.center = center;
               defaultMesh.renderer.enabled = true;
               defaultMesh.renderer.material.SetTextureScale ("_MainTex", new Vector2(0.25f,0.5f));
               defaultMesh.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,0.5f));
	       
               submarineEmerging = true;
	           animationFrame = 0;
	           animationFrameCounter = animationFrame;
	                      
	           SoundManager.PlaySFX(SoundManager.Load("Sub_Emerging"), .7f, 1);
	           
	           // Same frame timing and sprite-sheet layout as in DuelSubmarineEmerging.
	           GUI_Control.whiles++;
	           while(animationFrameCounter < 7 + emergingWait * emergingSpeed && ! Gameplay.stopWhiles){
                   animationFrameCounter += Time.deltaTime * emergingSpeed;
                   if(animationFrameCounter <= 8){
                       animationFrame = (int)Mathf.Floor(animationFrameCounter);
                       defaultMesh.renderer.material.SetTextureOffset ("_MainTex", 
                           new Vector2((animationFrame/4f - Mathf.Floor(animationFrame/4f)), 
                            Mathf.Floor(animationFrame/4f) * .5f + .5f));
                   }
                   yield return null;
	           }
	           // This step runs even when stopWhiles cut the loop short. EnemyShoot then skips
	           // firing but still starts the dive, and for a submarine it is EnemyShoot that
	           // starts SubmarineEmerging(false).
	           GUI_Control.whiles--;
	           
	           // Shoot or Submerge
	           if(shooting)
	               EnemyShoot();
	           else
	               StartCoroutine( SubmarineEmerging(false) );

	       // Submerge
	       }else{
	       
	           // Counts down from the truncated hold limit: first a silent hold down to 7, then
	           // the reverse frames.
	           animationFrame = (int)(7 + emergingWait * emergingSpeed);
	           animationFrameCounter = animationFrame;
	           
	           GUI_Control.whiles++;
               while(animationFrameCounter > 7 && ! Gameplay.stopWhiles){
                   animationFrameCounter -= Time.deltaTime * emergingSpeed;
                   yield return null;
	           }
	           yield return null;
               GUI_Control.whiles--;
	           // Sound
               SoundManager.PlaySFX(SoundManager.Load("Sub_Submerging"), .4f, 1.1f);
	           yield return null;
	           GUI_Control.whiles++;
               while(animationFrameCounter > 0 && ! Gameplay.stopWhiles){
                   animationFrameCounter -= Time.deltaTime * emergingSpeed;
                   animationFrame = (int)Mathf.Floor(animationFrameCounter);
                   defaultMesh.renderer.material.SetTextureOffset ("_MainTex", 
                       new Vector2((animationFrame/4f - Mathf.Floor(animationFrame/4f)), 
                        Mathf.Floor(animationFrame/4f) * .5f + .5f));
                   yield return null;
	           }

               GUI_Control.whiles--;
               myCollider.vulnerable = false;
               
               if(myCollider.locked)
                   DestroyParentedHomingTarget();
               myCollider.homed = false;
               
               float y = -2.5f;
               BoxCollider boxCollider = myColliderObj.GetComponent<BoxCollider>();
               Vector3 center = boxCollider.center;
               center.y = y;
               boxCollider.center = center;

               // The flag is cleared only here, after the collider is lowered and just before the
               // mesh is hidden.
               submarineEmerging = false;
               myLane.z = shipSpeed;
               defaultMesh.renderer.enabled = false;
	       }
	}
	
	/// <summary>
	/// Applies one hit of damage. A lethal hit pays coins, destroys the ship and records stats; a
	/// hit that leaves the ship at or below half health swaps it to the damaged mesh.
	/// </summary>
	public void HitEnemy (float hitStrength, string byWpn)
	{
	       // Player has actively hit an enemy
	       playerDidHit = true;
	       
	       print("myName is: " + gameObject.name + " and I was hit with strength: " + hitStrength + " and hit by: " + byWpn);
           
           // Boost Lasers on Destroyers and Submarines
           if(shipTypeNo == 1 || shipTypeNo == 2 || shipTypeNo == 7)
               if(byWpn == "l")
                    hitStrength *= 1.7f * LinearWpnInfo.laserStrengthAdjustment;
                    
           healthRemaining -= hitStrength;
           // Overkill stops at 0, and a negative hitStrength cannot raise health above its
           // maximum. With health 100, a hit of 60 leaves 40, and a later hit of 50 leaves 0.
           healthRemaining = Mathf.Clamp(healthRemaining, 0, health);
           
           var pitch = Random.Range(.8f, 1.2f);
           
           // The destroyed guard makes only the first lethal hit pay out and count.
           if(healthRemaining == 0 && !destroyed){

               // Play explosion particle
               particleManager.PlayParticle("EnemyXplosion", new Vector3(myColliderObj.transform.position.x, 3,
                                                            myColliderObj.transform.position.z));
               // Sound
               if(byWpn != "Cluster Bomb")
                   SoundManager.PlaySFX(SoundManager.Load("ExplosionWaterSpl EXP026401"), .5f, pitch);
               
               effects.DisplayFlashEffect(transform.position, .2f, .6f);
               
               // Coins (Only for countdown wave, not duel mode)
               if(! gameplay.isBoss && !Gameplay.twoPlayerGame ){
                   // With coinsIn 5, a coin multiplier of 2 and a wave multiplier of 1.5, the kill
                   // pays 15 coins. The same total is added to Stat.coinsLocal.
                   var victoryCoins = coinsIn*GUI_Control.coinMultiplier*GUI_Control.waveCoinsMultiplier;
                   
                   GUI_Control.coins += victoryCoins;
                   MissionManager.stats[(int)Stat.coinsLocal] += victoryCoins;
                   // Show flying money
                   effects.DisplayCoinEffect(transform.position, coinsIn, true, GUI_Control.coinMultiplier*GUI_Control.waveCoinsMultiplier, "coins", string.Empty);
               }

               // DestroyEnemy deactivates the object, but this method carries on and records the
               // stats below.
               DestroyEnemy();
               
               /////////////// Missions - Add to stats ///////////////
               MissionManager.stats[(int)Stat.enemiesDestroyedLocal] ++;
               
               // Types with no case here, such as the duel types, count only toward
               // enemiesDestroyedLocal.
               switch( type ){
                   case "Boat":
                       MissionManager.stats[(int)Stat.boatsDestroyedLocal] ++;
                       break;
                   case "Ship":
                       MissionManager.stats[(int)Stat.shipsDestroyedLocal] ++;
                       break;
                   case "ZigZag":
                       MissionManager.stats[(int)Stat.zigZagsDestroyedLocal] ++;
                       break;
                   case "Destroyer":
                       MissionManager.stats[(int)Stat.destroyersDestroyedLocal] ++;
                       break;
                   case "Submarine":
                       MissionManager.stats[(int)Stat.submarinesDestroyedLocal] ++;
                       break;
               }
               
               // "Splash", "Mine" and unknown weapon codes add nothing beyond the total kill
               // count.
               switch( byWpn ){
                   case "f":
                       MissionManager.stats[(int)Stat.destroyedFthrowLocal] ++;
                       break;
                   case "m":
                       MissionManager.stats[(int)Stat.destroyedMGunLocal] ++;
                       break;
                   case "l":
                       MissionManager.stats[(int)Stat.destroyedLaserLocal] ++;
                       break;
                   case "Cannon":
                       MissionManager.stats[(int)Stat.destroyedDefaultLocal] ++;
                       break;
                   case "Cluster Bomb":
                       MissionManager.stats[(int)Stat.destroyedClusterLocal] ++;
                       break;
                   case "Cluster Shards":
                       MissionManager.stats[(int)Stat.destroyedClusterLocal] ++;
                       break;
                   case "Splash":
                       break;
                   case "Mine":
                       break;
                   case "Torpedo":
                       MissionManager.stats[(int)Stat.destroyedTorpedoLocal] ++;
                       break;
                   case "Homing Missile":
                       MissionManager.stats[(int)Stat.destroyedHomingLocal] ++;
                       break;
                   default:
                       break;
               } 
               

               /////////////////////////////////////////////////////////
               
           }else if(healthRemaining <= health/2 && damagedMesh != null && !destroyed && defaultMesh.activeSelf){
               // Damaged ship;
               particleManager.PlayParticle("ProjectileHit", new Vector3(myColliderObj.transform.position.x, 3, myColliderObj.transform.position.z));
               // Sound
               SoundManager.PlaySFX(SoundManager.Load("ExplosionWaterSpl EXP026401"), .5f, pitch);
               
               // Requiring an active default mesh means the swap happens on the first hit at or
               // below half health only. With health 100, a hit that leaves 40 triggers it.
               DamageShip();
           }
	}
	
	/// <summary>
	/// Swaps to the damaged mesh and releases any homing target. A shooting ship loses its pending
	/// shot because didShoot is latched.
	/// </summary>
	public void DamageShip()
	{
	   if(myCollider.locked)
           DestroyParentedHomingTarget();
           
       if (damagedMesh){
           if(shooting) didShoot = true;
           defaultMesh.SetActive(false);
           damagedMesh.SetActive(true);
       }
	}

	public void DestroyEnemy()
	{
	   // A duel ship destroyed while still parked also removes its duel spawner, unless the game
	   // has stopped.
	   if(parked && myDuelSpawner && !Gameplay.stopWhiles)
	       myDuelSpawner.DestroyDuelSpawner();
	   
	   destroyed = true;
	   
	   // The active counters are left alone in boss mode. The spawner's looping sound stops when
	   // the last ship or submarine is gone, and the submarine sound lives on the child
	   // "SubmarineSoundObj".
	   if(! submarine){
            if(!gameplay.isBoss)
               EnemySpawner.activeShips --;
                
            if(EnemySpawner.activeShips == 0 && !gameplay.isBoss)
                SoundManager.StopSFXObject(spawner);
           
       }else{
            if(!gameplay.isBoss)
                EnemySpawner.activeSubmarines --;
            if(EnemySpawner.activeSubmarines == 0 && !gameplay.isBoss){
                SoundManager.StopSFXObject(spawner.transform.Find("SubmarineSoundObj").gameObject);
            }
       }
       
        // Destroy target if enemy dies with target on
        if(myCollider.locked)
            DestroyParentedHomingTarget();
       
       // Kill moving of submarines
       if(submarine)
            myLane.z = .1f;
            
            
       // Hands the object and its lane back to the spawner.
       spawnerScript.RemoveFromUsed(gameObject, myLane);

       // Stopped and cleared so a reused ship does not show leftover shot particles.
       if(shootParticles){
            shootParticles.Stop();
            shootParticles.Clear();
       }
       // Deactivated rather than destroyed, so OnEnable runs again when the object is reused.
       gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Returns a locked homing target to the SpajzSystem pools. The collider object must have a
	/// child named "Target(Clone)" with the ripple child, or Find returns null and the next access
	/// throws.
	/// </summary>
	public void DestroyParentedHomingTarget()
	{
	   myCollider.locked = false;
	   myCollider.homed = false;
	   var target = myColliderObj.transform.Find("Target(Clone)").gameObject;
	   var targetPS = target.transform.Find("targgeting_system/target_ripple").GetComponent<ParticleSystem>();
	   // Detached from this enemy before being moved to x 20, stopped and deactivated.
	   target.transform.parent = null;
	   Vector3 targetPosition = target.transform.position;
	   targetPosition.x = 20;
	   target.transform.position = targetPosition;

	   targetPS.Stop();
	   
	   SpajzSystem.targetList.Add(target);
	   SpajzSystem.targetPSystemList.Add(targetPS);
	   
	   target.SetActive(false);
	}
	
	/// <summary>
	/// Fires one projectile from bulletOrigin, taking it from a pool when possible, and sends a
	/// submarine into its dive afterwards.
	/// </summary>
	public void EnemyShoot()
	{
	   // If game is still running
	   if(! Gameplay.stopWhiles){
       // Particles on
       shootParticles.Play();
       GameObject shipEnemy;
       

       // The first pooled projectile of the matching kind is reused and removed from its list. The
       // weapon prefab is instantiated only when that list is empty.
       if( (!submarine && SpajzSystem.enemyDefaultAmmo.Count > 0)
         ||(submarine && SpajzSystem.enemyTorpedoAmmo.Count > 0)){
           if(submarine){
               shipEnemy = SpajzSystem.enemyTorpedoAmmo[0];
               SpajzSystem.enemyTorpedoAmmo.RemoveAt(0);
           }else{
               shipEnemy = SpajzSystem.enemyDefaultAmmo[0];
               SpajzSystem.enemyDefaultAmmo.RemoveAt(0);
           }
           shipEnemy.transform.position = bulletOrigin.transform.position;
           shipEnemy.SetActive(true);
       } else
           shipEnemy = (GameObject)Instantiate(weapon, bulletOrigin.transform.position, Quaternion.identity);
       
       
       // Sound
       if(submarine)
            SoundManager.PlaySFX(SoundManager.Load("Torpedo_Launch"), .6f, 1);
       else
            SoundManager.PlaySFX(SoundManager.Load("ExploMiningCharge CM046201"), 1, 1);
       
       // The projectile faces along bulletOrigin's forward axis and is launched with the
       // collider's affiliation.
       shipEnemy.transform.forward = bulletOrigin.transform.forward;
       shipEnemy.GetComponent<EnemyWeaponInfo>().LaunchWpn(myCollider.affiliation);
	   }
	   // Sits outside the stopWhiles check, so a submarine starts diving even when nothing was
	   // fired.
	   if(submarine)
	       StartCoroutine( SubmarineEmerging(false) );
	}
}
