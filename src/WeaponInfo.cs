/*
 * Moves a pooled player projectile from launch to recycle, with behaviour chosen by the string
 * projectileType. LaunchThisWpn is a coroutine that moves a shell, mine, homing missile or torpedo
 * until one of three things happens: it arrives, OnTriggerEnter records a contact in
 * enemyHitByColl, or Gameplay.stopWhiles is set. It then applies damage and effects and starts
 * DestroyWpn. DestroyWpn lowers the launcher's counters, waits for the particle to fade, puts the
 * object back in a SpajzSystem list and deactivates it; OnEnable then resets speed, torque and the
 * destroying flag for reuse. GUI_Control.whiles counts how many of these wait loops are running.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class WeaponInfo : MonoBehaviour {
	
	public float speed;
	public float wpnInitialStrength;
	public int affiliation = 1;
	public GameObject myParticleObj;
	public string projectileType;
	/// <summary>
	/// Damage passed to HitEnemy, HitBoss and HitBullet; Awake copies it from wpnInitialStrength.
	/// </summary>
	float wpnStrength;
	public float homingTorque = 5;
	ParticleSystem myParticle;
	/// <summary>
	/// Set by OnTriggerEnter; a non-null value ends the mine, missile and torpedo loops and picks
	/// the hit branch. DestroyWpn clears it before the object is pooled.
	/// </summary>
	GameObject enemyHitByColl = null;
	GameObject myMesh;
	ParticleManager particleManager;
	/// <summary>
	/// Per-flight speed and turn rate: OnEnable resets them, and FixedUpdate changes them only for
	/// homing missiles.
	/// </summary>
	float usedSpeed;
	float usedTorque;
	EnemySpawner spawner;
	/// <summary>
	/// True from the start of DestroyWpn until the next OnEnable; it stops Update from restarting
	/// audio on a dying projectile.
	/// </summary>
	bool destroying = false;
	/// <summary>
	/// Prefab trigger radius read once in Awake, so OnEnable can double the original value rather
	/// than the last one.
	/// </summary>
	float mineRadius;
	public Cannon myCannon;
	/// <summary>
	/// Set in Awake to bits 9, 16, 17 and 18: 512 + 65536 + 131072 + 262144 = 459264. The downward
	/// raycast therefore sees only those layers.
	/// </summary>
	public int layerMask;
	
	/// <summary>
	/// Finds ParticleManager and Spawner by object name. It also resolves the mesh child, whose
	/// path differs for missiles and mines.
	/// </summary>
	public void Awake() {
		//bit shifting layermask
		layerMask = 1 << 16 | 1 << 9 | 1 << 17 | 1 << 18;
		
		usedSpeed = speed;
		enemyHitByColl = null;
		particleManager = 
			(ParticleManager)GameObject.Find ("ParticleManager").GetComponent (typeof(ParticleManager));
		
		myParticle = (ParticleSystem)myParticleObj.GetComponent(typeof(ParticleSystem));
		
		if (projectileType == "Homing Missile") {
			myMesh = transform.Find ("mesh").gameObject;
			usedTorque = 0;
		} else if (projectileType == "Mine") {
			myMesh = transform.Find ("scaler/mesh").gameObject;
			usedTorque = 0;
			mineRadius = ((SphereCollider)gameObject.GetComponent (typeof(SphereCollider))).radius;
		}
		
		spawner = (EnemySpawner)GameObject.Find ("Spawner").GetComponent (typeof(EnemySpawner));
		wpnStrength = wpnInitialStrength;
	}
	
	/// <summary>
	/// Runs on every activation from the pool, so a reused projectile starts at full speed with
	/// zero turn rate.
	/// </summary>
	public void OnEnable() {
		// Each enable sets the mine trigger to twice the prefab's radius, so a mine reused from the
		// pool keeps the same reach. For example, 0.5 becomes 1, and stays 1.
		if (projectileType == "Mine") ((SphereCollider)gameObject.GetComponent (typeof(SphereCollider))).radius = mineRadius * 2;
		usedSpeed = speed;
		usedTorque = 0;
		destroying = false;
	}
	
	public void Update() {
		// Pauses the projectile's sound while the game is frozen (timeScale 0) and resumes it when
		// time runs again.
		if (gameObject.GetComponent (typeof(AudioSource)) && !destroying) {
			if (Time.timeScale == 0 && audio.isPlaying) audio.Pause ();
			else if (Time.timeScale > 0 && !audio.isPlaying) audio.Play ();
		}
	}
	
	/// <summary>
	/// A homing missile starts unable to turn and gains turn rate while it slows down. At a 0.02 s
	/// fixed step, usedTorque gains 0.06 per step and reaches a homingTorque of 5 after 84 steps.
	/// usedSpeed drops 0.04 per step, so a speed of 10 reaches its floor of 5 after 125 steps.
	/// </summary>
	public void FixedUpdate() {
		if (projectileType == "Homing Missile") {
			if (usedTorque < homingTorque) {
				usedTorque += Time.fixedDeltaTime * 3;
				usedTorque = Mathf.Clamp (usedTorque, 0, homingTorque);
			}
			if (usedSpeed > speed / 2) {
				usedSpeed -= Time.fixedDeltaTime * 2;
				usedSpeed = Mathf.Clamp (usedSpeed, speed / 2, speed);
			}
		}
	}
	
	/// <summary>
	/// Runs the flight for one launch. myTarget and its particle system are handed to DestroyWpn at
	/// the end. homingTarget seeds the missile's first target, and launchedFrom receives counter
	/// and icon updates.
	/// </summary>
	public IEnumerator LaunchThisWpn(GameObject myTarget, ParticleSystem myTargetPSystem, GameObject homingTarget, Cannon launchedFrom) {
		GameObject myHomingEnemy = null;
		myCannon = launchedFrom;
		Vector2 launchedWeapon2D = new Vector2(transform.position.x, transform.position.z);
		GUI_Control.whiles += 1;
		
		if (projectileType == "Cannon" || projectileType == "Cluster Bomb" || projectileType == "Splash") {
			// The shell flies until it is over the target in both x and z, so a shot straight
			// ahead (x already matching) still travels the whole way.
			while (
				(launchedWeapon2D.x != myTarget.transform.position.x || 
				launchedWeapon2D.y != myTarget.transform.position.z) &&
				!Gameplay.stopWhiles 
			){
				// The shell moves in the x/z plane at usedSpeed per second and keeps its height.
				// MoveTowards lands exactly on the target, so the inequality test ends the loop.
				launchedWeapon2D = Vector2.MoveTowards (launchedWeapon2D, new Vector2(myTarget.transform.position.x, myTarget.transform.position.z), usedSpeed * Time.deltaTime);
				transform.position = new Vector3 (launchedWeapon2D.x, transform.position.y, 
												  launchedWeapon2D.y);
				yield return null;
			}
		}
		
		else if (projectileType == "Mine") {
			// Mines wait in place with the collider on until OnTriggerEnter sets enemyHitByColl or
			// stopWhiles is raised.
			if (!myMesh) myMesh = transform.Find ("scaler/mesh").gameObject;
			myMesh.SetActive (true);
			collider.enabled = true;
			
			myParticle.Play ();
			myMesh.animation.Play ();
			
			while (enemyHitByColl == null && !Gameplay.stopWhiles) {
				yield return null;
			}
		}
		
		else if (projectileType == "Homing Missile") {
			if (!myMesh) myMesh = transform.Find ("mesh").gameObject;
			myMesh.SetActive (true);
			collider.enabled = true;
			rigidbody.detectCollisions = true;
			
			myHomingEnemy = homingTarget;
			Quaternion targetRotation = default(Quaternion);
			
			// Flight ends on contact, on stopWhiles, or once the missile leaves the box |x| < 15,
			// |z| < 17.
			while (
				enemyHitByColl == null && 
				!Gameplay.stopWhiles &&
				Mathf.Abs (transform.position.x) < 15 &&
				Mathf.Abs (transform.position.z) < 17
			){
				rigidbody.velocity = transform.forward * usedSpeed;
				
				// The current target is kept only while it is active, collidable and still marked
				// homed; otherwise the nearest vulnerable enemy by squared distance is chosen.
				if (myHomingEnemy != null && myHomingEnemy.activeInHierarchy && myHomingEnemy.collider.enabled
					&& ((EnemyCollider)myHomingEnemy.GetComponent (typeof(EnemyCollider))).homed) {
					targetRotation = Quaternion.LookRotation (myHomingEnemy.transform.position - transform.position);
				} else {
					float _distance = Mathf.Infinity;
					foreach (EnemyCollider enemyCollider in spawner.allEnemyColliders){
						if (enemyCollider != null && 
							enemyCollider.gameObject.activeInHierarchy && enemyCollider.collider.enabled && 
							enemyCollider.vulnerable
						){
							float diff = (enemyCollider.transform.position - transform.position).sqrMagnitude;
							if (diff < _distance) {
								_distance = diff;
								myHomingEnemy = enemyCollider.gameObject;
								// Each enemy that is nearest so far when the loop reaches it gets
								// homed set, not only the final choice. The missile steers toward
								// the chosen enemy from the next step.
								enemyCollider.homed = true;
							}
						}	
					}
				}
				
				// usedTorque caps the degrees turned per fixed step, so early in flight the
				// missile barely turns.
				rigidbody.MoveRotation (Quaternion.RotateTowards (transform.rotation, targetRotation, usedTorque));
				yield return new WaitForFixedUpdate ();
			}
		}
		
		else if (projectileType == "Torpedo") {
			if (!myMesh) myMesh = transform.Find ("mesh").gameObject;
			myMesh.SetActive (true);
			collider.enabled = true;
			rigidbody.detectCollisions = true;
			
			// Top-centre of the screen in world space; the torpedo runs forward until its z passes
			// this point.
			Vector3 centerTopPoint = Camera.main.ScreenToWorldPoint (new Vector3(Screen.width/2, Screen.height, Camera.main.nearClipPlane));
			while (
				enemyHitByColl == null && 
				transform.position.z < centerTopPoint.z && 
				!Gameplay.stopWhiles
			){
				rigidbody.velocity = transform.forward * usedSpeed;
				yield return new WaitForFixedUpdate ();
			}
		}
		
		GUI_Control.whiles -= 1;
		
		
		
		if (!Gameplay.stopWhiles) {
			
			float randomPitch = UnityEngine.Random.Range (0.8f, 1.2f);
			
			if (projectileType == "Homing Missile") {
				// Crates always take 10. Bosses take half of wpnStrength from missiles and the
				// full amount from torpedoes.
				if (enemyHitByColl != null) {
					if (
						enemyHitByColl.layer == 9 //enemy
					){
						((Enemy)((EnemyCollider)enemyHitByColl.GetComponent (typeof(EnemyCollider))).uberparent.GetComponent(typeof(Enemy))).HitEnemy (wpnStrength, projectileType);
					}
					else if (
						enemyHitByColl.collider.gameObject.layer == 16 //crate
					){
						((Crate)enemyHitByColl.collider.gameObject.GetComponent (typeof(Crate))).HitCrate (10, projectileType);
					}
					else if (
						enemyHitByColl.collider.gameObject.layer == 17 //boss
					){
						((BossParts)enemyHitByColl.collider.gameObject.GetComponent (typeof(BossParts))).HitBoss (wpnStrength / 2, new Vector3 (transform.position.x, 1, transform.position.z), projectileType);
					}
					else if (
						enemyHitByColl.collider.gameObject.layer == 18 //bullet
					){
						((EnemyWeaponInfo)enemyHitByColl.collider.gameObject.GetComponent (typeof(EnemyWeaponInfo))).HitBullet (wpnStrength);
					}
				}
				
				//lock-on destroying
				if (myHomingEnemy != null && myHomingEnemy.activeInHierarchy && myHomingEnemy.transform.Find ("Target(Clone)") != null) {
					((EnemyCollider)myHomingEnemy.GetComponent (typeof(EnemyCollider))).locked = false;
					((EnemyCollider)myHomingEnemy.GetComponent (typeof(EnemyCollider))).homed = false;
					// The lock-on marker on the missile's last target is released and parked
					// through DestroyTarget, whether or not that enemy was hit.
					GameObject destroyedTarget = myHomingEnemy.transform.Find ("Target(Clone)").gameObject;
					ParticleSystem destroyedTargetPSystem = 
						(ParticleSystem)destroyedTarget.transform.Find ("targgeting_system/target_ripple").GetComponent (typeof(ParticleSystem));
					DestroyTarget (destroyedTarget, destroyedTargetPSystem);
				}
			}
			
			
			
			else if (projectileType == "Torpedo") {
				if (enemyHitByColl != null) {
					if (
						enemyHitByColl.layer == 9 //enemy
					){
						((Enemy)((EnemyCollider)enemyHitByColl.GetComponent (typeof(EnemyCollider))).uberparent.GetComponent(typeof(Enemy))).HitEnemy (wpnStrength, projectileType);
					}
					else if (
						enemyHitByColl.collider.gameObject.layer == 16 //crate
					){
						((Crate)enemyHitByColl.collider.gameObject.GetComponent (typeof(Crate))).HitCrate (10, projectileType);
					}
					else if (
						enemyHitByColl.collider.gameObject.layer == 17 //boss
					){
						if (enemyHitByColl.collider.gameObject.GetComponent (typeof(BossParts))) {
							((BossParts)enemyHitByColl.collider.gameObject.GetComponent (typeof(BossParts))).HitBoss (wpnStrength, new Vector3 (transform.position.x, 1, transform.position.z), projectileType);
						}
					}
					else if (
						enemyHitByColl.collider.gameObject.layer == 20 //Dstr. Towers
					){
						((EnemyWeaponInfo)enemyHitByColl.collider.gameObject.GetComponent (typeof(EnemyWeaponInfo))).HitBullet (wpnStrength);
					}
				}
			}
			
			
			
			else if (projectileType == "Cluster Bomb" || projectileType == "Cannon" || projectileType == "Splash") {
				// A shell's hit is decided by what lies under the target point on arrival, not by
				// a trigger contact.
				RaycastHit hit = new RaycastHit();
				
				// Cannon, cluster and splash shots resolve their hit by casting down from 10 units
				// above the target, only against layers 16, 9, 17 and 18 from layerMask. A miss on
				// all of them counts as a water hit.
				if (Physics.Raycast (myTarget.transform.position + Vector3.up * 10, -Vector3.up, out hit, 100f, layerMask)) { //hitting enemy targcolls
					if (hit.collider.gameObject.layer == 9) { //enemy
						if (((EnemyCollider)hit.collider.gameObject.GetComponent (typeof(EnemyCollider))).vulnerable) {
							if (((EnemyCollider)hit.collider.gameObject.GetComponent (typeof(EnemyCollider))).affiliation != affiliation) {
								((Enemy)((EnemyCollider)hit.collider.gameObject.GetComponent (typeof(EnemyCollider))).uberparent.GetComponent(typeof(Enemy))).HitEnemy (wpnStrength, projectileType);
							}
							if (projectileType == "Cluster Bomb") {
								SoundManager.PlaySFX (SoundManager.Load ("ExplosionWaterSpl EXP026401"), 0.5f, randomPitch);
								particleManager.PlayParticle ("CasetXplosion", new Vector3 (transform.position.x, 1, transform.position.z));
							}
						} else {
							if (projectileType == "Cluster Bomb") {
								SoundManager.PlaySFX (SoundManager.Load ("ExplosionMetalDeb EXP025501"), 1, 1);
								particleManager.PlayParticle ("CasetXplosion", new Vector3 (transform.position.x, 1, transform.position.z));
							} else if (projectileType == "Cannon") {
								SoundManager.PlaySFX (SoundManager.Load ("AJ_HumanSplash_polacostudio_edited"), 1, randomPitch);
								particleManager.PlayParticle ("HitSplash", new Vector3 (transform.position.x, 3, transform.position.z));
							}
						}
					}
					else if (
						hit.collider.gameObject.layer == 16 //crate
					){
						((Crate)hit.collider.gameObject.GetComponent (typeof(Crate))).HitCrate (10, projectileType);
					}
					else if (
						hit.collider.gameObject.layer == 17 //boss
					){
						((BossParts)hit.collider.gameObject.GetComponent (typeof(BossParts))).HitBoss (wpnStrength, transform.position, projectileType);
						if (projectileType == "Cluster Bomb") {
							SoundManager.PlaySFX (SoundManager.Load ("ExplosionWaterSpl EXP026401"), 0.5f, randomPitch);
							particleManager.PlayParticle ("CasetXplosion", new Vector3 (transform.position.x, 1, transform.position.z));
						}
					}
					else if (
						hit.collider.gameObject.layer == 18 //bullet
					){
						((EnemyWeaponInfo)hit.collider.gameObject.GetComponent (typeof(EnemyWeaponInfo))).HitBullet (wpnStrength);
						if (projectileType == "Cluster Bomb") {
							SoundManager.PlaySFX (SoundManager.Load ("ExplosionWaterSpl EXP026401"), 0.5f, randomPitch);
							particleManager.PlayParticle ("CasetXplosion", new Vector3 (transform.position.x, 1, transform.position.z));
						}
					}
				}
				
				else { //water hit
					if (projectileType == "Cluster Bomb") {
						SoundManager.PlaySFX (SoundManager.Load ("ExplosionMetalDeb EXP025501"), 1, 1);
						particleManager.PlayParticle ("CasetXplosion", new Vector3 (transform.position.x, 1, transform.position.z));
					} else if (projectileType == "Splash") particleManager.PlayParticle ("SplashXplosion", new Vector3 (transform.position.x, 2, transform.position.z));
					else if (projectileType == "Cannon") {
						SoundManager.PlaySFX (SoundManager.Load ("AJ_HumanSplash_polacostudio_edited"), 1, randomPitch);
						particleManager.PlayParticle ("HitSplash", new Vector3 (transform.position.x, 3, transform.position.z));
					}
				}
			}
				
				
			
			else if (projectileType == "Mine") {
				// A mine damages only enemies and crates; other contacts end its wait with no
				// damage.
				if (enemyHitByColl != null) {
					if (enemyHitByColl.layer == 9) { //enemy
						((Enemy)((EnemyCollider)enemyHitByColl.gameObject.GetComponent (typeof(EnemyCollider))).uberparent.GetComponent(typeof(Enemy))).HitEnemy (wpnStrength, projectileType);
						particleManager.PlayParticle ("MineXplosion", new Vector3 (transform.position.x, 3, transform.position.z));
					}
					else if (
						enemyHitByColl.collider.gameObject.layer == 16 //crate
					){
						((Crate)enemyHitByColl.collider.gameObject.GetComponent (typeof(Crate))).HitCrate (10, projectileType);
					}
				}
			}
		}
		// Started as a separate coroutine, so the particle fade-out runs after this launch has
		// finished.
		StartCoroutine(DestroyWpn (myTarget, myTargetPSystem));
	}
	
	/// <summary>
	/// Releases the projectile; it is always called at the end of LaunchThisWpn.
	/// </summary>
	public IEnumerator DestroyWpn(GameObject sortTarget, ParticleSystem sortTargetPSystem) {
		destroying = true;
		
		if (projectileType == "Mine") {
			Cannon.placedMines -= 1;
			// Clamping keeps a decrement from 0 at 0, so an extra release can't drive the count
			// negative.
			Cannon.placedMines = Mathf.Clamp(Cannon.placedMines, 0, 100);
		} 
		
		else {
			myCannon.launchedWeapons = myCannon.launchedWeapons - 1;
			myCannon.launchedWeapons = Mathf.Clamp(myCannon.launchedWeapons, 0,  100);
		}
		
		if (projectileType == "Cannon" || projectileType == "Cluster Bomb" || projectileType == "Splash") {
			myCannon.UpdateBulletIcons ();
			renderer.enabled = false;
		}
		if (projectileType == "Torpedo") myCannon.UpdateTorpedoIcons ();
		if (projectileType == "Homing Missile") {
			myCannon.UpdateMissileIcons ();
			if (gameObject.GetComponent (typeof(AudioSource))) audio.Stop ();
		}
		
		
		enemyHitByColl = null;
		// The aiming target for this shot is released along with the projectile.
		if (sortTarget != null) DestroyTarget (sortTarget, sortTargetPSystem);
		
		if (myParticle) {
			myParticle.Stop ();
			GUI_Control.whiles += 1;
			// Waits for every emitted particle to die before clearing and pooling, unless
			// stopWhiles cuts the wait short.
			while (myParticle.IsAlive () && !Gameplay.stopWhiles) {
				yield return null;
			}
			myParticle.Clear ();
			GUI_Control.whiles -= 1;
		}
		
		//adding projectile back to ammo array
		if (projectileType == "Cannon") SpajzSystem.defaultAmmo.Add (gameObject);
		if (projectileType == "Cluster Bomb") SpajzSystem.casetAmmo.Add (gameObject);
		if (projectileType == "Homing Missile") SpajzSystem.homingAmmo.Add (gameObject);
		if (projectileType == "Mine") {
			SpajzSystem.minesAmmo.Add (gameObject);
			SpajzSystem.existingMines.Remove (gameObject);
		}
		if (projectileType == "Torpedo") SpajzSystem.torpedoAmmo.Add (gameObject);
		
		if (projectileType == "Cannon" || projectileType == "Cluster Bomb" || projectileType == "Splash") renderer.enabled = true;
		gameObject.SetActive (false);
		
		// The position is parked after deactivation.
		gameObject.transform.position = new Vector3 (20, 0, 0);
	}
	
	/// <summary>
	/// Detaches the target marker from its parent, so moving it to x = 20 and deactivating it
	/// leaves the enemy untouched.
	/// </summary>
	public void DestroyTarget(GameObject targetToDestroy, ParticleSystem targetToDestroyPSystem) {
		targetToDestroy.transform.parent = null;
		Vector3 movedPosition = targetToDestroy.transform.position;
		movedPosition.x = 20;
		targetToDestroy.transform.position = movedPosition;
		targetToDestroyPSystem.Stop ();
		targetToDestroy.SetActive (false);
	}
	
	
	public void OnTriggerEnter(Collider other) {
		// Non-torpedo weapons stop on vulnerable objects on layers 9, 17 or 18, and on any layer
		// 16 object. A torpedo stops on anything except layer 18.
		if (
			((other.gameObject.layer == 9 || //enemy
			other.gameObject.layer == 17 || //boss
			other.gameObject.layer == 18) && //bullet
			((EnemyCollider)other.gameObject.GetComponent (typeof(EnemyCollider))).vulnerable &&
			projectileType != "Torpedo") ||
			other.gameObject.layer == 16 || //crate
			(projectileType == "Torpedo" && 
			other.gameObject.layer != 18) //anything but bullets
		) {
			myMesh.SetActive (false);
			// The collider is switched off, so only the first qualifying contact is stored.
			collider.enabled = false;
			
			enemyHitByColl = other.gameObject;
			if (projectileType == "Homing Missile") {
				// The missile stops dead and ignores further collisions while its loop exits.
				rigidbody.velocity = Vector3.zero;
				rigidbody.detectCollisions = false;
			}
		}
	}
}
