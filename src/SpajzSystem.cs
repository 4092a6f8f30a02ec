/*
 * Declares static object lists and a laser reference that any code can reach as SpajzSystem
 * members. Being static, they outlive any single instance. The class itself only sets laserWpn on
 * Awake.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SpajzSystem : MonoBehaviour {
	public static List<GameObject> defaultAmmo = new List<GameObject>();
	public static List<GameObject> casetAmmo = new List<GameObject>();
	public static List<GameObject> homingAmmo = new List<GameObject>();
	public static List<GameObject> minesAmmo = new List<GameObject>();
	public static List<GameObject> mGunAmmo = new List<GameObject>();
	public static List<GameObject> firethrowerAmmo = new List<GameObject>();
	public static List<GameObject> torpedoAmmo = new List<GameObject>();

	public static List<GameObject> targetList = new List<GameObject>();
	
	public static List<ParticleSystem> targetPSystemList = new List<ParticleSystem>();
	
	public static List<GameObject> existingMines = new List<GameObject>();
	
	public static List<GameObject> enemyDefaultAmmo = new List<GameObject>();
	public static List<GameObject> enemyTorpedoAmmo = new List<GameObject>();
	public static List<GameObject> enemyBossBulletAmmo = new List<GameObject>();
	
	public static List<GameObject> effects = new List<GameObject>();
	
	public static GameObject laserWpn;
	
	public void Awake () {
		// GameObject.Find matches by name among active objects only and yields null if none is
		// found; each Awake overwrites the shared reference.
		laserWpn = GameObject.Find("Wpn_Laser");
	}
}
