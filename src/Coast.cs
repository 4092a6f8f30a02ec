/*
 * Reacts to enemies and enemy projectiles entering this coast trigger, and to hits reported
 * through HitCoastArbitrary. Each hit checks the Cannon on the object named "Player". When neither
 * shieldOn nor protectionOn is set, it plays a hit particle and splash sound, shakes the camera
 * and takes the hit's healthImpact from Gameplay for playerNo; otherwise it plays shield effects
 * instead. Enemies and projectiles are destroyed in both cases, and enemies stopped by the shield
 * add to MissionManager stats. Start caches the components every hit uses, so it must run first.
 */
using UnityEngine;


[System.Serializable]
public class Coast : MonoBehaviour {
	 
	 
	 public GameObject [] 	shields;
	 
	 public GameObject mainCam;
	 
	 private  CameraShaker camShaker;
	 public GameObject gameplayObj;
	 
	 private  Gameplay gameplay;
	 
	 public GameObject particleManagerObj;
	 
	 private  ParticleManager particleManager;
	 
	 /// <summary>
	 /// Passed to Gameplay.DecreaseHealth to say whose health a coast hit lowers.
	 /// </summary>
	 public int		playerNo;
	 
	 private  Cannon cannon;
	 
	 
	 public void Start () {
		camShaker 		= mainCam.GetComponent<CameraShaker> ();
		gameplay 		= gameplayObj.GetComponent<Gameplay> ();
		particleManager = particleManagerObj.GetComponent<ParticleManager> ();
		cannon 			= GameObject.Find ("Player").GetComponent<Cannon> ();
	 }
	 
	 
	 public void OnTriggerEnter( Collider other ){
		
		  // Drawn once per hit and passed to whichever sound the branch below plays.
		  float mySoundVol = Random.Range (0.8f, 1.2f);
		
		  if (other.gameObject.tag == "Enemy") { 
			
				// The tagged collider carries EnemyCollider; the Enemy holding healthImpact and
				// type is read from its uberparent.
				Enemy otherEnemy = other.gameObject.GetComponent<EnemyCollider> ().uberparent.GetComponent<Enemy>();
				
				if(!cannon.shieldOn && !cannon.protectionOn) {
				
					particleManager.PlayParticle("HitCoast",other.gameObject.transform.position);
					
					SoundManager.PlaySFX (  SoundManager.Load("ExplosionWaterSpl EXP026401"), 0.5f, mySoundVol);
					
					gameplay.DecreaseHealth(otherEnemy.healthImpact,playerNo);
				
					StartCoroutine( camShaker.CamShake () );
					
					
				
				} // IF NOT SHIELDON
				
				else {
				
					 particleManager.PlayParticle("ShieldHit",other.gameObject.transform.position);
			
				     SoundManager.PlaySFX ( SoundManager.Load("AJ_ElectricSparkHit_by_fxprosound"), 1, mySoundVol);
					 
					// A shield stop counts as a destroyed enemy; the switch adds a per-type count,
					// and an unmatched type adds nothing more.
					MissionManager.stats[(int)Stat.enemiesDestroyedLocal] += 1;
				    MissionManager.stats[(int)Stat.destroyedShieldLocal] += 1;
					
					
					// WHAT ENEMY WAS HIT BY SHIELD
					
					switch ( otherEnemy.type ) {
						case "Boat": {
							MissionManager.stats[(int)Stat.boatsDestroyedLocal] +=1;
							break;
						}
						case "Ship": {
							MissionManager.stats[(int)Stat.shipsDestroyedLocal] +=1;
							break;
						}
						case "ZigZag": {
							MissionManager.stats[(int)Stat.zigZagsDestroyedLocal] +=1;
							break;
						}
						case "Destroyer": {
							MissionManager.stats[(int)Stat.destroyersDestroyedLocal] +=1;
							break;
						}
						case "Submarine": {
							MissionManager.stats[(int)Stat.submarinesDestroyedLocal] +=1;
							break;
						}
					}
				     
					
				 }
				
				
				// Runs after both branches, so the enemy is removed whether it hit the coast or
				// the shield.
				otherEnemy.DestroyEnemy();
				

		  } else if (other.gameObject.tag == "EnemyBullet") {
		  
				EnemyWeaponInfo otherEnemyWpn = other.gameObject.GetComponent<EnemyWeaponInfo>();
			
				if(!cannon.shieldOn && !cannon.protectionOn) {
					
					StartCoroutine( camShaker.CamShake () );
					
					particleManager.PlayParticle("ProjectileHit",other.gameObject.transform.position);
			
			
					SoundManager.PlaySFX (  SoundManager.Load("ExplosionWaterSpl EXP026401"), 0.5f, mySoundVol);
				
					gameplay.DecreaseHealth(otherEnemyWpn.healthImpact,playerNo);
				
				
				} // IF NOT SHIELDON
				
				else {
				
					particleManager.PlayParticle("ShieldHit",other.gameObject.transform.position);
			
			
				    SoundManager.PlaySFX ( SoundManager.Load("AJ_ElectricSparkHit_by_fxprosound"), 1, mySoundVol);
				}
		
					
				// Runs in both branches, as for enemies; objects with any other tag enter the
				// trigger without effect.
				StartCoroutine (otherEnemyWpn.DestroyWpn());
		  
		  } 
	 }
	 
	 public void HitCoastArbitrary ( Vector3 at, float healthImpact ) {
		 
		  float mySoundVol = Random.Range (0.8f, 1.2f);
		  
		 // Same rule as the trigger hits, but with a position and damage supplied by the caller
		 // and nothing to destroy.
		 if(!cannon.shieldOn && !cannon.protectionOn) {
		 
			StartCoroutine ( camShaker.CamShake () );
			
			 particleManager.PlayParticle("ProjectileHit",at);
			
			 SoundManager.PlaySFX (  SoundManager.Load("ExplosionWaterSpl EXP026401"), 0.5f, mySoundVol);
		
			 gameplay.DecreaseHealth(healthImpact,playerNo);
		 
		 
		 } else {
		 
				particleManager.PlayParticle("ShieldHit",at);
			
			      SoundManager.PlaySFX ( SoundManager.Load("AJ_ElectricSparkHit_by_fxprosound"), 1, mySoundVol);
		 }
	 }
	 
}
