/*
 * Spawns enemy ships for single-player waves and two-player duels, keeps each ship on a horizontal
 * lane clear of ships already on screen, and pools destroyed ships for reuse. In single player,
 * StartSpawn and SwitchWave load the prefab set for the current difficulty and relative wave and
 * start SpawnShips. SpawnShips waits a random delay and calls GetShip, which runs InitializeShip,
 * GetRandomPos and CheckSpeed and ends in InstantiateShip, which starts SpawnShips again, so each
 * placed ship schedules the next. Start2pSpawn instead builds paired DuelSpawner objects, and
 * InstantiateDuelShip places a ship at a given x for a given side. Lanes are Vector3 values
 * holding left edge, right edge and speed, and they move from reservedLanes to usedLanes to
 * unusedLanes through UnreserveLane and RemoveFromUsed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class EnemySpawner : MonoBehaviour {

	public GameObject 		guiControlObj;		
	public GameObject 		spajz;				
					
	/// <summary>
	/// Prefabs the next ship is drawn from; SetWaveShips refills it for each wave, and Start2pSpawn
	/// fills it with duelShips.
	/// </summary>
	private List<GameObject> enemyShips= new List<GameObject>();
	private Gameplay 		gameplay;
	private GUI_Control 	guiControl;
	/// <summary>
	/// Distinct ship type numbers shown on the wave label, filled by SetWaveEnemiesIcons.
	/// </summary>
	private List<int> 		enemyIcons= new List<int>();
	public Material 		enemiesMaterial;
	public Material			p2Material;
	
	private Cannon			cannon;
	
	private float 			randomTime;
	/// <summary>
	/// Shared x position of the ship being placed: set by GetRandomPos or InstantiateDuelShip and
	/// read later by CheckLaneAvailability, CheckSpeed and InstantiateShip, so changing it between
	/// those steps moves the ship.
	/// </summary>
	private float 			randomPos;
	private float 			randomSpeed;
	
	/// <summary>
	/// World x of the screen's left and right edges along its top row, computed in Start;
	/// single-player spawn positions stay within them.
	/// </summary>
	private float 			leftLimit;
	private float 			rightLimit;
	private float 			spawnLineWidth;
	/// <summary>
	/// Lane being built for the current ship: x is its left edge, y its right edge, z its speed.
	/// </summary>
	private Vector3 		reservedLane;
	private bool 			laneAvailable;
	/// <summary>
	/// While true, SpawnShips places no ship; SwitchWave sets it for the length of a wave change.
	/// </summary>
	public bool 			spawningPaused= false;					
	
	private CrateSpawner 	crateSpawner;
	
	/// <summary>
	/// Counts of surface ships and submarines, shared by all spawners; the engine or submarine loop
	/// starts when the matching count reaches 1.
	/// </summary>
	[System.NonSerialized]	public static int activeShips;			
	[System.NonSerialized]	public static int activeSubmarines;		
	
	public GameObject[] 	allEnemyTypes;
	/// <summary>
	/// How many ships of the first enemy type fit across the screen; Start adds one on wider
	/// screens and derives enemyScaleRatio from it.
	/// </summary>
	public int 				boatsPerWidth;
	public float 			enemyScaleRatio;
	public float 			allShipSpeedsModifier;
	public float			startingDiffSpeedModifier= 1f;

	public GameObject[] 	wave_1Ships;
	public GameObject[] 	wave_2Ships;
	public GameObject[] 	wave_3Ships;
	public GameObject[] 	wave_4Ships;
	public GameObject[] 	wave_5Ships;

	public GameObject[] 	d1_wave_1Ships;
	public GameObject[] 	d1_wave_2Ships;
	public GameObject[] 	d1_wave_3Ships;
	public GameObject[] 	d1_wave_4Ships;
	public GameObject[] 	d1_wave_5Ships;
	public GameObject[] 	d2_wave_1Ships;
	public GameObject[] 	d2_wave_2Ships;
	public GameObject[] 	d2_wave_3Ships;
	public GameObject[] 	d2_wave_4Ships;
	public GameObject[] 	d2_wave_5Ships;
	public GameObject[] 	d3_wave_1Ships;
	public GameObject[] 	d3_wave_2Ships;
	public GameObject[] 	d3_wave_3Ships;
	public GameObject[] 	d3_wave_4Ships;
	public GameObject[] 	d3_wave_5Ships;
	public GameObject[] 	d4_wave_1Ships;
	public GameObject[] 	d4_wave_2Ships;
	public GameObject[] 	d4_wave_3Ships;
	public GameObject[] 	d4_wave_4Ships;
	public GameObject[] 	d4_wave_5Ships;

	public List<GameObject[]>d1_ships= new List<GameObject[]>();
	public List<GameObject[]>d2_ships= new List<GameObject[]>();
	public List<GameObject[]>d3_ships= new List<GameObject[]>();
	public List<GameObject[]>d4_ships= new List<GameObject[]>();
	/// <summary>
	/// Indexed first by progressDifficulty - 1 (0 to 3), then by relative wave - 1 (0 to 4).
	/// </summary>
	public List<List<GameObject[]>>		allDifficultiesShips= new List<List<GameObject[]>>();	
	
	public GameObject		duelSpawner;	
	public float			duelP1SpawnTimeoutMin;
	public float			duelP1SpawnTimeoutMax;
	public float			duelP2SpawnTimeoutMin;
	public float			duelP2SpawnTimeoutMax;
	public float			duelSpawnersMergeSpeed;
	public GameObject[] 	duelShips;
	
	public int 				bossLevel;
	public GameObject[] 	bosses;
	public GameObject 		currentBoss;
	
	/// <summary>
	/// Parallel lists: index i in each refers to the same ship, since InstantiateShipPrefab appends
	/// to all three together and ClearAllEnemies empties them together; InstantiateShip relies on
	/// this when reusing pooled ships.
	/// </summary>
	public List<GameObject> allEnemies= new List<GameObject>();
	public List<Enemy>		allEnemyScripts= new List<Enemy>();
	public List<EnemyCollider>allEnemyColliders= new List<EnemyCollider>();
	
	/// <summary>
	/// Ships placed and not yet released through RemoveFromUsed; SwitchWave waits for it to reach
	/// zero.
	/// </summary>
	public int 				usedEnemiesNo;
	/// <summary>
	/// InstantiateShip adds a lane to reservedLanes, UnreserveLane moves it to usedLanes, and
	/// RemoveFromUsed drops it from both and keeps it in unusedLanes, whose entries InstantiateShip
	/// reuses and overwrites.
	/// </summary>
	public List<Vector3>	reservedLanes= new List<Vector3>();
	public List<Vector3>	usedLanes= new List<Vector3>();
	public List<Vector3>	freeLanes= new List<Vector3>();
	public List<Vector3>	unusedLanes= new List<Vector3>();	
	
	public List<GameObject>	playerSpawners= new List<GameObject>();
	public List<GameObject>	playerDuelIcons= new List<GameObject>();
	public List<GameObject>	player2Spawners= new List<GameObject>();
	public List<GameObject>	player2DuelIcons= new List<GameObject>();
	
	/// <summary>
	/// Running counter appended to each new instance's name.
	/// </summary>
	public int 				instanceNo= 0;
	/// <summary>
	/// Stored through SecuredPlayerPrefs; while true, every single-player ship spawns at x = 0, and
	/// the first InstantiateShip clears it.
	/// </summary>
	private bool			firstShipEver= true;
	
	public virtual void Start () {
		// Defaults to true when nothing is stored yet.
		firstShipEver= (SecuredPlayerPrefs.GetBool("firstShipEver", true));

		// Moves the spawner to the top centre of the screen in world x and z, keeping its own
		// height.
		Vector3 tempVect = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height, Camera.main.nearClipPlane));
		transform.position = new Vector3(tempVect.x, transform.position.y, tempVect.z);

		Vector3 templeft= Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, Camera.main.nearClipPlane));
		leftLimit= templeft.x;

		Vector3 tempright= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, Camera.main.nearClipPlane));
		rightLimit= tempright.x;

		spawnLineWidth= rightLimit - leftLimit;

		// A height/width ratio under 1.45 means a wider screen, so one more ship fits across.
		// Example: 1080x1920 portrait gives 1.78 and keeps the count; 1536x2048 gives 1.33 and
		// adds one.
		if(Screen.height * 1.0f/(Screen.width * 1.0f) < 1.45f) boatsPerWidth++;

		float desiredShipWidth= spawnLineWidth/boatsPerWidth;				
		float shipWidth= allEnemyTypes[0].GetComponent<Enemy>().width;		
		enemyScaleRatio= desiredShipWidth/shipWidth;						

		gameplay=  transform.parent.gameObject.GetComponent<Gameplay>() ;	
		guiControl= guiControlObj.GetComponent<GUI_Control>() as GUI_Control;	
		// The objects are looked up by the names CrateSpawner and Player; Start throws if either
		// one is missing.
		crateSpawner= GameObject.Find("CrateSpawner").GetComponent<CrateSpawner>() as CrateSpawner;
		cannon= GameObject.Find("Player").GetComponent<Cannon>() as Cannon;

		enemyShips.Clear();
		// Builds the difficulty-by-wave table read by SetWaveShips and SetWaveEnemiesIcons.
		d1_ships.Add(d1_wave_1Ships);
		d1_ships.Add(d1_wave_2Ships);
		d1_ships.Add(d1_wave_3Ships);
		d1_ships.Add(d1_wave_4Ships);
		d1_ships.Add(d1_wave_5Ships);
		d2_ships.Add(d2_wave_1Ships);
		d2_ships.Add(d2_wave_2Ships);
		d2_ships.Add(d2_wave_3Ships);
		d2_ships.Add(d2_wave_4Ships);
		d2_ships.Add(d2_wave_5Ships);
		d3_ships.Add(d3_wave_1Ships);
		d3_ships.Add(d3_wave_2Ships);
		d3_ships.Add(d3_wave_3Ships);
		d3_ships.Add(d3_wave_4Ships);
		d3_ships.Add(d3_wave_5Ships);
		d4_ships.Add(d4_wave_1Ships);
		d4_ships.Add(d4_wave_2Ships);
		d4_ships.Add(d4_wave_3Ships);
		d4_ships.Add(d4_wave_4Ships);
		d4_ships.Add(d4_wave_5Ships);
		allDifficultiesShips.Add(d1_ships);
		allDifficultiesShips.Add(d2_ships);
		allDifficultiesShips.Add(d3_ships);
		allDifficultiesShips.Add(d4_ships);
		
		// Adds a clone of player 1's first icon to player 2's list, so Start2pSpawn has an icon
		// pair at index 0.
		GameObject iconObj = NGUITools.AddChild(playerDuelIcons[0].transform.parent.gameObject, playerDuelIcons[0]);			
		player2DuelIcons.Add(iconObj);
		
		// Runs last, after the lookups it depends on; it also sets Gameplay.stopWhiles.
		ResetSpawner();
	}

	/// <summary>
	/// Waits two seconds, then instantiates currentBoss at the start position stored on the
	/// prefab's Boss and passes bossLevel to the new instance; setting stopWhiles during the wait
	/// cancels the boss.
	/// </summary>
	public virtual IEnumerator SpawnBoss () {		

		float bossWaitingTime= 2f;
		// GUI_Control.whiles counts the wait loops in progress; every loop in this class raises it
		// before it starts and lowers it when it ends.
		GUI_Control.whiles+= 1;
		while (bossWaitingTime > 0  &&  !Gameplay.stopWhiles){
			bossWaitingTime-= Time.deltaTime;
			yield return null;
		}
		GUI_Control.whiles-= 1;
		if(!Gameplay.stopWhiles){
			Boss bossScript= currentBoss.GetComponent(typeof(Boss)) as Boss;
			GameObject boss= Instantiate(currentBoss, bossScript.startingPos, Quaternion.identity) as GameObject;
			// Looked up again on the instance, so the level is set on the spawned boss and not on
			// the prefab.
			bossScript= boss.GetComponent(typeof(Boss)) as Boss;
			bossScript.level= bossLevel;
		}
	}

	/// <summary>
	/// The first call builds pairs of DuelSpawner objects across the screen, one lane each,
	/// alternating player 1 and player 2, each with a GUI icon; later calls only reactivate and
	/// reinitialize the first pair.
	/// </summary>
	public virtual void Start2pSpawn() {
		if(playerSpawners.Count== 0){
			enemyShips.Clear();
			foreach(GameObject ship in duelShips) enemyShips.Add(ship);


			// Lanes are 2.1 times enemyScaleRatio wide; the count is forced even so each player
			// gets the same number.
			float laneWidth= 2.1f * enemyScaleRatio;
			int noOfLanes= Mathf.FloorToInt((Gameplay.rightLimit-Gameplay.leftLimit) / laneWidth);
			if(noOfLanes % 2 == 1) noOfLanes--;

			int noOfLanesPerSpawner= noOfLanes / 2;
			// Starts one lane left of the first centre, because the loop adds laneWidth before
			// each spawner. Example: 4 lanes of width 1 start at -2.5, then P1 sits at -1.5, P2 at
			// -0.5, P1 at 0.5 and P2 at 1.5, symmetric about x = 0.
			float firstLane= 0-((noOfLanes*1.0f/2 - 0.5f)*laneWidth + laneWidth);

			for(int i=0; i<noOfLanesPerSpawner; i++){

				firstLane+= laneWidth;
				// Player 1's spawners sit 2 units ahead of Player in z; player 2's sit 2 units
				// behind Player_2.
				GameObject spawner= Instantiate(duelSpawner, new Vector3(firstLane, 2, GameObject.Find("Player").transform.position.z + 2),
					Quaternion.identity) as GameObject;
				spawner.name+= "_P1_"+i;
				spawner.transform.parent= transform;
				playerSpawners.Add(spawner as GameObject);
				(spawner.GetComponent(typeof(DuelSpawner)) as DuelSpawner).myIndex= i;

				firstLane+= laneWidth;
				GameObject spawnerP2= Instantiate(duelSpawner, new Vector3(firstLane, 2, GameObject.Find("Player_2").transform.position.z - 2),
					Quaternion.identity) as GameObject;
				spawnerP2.name+= "_P2_"+i;
				spawnerP2.transform.parent= transform;
				player2Spawners.Add(spawnerP2 as GameObject);
				(spawnerP2.GetComponent(typeof(DuelSpawner)) as DuelSpawner).myIndex= i;

				// Clones an icon pair for each spawner index beyond the icons already present,
				// with both clones taken from player 1's first icon; when each list holds one
				// icon, as Start and ClearAllDuelStuff leave them, the other branch runs only for
				// i == 0 and wires that first pair.
				if(i >= playerDuelIcons.Count){

					GameObject p1Icon= NGUITools.AddChild(playerDuelIcons[0].transform.parent.gameObject, playerDuelIcons[0]);
					playerDuelIcons.Add(p1Icon);
					(playerSpawners[i].GetComponent(typeof(DuelSpawner)) as DuelSpawner).myGuiPair= playerDuelIcons[i] as GameObject;
					(playerSpawners[i].GetComponent(typeof(DuelSpawner)) as DuelSpawner).laneWidth= laneWidth;

					GameObject p2Icon= NGUITools.AddChild(playerDuelIcons[0].transform.parent.gameObject, playerDuelIcons[0]);
					player2DuelIcons.Add(p2Icon);
					(player2Spawners[i].GetComponent(typeof(DuelSpawner)) as DuelSpawner).myGuiPair= player2DuelIcons[i] as GameObject;
					(player2Spawners[i].GetComponent(typeof(DuelSpawner)) as DuelSpawner).laneWidth= laneWidth;
				}
				else{
					(playerSpawners[0].GetComponent(typeof(DuelSpawner)) as DuelSpawner).myGuiPair= playerDuelIcons[0] as GameObject;
					(playerSpawners[0].GetComponent(typeof(DuelSpawner)) as DuelSpawner).laneWidth= laneWidth;
					(player2Spawners[0].GetComponent(typeof(DuelSpawner)) as DuelSpawner).myGuiPair= player2DuelIcons[0] as GameObject;
					(player2Spawners[0].GetComponent(typeof(DuelSpawner)) as DuelSpawner).laneWidth= laneWidth;
				}
			}

			// Affiliation 1 and 2 mark the side; each side gets its own timeout range, and both
			// share the merge speed; Initialize runs after every field is set.
			foreach(GameObject spawner in playerSpawners){
				spawner.SetActive(true);
				DuelSpawner currentScript= spawner.GetComponent(typeof(DuelSpawner)) as DuelSpawner;
				currentScript.affiliation= 1;
				currentScript.mergeSpeed= duelSpawnersMergeSpeed;
				currentScript.timeoutMin= duelP1SpawnTimeoutMin;
				currentScript.timeoutMax= duelP1SpawnTimeoutMax;
				currentScript.enemySpawner= this;
				currentScript.Initialize();
			}
			foreach(GameObject spawner in player2Spawners){
				spawner.SetActive(true);
				DuelSpawner currentScript= spawner.GetComponent(typeof(DuelSpawner)) as DuelSpawner;
				currentScript.affiliation= 2;
				currentScript.mergeSpeed= duelSpawnersMergeSpeed;
				currentScript.timeoutMin= duelP2SpawnTimeoutMin;
				currentScript.timeoutMax= duelP2SpawnTimeoutMax;
				currentScript.enemySpawner= this;
				currentScript.Initialize();
			}
		}
		else{
			// The spawners already exist, so only the first pair is switched back on.
			playerSpawners[0].SetActive(true);
			(playerSpawners[0].GetComponent(typeof(DuelSpawner)) as DuelSpawner).Reinitialize();
			player2Spawners[0].SetActive(true);
			(player2Spawners[0].GetComponent(typeof(DuelSpawner)) as DuelSpawner).Reinitialize();
		}
		spawningPaused= false;
	}

	/// <summary>
	/// Begins single-player wave 1: shows the wave label with its icons for two seconds, hides it,
	/// loads the ship set and starts the spawn chain, then sets the delay range, whose maximum is
	/// divided by waveDifficulty.
	/// </summary>
	public virtual IEnumerator StartSpawn () {

		spawningPaused= false;
		// Delays stay at zero until the label is gone.
		gameplay.minSpawnTime= 0;
		gameplay.maxSpawnTime= 0;
		SetWaveEnemiesIcons(1);
		guiControl.ToggleWaveLabel(gameplay.wave, enemyIcons);
		GUI_Control.whiles+= 1;
		float labelWaitingTime= 0f;
		while (labelWaitingTime < 2f && !Gameplay.stopWhiles){
			labelWaitingTime+= Time.deltaTime;
			yield return null;
		}
		GUI_Control.whiles-= 1;
		guiControl.ToggleWaveLabel(0, enemyIcons);
		if(!Gameplay.stopWhiles){
			SetWaveShips(1);
			// StartCoroutine runs SpawnShips up to its first yield before the next two lines, so
			// if globalShipPauser is already 0.6 or more, the first delay is drawn from the zero
			// range and the first ship is requested at once.
			StartCoroutine("SpawnShips");
			gameplay.minSpawnTime= gameplay.initialminSpawnTime;
			gameplay.maxSpawnTime= gameplay.initialmaxSpawnTime / gameplay.waveDifficulty;
		}
	}

	/// <summary>
	/// Replaces the spawn pool with the prefab set for the current progressDifficulty (1 to 4) and
	/// forRelativeWave (1 to 5); values outside these ranges throw when indexing.
	/// </summary>
	public virtual void SetWaveShips(int forRelativeWave) {
		enemyShips.Clear();
		List<GameObject[]> relevantWaves= allDifficultiesShips[gameplay.progressDifficulty-1];
		GameObject[] typesOfShips= relevantWaves[forRelativeWave-1];
		foreach(GameObject currentShip in typesOfShips) enemyShips.Add(currentShip);
	}

	/// <summary>
	/// Builds one icon entry per distinct ship type number, in first-seen order, with types 2, 4, 6
	/// and 9 folded into 1, 3, 5 and 8. Example: types 1, 2, 4, 3 give icons 1, 3.
	/// </summary>
	public virtual void SetWaveEnemiesIcons(int forRelativeWave) {
		enemyIcons.Clear();
		bool add= false;
		List<int> addedGfxLocal= new List<int>();
		List<GameObject[]> relevantWaves= allDifficultiesShips[gameplay.progressDifficulty-1];
		GameObject[] typesOfShips= relevantWaves[forRelativeWave-1];
		foreach(GameObject currentShip in typesOfShips){
			int currentGfxNo= (currentShip.GetComponent(typeof(Enemy)) as Enemy).shipTypeNo;
			if(currentGfxNo== 2) currentGfxNo= 1;
			if(currentGfxNo== 4) currentGfxNo= 3;
			if(currentGfxNo== 6) currentGfxNo= 5;
			if(currentGfxNo== 9) currentGfxNo= 8;
			add= false;
			// add becomes true when the number is already listed, and the number is then skipped.
			foreach(int addedIconNo in addedGfxLocal) if(currentGfxNo== addedIconNo) add= true;
			if(!add) {
				enemyIcons.Add(currentGfxNo);
				addedGfxLocal.Add(currentGfxNo);
			}
		}
	}

	public virtual void Update() {
		
	}

	/// <summary>
	/// Pauses spawning, waits until every placed ship is released, may end the run or hand out
	/// crates, shows the next wave's label for two seconds, then restarts the spawn chain with that
	/// wave's ship set.
	/// </summary>
	public virtual IEnumerator SwitchWave(int isWave) {

		// Maps the absolute wave onto 1 to 5, repeating every five waves. Example: 5 gives 5 -
		// 5*floor(0.98) = 5, 6 gives 6 - 5*floor(1.18) = 1, and 10 gives 5.
		int relativeWave= (int)(isWave - 5*Mathf.Floor((isWave-0.1f)/5));
		bool labelPulledOut= false;
		spawningPaused= true;
		GUI_Control.whiles+= 1;
		while (usedEnemiesNo > 0  &&  !Gameplay.stopWhiles) yield return null;		
		GUI_Control.whiles-= 1;

		// In the first two playthroughs the run finishes at wave 5, and spawningPaused stays true.
		if(Gameplay.playthroughNo <= 2  &&  isWave == 5){
			guiControl.FinishOnDemand();
			yield break;
		}
		float waveLabelWait= 0f;
		GUI_Control.whiles+= 1;
		while(waveLabelWait < (0.5f) && !Gameplay.stopWhiles){		
			waveLabelWait+= Time.deltaTime;
			yield return null; 
		}
		GUI_Control.whiles-= 1;

		bool crateSpawned= false;
		// The crate phase runs when gameplay.wave is a multiple of progressDifficulty, but crates
		// are spawned only after wave 1; either way the wait below holds until no crates are
		// spawning or in use and the cannon is not placing mines.
		if(gameplay.wave % gameplay.progressDifficulty == 0){
			if(gameplay.wave > 1) {
				StartCoroutine_Auto(crateSpawner.SpawnCrates(1));
				crateSpawned= true;
			}
			while((CrateSpawner.cratesSpawning  ||  crateSpawner.usedCrates.Count > 0  ||  cannon.placingMines)  &&  !Gameplay.stopWhiles) yield return null;
			waveLabelWait= 0f;
		}

		// Two more seconds of pause, only after an actual crate drop.
		if(crateSpawned){
			GUI_Control.whiles+= 1;
			while(waveLabelWait < (2f) && !Gameplay.stopWhiles){		
				waveLabelWait+= Time.deltaTime;
				yield return null; 
			}
			GUI_Control.whiles-= 1;
			waveLabelWait= 0f;
		}

		if(!Gameplay.stopWhiles) {
			SetWaveEnemiesIcons(relativeWave);
			guiControl.ToggleWaveLabel(gameplay.wave, enemyIcons);
			labelPulledOut= true;
			waveLabelWait= 0f;
		}
		
		GUI_Control.whiles+= 1;
		while(waveLabelWait < (2f) && !Gameplay.stopWhiles){		
			waveLabelWait+= Time.deltaTime;
			yield return null; 
		}
		GUI_Control.whiles-= 1;

		if(!Gameplay.stopWhiles){
			guiControl.ToggleWaveLabel(0, enemyIcons);
			labelPulledOut= false;
			waveLabelWait= 0f;
		}

		// If the run is stopped while the label is shown, the label is still hidden here.
		if(Gameplay.stopWhiles){
			if(labelPulledOut ) guiControl.ToggleWaveLabel(0, enemyIcons);
		}

		if(!Gameplay.stopWhiles){
			SetWaveShips(relativeWave);
			spawningPaused= false;
			StartCoroutine("SpawnShips");
		}
	}

	/// <summary>
	/// Waits until Gameplay.globalShipPauser reaches 0.6, then for a random time in the current
	/// delay range, then requests one ship. spawningPaused is checked both before and after the
	/// delay, so a pause during the wait cancels this ship.
	/// </summary>
	public virtual IEnumerator SpawnShips () {
		GUI_Control.whiles+= 1;
		while(Gameplay.globalShipPauser < (0.6f) && !Gameplay.stopWhiles) yield return null;
		GUI_Control.whiles-= 1;
		if (!spawningPaused  &&  !Gameplay.stopWhiles) {
		randomTime = Random.Range(gameplay.minSpawnTime, gameplay.maxSpawnTime);
		float waitingTime= 0f;
		GUI_Control.whiles+= 1;
		while (waitingTime < randomTime && !Gameplay.stopWhiles) {
				waitingTime+= Time.deltaTime;
				yield return null; 
			}
			GUI_Control.whiles-= 1;
			if (!spawningPaused  &&  !Gameplay.stopWhiles) GetShip();
		}
	}

	/// <summary>
	/// Picks a prefab index uniformly from enemyShips, which must not be empty, because
	/// InitializeShip indexes it.
	/// </summary>
	public virtual void GetShip() {
		int chosenShipNo = Random.Range(0, enemyShips.Count);		
		StartCoroutine_Auto( InitializeShip(chosenShipNo) );
	}

	/// <summary>
	/// Sets the difficulty-scaled speed on the prefab's Enemy so that CheckSpeed can compare it
	/// with lane speeds before an instance exists, waits for a free position, then hands over to
	/// CheckSpeed.
	/// </summary>
	public virtual IEnumerator InitializeShip(int chosenShipNo) {
		GameObject chosenShipObj= null;
		Enemy shipObjScript= null;
		shipObjScript= enemyShips[chosenShipNo].GetComponent(typeof(Enemy)) as Enemy;
		shipObjScript.shipSpeed = shipObjScript.shipRelativeSpeed * 1f * allShipSpeedsModifier * ( 1f + (gameplay.progressDifficulty - 1) / 8f) * ( 1f + (gameplay.waveDifficulty - 1) / 6f);
		yield return StartCoroutine_Auto(GetRandomPos(shipObjScript) );

		if(!Gameplay.stopWhiles) CheckSpeed(shipObjScript, chosenShipNo);
	}

	/// <summary>
	/// Uses atPos as the x position and skips the lane and speed checks of the single-player path.
	/// </summary>
	public virtual void InstantiateDuelShip(int inputShipNo, int inputAffiliation, float atPos, DuelSpawner duelSpawner) {
		randomPos= atPos;
		InstantiateShip(inputShipNo, inputAffiliation, duelSpawner);
	}

	/// <summary>
	/// Picks the start point by side, reuses a destroyed pooled ship with the same type number or
	/// instantiates a new one, sets its speed, reserves its lane, starts engine sounds, orients and
	/// colours it by side, and in single player advances the difficulty and schedules the next
	/// spawn.
	/// </summary>
	public virtual void InstantiateShip(int shipNo, int affiliation, DuelSpawner myDuelSpawner) {		

		GameObject shipObj = null;
		Enemy shipScript = enemyShips[shipNo].GetComponent(typeof(Enemy)) as Enemy;
		int localShipTypeNo = shipScript.shipTypeNo;
		Vector3 shipPosition= new Vector3();
		// Affiliation -1 spawns at this spawner's z, 1 spawns 1 unit ahead of Player, and 2 spawns
		// 1 unit behind Player_2; any other value leaves the position at the origin. The
		// half-length offset uses the prefab's Enemy length.
		if(affiliation == -1) shipPosition= new Vector3(randomPos, 2, transform.position.z + shipScript.length / 2);
		else if(affiliation == 1) shipPosition= new Vector3(randomPos, 2, GameObject.Find("Player").transform.position.z + 1 + shipScript.length / 2);
		else if(affiliation == 2) shipPosition= new Vector3(randomPos, 2, GameObject.Find("Player_2").transform.position.z - 1 - shipScript.length / 2);

		// Reuse is keyed by shipTypeNo alone, so the first destroyed ship with that number is
		// taken whatever prefab it came from; index a is valid in allEnemies because the lists are
		// parallel.
		if(allEnemyScripts.Count > 0){
			for(int a=0; a < allEnemyScripts.Count; a++){
				if(allEnemyScripts[a].destroyed  &&  allEnemyScripts[a].shipTypeNo == localShipTypeNo){
				shipObj = allEnemies[a] as GameObject;
				shipScript = allEnemyScripts[a] as Enemy;
				break;
				}
			}
			if(shipObj) {
				shipObj.SetActive(true);
				shipObj.transform.position= shipPosition;
			}
			else{
				shipObj= InstantiateShipPrefab(shipNo, shipPosition);
				shipScript = shipObj.GetComponent(typeof(Enemy)) as Enemy;
			}
		}
		else{
			shipObj= InstantiateShipPrefab(shipNo, shipPosition);
			shipScript = shipObj.GetComponent(typeof(Enemy)) as Enemy;
		}
		// Decremented in RemoveFromUsed and reset to zero by ClearAllEnemies.
		usedEnemiesNo++;
		shipScript.destroyed= false;
		float modifiedSpeed= shipScript.shipRelativeSpeed * 1f * allShipSpeedsModifier * ( 1f + (gameplay.progressDifficulty - 1) / 8f) * ( 1f + (gameplay.waveDifficulty - 1) / 6f);
		// Two-player speed ignores difficulty and is 1.5 times the base speed.
		if(!Gameplay.twoPlayerGame) shipScript.shipSpeed = modifiedSpeed;
		else{
			modifiedSpeed= shipScript.shipRelativeSpeed * 1f * allShipSpeedsModifier;
			shipScript.shipSpeed = modifiedSpeed * 1.5f;
		}
		// The zig-zag animation plays at a third of the ship speed; for example, speed 6 gives 2.
		if(shipScript.zigZag) shipScript.zigZagAnim.speed= shipScript.shipSpeed / 3f;
		// An entry taken from unusedLanes has all three components overwritten, so reusing it only
		// shortens that list.
		if(unusedLanes.Count > 0){		
			reservedLane= unusedLanes[0];
			reservedLane.x= randomPos - shipScript.width / 2;
			reservedLane.y= randomPos + shipScript.width / 2;
			reservedLane.z= shipScript.shipSpeed;
			unusedLanes.RemoveAt(0);
		}
		else reservedLane= new Vector3(randomPos - shipScript.width / 2, randomPos + shipScript.width / 2, shipScript.shipSpeed);
		// Submarines cannot be homed on and store a lane speed of 0.1, so CheckSpeed rejects any
		// faster ship overlapping such a used lane.
		if(shipScript.submarine){
			shipScript.myCollider.homingable= false;
			activeSubmarines++;
			reservedLane.z= 0.1f;
			// The loop sound starts only when the count reaches 1 and fades in through
			// IncreaseVolume, to 1 for submarines and 0.5 for boats.
			if(activeSubmarines == 1) {
				GameObject submarineSoundObj= transform.Find("SubmarineSoundObj").gameObject as GameObject;
				SoundManager.PlaySFXLoop(submarineSoundObj, SoundManager.Load("Submarine_Mix"), true, 0.0f, 1);
				StartCoroutine_Auto(IncreaseVolume(submarineSoundObj.GetComponent(typeof(AudioSource)) as AudioSource, 1));
			}
		}
		else{
			activeShips++;
			if(activeShips == 1){
				SoundManager.PlaySFXLoop(gameObject, SoundManager.Load("Boat_engine"), true, 0.0f, 1);
				StartCoroutine_Auto(IncreaseVolume(gameObject.GetComponent(typeof(AudioSource)) as AudioSource, 0.5f));
			}
		}
		// List.Remove in UnreserveLane and RemoveFromUsed matches lanes by value, so they must be
		// given this exact Vector3, as stored in myLane.
		reservedLanes.Add(reservedLane);
		shipScript.myLane= reservedLane;
		shipScript.myCollider.affiliation= affiliation;
		if(myDuelSpawner) shipScript.myDuelSpawner= myDuelSpawner;
		// Player 1's ships face rotation 0 and use p2Material; player 2's ships and single-player
		// ships face 180, and player 2's use enemiesMaterial. Submarine meshes keep their
		// material.
		if(affiliation == 1){
			shipObj.transform.eulerAngles= new Vector3(0, 0, 0);
			if(!shipScript.submarine){
				shipScript.defaultMesh.renderer.material= p2Material;
				if(shipScript.damagedMesh) shipScript.damagedMesh.renderer.material= p2Material;
			}
		}
		else if(affiliation == 2) {
			shipObj.transform.eulerAngles= new Vector3(0, 180, 0);
			if(!shipScript.submarine){
				shipScript.defaultMesh.renderer.material= enemiesMaterial;
				if(shipScript.damagedMesh) shipScript.damagedMesh.renderer.material= enemiesMaterial;
			}
		}
		else shipObj.transform.eulerAngles= new Vector3(0, 180, 0);
		// Only single player chains the next spawn from here.
		if(!Gameplay.twoPlayerGame){
			gameplay.enemiesSpawnedSoFar+= 1;
			gameplay.CheckDifficulty();
			StartCoroutine("SpawnShips");
		}
		// Saved once, so later sessions no longer force the x = 0 start.
		if(firstShipEver){
			firstShipEver= false;
			SecuredPlayerPrefs.SetBool("firstShipEver", firstShipEver);
		}
	}

	/// <summary>
	/// Names the new ship with a running number, scales the model and its Enemy width and length by
	/// enemyScaleRatio, links it back to this spawner and its collider, and appends it to the three
	/// parallel lists; only the instance is scaled, so the prefab keeps its own values.
	/// </summary>
	public virtual GameObject InstantiateShipPrefab(int shipNo, Vector3 shipPosition) {
		
		GameObject shipObj= Instantiate( enemyShips[shipNo], shipPosition, Quaternion.Euler(0, 180, 0)) as GameObject;
		Enemy shipScript= shipObj.GetComponent(typeof(Enemy)) as Enemy;
		instanceNo+= 1;
		shipObj.name+= "_"+ instanceNo;
		shipObj.transform.localScale= shipObj.transform.localScale * enemyScaleRatio;
		
		shipScript= shipObj.GetComponent(typeof(Enemy)) as Enemy;
		shipScript.width= shipScript.width * enemyScaleRatio;
		shipScript.length= shipScript.length * enemyScaleRatio;
		
		shipScript.spawner= gameObject;
		shipScript.spawnerScript= this;
		
		shipScript.myCollider= shipScript.myColliderObj.GetComponent(typeof(EnemyCollider)) as EnemyCollider;
		// Zig-zag ships need a child named ZigZagAnim whose animation has a ZigZag state.
		if(shipScript.zigZag) shipScript.zigZagAnim= shipObj.transform.Find("ZigZagAnim").gameObject.animation["ZigZag"];

		allEnemies.Add(shipObj as GameObject);
		allEnemyScripts.Add(shipScript as Enemy);
		allEnemyColliders.Add(shipScript.myCollider as EnemyCollider);
		
		return shipObj;
	}

	/// <summary>
	/// Draws a new x each frame until CheckLaneAvailability finds it clear of every reserved lane,
	/// or until stopWhiles is set. While firstShipEver holds, every draw is 0, so it waits until
	/// that centre position clears.
	/// </summary>
	public virtual IEnumerator GetRandomPos(Enemy enemyScript) {
		randomPos= RandomizePosition(enemyScript);
		laneAvailable= false;
		GUI_Control.whiles+= 1;
		while(!laneAvailable && !Gameplay.stopWhiles){
			randomPos= RandomizePosition(enemyScript);
			CheckLaneAvailability(enemyScript);
			yield return null;
		}
		GUI_Control.whiles-= 1;
	}
	
	/// <summary>
	/// Keeps the whole ship on screen by putting its centre in [leftLimit + width/2, rightLimit -
	/// width/2]. Example: limits of -5 and 5 with width 2 give -4 to 4.
	/// </summary>
	public virtual float RandomizePosition(Enemy enemyScriptToRandPos) {
		if(firstShipEver) return 0;
		return Random.Range(leftLimit + enemyScriptToRandPos.width/2, rightLimit - enemyScriptToRandPos.width/2);
	}

	/// <summary>
	/// laneAvailable ends false if the ship at randomPos would overlap any reserved lane (x to y),
	/// and true otherwise, including when no lane is reserved.
	/// </summary>
	public virtual void CheckLaneAvailability(Enemy enemyScriptToCheck) {
		laneAvailable= true;
		if(reservedLanes.Count > 0) {
			if(!enemyScriptToCheck.zigZag){
				foreach(Vector3 reservedLane in reservedLanes){
					// Overlap tests: the centre, the left edge and the right edge against each
					// reserved span, and the span's left edge inside the ship's width, which catches
					// a span lying fully inside it. The bounds are strict, so touching edges count as
					// free.
					if(((randomPos > reservedLane.x  &&  randomPos < reservedLane.y)  ||
						(randomPos - enemyScriptToCheck.width/2 > reservedLane.x  &&  randomPos - enemyScriptToCheck.width/2 < reservedLane.y)  ||
						(randomPos + enemyScriptToCheck.width/2 > reservedLane.x  &&  randomPos + enemyScriptToCheck.width/2 < reservedLane.y)  ||
						(reservedLane.x > randomPos - enemyScriptToCheck.width/2  &&  reservedLane.x < randomPos + enemyScriptToCheck.width/2)))	laneAvailable= false;
				}
			}
			else {
				// Zig-zag ships also test two points 2 units in from each edge. Example: width 6
				// at x = 0 tests -1 and 1 as well as -3, 0 and 3.
				foreach(Vector3 reservedLane in reservedLanes){
					if(((randomPos > reservedLane.x  &&  randomPos < reservedLane.y)  	||
						(randomPos - enemyScriptToCheck.width/2 + 2 > reservedLane.x  &&  randomPos - enemyScriptToCheck.width/2 + 2 < reservedLane.y)  ||
						(randomPos + enemyScriptToCheck.width/2 - 2 > reservedLane.x  &&  randomPos + enemyScriptToCheck.width/2 - 2 < reservedLane.y)  ||
						(randomPos - enemyScriptToCheck.width/2 > reservedLane.x  &&  randomPos - enemyScriptToCheck.width/2 < reservedLane.y)  ||
						(randomPos + enemyScriptToCheck.width/2 > reservedLane.x  &&  randomPos + enemyScriptToCheck.width/2 < reservedLane.y)  ||
						(reservedLane.x > randomPos - enemyScriptToCheck.width/2  &&  reservedLane.x < randomPos + enemyScriptToCheck.width/2)))	laneAvailable= false;
				}
			}
		}
		else laneAvailable= true;
	}

	/// <summary>
	/// If the ship's centre or either edge falls inside a used lane and the ship is faster than
	/// that lane's stored speed, the whole choice is dropped and GetShip starts over with a new
	/// type and position; otherwise the ship is placed with affiliation -1. Ships of equal or lower
	/// speed may share a used lane.
	/// </summary>
	public virtual void CheckSpeed(Enemy shipScriptForSpeed, int thisShipNo) {	

		if(!shipScriptForSpeed.zigZag){
			foreach(Vector3 potentialShipLane in usedLanes){
				if( ((randomPos > potentialShipLane.x  &&  randomPos < potentialShipLane.y)  ||
					(randomPos - shipScriptForSpeed.width/2 > potentialShipLane.x  &&  randomPos - shipScriptForSpeed.width/2 < potentialShipLane.y)  	||
					(randomPos + shipScriptForSpeed.width/2 > potentialShipLane.x  &&  randomPos + shipScriptForSpeed.width/2 < potentialShipLane.y)) &&
					(shipScriptForSpeed.shipSpeed > potentialShipLane.z)){
					// The return keeps the dropped choice from reaching InstantiateShip below.
					GetShip();
					return;
				}
			}
		}
		else {
			foreach(Vector3 potentialShipLane in usedLanes){
				if( ((randomPos > potentialShipLane.x  &&  randomPos < potentialShipLane.y)  ||
					(randomPos - shipScriptForSpeed.width/2 + 2 > potentialShipLane.x  &&  randomPos - shipScriptForSpeed.width/2 + 2 < potentialShipLane.y)  ||
					(randomPos + shipScriptForSpeed.width/2 - 2 > potentialShipLane.x  &&  randomPos + shipScriptForSpeed.width/2 - 2 < potentialShipLane.y)  	||
					(randomPos - shipScriptForSpeed.width/2 > potentialShipLane.x  &&  randomPos - shipScriptForSpeed.width/2 < potentialShipLane.y)  ||
					(randomPos + shipScriptForSpeed.width/2 > potentialShipLane.x  &&  randomPos + shipScriptForSpeed.width/2 < potentialShipLane.y)) &&
					(shipScriptForSpeed.shipSpeed > potentialShipLane.z)){
					GetShip();
					return;
				}
			}
		}
		InstantiateShip(thisShipNo, -1, null);
	}

	/// <summary>
	/// Once moved to usedLanes, the lane no longer blocks positions in CheckLaneAvailability but
	/// still limits faster ships in CheckSpeed; Remove drops only the first equal value.
	/// </summary>
	public virtual void UnreserveLane(Vector3 unreserveLane) {
		usedLanes.Add(unreserveLane);
		reservedLanes.Remove(unreserveLane);
	}

	/// <summary>
	/// Lowers usedEnemiesNo, which SwitchWave waits on, and removes the lane from both active
	/// lists, keeping a copy in unusedLanes for reuse.
	/// </summary>
	public virtual void RemoveFromUsed(GameObject removedShip, Vector3 shipLane) {
		usedEnemiesNo--;
		unusedLanes.Add(shipLane);					
		reservedLanes.Remove(shipLane);
		usedLanes.Remove(shipLane);
	}

	/// <summary>
	/// Clears the lane lists, pauses spawning, sets Gameplay.stopWhiles so that every wait loop in
	/// this class exits, zeroes the delays, calls DestroyEnemy on each live ship and deactivates
	/// every duel spawner; allEnemies is not cleared.
	/// </summary>
	public virtual void ResetSpawner() {

		reservedLanes.Clear();
		usedLanes.Clear();
		freeLanes.Clear();
		unusedLanes.Clear();	

		spawningPaused= true;
		Gameplay.stopWhiles= true;
		gameplay.minSpawnTime= 0f;
		gameplay.maxSpawnTime= 0f;
		foreach(Enemy ship in allEnemyScripts) {		
			if(!ship.destroyed) {
				ship.DestroyEnemy();
			}
		}
		foreach(GameObject spawner in playerSpawners) {
			(spawner.GetComponent(typeof(DuelSpawner)) as DuelSpawner).Deactivate();
		}
		foreach(GameObject spawner in player2Spawners) {
			(spawner.GetComponent(typeof(DuelSpawner)) as DuelSpawner).Deactivate();
		}
		
	}

	/// <summary>
	/// Fades aSource from 0 to maxVolume at 0.5 per second, so it takes 2 s to reach 1 and 1 s to
	/// reach 0.5; it stops early if the source is destroyed or stopWhiles is set.
	/// </summary>
	public virtual IEnumerator IncreaseVolume(AudioSource aSource, float maxVolume) {
		float currentVolume= 0;
		GUI_Control.whiles+= 1;
		while(currentVolume < maxVolume  &&  aSource  && !Gameplay.stopWhiles){
			currentVolume+= Time.deltaTime/2;
			currentVolume= Mathf.Clamp(currentVolume, 0, maxVolume);
			aSource.volume= currentVolume;
			yield return null;
		}
		GUI_Control.whiles-= 1;
	}

	/// <summary>
	/// When spawners exist, destroys every pooled enemy, every icon pair except index 0 and every
	/// spawner, leaving one icon in each list as Start2pSpawn's clone source; the icon loop counts
	/// by spawners, so the icon lists must be at least that long.
	/// </summary>
	public virtual void ClearAllDuelStuff() {

		if(playerSpawners.Count > 0){
			
			ClearAllEnemies();
			
			int tempCount= playerSpawners.Count;
			int a= 0;
			for(a= tempCount-1; a>=1; a--) {			
				GameObject currentP1Icon= playerDuelIcons[a];			
				GameObject currentP2Icon= player2DuelIcons[a];
				playerDuelIcons[a]= null;
				player2DuelIcons[a]= null;
				playerDuelIcons.RemoveAt(a);
				player2DuelIcons.RemoveAt(a);
				Destroy(currentP1Icon as GameObject);
				Destroy(currentP2Icon as GameObject);
			}
			// Spawners are destroyed at every index, including 0, and the lists are then cleared
			// so that Start2pSpawn rebuilds them.
			for(a= tempCount-1; a>=0; a--) {	
				GameObject currentP1Spawner= playerSpawners[a];
				GameObject currentP2Spawner= player2Spawners[a];
				playerSpawners[a]= null;
				player2Spawners[a]= null;	
				Destroy(currentP1Spawner as GameObject);
				Destroy(currentP2Spawner as GameObject);
			}
			playerSpawners.Clear();
			player2Spawners.Clear();
		}
	}

	/// <summary>
	/// Destroys every pooled enemy, empties the three parallel lists and sets usedEnemiesNo to 0;
	/// the scripts and colliders lists are indexed up to allEnemies.Count, so all three must be the
	/// same length.
	/// </summary>
	public virtual void ClearAllEnemies() {
		
		int tempCount= allEnemies.Count;
		int a= 0;
		for(a= tempCount-1; a>=0; a--) {
			allEnemyScripts[a]= null;
			allEnemyColliders[a]= null;
		}
		allEnemyScripts.Clear();
		allEnemyColliders.Clear();
		
		for(a= tempCount-1; a>=0; a--) {
			GameObject currentEnemy= allEnemies[a];
			allEnemies[a]= null;
			Destroy(currentEnemy as GameObject);
		}
		allEnemies.Clear();
		usedEnemiesNo= 0;
	}
	
	public virtual void Main () {}
}
