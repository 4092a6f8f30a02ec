/*
 * Moves an enemy shot, lets player fire damage it, and on its end either hands it back to a pool
 * or destroys it. LaunchWpn records which side fired the shot and starts MoveWeapon. Straight
 * shots slide forward by transform. An "Airplane" shot first moves kinematically, then hands over
 * to physics, grows as it takes off, and homes on a coast target and later on a left or right
 * target, while FixedUpdate raises its turn rate and lowers its speed. HitBullet and
 * OnTriggerEnter both end in DestroyWpn, which sets bulletStop so the movement loop exits.
 * GUI_Control.whiles is raised while each loop runs and lowered after it, and Gameplay.stopWhiles
 * ends the loops early.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyWeaponInfo : MonoBehaviour 
{
	public float speed;
	public float healthImpact;
	/// <summary>
	/// Stays -1 until LaunchWpn sets it; OnTriggerEnter damages only colliders whose affiliation
	/// differs from this value.
	/// </summary>
	public int affiliation = -1;
	public string type;
	public GameObject myMesh;
	public GameObject myParticleObj;
	private ParticleSystem myParticle;
	private ParticleManager particleManager;
	
	private bool bulletStop;
	
	public float health;
	/// <summary>
	/// Refilled from health in Awake and again at the end of DestroyWpn, so a pooled shot returns
	/// with full health.
	/// </summary>
	private float healthRemaining;
	
	/// <summary>
	/// usedSpeed and usedTorque are used only by "Airplane" shots; OnEnable resets them,
	/// FixedUpdate ramps them, and MoveWeapon reads them every frame.
	/// </summary>
	private float usedSpeed;
	private float usedTorque;
	public float homingPlaneTorque = 5;
	
	private bool destroying;
	
	public void Awake()
	{
		// Requires a scene object named ParticleManager that carries that component.
		particleManager = (ParticleManager)GameObject.Find("ParticleManager").GetComponent(typeof(ParticleManager));
		myParticle = (ParticleSystem)myParticleObj.GetComponent(typeof(ParticleSystem));
		
		healthRemaining = health;
	}
	
	public void OnEnable()
	{
		// With speed 4 the plane starts at 6 and loses 2 per second down to 2 (speed/2) after 2
		// seconds, while its turn rate climbs at 2 per second to the default homingPlaneTorque of
		// 5 after 2.5 seconds.
		if(type == "Airplane")
		{
			usedSpeed = speed *1.5f;
			usedTorque = 0;
		}
		// A shot reused from the pool is not being destroyed.
		destroying = false;
	}
	
	public void Update()
	{
		// Pauses the shot's sound while timeScale is 0 and resumes it afterwards, but leaves it
		// alone once destroying is set.
		if(gameObject.GetComponent(typeof(AudioSource)) && !destroying)
		{
			if(Time.timeScale == 0 && audio.isPlaying)
				audio.Pause();
			else if(Time.timeScale > 0 && !audio.isPlaying)
				audio.Play();
		}
	}
	
	public void FixedUpdate()
	{
		// Acts only after MoveWeapon has cleared isKinematic, so the ramps start when physics
		// takes over.
		if(type == "Airplane" && !rigidbody.isKinematic)
		{
			//accel
			if(usedTorque < homingPlaneTorque)
			{
				usedTorque += Time.fixedDeltaTime * 2;
				usedTorque = Mathf.Clamp(usedTorque, 0, homingPlaneTorque);
			}
				
			//deccel
			if(usedSpeed > speed/2)
			{
				usedSpeed -= Time.fixedDeltaTime * 2;
				usedSpeed = Mathf.Clamp(usedSpeed, speed/2, speed);
			}
		}
	}
	
	public void LaunchWpn(int myAff)
	{
		affiliation = myAff;
		
		// Movement runs as a coroutine until bulletStop is set or the global stop flag is raised.
		StartCoroutine("MoveWeapon");
	}
	
	public IEnumerator MoveWeapon()
	{
		bulletStop = false;
		
		// These types have no bounds check; only bulletStop or stopWhiles ends their loop.
		if(type == "BossBullet" || type == "Torpedo" || type == "Cannon" || type == "Missile")
		{
			
			GUI_Control.whiles++;
			while(!bulletStop && !Gameplay.stopWhiles)
			{			
				transform.position = transform.position + transform.forward * speed * Time.deltaTime;			
				
				yield return null;
			}
			GUI_Control.whiles--;
		}
		
		else if (type == "Airplane")
		{
			// The coast-hit step below turns the collider off, so it is turned on again at launch.
			collider.enabled = true;
			rigidbody.detectCollisions = true;
			// The plane starts kinematic and moved by transform, possibly still parented, and is
			// handed to physics after 2.8 units.
			rigidbody.isKinematic = true;
			
			
			GameObject myHomingTarget = GameObject.Find("PlaneCoastTarget");
			bool targetChanged = false;
			Quaternion targetRotation = new Quaternion();
			
			float distanceTraveled = 0;
			bool movementCompensated = false;
			
			float scaleFactor = 1;
			Vector3 initialScale = myMesh.transform.localScale;
			
			
			bool planeTookOff = false;
			
			GUI_Control.whiles++;
			// The loop also ends once the plane leaves the area where |x| < 15 and |z| < 17.
			while(!bulletStop && !Gameplay.stopWhiles && Mathf.Abs(transform.position.x) < 15 && Mathf.Abs(transform.position.z) < 17)
			{	
				
				if(rigidbody.isKinematic)	//moves weapon as a kinematic object
				{
					//shifts the object foward to compensate for evasive distance
					
					if (distanceTraveled < 2.8f)
						{
							transform.position = transform.position + transform.forward * (Time.deltaTime * speed);	
							// At speed 4 and 60 fps each frame adds about 0.067, so roughly 42
							// frames pass before the else branch unparents the plane and frees it
							// to physics.
							distanceTraveled += Time.deltaTime * speed;
						}
					else
					{
						transform.position = transform.position + transform.forward * (Time.deltaTime * speed);
						transform.parent = null;
						rigidbody.isKinematic = false;
					}	
						
					
					yield return null;	
				}
				
				else	//moves weapon as a rigidbody
				{		
					// Adds one extra forward step on the first physics frame.
					if(!movementCompensated)
					{
						transform.position = transform.position + transform.forward * (Time.deltaTime * speed);
							
						movementCompensated = true;
					}
					
					// The target is taken at the plane's own height, so homing only turns it in
					// the horizontal plane.
					Vector3 myHomingTransform = new Vector3(myHomingTarget.transform.position.x, transform.position.y, myHomingTarget.transform.position.z);
					
					if(!targetChanged)
					{
						float targetDistance = (transform.position - myHomingTransform).magnitude;
						
						// Within 1.7 units of the coast target, Random.Range(0, 2) picks 0 or 1
						// for the right or left target; the mesh is hidden, the coast takes a hit,
						// the plane can no longer be shot, and any lock-on is released, once
						// because of targetChanged.
						if(targetDistance < 1.7f)
						{
							int randomTarget = Random.Range(0, 2);
							if(randomTarget == 0)
								myHomingTarget = GameObject.Find("PlaneRightTarget");
							else
								myHomingTarget = GameObject.Find("PlaneLeftTarget");
							targetChanged = true;
							
							//hide render
							((RenderQueue)myMesh.GetComponent(typeof(RenderQueue))).ChangeRenderQueue(40000);
							
							
							//hit coast
							Vector3 hitPosition = new Vector3(transform.position.x, 1.3f, transform.position.z);
							GameObject.Find("Env_CoastCollider").GetComponent<Coast>().HitCoastArbitrary(hitPosition, 0.25f);
							
							//disallow hit
							collider.enabled = false;
							
							//untarget
							if(gameObject.GetComponent(typeof(EnemyCollider)) && ((EnemyCollider)gameObject.GetComponent(typeof(EnemyCollider))).locked)
								DestroyParentedHomingTarget();
						}
					}
					
					//plane taking off code
					if(!planeTookOff)
					{
						// Scale grows by half of deltaTime each frame, from 1 to 1.3 in 0.6
						// seconds; the clamp makes the exact 1.3 comparison reachable.
						scaleFactor += Time.deltaTime/2;
						scaleFactor = Mathf.Clamp(scaleFactor, 0, 1.3f);
					
						myMesh.transform.localScale = initialScale * scaleFactor;
						
						if(scaleFactor == 1.3f)
						{
							//adjust render
							((RenderQueue)myMesh.GetComponent(typeof(RenderQueue))).ChangeRenderQueue(27);
								
							planeTookOff = true;
							
							//start smoke
							myParticle.Play();
						}
					}
					
					// Velocity is set again every frame from usedSpeed as FixedUpdate lowers it.
					rigidbody.velocity = transform.forward * usedSpeed;
					
					//homing
					targetRotation = Quaternion.LookRotation(myHomingTransform - transform.position);
					// usedTorque caps how many degrees the plane turns toward the target per
					// frame.
					rigidbody.MoveRotation(Quaternion.RotateTowards(transform.rotation, targetRotation, usedTorque));
					
					yield return null;	
				}
			}
			GUI_Control.whiles--;
			
			//destroys airplanes
			if(Mathf.Abs(transform.position.x) > 15 || !(Mathf.Abs(transform.position.z) <= 17))
				Destroy(gameObject);
		}
		
		if(Gameplay.stopWhiles)
			StartCoroutine(DestroyWpn());
	}
	
	public void HitBullet(float hitStrength)
	{
		healthRemaining -= hitStrength;
		// Health never goes below zero, so the explosion below fires on the hit that empties it,
		// and only once for a shot already being destroyed.
		healthRemaining = Mathf.Clamp(healthRemaining, 0, health);
		
		// Random pitch between 0.8 and 1.2 varies the explosion sound.
		float pitch = Random.Range(0.8f, 1.2f);
		
		if(healthRemaining == 0 && !destroying)
		{
			if(type == "Airplane")
			{
				MissionManager.stats[(int)Stat.airplanesDestroyedLocal]++;
				particleManager.PlayParticle("EnemyXplosion", new Vector3(transform.position.x, 3, transform.position.z));
			}
			else
			{
				// A Cannon shot counts toward no stat but still shows the hit effect.
				if(type == "Torpedo")
					MissionManager.stats[(int)Stat.torpedosDestroyedLocal]++;
				else if(type == "BossBullet")
					MissionManager.stats[(int)Stat.bulletsDestroyedLocal]++;
				else if(type == "Missile")
					MissionManager.stats[(int)Stat.missilesDestroyedLocal]++;	
				
				particleManager.PlayParticle("ProjectileHit", new Vector3(transform.position.x, 3, transform.position.z));
			}
			SoundManager.PlaySFX(SoundManager.Load("ExplosionWaterSpl EXP026401"), 0.5f, pitch);
			
			StartCoroutine(DestroyWpn());	
		}
	}
	
	public IEnumerator DestroyWpn()
	{
		// A second hit in the same step finds the shot already going, so it is pooled once.
		if(destroying)
			yield break;
		destroying = true;
		
		// MoveWeapon sees this flag and leaves its loop on its next frame.
		bulletStop = true;
		
		myMesh.renderer.enabled = false;
		collider.enabled = false;
		
		//untarget
		if(gameObject.GetComponent(typeof(EnemyCollider)) && ((EnemyCollider)gameObject.GetComponent(typeof(EnemyCollider))).locked)
		{
			DestroyParentedHomingTarget();
		}
		
		// Waits for the smoke already emitted to finish after Stop before the shot is pooled.
		if(myParticle)
		{
			myParticle.Stop();
			
			GUI_Control.whiles++;
			while(myParticle.isPlaying && !Gameplay.stopWhiles)
				yield return null;
			GUI_Control.whiles--;
		}
		
		// Cannon and Torpedo shots go back to the SpajzSystem lists for reuse; the other types are
		// destroyed.
		if(type == "Cannon")
			SpajzSystem.enemyDefaultAmmo.Add(gameObject);
		else if(type == "Torpedo")
			SpajzSystem.enemyTorpedoAmmo.Add(gameObject);
		else if(type == "BossBullet")
			Destroy(gameObject);
		else if(type == "Missile")
			Destroy(gameObject);	
		else if(type == "Airplane")
			Destroy(gameObject);
		
		healthRemaining = health;
		
		collider.enabled = true;
		myMesh.renderer.enabled = true;
		
		gameObject.SetActive(false);
		// x 20 lies beyond the |x| < 15 bound used by MoveWeapon.
		gameObject.transform.position = new Vector3(20, 0, 0);
	}
	
	public void DestroyParentedHomingTarget()
	{
		// Needs a child named "Target(Clone)" with a "targgeting_system/target_ripple" particle
		// system; the marker is detached, parked at x 20, stopped, and returned to the SpajzSystem
		// target lists.
		gameObject.GetComponent<EnemyCollider>().locked = false;
		
		GameObject targetObj = transform.Find("Target(Clone)").gameObject;
		ParticleSystem targetPSystem = (ParticleSystem)targetObj.transform.Find("targgeting_system/target_ripple").GetComponent(typeof(ParticleSystem));
		
		targetObj.transform.parent = null;
		targetObj.transform.position = new Vector3(20, targetObj.transform.position.y, targetObj.transform.position.z);
						
		targetPSystem.Stop();
		
		SpajzSystem.targetList.Add(targetObj);
		SpajzSystem.targetPSystemList.Add(targetPSystem);
		
		targetObj.SetActive(false);
	}
	
	
	public void OnTriggerEnter(Collider other)
	{
		EnemyCollider enemyColliderScript = (EnemyCollider)other.gameObject.GetComponent(typeof(EnemyCollider));
		
		if(enemyColliderScript && enemyColliderScript.affiliation != affiliation)
		{
			((Enemy)enemyColliderScript.uberparent.GetComponent(typeof(Enemy))).HitEnemy(1.5f, affiliation.ToString());
			particleManager.PlayParticle("ProjectileHit", new Vector3(transform.position.x, 3, transform.position.z));
			SoundManager.PlaySFX(SoundManager.Load("ExplosionWaterSpl EXP026401"), 0.5f, 1);
			StartCoroutine(DestroyWpn());	
		}
	}
}
