/*
 * Drives a continuous laser beam along this object's forward axis. Start sizes the beam from the
 * playground height, builds the layer mask and then deactivates the object. Each Update raycasts
 * along the beam, shortens it to the first valid hit, applies per-frame damage by the hit's layer
 * and plays a burn sound. SwitchLaserLength and the laserLengthDefault flag let Update put the
 * beam back to full length and stop the sound once nothing is hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class LinearWpnInfo : MonoBehaviour {
	
	public float wpnInitialStrength			= 1.0f;
	public int wpnLevel							= 1;				//	1, 2 or 3: 1: laser power, 2: cd time, 3: projectile speed, maybe two shots for homing missile
	
	[System.NonSerialized]
	public static float laserStrengthAdjustment = 1.0f;
	
	private float wpnStrength;
	public float relativeLaserDistance;
	public GameObject laserScaler;
	public GameObject laserPlaneMain;
	public GameObject laserPlaneSecondary;
	public GameObject laserHitParticleObj;
	
	private Ray laserRay;
	public int cratesMask													= (1 << 16);   // layer 16 crates
	public int enemyMask													= (1 << 9);   // layer 9 collider
	public int bossMask														= (1 << 17);   // layer 17 bosses
	public int bossBulletMask												= (1 << 18);   // layer 18 bullets
	private int layerMask;
	private RaycastHit hit;
	private bool laserLengthDefault;
	private bool burningAudioIsPlaying		= false;
	private float laserDistance;
	
	public virtual void Awake(){
		
		wpnStrength = wpnInitialStrength;
		
	}
	
	public virtual IEnumerator Start(){
		
		// Relies on Gameplay having set playGroundSize first; with relativeLaserDistance 0.5 and a
		// playground 20 units tall, the beam reaches 10 units.
		laserDistance = relativeLaserDistance*Gameplay.playGroundSize.y;
		StartCoroutine( SwitchLaserLength(laserDistance) );
		
		
		layerMask = cratesMask | enemyMask | bossMask | bossBulletMask;
		
		laserRay = new Ray(transform.position, transform.forward);
		
		laserLengthDefault = true;
		
		//avoid material conflict
		laserPlaneMain.GetComponent<MaterialMotion>().AffectSharedMaterial = false;
		yield return null;
		laserPlaneMain.GetComponent<MaterialMotion>().AffectSharedMaterial = true;
		laserPlaneSecondary.GetComponent<MaterialMotion>().AffectSharedMaterial = false;
		yield return null;
		laserPlaneSecondary.GetComponent<MaterialMotion>().AffectSharedMaterial = true;
		
		// Setup runs once while the object is active, then the object hides itself until something
		// else enables it.
		gameObject.SetActive(false);
	}
	
	public virtual void Update(){
		
		laserRay.origin = transform.position;
		laserRay.direction = transform.forward;
		
		if(Physics.Raycast(laserRay, out hit, laserDistance, layerMask)){
			// A layer 9 collider counts only while its EnemyCollider is vulnerable; otherwise it
			// still blocks the ray and the beam falls back to its full length.
			if((hit.collider.gameObject.layer == 9 && hit.collider.gameObject.GetComponent<EnemyCollider>().vulnerable) || hit.collider.gameObject.layer == 17 || hit.collider.gameObject.layer == 18 || hit.collider.gameObject.layer == 16){
			
				if(!burningAudioIsPlaying){
					SoundManager.PlaySFX(laserHitParticleObj, SoundManager.Load("AJ_Digital_Crackle_Burn_Bought"), true, 1.0f);
					burningAudioIsPlaying = true;
				}
				StartCoroutine( SwitchLaserLength( hit.distance ) );
				
				// Damage is scaled by Time.deltaTime, so it accrues per second; with wpnStrength 2
				// and a 0.02 s frame, an enemy takes 0.04, a crate 0.06, a boss 0.02 and a bullet
				// about 0.042.
				if(hit.collider.gameObject.layer == 9)
					hit.collider.gameObject.GetComponent<EnemyCollider>().uberparent.GetComponent<Enemy>().HitEnemy(wpnStrength*Time.deltaTime, "l");
				else if(hit.collider.gameObject.layer == 16)
					hit.collider.gameObject.GetComponent<Crate>().HitCrate(wpnStrength*1.5f*Time.deltaTime, "l");
				else if(hit.collider.gameObject.layer == 17)
					hit.collider.gameObject.GetComponent<BossParts>().HitBoss(wpnStrength*Time.deltaTime/2, new Vector3(100, 0, 0), "Laser");
				else if(hit.collider.gameObject.layer == 18) 
					hit.collider.gameObject.GetComponent<EnemyWeaponInfo>().HitBullet(wpnStrength*1.3f*Time.deltaTime*0.8f);
				return;
			}
		}
		
		if(!laserLengthDefault){
			StartCoroutine( SwitchLaserLength(laserDistance) );
			laserLengthDefault = true;
			SoundManager.StopSFXObject(laserHitParticleObj);
			burningAudioIsPlaying = false;
		}
		
	}
	
	public virtual IEnumerator SwitchLaserLength(float newLength){
		
		laserScaler.transform.localScale		= new Vector3(laserScaler.transform.localScale.x, laserScaler.transform.localScale.y, newLength);
		laserPlaneMain.renderer.material.SetTextureScale("_MainTex", new Vector2(1, newLength*0.003f));
		laserPlaneSecondary.renderer.material.SetTextureScale("_MainTex", new Vector2(1, newLength*0.035f));
		laserHitParticleObj.transform.position	= transform.position + transform.forward*newLength;
		
		
		//avoid material conflict
		if(newLength == laserDistance){
			laserPlaneSecondary.GetComponent<MaterialMotion>().AffectSharedMaterial = false;
			yield return null;
			laserPlaneSecondary.GetComponent<MaterialMotion>().AffectSharedMaterial = true;
		}
		
		// Any length other than laserDistance clears laserLengthDefault, so Update restores the
		// full beam once the hit ends.
		if(newLength != laserDistance)
			laserLengthDefault = false;
		
	}
		
	public virtual void OnDisable(){
		
		// Clearing these on disable makes the first Update after re-enabling reset the beam length
		// and stop the burn sound if nothing is hit.
		laserLengthDefault				= false;
		burningAudioIsPlaying			= false;
		
	}
	
	public virtual void Main(){
		
	}
	
}
