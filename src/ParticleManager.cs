/*
 * Pools particle effects by name so that repeated effects reuse finished objects instead of
 * creating new ones. PlayParticle maps an effect name to its prefab and pool list, then takes an
 * idle object from that list or instantiates the prefab. It then clears the object and starts the
 * PlayParticleSystem coroutine. The coroutine plays the system and waits until it dies or
 * Gameplay.stopWhiles is set. It then puts the object back on the same list and deactivates it.
 * Machine-gun effects are capped by counters that only grow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ParticleManager : MonoBehaviour {
	/// <summary>
	/// Caps on how many machine-gun hit and miss objects may ever be instantiated; once a cap is
	/// reached, a request that finds its pool empty plays nothing.
	/// </summary>
	public int mgunMissLimit, mgunHitLimit;
	/// <summary>
	/// Only ever incremented, so these count instances created over this component's lifetime, not
	/// the ones currently playing.
	/// </summary>
	private int instantiatedMgunMiss = 0, instantiatedMgunHit = 0;
	public GameObject xplosionPrtObj, casetXplosionPrtObj, splashXplosionPrtObj, mineXplosionPrtObj, splashPrtObj, coastHitPrtObj, projectileHitPrtObj, machineGunHitPrtObj, machineGunMissPrtObj, coinsHitPrtObj, enemyDamagedPrtObj, shieldHitPrtObj, fthrowerImpactPrtObj;
	/// <summary>
	/// Each list holds inactive, finished instances ready for reuse; being public and serialized,
	/// they can also be filled in the Inspector.
	/// </summary>
	public List<GameObject> xplosionParticles = new List<GameObject>();
	public List<GameObject> casetXplosionParticles = new List<GameObject>();
	public List<GameObject> splashXplosionParticles = new List<GameObject>();
	public List<GameObject> mineXplosionParticles = new List<GameObject>();
	public List<GameObject> splashParticles = new List<GameObject>();
	public List<GameObject> coastHitParticles = new List<GameObject>();
	public List<GameObject> projectileHitParticles = new List<GameObject>();
	public List<GameObject> coinsHitParticles = new List<GameObject>();
	public List<GameObject> machineGunHitParticles = new List<GameObject>();
	public List<GameObject> machineGunMissParticles = new List<GameObject>();
	public List<GameObject> enemyDamagedParticles = new List<GameObject>();
	public List<GameObject> shieldHitParticles = new List<GameObject>();
	public List<GameObject> fthrowerParticles = new List<GameObject>();
	
	public void Start () {
	
	}

	/// <summary>
	/// Unknown names fall to default and play nothing. Most cases take from the end of their list,
	/// so the object freed most recently is reused first.
	/// </summary>
	public void PlayParticle (string which, Vector3 at) {
		GameObject tempPrtToPlay = null;
		List<GameObject> psParticleList = null;

		switch(which) {
			case "EnemyXplosion":
				psParticleList = xplosionParticles;
				if(xplosionParticles.Count > 0) {
					tempPrtToPlay = xplosionParticles[xplosionParticles.Count-1];
					xplosionParticles.RemoveAt(xplosionParticles.Count-1);
					tempPrtToPlay.SetActive(true);
					tempPrtToPlay.transform.position = at;
				} else {
					tempPrtToPlay = (GameObject) Instantiate(xplosionPrtObj, at, Quaternion.identity);
				}
				break;
			
			case "CasetXplosion":
				psParticleList = casetXplosionParticles;
				if(casetXplosionParticles.Count > 0) {
					tempPrtToPlay = casetXplosionParticles[casetXplosionParticles.Count-1];
					casetXplosionParticles.RemoveAt(casetXplosionParticles.Count-1);
					tempPrtToPlay.SetActive(true);
					tempPrtToPlay.transform.position = at;
				} else {
					// The three explosion variants here are spawned rotated 270 degrees about X;
					// reused objects keep their existing rotation, since only position is reset.
					tempPrtToPlay = (GameObject) Instantiate(casetXplosionPrtObj, at, Quaternion.Euler(270, 0, 0));
				}
				break;

			case "SplashXplosion":
				psParticleList = splashXplosionParticles;
				if(splashXplosionParticles.Count > 0) {
					// Only this pool takes from the front, while finished objects are added at the
					// back, so splashes cycle through the longest-idle instance first.
					tempPrtToPlay = splashXplosionParticles[0];
					splashXplosionParticles.RemoveAt(0);
					tempPrtToPlay.SetActive(true);
					tempPrtToPlay.transform.position = at;
				} else {
					tempPrtToPlay = (GameObject) Instantiate(splashXplosionPrtObj, at, Quaternion.Euler(270, 0, 0));
				}
				break;
			
			case "MineXplosion":
				psParticleList = mineXplosionParticles;
				if(mineXplosionParticles.Count > 0) {
					tempPrtToPlay = mineXplosionParticles[mineXplosionParticles.Count-1];
					mineXplosionParticles.RemoveAt(mineXplosionParticles.Count-1);
					tempPrtToPlay.SetActive(true);
					tempPrtToPlay.transform.position = at;
				} else {
					tempPrtToPlay = (GameObject) Instantiate(mineXplosionPrtObj, at, Quaternion.Euler(270, 0, 0));
				}
				break;
				
			case "HitSplash":
				psParticleList = splashParticles;
				if(splashParticles.Count > 0) {
					tempPrtToPlay = splashParticles[splashParticles.Count-1];
					splashParticles.RemoveAt(splashParticles.Count-1);
					tempPrtToPlay.SetActive(true);
					tempPrtToPlay.transform.position = at;
				} else {
					tempPrtToPlay = (GameObject) Instantiate(splashPrtObj, at, Quaternion.identity);
				}
				break;
				
			case "HitCoast":
				psParticleList = coastHitParticles;
				if(coastHitParticles.Count > 0) {
					tempPrtToPlay = coastHitParticles[coastHitParticles.Count-1];
					coastHitParticles.RemoveAt(coastHitParticles.Count-1);
					tempPrtToPlay.SetActive(true);
					tempPrtToPlay.transform.position = at;
				} else {
					tempPrtToPlay = (GameObject) Instantiate(coastHitPrtObj, at, Quaternion.identity);
				}
				break;
				
			case "ProjectileHit":
				psParticleList = projectileHitParticles;
				if(projectileHitParticles.Count > 0) {
					tempPrtToPlay = projectileHitParticles[projectileHitParticles.Count-1];
					projectileHitParticles.RemoveAt(projectileHitParticles.Count-1);
					tempPrtToPlay.SetActive(true);
					tempPrtToPlay.transform.position = at;
				} else {
					tempPrtToPlay = (GameObject) Instantiate(projectileHitPrtObj, at, Quaternion.identity);
				}
				break;

			case "EnemyDamaged":
				psParticleList = enemyDamagedParticles;
				if(enemyDamagedParticles.Count > 0) {
					tempPrtToPlay = enemyDamagedParticles[enemyDamagedParticles.Count-1];
					enemyDamagedParticles.RemoveAt(enemyDamagedParticles.Count-1);
					tempPrtToPlay.SetActive(true);
					tempPrtToPlay.transform.position = at;
				} else {
					tempPrtToPlay = (GameObject) Instantiate(enemyDamagedPrtObj, at, Quaternion.identity);
				}
				break;

			case "MachineGunHit":
				psParticleList = machineGunHitParticles;
				if(machineGunHitParticles.Count > 0) {
					tempPrtToPlay = machineGunHitParticles[machineGunHitParticles.Count-1];
					machineGunHitParticles.RemoveAt(machineGunHitParticles.Count-1);
					tempPrtToPlay.SetActive(true);
					tempPrtToPlay.transform.position = at;
				} else if (instantiatedMgunHit < mgunHitLimit) {
					instantiatedMgunHit++;
					tempPrtToPlay = (GameObject) Instantiate(machineGunHitPrtObj, at, Quaternion.identity);
				}
				break;
				
			case "MachineGunMiss":
				// Misses whose x lies outside the open range between Gameplay.leftLimit and
				// Gameplay.rightLimit are dropped before the pool is touched.
				if (at.x < Gameplay.rightLimit  &&  at.x > Gameplay.leftLimit) {
					psParticleList = machineGunMissParticles;
					if(machineGunMissParticles.Count > 0) {
						tempPrtToPlay = machineGunMissParticles[machineGunMissParticles.Count-1];
						machineGunMissParticles.RemoveAt(machineGunMissParticles.Count-1);
						tempPrtToPlay.SetActive(true);
						tempPrtToPlay.transform.position = at;
					} else if (instantiatedMgunMiss < mgunMissLimit) {
						instantiatedMgunMiss++;
						tempPrtToPlay = (GameObject) Instantiate(machineGunMissPrtObj, at, Quaternion.identity);
					}
				}
				break;
			
			case "CoinsHit":
				psParticleList = coinsHitParticles;
				if(coinsHitParticles.Count > 0) {
					tempPrtToPlay = coinsHitParticles[coinsHitParticles.Count-1];
					coinsHitParticles.RemoveAt(coinsHitParticles.Count-1);
					tempPrtToPlay.SetActive(true);
					tempPrtToPlay.transform.position = at;
				} else {
					tempPrtToPlay = (GameObject) Instantiate(coinsHitPrtObj, at, Quaternion.identity);
				}
				break;

			case "ShieldHit":
				psParticleList = shieldHitParticles;
				if(shieldHitParticles.Count > 0) {
					tempPrtToPlay = shieldHitParticles[shieldHitParticles.Count-1];
					shieldHitParticles.RemoveAt(shieldHitParticles.Count-1);
					tempPrtToPlay.SetActive(true);
					tempPrtToPlay.transform.position = at;
				} else {
					tempPrtToPlay = (GameObject) Instantiate(shieldHitPrtObj, at, Quaternion.identity);
				}
				break;

			case "FthrowerHit":
				psParticleList = fthrowerParticles;
				if(fthrowerParticles.Count > 0) {
					tempPrtToPlay = fthrowerParticles[fthrowerParticles.Count-1];
					fthrowerParticles.RemoveAt(fthrowerParticles.Count-1);
					tempPrtToPlay.SetActive(true);
					tempPrtToPlay.transform.position = at;
				} else {
					tempPrtToPlay = (GameObject) Instantiate(fthrowerImpactPrtObj, at, Quaternion.identity);
				}
				break;
				
			default:
				break;
		}
		
		// Null when the name is unknown, the miss was out of range or a machine-gun cap was hit.
		// The object's root must carry a ParticleSystem, or myPS is null and Clear throws.
		if (tempPrtToPlay) {
			ParticleSystem myPS = (ParticleSystem) tempPrtToPlay.GetComponent(typeof(ParticleSystem));
			// Clears particles left over from a previous use before the system plays again.
			myPS.Clear();
			StartCoroutine(PlayParticleSystem(myPS, psParticleList));
		}
	}

	/// <summary>
	/// Polls once per frame; GUI_Control.whiles counts how many of these waits are currently
	/// running.
	/// </summary>
	public IEnumerator PlayParticleSystem (ParticleSystem psToPlay, List<GameObject> myList) {
		psToPlay.Play();
		GUI_Control.whiles++;
		// Setting Gameplay.stopWhiles ends the wait early and returns the object to its pool even
		// in the middle of the effect.
		while (psToPlay.IsAlive()   &&   !Gameplay.stopWhiles) {
			yield return null;
		}
		GUI_Control.whiles--;
		psToPlay.Clear();
		psToPlay.Stop();
		// The object goes back to the list PlayParticle chose, so a freshly instantiated object
		// joins that pool after its first play.
		myList.Add(psToPlay.gameObject);
		psToPlay.gameObject.SetActive(false);
	}
}
