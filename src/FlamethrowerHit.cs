/*
 * Moves a flamethrower shot straight forward from the moment it is enabled until it hits
 * something, covers distanceLimit, or Gameplay.stopWhiles is raised, then returns it to
 * SpajzSystem.firethrowerAmmo and parks it. Hits on layers 9, 16, 17 and 18 go to the enemy,
 * crate, boss part or enemy shot handler.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FlamethrowerHit : MonoBehaviour 
{
	public float speed = 10;
	public float relativeDistanceLimit;
	public float distanceLimit = 10;
	
	public float wpnInitialStrength = 5;
	public int wpnLevel = 1;
	private float wpnStrength;
	
	private bool didHit;
	
	private ParticleManager particleManager;
	
	public void Awake()
	{
		// Replaces the inspector value, e.g. 0.5 × a playground height of 20 gives 10.
		distanceLimit = relativeDistanceLimit * Gameplay.playGroundSize.y;
		wpnStrength = wpnInitialStrength;
		
		particleManager = (ParticleManager)GameObject.Find("ParticleManager").GetComponent(typeof(ParticleManager));
	}
	
	public void OnEnable()
	{			
		// Cleared before each pooled reuse so the new flight is not cut short.
		didHit = false;
		StartCoroutine(MoveBullet());
	}
	
	public IEnumerator MoveBullet()
	{
		float distance = 0;
		
		GUI_Control.whiles++;
		while(!didHit && distance < distanceLimit && !Gameplay.stopWhiles)
		{
			// With speed 10 and limit 10 the flame lasts about one second.
			distance += Time.deltaTime * speed;
			transform.position = transform.position + transform.forward * Time.deltaTime * speed;
				
			yield return null;
		}
		GUI_Control.whiles--;
		
		DestroyBullet();
	}
	
	public void OnTriggerEnter(Collider other)
	{
		// Because && binds before ||, the vulnerable check applies only to layer 9.
		if(other.collider.gameObject.layer == 9 && other.collider.gameObject.GetComponent<EnemyCollider>().vulnerable
			|| other.collider.gameObject.layer == 17 || other.collider.gameObject.layer == 18 || other.collider.gameObject.layer == 16)
		{
			if(other.collider.gameObject.layer == 9)
				((Enemy)other.collider.gameObject.GetComponent<EnemyCollider>().uberparent.GetComponent(typeof(Enemy))).HitEnemy(wpnStrength, "f");
			else if(other.collider.gameObject.layer == 16)
				((Crate)other.collider.gameObject.GetComponent(typeof(Crate))).HitCrate(wpnStrength, "m");
			else if(other.collider.gameObject.layer == 17)
				((BossParts)other.collider.gameObject.GetComponent(typeof(BossParts))).HitBoss(wpnStrength/2, new Vector3(100, 0, 0), "Flamethrower");
			else if(other.collider.gameObject.layer == 18)
				((EnemyWeaponInfo)other.collider.gameObject.GetComponent(typeof(EnemyWeaponInfo))).HitBullet(wpnStrength);
			
			// Ends the movement loop on its next frame; more triggers in the same frame still deal
			// damage.
			didHit = true;
			particleManager.PlayParticle("FthrowerHit", transform.position);
		}
	}
	
	public void DestroyBullet()
	{
		SpajzSystem.firethrowerAmmo.Add(gameObject);
		
		transform.position = new Vector3(20, transform.position.y, transform.position.z);
		gameObject.SetActive(false);
	}
}
