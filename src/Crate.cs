/*
 * A pooled pickup crate plays an emerging sprite animation, waits, sinks back and then returns
 * itself to CrateSpawner. OnEnable resets health and flags and starts StartEmerging on every
 * activation, so a crate reused from the pool replays the whole cycle. HitCrate lowers health and,
 * at zero, grants the reward matching type and sets crateDestroy, which ends the coroutine's loops
 * early so DestroyCrate runs. DestroyCrate detaches a locked homing target, then hands the crate
 * and its quad to CrateSpawner.CrateToSpajz, which deactivates it for reuse.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class Crate : MonoBehaviour {

	 public float initialHealth;
	 
	 public string type;
	 
	 public string refillWpn;
	 
	 private  bool emerged;
	 public int repairKitsIn;
	 public int[] coinsIn;
	 public int bulletsIn;
	 public float emergingSpeed;
	 
	 public float wait;
	 
	 public float size;
	 
	 private  CrateSpawner crateSpawner;
	 
	 private  GUI_Control guiControl;
	 
	 private  GUI_Effects effects;
	 
	 /// <summary>
	 /// Set once health reaches zero; every animation loop checks it, and HitCrate checks it so the
	 /// reward is granted only once.
	 /// </summary>
	 private bool crateDestroy;
	 
	 private float healthRemaining;
	 
	 /// <summary>
	 /// Grid cell assigned by CrateSpawner, handed back in DestroyCrate so the cell becomes free
	 /// again.
	 /// </summary>
	 public int myQuad;
	 
	 public EnemyCollider myCollider;
	 

	 
	public void Start () {
	
		emerged = false;
	
		
		crateSpawner 	= GameObject.Find("CrateSpawner").GetComponent<CrateSpawner> ();      
		guiControl 		= GameObject.Find("GUI_Control").GetComponent<GUI_Control> ();
		effects 		= GameObject.Find("Panel_Effects").GetComponent<GUI_Effects>();
		
		myCollider 		= gameObject.GetComponent<EnemyCollider>();
		
		crateDestroy 	=  false;
		

	}
	
	/// <summary>
	/// State is reset here rather than only in Start because pooled crates are reactivated with
	/// SetActive instead of being created anew.
	/// </summary>
	public void OnEnable () {
	
		healthRemaining = initialHealth;
		
		emerged = false;
	
		crateDestroy =  false;
		
		StartCoroutine ( StartEmerging () );

	}
	 

	public IEnumerator StartEmerging () {
	
		 // Scale 0.5 by 0.5 shows one cell of a 2 by 2 frame sheet; the offset starts on the first
		 // frame.
		 renderer.material.SetTextureScale ("_MainTex", new Vector2 (0.5f, 0.5f));
		 
		 renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0, 0.5f));
	
	
		 int animationFrame;
		 
		 float animationFrameCounter;
		 
		 animationFrame = 0;
		 
		 animationFrameCounter = animationFrame;
		 
		 
		// EMERGING ANIMATION
		
		GUI_Control.whiles++;
		   
		 while ( !crateDestroy && !emerged && !Gameplay.stopWhiles ) {
		 
			animationFrameCounter = animationFrameCounter + Time.deltaTime * emergingSpeed;
			
			// The counter moves emergingSpeed frames per second. Frame n uses x offset 0 or 0.5
			// for n mod 2 and y offset floor(n/2)*0.5+0.5, so frame 3 gives (0.5, 1.0). Past 4 the
			// crate counts as emerged.
			if ( animationFrameCounter <= 4 ) {
				
				animationFrame = (int)Mathf.Floor (animationFrameCounter);
				
				renderer.material.SetTextureOffset ("_MainTex", new Vector2 ((animationFrame*1f/2-Mathf.Floor(animationFrame*1f/2)), Mathf.Floor(animationFrame*1f/2)*0.5f+0.5f));
				
			} else emerged = true;
			
			yield return null;
		}
		GUI_Control.whiles--;
		 
		 
	// WAIT ANIMATION
	
		GUI_Control.whiles++;
		 
		 float waitingTime = 0;
		 
		 while ( !crateDestroy && waitingTime < wait && !Gameplay.stopWhiles ) {
			waitingTime += Time.deltaTime;
			yield return null;
		}
		
		GUI_Control.whiles--;
		
	// DEEMERGING ANIMATION
	
		GUI_Control.whiles++;
		
		 
		 while ( !crateDestroy && emerged && !Gameplay.stopWhiles ) {
		 
			// Counts down from where emerging stopped, replaying the frames in reverse until the
			// counter drops below zero.
			animationFrameCounter = animationFrameCounter - Time.deltaTime * emergingSpeed;
			
			if ( animationFrameCounter >= 0 ) {
				
				animationFrame = (int)Mathf.Floor (animationFrameCounter);
				
				renderer.material.SetTextureOffset ("_MainTex", new Vector2 ((animationFrame*1f/2-Mathf.Floor(animationFrame*1f/2)), Mathf.Floor(animationFrame*1f/2)*0.5f+0.5f));
				
			} else emerged = false;
			
			yield return null;
		} 
		
		GUI_Control.whiles--;
		
		
		// Reached however the loops end, so a destroyed crate and a timed-out one both go back to
		// the pool.
		DestroyCrate ();
		 
	}
	 
	 public void Update () {
	 
		Vector3 position = transform.position;
		position.y = position.y + Time.deltaTime*0.10f;
		transform.position = position;
		
	 }
	 
	 
	 
// DESTROYING CRATE	 
	 
	 public void HitCrate ( float hitStrength, string byWpn ) {
		
		healthRemaining = healthRemaining - hitStrength;
		
		// Clamping lets an overkill hit land exactly on zero: 5 health hit for 8 gives -3, clamped
		// to 0, which the test below matches.
		healthRemaining = Mathf.Clamp (healthRemaining, 0, initialHealth);
		
		if ( healthRemaining  == 0  && !crateDestroy) {
		
		    ParticleManager ps = GameObject.Find("ParticleManager").GetComponent<ParticleManager> ();
			
		    ps.PlayParticle ("EnemyXplosion",new Vector3(transform.position.x,3,transform.position.z));
			
			
			float mySoundVol = Random.Range (0.8f, 1.2f);
			
			if ( byWpn != "Cluster Bomb")
				SoundManager.PlaySFX ( SoundManager.Load("ExplosionWaterSpl EXP026401"), 0.5f, mySoundVol);
				
			int coinsEarnedIn;	
			int coinsEarned;	
			
		    if ( type == "rpkits" ) {
		        GUI_Control.repairKits += repairKitsIn;
				
				effects.DisplayCoinEffect(transform.position,repairKitsIn,true,1,type,"");
		    
		    } else if ( type == "coins" ) {
				
			    coinsEarnedIn =  coinsIn[ Random.Range (0, coinsIn.Length) ];
				
				// For example, 10 coins with coinMultiplier 2 and waveCoinsMultiplier 3 adds 60;
				// the effect shows the base 10 with the combined multiplier 6.
				coinsEarned = coinsEarnedIn * GUI_Control.coinMultiplier*GUI_Control.waveCoinsMultiplier;
				
				GUI_Control.coins += coinsEarned;
				
				MissionManager.stats[(int)Stat.coinsLocal]+=coinsEarned;
				
				effects.DisplayCoinEffect(transform.position,coinsEarnedIn,true,GUI_Control.coinMultiplier*GUI_Control.waveCoinsMultiplier,type,"");
				
				SoundManager.PlaySFX ( SoundManager.Load("coins_in"), 0.8f, 1);
				
			 } else if ( type == "health" ) {
				effects.DisplayCoinEffect(transform.position,0,true,1,type,"");
		    }  else if ( type == "bullets" ) {
				GameObject.Find("WeaponManager").GetComponent<WeaponManager>().SetBulletLimit (1);
				effects.DisplayCoinEffect(transform.position,1,true,1,type,"");
		    }  else if ( type == "mines" ) {
				GameObject.Find("GUI_Control").GetComponent<GUI_Control>().StartMinesCountdown ();
				effects.DisplayCoinEffect(transform.position,0,true,5,type,"");
		    }  else if ( type == "wpnRefill" ) {
				GameObject.Find("WeaponManager").GetComponent<WeaponManager>().RefillWeapon (refillWpn);
				effects.DisplayCoinEffect(transform.position,0,true,1,type,refillWpn);
		    }
		
		
			crateDestroy = true;
		}
	 }
	 
	 public void DestroyCrate () {
		
		 // A locked crate has the homing target parented under it; detaching it first keeps it
		 // from being deactivated along with the crate.
		 if ( myCollider.locked  ) 
			DestroyParentedHomingTarget ();
			
		crateSpawner.CrateToSpajz (gameObject,myQuad);     
	 }

	 
	public void DestroyParentedHomingTarget () {
		myCollider.locked = false;
		
		myCollider.homed = false;
		
	    GameObject thisHomingTarget =	transform.Find ("Target(Clone)").gameObject;
		
		
		ParticleSystem thisHomingTargetParticle = thisHomingTarget.transform.Find ("targgeting_system/target_ripple").GetComponent<ParticleSystem>();
		
		thisHomingTarget.transform.parent = null;
		
		Vector3 targetPosition = thisHomingTarget.transform.position;
		// Parks the target at x = 20, the same x CrateToSpajz uses for pooled crates, before
		// storing it stopped and inactive in SpajzSystem's lists.
		targetPosition.x = 20;
		thisHomingTarget.transform.position = targetPosition;
		 
		thisHomingTargetParticle.Stop ();
		
		SpajzSystem.targetList.Add (thisHomingTarget);
		
		SpajzSystem.targetPSystemList.Add (thisHomingTargetParticle);
		
		
		thisHomingTarget.SetActive (false);
			
	}
	 
	 
}
