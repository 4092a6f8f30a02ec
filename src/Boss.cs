/*
 * Drives a boss ship that sweeps back and forth across the screen, turning at each edge, and
 * advances through numbered phases as its parts are destroyed. Start scales speed and part stats
 * by a stored per-type level, then launches MoveBoss. Each MoveBoss coroutine runs one pass and
 * starts the next, changing phase at the turn. bossState is shared by the movement loop,
 * CheckEssentials, OpenDoors and ImmediateBossStateChange. The boss escorts ships from a pool
 * shared with EnemySpawner, and on death it records the next level and tears down its remaining
 * parts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
	 

[System.Serializable]
public class Boss : MonoBehaviour {
	public string type ;
	public Vector3 startingPos ;
	public float initialSpeed ;
	public float spawningSpeedfactor ;
	public float speedToSpawnFactor ;
	public int level ;
	public float levelSpeedStep ;
	public float levelSpeedLimit ;
	public float partsHealthLeveling ;
	public float projectileSpeedLeveling ;
	public float projectileSpeedLimit  = 6;
	public GameObject spawn ;
	public Transform boatSpawner ;
	public bool gunsRotating  = true;
	public GameObject[] guns ;
	public GameObject[] hangars ;
	public GameObject[] doors ;
	public GameObject[] additionalObjects ;
	public GameObject[] essentials_1 ;
	public GameObject[] essentials_2 ;
	public Vector2 explosionSize ;
	/// <summary>
	/// Phase number at which reaching a screen edge counts as defeat; it is compared with bossState
	/// only after a pass ends.
	/// </summary>
	public int deadState ;
	/// <summary>
	/// +1 moves toward positive x, -1 toward negative x; it is flipped at each turn.
	/// </summary>
	private int hDirection ;
	/// <summary>
	/// Phase: 1 while guns remain, 2 once every gun is gone, 3 after the doors open, and 4 and 5 as
	/// each essentials group falls. Phase 5 adds random explosions.
	/// </summary>
	private int bossState ;
	private GameObject player ;
	private float speed ;
	private EnemySpawner enemySpawner ;
	private Gameplay gameplay ;
	private GUI_Control guiControl ;
	private GameObject spajz ;
	private ParticleManager particleManager ;
	public GameObject[] deactivatesAt4 ;
	public GameObject[] activatesAt4 ;
	public GameObject[] fireParticles ;
	public virtual void Start() {
		if (type == "Destroyer") level = SecuredPlayerPrefs.GetInt("boss1level", 1);
		else if (type == "Submarine") level = SecuredPlayerPrefs.GetInt("boss2level", 1);
		else if (type == "AircraftCarrier") level = SecuredPlayerPrefs.GetInt("boss3level", 1);
		// Speed grows linearly with level from initialSpeed, so level 1 uses initialSpeed.
		// Example: initialSpeed 2, step 0.25, level 3 gives 2 * (1 + 0.5) = 3, capped at
		// levelSpeedLimit.
		speed = Mathf.Clamp(initialSpeed * (1 + (level * levelSpeedStep - levelSpeedStep)), 0, levelSpeedLimit);
		// Boat spawning rate is tied to movement speed, so faster bosses also spawn escorts more
		// often.
		spawningSpeedfactor = speed / speedToSpawnFactor;
		GameObject spawner = GameObject.Find("Spawner");
		enemySpawner = ((EnemySpawner)spawner.GetComponent(typeof(EnemySpawner)));
		gameplay = ((Gameplay)GameObject.Find("_GamePlay").GetComponent(typeof(Gameplay)));
		guiControl = ((GUI_Control)GameObject.Find("GUI_Control").GetComponent(typeof(GUI_Control)));
		particleManager = ((ParticleManager)GameObject.Find("ParticleManager").GetComponent(typeof(ParticleManager)));
		spajz = GameObject.Find("Spajz");
		bossState = 1;
		player = GameObject.Find("Player");
		// A negative starting x means the boss enters from the left, faces yaw 0 and moves right.
		// Mathf.Sign(0) is 1, so x = 0 takes the else branch and moves left.
		if (Mathf.Sign(startingPos.x) == -1) {
			Quaternion temp_Quat = transform.rotation;
			Vector3 temp_EulerAngles = temp_Quat.eulerAngles;
			temp_EulerAngles.y = 0;
			temp_Quat.eulerAngles = temp_EulerAngles;
			transform.rotation = temp_Quat;
			hDirection = 1;
		}
		else {
			Quaternion temp_Quat = transform.rotation;
			Vector3 temp_EulerAngles = temp_Quat.eulerAngles;
			temp_EulerAngles.y = 180;
			temp_Quat.eulerAngles = temp_EulerAngles;
			transform.rotation = temp_Quat;
			hDirection = -1;
		}
		// Submarines and surface ships are counted separately and use different engine loops;
		// BossDies decrements the same counter it picks here.
		if (type != "Submarine") {
			EnemySpawner.activeShips++;
			SoundManager.PlaySFXLoop(spawner, SoundManager.Load("Boat_engine"), true, 0.5f, 1);
		}
		else {
			EnemySpawner.activeSubmarines++;
			SoundManager.PlaySFXLoop(spawner.transform.Find("SubmarineSoundObj").gameObject, SoundManager.Load("Submarine_Mix"), true, 1, 1);
		}
		SetBossPartsHealth();
		StartCoroutine(MoveBoss());
	}
	/// <summary>
	/// Adds (level - 1) * partsHealthLeveling to each part's health, so level 1 leaves prefab
	/// values. Example: level 3 with leveling 10 adds 20. Gun projectile speed grows the same way,
	/// capped at projectileSpeedLimit.
	/// </summary>
	public virtual void SetBossPartsHealth() {
		for (int i = 0; i < guns.Length; i++) {
			BossParts gunPart = (BossParts)guns[i].GetComponent(typeof(BossParts));
			gunPart.health = gunPart.health + (level - 1) * partsHealthLeveling;
			gunPart.projectileSpeed = gunPart.projectileSpeed + (level - 1) * projectileSpeedLeveling;
			gunPart.projectileSpeed = Mathf.Clamp(gunPart.projectileSpeed, 0, projectileSpeedLimit);
			if (level > 1) gunPart.shootOnce = false;
		}
		for (int i = 0; i < hangars.Length; i++) {
			BossParts hangarPart = (BossParts)hangars[i].GetComponent(typeof(BossParts));
			hangarPart.health = hangarPart.health + (level - 1) * partsHealthLeveling;
		}
		for (int i = 0; i < essentials_1.Length; i++) {
			BossParts essentialPart = (BossParts)essentials_1[i].GetComponent(typeof(BossParts));
			essentialPart.health = essentialPart.health + (level - 1) * partsHealthLeveling;
		}
		for (int i = 0; i < essentials_2.Length; i++) {
			BossParts essentialPart = (BossParts)essentials_2[i].GetComponent(typeof(BossParts));
			essentialPart.health = essentialPart.health + (level - 1) * partsHealthLeveling;
		}
	}
	public virtual void Update() {
		// Keeps the boss's own sound in step with the game pause, using timeScale 0 as the paused
		// signal.
		if ((AudioSource)this.gameObject.GetComponent(typeof(AudioSource))) {
			if (Time.timeScale == 0 && this.audio.isPlaying) this.audio.Pause();
			if (!(Time.timeScale <= 0) && !this.audio.isPlaying) this.audio.Play();
		}
	}
	/// <summary>
	/// One pass from the current edge to the mirrored x. At the end it either ends the fight or
	/// flips direction and starts a fresh coroutine for the next pass.
	/// </summary>
	public virtual IEnumerator MoveBoss() {
		float spawningCountDown  = 0;
		// Tracks the last integer the countdown crossed. A boat or explosion fires each time the
		// countdown passes the next whole number. Because this starts at 0, the first frame with a
		// positive countdown fires at once.
		int countDownLastTimeCeiled  = (int)Mathf.Ceil(spawningCountDown);
		GUI_Control.whiles++;
		// The clamp below pins x to exactly ±|startingPos.x|, so this exact float comparison is
		// eventually met when the boss reaches the far edge.
		while (transform.position.x != -startingPos.x && !Gameplay.stopWhiles) {
			float newX = transform.position.x + Time.deltaTime * hDirection * speed;
			Vector3 pos = transform.position;
			pos.x = newX;
			transform.position = pos;
			float clampedX = Mathf.Clamp(transform.position.x, -Mathf.Abs(startingPos.x), Mathf.Abs(startingPos.x));
			pos = transform.position;
			pos.x = clampedX;
			transform.position = pos;
			// Guns that are still alive turn horizontally toward the player, keeping their own
			// height.
			for (int i = 0; i < guns.Length; i++) if (!((BossParts)guns[i].GetComponent(typeof(BossParts))).destroyed && gunsRotating) guns[i].transform.LookAt(new Vector3(player.transform.position.x, guns[i].transform.position.y, player.transform.position.z));
			// In phase 2 the doors open once the boss is within 0.5 of x = 0, mid-screen.
			if (bossState == 2) if (!(transform.position.x <= -0.5f)) if (!(transform.position.x >= 0.5f)) OpenDoors();
			// Escorts spawn only while the spawn point is at least one unit inside the play
			// limits, so boats don't appear off screen.
			if (bossState == 3 || bossState == 4) if (!(boatSpawner.position.x <= Gameplay.leftLimit + 1)) if (!(boatSpawner.position.x >= Gameplay.rightLimit - 1)) {
				// Example: spawningSpeedfactor 0.5 advances the countdown one unit every 2
				// seconds, so one boat spawns per 2 seconds.
				spawningCountDown += Time.deltaTime * spawningSpeedfactor;
				if (!(spawningCountDown <= countDownLastTimeCeiled)) SpawnBoat();
				countDownLastTimeCeiled = (int)Mathf.Ceil(spawningCountDown);
			}
			if (bossState == 5) {
				// A fixed rate of 2 gives about two explosions per second in phase 5.
				spawningCountDown += Time.deltaTime * 2;
				if (!(spawningCountDown <= countDownLastTimeCeiled)) ExplodeAnywhere();
				countDownLastTimeCeiled = (int)Mathf.Ceil(spawningCountDown);
			}
			yield return null;
		}
		GUI_Control.whiles--;
		// A global stop ends the fight without defeat, so no reward or level increase is recorded.
		if (Gameplay.stopWhiles) BossDies(false);
		else {
			// Reaching deadState is checked only at the end of a pass, so defeat takes effect when
			// the boss reaches the screen edge. BossDies schedules destruction, so no new pass is
			// started.
			if (bossState == deadState) {
				BossDies(true);
				yield break;
			}
			startingPos.x = -startingPos.x;
			hDirection = -hDirection;
			// Turns the hull around to match the new hDirection.
			float newYaw = transform.rotation.eulerAngles.y + 180;
			Quaternion rot = transform.rotation;
			Vector3 euler = rot.eulerAngles;
			euler.y = newYaw;
			rot.eulerAngles = euler;
			transform.rotation = rot;
			for (int i = 0; i < fireParticles.Length; i++) if (fireParticles[i].activeInHierarchy) fireParticles[i].SetActive(false);
			// The move from phase 1 to phase 2 happens only at a turn. The surviving guns get
			// their shot flags reset and the new direction for the next pass.
			if (bossState == 1) {
				int gunsLeft  = guns.Length;
				for (int i = 0; i < guns.Length; i++) {
					BossParts gunScript  = (BossParts)guns[i].GetComponent(typeof(BossParts));
					if (!gunScript.destroyed) {
						gunScript.didShootOnce = false;
						gunScript.didShootTwice = false;
						gunScript.hDirection = hDirection;
					}
					else gunsLeft--;
				}
				if (gunsLeft == 0) {
					bossState = 2;
					if (hangars.Length > 0) {
						for (int i = 0; i < hangars.Length; i++) {
							hangars[i].SetActive(true);
							// Hangars become visible, but their colliders are turned off, so they
							// can't be hit yet.
							hangars[i].collider.enabled = false;
						}
					}
				}
			}
			// In phases 2–4, surviving hangars are re-armed at each turn, including the turn where
			// phase 2 has just begun.
			if (bossState == 2 || bossState == 3 || bossState == 4) if (hangars.Length > 0) {
				for (int i = 0; i < hangars.Length; i++) {
					BossParts hangarScript  = (BossParts)hangars[i].GetComponent(typeof(BossParts));
					if (!hangarScript.destroyed) {
						hangarScript.shooting = true;
						hangarScript.didShootOnce = false;
						hangarScript.didShootTwice = false;
						hangarScript.hDirection = hDirection;
					}
				}
			}
			StartCoroutine(MoveBoss());
		}
	}
	/// <summary>
	/// Plays an explosion at a random point in an explosionSize rectangle (x by z) centred on the
	/// boss, at fixed height 10, with random pitch 0.8–1.2.
	/// </summary>
	public virtual void ExplodeAnywhere() {
		float x  = UnityEngine.Random.Range(transform.position.x - explosionSize.x / 2, transform.position.x + explosionSize.x / 2);
		float z  = UnityEngine.Random.Range(transform.position.z - explosionSize.y / 2, transform.position.z + explosionSize.y / 2);
		float pitch  = UnityEngine.Random.Range(0.8f, 1.2f);
		SoundManager.PlaySFX(SoundManager.Load("ExplosionWaterSpl EXP026401"), 0.5f, pitch);
		particleManager.PlayParticle("EnemyXplosion", new Vector3(x, 10, z));
	}
	/// <summary>
	/// Moves to the next phase only when every part in the given group is destroyed. An empty group
	/// counts as all destroyed, and any other group number does nothing.
	/// </summary>
	public virtual void CheckEssentials(int essentialsGroup) {
		bool essentialsLeft  = false;
		if (essentialsGroup == 1) {
			essentialsLeft = true;
			for (int i = 0; i < essentials_1.Length; i++) if (!((BossParts)essentials_1[i].GetComponent(typeof(BossParts))).destroyed) essentialsLeft = false;
		}
		else if (essentialsGroup == 2) {
			essentialsLeft = true;
			for (int i = 0; i < essentials_2.Length; i++) if (!((BossParts)essentials_2[i].GetComponent(typeof(BossParts))).destroyed) essentialsLeft = false;
		}
		if (essentialsLeft) {
			bossState++;
			ImmediateBossStateChange();
		}
	}
	public virtual void ImmediateBossStateChange() {
		if (bossState == 4) {
			for (int i = 0; i < deactivatesAt4.Length; i++) deactivatesAt4[i].SetActive(false);
			for (int i = 0; i < activatesAt4.Length; i++) activatesAt4[i].SetActive(true);
		}
	}
	/// <summary>
	/// A defeat shows the reward when the boss is above level 1, then stores level + 1 for this
	/// boss type. In every case the active-ship count is released, active parts are destroyed, and
	/// the boss object is removed.
	/// </summary>
	public virtual void BossDies(bool defeated) {
		if (defeated) {
			guiControl.BossFinished();
			if (type == "Destroyer") {
				if (level > 1) guiControl.BossLevelReward(1, level);
				SecuredPlayerPrefs.SetInt("boss1level", level + 1);
			}
			else if (type == "Submarine") {
				if (level > 1) guiControl.BossLevelReward(2, level);
				SecuredPlayerPrefs.SetInt("boss2level", level + 1);
			}
			else if (type == "AircraftCarrier") {
				if (level > 1) guiControl.BossLevelReward(3, level);
				SecuredPlayerPrefs.SetInt("boss3level", level + 1);
			}
		}
		if (type != "Submarine") EnemySpawner.activeShips--;
		else EnemySpawner.activeSubmarines--;
		BossParts part  = null;
		// Only active, non-null parts are torn down; missing objects or parts without BossParts
		// are skipped.
		for (int i = 0; i < guns.Length; i++) if (guns[i] != null && guns[i].activeSelf) {
			part = null;
			part = (BossParts)guns[i].GetComponent(typeof(BossParts));
			if (part != null) part.DestroyBossPartArbitrary();
		}
		for (int i = 0; i < hangars.Length; i++) if (hangars[i] != null && hangars[i].activeSelf) {
			part = null;
			part = (BossParts)hangars[i].GetComponent(typeof(BossParts));
			if (part != null) part.DestroyBossPartArbitrary();
		}
		for (int i = 0; i < additionalObjects.Length; i++) if (additionalObjects[i] != null && additionalObjects[i].activeSelf) {
			part = null;
			part = (BossParts)additionalObjects[i].GetComponent(typeof(BossParts));
			if (part != null) part.DestroyBossPartArbitrary();
		}
		for (int i = 0; i < essentials_1.Length; i++) if (essentials_1[i] != null && essentials_1[i].activeSelf) {
			part = null;
			part = (BossParts)essentials_1[i].GetComponent(typeof(BossParts));
			if (part != null) part.DestroyBossPartArbitrary();
		}
		for (int i = 0; i < essentials_2.Length; i++) if (essentials_2[i] != null && essentials_2[i].activeSelf) {
			part = null;
			part = (BossParts)essentials_2[i].GetComponent(typeof(BossParts));
			if (part != null) part.DestroyBossPartArbitrary();
		}
		UnityEngine.Object.Destroy(this.gameObject);
	}
	/// <summary>
	/// Reuses a destroyed pooled enemy of the same ship type when one exists. Otherwise it
	/// instantiates a new one, then resets it and sets its speed for the current wave.
	/// </summary>
	public virtual void SpawnBoat() {
		GameObject enemyShip  = null;
		Enemy tmpEnemy  = (Enemy)spawn.GetComponent(typeof(Enemy));
		int newShipTypeNo  = tmpEnemy.shipTypeNo;
		Vector3 shipPos  = new Vector3(boatSpawner.position.x, 2, boatSpawner.position.z);
		if (enemySpawner.allEnemyScripts.Count > 0) {
			// allEnemies and allEnemyScripts are parallel lists, so index i picks the object that
			// matches the script found.
			for (int i = 0; i < enemySpawner.allEnemyScripts.Count; i++) if (enemySpawner.allEnemyScripts[i].destroyed && enemySpawner.allEnemyScripts[i].shipTypeNo == newShipTypeNo) {
				enemyShip = enemySpawner.allEnemies[i];
				tmpEnemy = enemySpawner.allEnemyScripts[i];
				break;
			}
			if (enemyShip) {
				enemyShip.SetActive(true);
				enemyShip.transform.position = shipPos;
			}
			else {
				enemyShip = InstantiateShipPrefab(spawn, shipPos);
				tmpEnemy = (Enemy)enemyShip.GetComponent(typeof(Enemy));
			}
		}
		else {
			enemyShip = InstantiateShipPrefab(spawn, shipPos);
			tmpEnemy = (Enemy)enemyShip.GetComponent(typeof(Enemy));
		}
		enemySpawner.usedEnemiesNo = enemySpawner.usedEnemiesNo + 1;
		tmpEnemy.destroyed = false;
		// Wave difficulty adds one sixth per wave above 1. Example: waveDifficulty 4 gives a
		// factor of 1 + 3/6 = 1.5 on top of the relative speed and the global modifier.
		tmpEnemy.shipSpeed = tmpEnemy.shipRelativeSpeed * 1 * enemySpawner.allShipSpeedsModifier * (1 + (gameplay.waveDifficulty - 1) / 6.0f);
		if (type == "AircraftCarrier") tmpEnemy.shipSpeed = tmpEnemy.shipSpeed * 1.2f;
		if (tmpEnemy.submarine) {
			tmpEnemy.shipSpeed = tmpEnemy.shipSpeed * 1.1f;
			tmpEnemy.shootWhenAt = UnityEngine.Random.Range(-3f, 0.3f);
			tmpEnemy.emergingWait = 0.56f;
			tmpEnemy.myCollider.homingable = false;
		}
		// A zero lane leaves the escort at the boss's spawn point instead of a spawner lane.
		tmpEnemy.myLane = Vector3.zero;
	}
	/// <summary>
	/// Creates a new enemy facing yaw 180 and scales it and its size fields by the spawner's ratio.
	/// It appends the enemy to all three spawner lists together so their indices stay aligned for
	/// reuse in SpawnBoat.
	/// </summary>
	public virtual GameObject InstantiateShipPrefab(GameObject shipSpawn, Vector3 shipPosition) {
		GameObject tmpEnemyObj  = (GameObject)UnityEngine.Object.Instantiate(shipSpawn, shipPosition, Quaternion.Euler(0, 180, 0));
		Enemy tmpEnemy  = (Enemy)tmpEnemyObj.GetComponent(typeof(Enemy));
		enemySpawner.instanceNo = enemySpawner.instanceNo + 1;
		// The instance counter gives each clone a unique name suffix.
		tmpEnemyObj.name += "_" + enemySpawner.instanceNo;
		tmpEnemyObj.transform.localScale = tmpEnemyObj.transform.localScale * enemySpawner.enemyScaleRatio;
		tmpEnemy = (Enemy)tmpEnemyObj.GetComponent(typeof(Enemy));
		tmpEnemy.width = tmpEnemy.width * enemySpawner.enemyScaleRatio;
		tmpEnemy.length = tmpEnemy.length * enemySpawner.enemyScaleRatio;
		tmpEnemy.spawner = enemySpawner.gameObject;
		tmpEnemy.spawnerScript = enemySpawner;
		tmpEnemy.myCollider = (EnemyCollider)tmpEnemy.myColliderObj.GetComponent(typeof(EnemyCollider));
		if (tmpEnemy.zigZag) tmpEnemy.zigZagAnim = tmpEnemyObj.transform.Find("ZigZagAnim").gameObject.animation["ZigZag"];
		enemySpawner.allEnemies.Add(tmpEnemyObj);
		enemySpawner.allEnemyScripts.Add(tmpEnemy);
		enemySpawner.allEnemyColliders.Add(tmpEnemy.myCollider);
		return tmpEnemyObj;
	}
	/// <summary>
	/// Opening a door sets phase 3, which lets MoveBoss begin spawning boats. The additional
	/// objects are activated along with the doors.
	/// </summary>
	public virtual void OpenDoors() {
		for (int i = 0; i < doors.Length; i++) {
			bossState = 3;
			doors[i].animation.Play();
			for (int j = 0; j < additionalObjects.Length; j++) additionalObjects[j].SetActive(true);
		}
	}
}
