using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class CrateSpawner : MonoBehaviour {
	 
	 public GameObject [] crates;
	 
	 public GameObject repairCrate;
	 
	 /// <summary>
	 /// Quads are numbered from 1 up to quadsInRow * quadsInColumn. A quad is either in this list
	 /// or held by exactly one used crate.
	 /// </summary>
	 public List<int> freeQuads 			= new List<int>();
	 
	 public int maximumCratesInWave 		;
	 
	 public List<GameObject>	 usedCrates 	= new List<GameObject>();
	 
	 [System.NonSerialized]
	 public static bool cratesSpawning;
	 
	 
	 public List<GameObject>	 freeCrates 	= new List<GameObject>();
	 
	 
	 private  float crateSize;
	 
	 
	 private  List<int>	 randomCrateNumbers 	= new List<int>();
	 
	 private  int quadsInRow;
	 
	 private  int quadsInColumn;
	 
	 private  Gameplay gameplay;
	 
	 
	 /// <summary>
	 /// This interval is scaled by gameplay.progressDifficulty before it is compared.
	 /// </summary>
	 public int rpKitsSpawnOnEvery = 10; //playterm in seconds
	 
	 private  float rpKitsSpawnedLastTime;
	 
	 
	 public void Start () {
	 
		// Every crate prefab is assumed to share the size of crates[0], which sets the grid cell
		// size.
		crateSize = crates[0].GetComponent<Crate>().size;
		
		// The repair kit timer is read from stored prefs, so the interval carries over between
		// sessions.
		rpKitsSpawnedLastTime = SecuredPlayerPrefs.GetFloat("rpKitsSpawnedLastTime",0);
		
		quadsInRow = 	Mathf.FloorToInt (Gameplay.playGroundSize.x/crateSize);
		
		// Six units of playground height are excluded from the grid rows.
		quadsInColumn = 	Mathf.FloorToInt ((Gameplay.playGroundSize.y-6)/crateSize);
		
		int quads = quadsInRow * quadsInColumn;
		
		for ( int x = 1; x <= quads; x++ )
			freeQuads.Add (x);
		
		gameplay = transform.parent.gameObject.GetComponent<Gameplay>();
		
	 }
	 

	 
	 public void Update () {
	 
	 }
	 
	 
	 public IEnumerator SpawnCrates ( int numberOfCratesToSpawn ) {
	 
	 
		cratesSpawning = true;
		
		for ( int numberOfCrate = 1; numberOfCrate <= numberOfCratesToSpawn; numberOfCrate++ ) {
			 // If no quad is free, or whiles are stopped, that crate is skipped and not retried,
			 // so fewer crates than requested may appear.
			 if (freeQuads.Count > 0 && !Gameplay.stopWhiles) {
			 
				int randomQuad = freeQuads[ Random.Range (0, freeQuads.Count) ];	
				
				// This turns the quad number into a 1-based column, whatever the row width. With 5
				// per row, quad 10 gives column 5 and row 2, and quad 7 gives column 2 and row 2.
				int randomQuadW = (randomQuad - 1) % quadsInRow + 1;
				
				int randomQuadH = Mathf.CeilToInt (randomQuad*1f/(quadsInRow*1f));
				
				
				// The grid is centred horizontally. leftStart is the world x of the grid's left
				// edge.
				float leftStart = ((Gameplay.playGroundSize.x - quadsInRow * crateSize)/2) - Gameplay.playGroundSize.x/2;
				
				
				Vector3 randomPos = new Vector3 ( leftStart + (randomQuadW * crateSize - crateSize/2),2, Gameplay.bottomLimit + 3 + (randomQuadH * crateSize - crateSize/2));
				
				
				randomCrateNumbers.Clear ();
				
				
				// A repair kit crate replaces all other choices once the sum of Stat.survivedTotal and
				// playTime exceeds the last spawn time by rpKitsSpawnOnEvery * progressDifficulty.
				// For example, 10 * 1.5 means 15 seconds.
				if ( MissionManager.stats[(int)Stat.survivedTotal]+GUI_Control.playTime-rpKitsSpawnedLastTime > rpKitsSpawnOnEvery*gameplay.progressDifficulty ) {
					
					rpKitsSpawnedLastTime = 	MissionManager.stats[(int)Stat.survivedTotal]+GUI_Control.playTime;
					
					SecuredPlayerPrefs.SetFloat("rpKitsSpawnedLastTime",rpKitsSpawnedLastTime);
					
					randomCrateNumbers.Add(0); // ADD RPKIT
					
				} else {
					 
					// Coins are always an option, so the candidate list is never empty. Each
					// number here indexes the crates array, so the prefab order must match.
					randomCrateNumbers.Add(1); //add coins crate
					 
					if ( Cannon.placedMines == 0  )				randomCrateNumbers.Add(4); //add mines crate if no mines on the ground
					
					if ( GameObject.Find("_GamePlay").GetComponent<Gameplay>().health < 1 )					randomCrateNumbers.Add(2); //add health crate if health is not full
					
					if ( WeaponManager.defaultLimitStatic < 4 )	randomCrateNumbers.Add(3); // add bullets count refill if bullets limit lower than 4
					
					if ( WeaponManager.laserAmmoLeft < WeaponManager.laserAmmoStatic )					randomCrateNumbers.Add(5); // add laser refill if laser ammo not full
					
					if ( WeaponManager.homingAmmoLeft < WeaponManager.homingAmmoStatic )					randomCrateNumbers.Add(6); // add homing refill if homing ammo not full
					
					if ( WeaponManager.clusterAmmoLeft < WeaponManager.clusterAmmoStatic )					randomCrateNumbers.Add(7); // add cluster refill if cluster ammo not full
					
					if ( WeaponManager.torpedoAmmoLeft < WeaponManager.torpedoAmmoStatic )					randomCrateNumbers.Add(8); // add torpedo refill if torpedo ammo not full
					
					if ( WeaponManager.machineGunAmmoLeft < WeaponManager.machineGunAmmoStatic )	randomCrateNumbers.Add(9); // add machine gun refill if machine gun ammo not full
					
					if ( WeaponManager.shieldAmmoLeft < WeaponManager.shieldAmmoStatic )	randomCrateNumbers.Add(10); // add shield refill if shield ammo not full
					
					if ( WeaponManager.flamethrowerAmmoLeft < WeaponManager.flamethrowerAmmoStatic )				randomCrateNumbers.Add(11); // add flamethrower refill if flamethrower ammo not full
				 }
				
				int randomCrateNo;
				
				randomCrateNo = Random.Range (0, randomCrateNumbers.Count);
				
				string randomCrateType;
				
				string randomCrateRefillWpn;
				
				randomCrateType = crates[ randomCrateNumbers[randomCrateNo] ].GetComponent<Crate>().type;
				
				randomCrateRefillWpn = crates[ randomCrateNumbers[randomCrateNo] ].GetComponent<Crate>().refillWpn;
				
				
				float randomTimeToWait;
				
				randomTimeToWait = Random.Range (0.2f, 1.5f);
				
				GameObject crateObj;
				
				crateObj = null;
				
				
				
				// A pooled crate must match both type and refillWpn. If several match, the last
				// one found is reused. A new crate is created only when none matches.
				foreach (GameObject crate in freeCrates)
						if ( crate.GetComponent<Crate>().type == randomCrateType && crate.GetComponent<Crate>().refillWpn == randomCrateRefillWpn  ) {
						crateObj = crate; 
					}
				
				if (crateObj != null){
				
					freeCrates.Remove (crateObj);
					
					crateObj.SetActive (true);
					
					crateObj.transform.position = randomPos;
					
				} else
					crateObj = (GameObject)Instantiate ( crates[randomCrateNumbers[randomCrateNo]], randomPos, Quaternion.Euler (0,180,0) );
				
				
				// The crate remembers its quad so CrateToSpajz can return it to freeQuads.
				crateObj.GetComponent<Crate>().myQuad = 	randomQuad;
				
				usedCrates.Add (crateObj); 
				
				freeQuads.Remove 	(randomQuad);
				
				
				// There is a random 0.2 to 1.5 second gap between spawns. It ends early if no
				// crate is in use or whiles are stopped.
				while ( randomTimeToWait > 0 && usedCrates.Count > 0 && !Gameplay.stopWhiles ) {
					
					randomTimeToWait -= Time.deltaTime;
					
					yield return null;
				}
				
				
			}
		}
		
		
		cratesSpawning = false;
		
	 }
	 
	 
	 /// <summary>
	 /// This reverses a spawn: the crate is moved to x = 20, its quad is freed, and it moves from
	 /// usedCrates to freeCrates. Deactivating it last lets OnEnable reset it on reuse.
	 /// </summary>
	 public void CrateToSpajz ( GameObject thisCrate, int thisCratesQuad ) {
	 
		Vector3 cratePosition = thisCrate.transform.position;
		cratePosition.x = 20;
		thisCrate.transform.position = cratePosition;	 
		
		freeQuads.Add (thisCratesQuad);
		
		usedCrates.Remove( thisCrate );
		
		freeCrates.Add ( thisCrate ); 
		 
		thisCrate.SetActive ( false );
	 }
	 
}
