/*
 * Runs one part of a boss, whether breakable or not. Each frame, Update compares the part's x
 * position with fractions of the play width to fire its weapon at most twice. It also turns the
 * part's collider off when the part leaves the play bounds and back on when it returns. HitBoss
 * lowers the remaining health, shows damaged meshes at 60 percent and calls DestroyBossPart at
 * zero, which reports essentialsGroup to the Boss on parentBoss. Start has to run first because it
 * caches the spawner and particle manager and fills healthRemaining. Update and GunShoot share
 * didShootOnce and didShootTwice to limit firing.
 */
using UnityEngine;

[System.Serializable]
public class BossParts : MonoBehaviour
{
    public GameObject parentBoss;
    public GameObject[] myNormalMeshes;
    public GameObject[] myDestroyedMeshes;
    public GameObject[] myDamagedMeshes;
    public bool destroyable = true; //Set to false if this part is unbreakable (shields and strong outer armors).
    public float health;
    /// <summary>
    /// Passed to the Boss's CheckEssentials when this part is destroyed through DestroyBossPart.
    /// </summary>
    public int essentialsGroup = 0;
    public GameObject shootParticlesObj;
    public ParticleSystem shootParticles;
    public bool shooting = false;
    /// <summary>
    /// Any Inspector value is overwritten in Start.
    /// </summary>
    public float shootWhenAt = 0.0f;
    public bool shootOnce = false;
    
    public GameObject weapon;
    /// <summary>
    /// Matched by exact string against "Bullet", "Missile" and "Airplane". Any other value fires
    /// with no sound and no speed override.
    /// </summary>
    public string myProjectileType = "Bullet";
    public float projectileSpeed = 4;
    public GameObject bulletOrigin;
    
    public bool damaged = false;
    public bool destroyed = false;
    /// <summary>
    /// A value of 1 measures shot thresholds up from leftLimit. Every other value measures them
    /// down from rightLimit.
    /// </summary>
    public int hDirection;
    public bool didShootOnce = false;
    public bool didShootTwice = false;
	public GameObject myShield;

    /// <summary>
    /// Kept between 0 and health by the clamp in HitBoss.
    /// </summary>
    private float healthRemaining;
    private ParticleManager particleManager;
    private EnemySpawner spawnerScript;
	
	public virtual void  Start (){
		spawnerScript = ((EnemySpawner)(GameObject.Find("Spawner").GetComponent(typeof(EnemySpawner))));
		// Only destroyable parts are registered here, and both destroy methods remove the collider
		// under the same condition.
		if(destroyable)
		spawnerScript.allEnemyColliders.Add(((EnemyCollider)(gameObject.GetComponent(typeof(EnemyCollider)))));
		healthRemaining = health;
		damaged = false;
		destroyed = false;
		didShootOnce = false;
		didShootTwice = false;
		particleManager = ((ParticleManager)(GameObject.Find("ParticleManager").GetComponent(typeof(ParticleManager))));
        // This is a quarter of the play width. For example, with limits of -20 and 20 it is 10, so
        // with hDirection 1 the first shot fires once x passes -10 and the second once x passes
        // 10.
        shootWhenAt = (Gameplay.rightLimit - Gameplay.leftLimit) / 4;
        if (shootParticlesObj)
            shootParticles = ((ParticleSystem)(shootParticlesObj.GetComponent(typeof(ParticleSystem))));
	}
	
	public virtual void  Update (){
		
			// First shot. A Missile part whose z is greater than the boss's z waits one extra unit
			// of travel.
			if(shooting && !didShootOnce && !destroyed){
				if(hDirection==1){
                    //normal shot is left shoot
                    if (myProjectileType != "Missile")
                    {
                        if (transform.position.x > Gameplay.leftLimit + shootWhenAt)
                            GunShoot();
                    }
                    else
                    {
                        if (transform.position.z > parentBoss.transform.position.z)
                        {
                            if (transform.position.x > Gameplay.leftLimit + shootWhenAt+1.0f)
                                GunShoot();
                        }
                        else
                        {
                            if (transform.position.x > Gameplay.leftLimit + shootWhenAt)
                                GunShoot();
                        }
                    }
				}
				else{
					//normal shot is right shoot
                    if (myProjectileType != "Missile")
                    {
                        if (transform.position.x < Gameplay.rightLimit - shootWhenAt)
                            GunShoot();
                    }
                    else
                    {
                        if (transform.position.z > parentBoss.transform.position.z)
                        {
                            if (transform.position.x < Gameplay.rightLimit - shootWhenAt-1.0f)
                                GunShoot();
                        }
                        else
                        {
                            if (transform.position.x < Gameplay.rightLimit - shootWhenAt)
                                GunShoot();
                        }
                    }
				}
			}
			// Second shot, at three quarters of the width. When shootOnce is set, GunShoot already
			// set didShootTwice on the first shot, so this block is skipped.
			if(shooting && didShootOnce && !didShootTwice && !destroyed){
				if(hDirection==1){
                    if (myProjectileType != "Missile")
                    {
                        if (transform.position.x > Gameplay.leftLimit + (shootWhenAt * 3))
                            GunShoot();
                    }
                    else
                    {
                        if (transform.position.z > parentBoss.transform.position.z)
                        {
                            if (transform.position.x > (Gameplay.leftLimit + (shootWhenAt * 3))+1.0f)
                                GunShoot();
                        }
                        else
                        {
                            if (transform.position.x > (Gameplay.leftLimit + (shootWhenAt * 3)))
                                GunShoot();
                        }
                    }
				}
				else{
                    if (myProjectileType != "Missile")
                    {
                        if (transform.position.x < Gameplay.rightLimit - (shootWhenAt * 3))
                            GunShoot();
                    }
                    else
                    {
                        if (transform.position.z > parentBoss.transform.position.z)
                        {
                            if (transform.position.x < Gameplay.rightLimit - (shootWhenAt * 3)-1.0f)
                                GunShoot();
                        }
                        else
                        {
                            if (transform.position.x < Gameplay.rightLimit - (shootWhenAt * 3))
                                GunShoot();
                        }
                    }
				}
			}
			
			// The collider is off while the part is outside the bounds. It comes back only if the
			// part is inside, not destroyed, and either has no shield or its shield is inactive.
			if(collider.enabled){
				if(IsOutOfBounds()){
					if(shootParticlesObj){
						shootParticles.Stop();
						shootParticles.Clear();
					}
					collider.enabled = false;
					// A locked homing target is released so it does not stay attached to a part
					// that has left the field.
					if(((EnemyCollider)(gameObject.GetComponent(typeof(EnemyCollider)))).locked)
						DestroyParentedHomingTarget();
				}
			}
			else{
				if(!destroyed && !IsOutOfBounds()){
                    if (myShield)
                    {
                        if (!myShield.activeInHierarchy)
                            collider.enabled = true;
                    }
                    else
                        collider.enabled = true;
                }
			}
			
	}
	
	/// <summary>
	/// Each side is widened by the collider size divided by 1.5, times lossyScale. For example,
	/// size.x 3 at scale 2 gives a margin of 4, so the part counts as inside while x is above
	/// leftLimit - 4. Only x and z are checked.
	/// </summary>
	public virtual bool  IsOutOfBounds (){
		bool yourOut = true;
		Vector3 myBounds = ((BoxCollider)(gameObject.GetComponent(typeof(BoxCollider)))).size;
		if(transform.position.x>Gameplay.leftLimit - myBounds.x / 1.5f*transform.lossyScale.x){
			if(transform.position.x<Gameplay.rightLimit + myBounds.x / 1.5f * transform.lossyScale.x){
				if(transform.position.z>Gameplay.bottomLimit - myBounds.z / 1.5f * transform.lossyScale.z){
					if(transform.position.z<Gameplay.upperLimit + myBounds.z / 1.5f * transform.lossyScale.z)
						yourOut = false;
				}
			}
		}
		return yourOut;
	}
	
	public virtual void  GunShoot (){
		// didShootTwice is tested and set before didShootOnce. That way, a first call with
		// shootOnce false marks only the first shot.
		if(didShootOnce || shootOnce)
			didShootTwice = true;
		didShootOnce = true;
        // Firing drops an active shield and enables the collider, which exposes the part to hits.
        if (myShield && myShield.activeInHierarchy)
        {
            myShield.SetActive(false);
            collider.enabled = true;
        }
		if(gameObject.GetComponent(typeof(Animation)))
			animation.Play();
        if (shootParticlesObj)
            shootParticles.Play();
        GameObject shootWpn = null;
        // The projectile spawns at bulletOrigin, takes its forward direction, and then is launched
        // with -1.
        shootWpn = (GameObject)Object.Instantiate(weapon, bulletOrigin.transform.position, Quaternion.identity);
		 shootWpn.transform.forward = bulletOrigin.transform.forward;
		((EnemyWeaponInfo)(shootWpn.GetComponent(typeof(EnemyWeaponInfo)))).LaunchWpn(-1);
        ///***projectile sounds
        if (myProjectileType == "Bullet")
        {
            SoundManager.PlaySFX(SoundManager.Load("ExploMiningCharge CM046201"), 1, 1);
            ((EnemyWeaponInfo)(shootWpn.GetComponent(typeof(EnemyWeaponInfo)))).speed = projectileSpeed;
        }
        else if (myProjectileType == "Missile")
        {
            SoundManager.PlaySFX(SoundManager.Load("06647 flare deploy 1"), 1, 1);
            SoundManager.PlaySFXLoop(shootWpn, SoundManager.Load("Rocket Flight 1"), false, 0.5f, 1);
        }
        else if (myProjectileType == "Airplane")
        {
            // Airplane projectiles are parented to the boss so they move with it.
            shootWpn.transform.parent = parentBoss.transform;
        }
	}
	
	public virtual void  HitBoss (float healthImpact , Vector3 hitAt , string byWpn ){
		if(destroyable){
			healthRemaining = healthRemaining - healthImpact;
            // For example, with health 100, remaining 10 and an impact of 25, the result -15
            // clamps to 0 and triggers destruction.
            healthRemaining = Mathf.Clamp(healthRemaining, 0, health);

			// The destroyed check keeps further hits at zero health from repeating the
			// destruction.
			if(healthRemaining==0 && !destroyed){
                if(byWpn!="Cluster Bomb")
                    SoundManager.PlaySFX(SoundManager.Load("ExplosionWaterSpl EXP026401"), 0.5f, 1); 
				DestroyBossPart();
			}
			else{
				// The hit particle plays only when hitAt.x is below 90, and it always sits at
				// height 10.
				if(hitAt.x<90)
					particleManager.PlayParticle("ProjectileHit", new Vector3(hitAt.x,10,hitAt.z));
				// Cannon and Homing Missile hits above 60 percent only play a sound and return.
				// Other weapons fall through to the damage check. For example, with health 100, a
				// remaining 70 returns early and a remaining 60 falls through.
				if(byWpn=="Cannon" || byWpn=="Homing Missile"){
					if(healthRemaining>(health * 0.6f)){
                        SoundManager.PlaySFX(SoundManager.Load("ExplosionWaterSpl EXP026401"), 0.5f, 1);
						return;
					}
				}
				
				if(healthRemaining<=(health * 0.6f)){
					// The damaged flag makes the damaged meshes switch on only once.
					if(!damaged){
                        SoundManager.PlaySFX(SoundManager.Load("ExplosionWaterSpl EXP026401"), 0.5f, 1);
						DamageBossPart();
					}
				}
			}
		}
		else{
				// Unbreakable parts lose no health. They only show a shield-hit effect and sound.
				particleManager.PlayParticle("ShieldHit", new Vector3(hitAt.x,10,hitAt.z));
                SoundManager.PlaySFX(SoundManager.Load("AJ_ElectricSparkHit_by_fxprosound"), 1, 1);
		}
	}
	
	
	public virtual void  DamageBossPart (){
		damaged = true;
		// The normal meshes stay active alongside the damaged ones. Only DestroyBossPart hides
		// them.
		if(myDamagedMeshes.Length>0){
			for(int i=0; i<myDamagedMeshes.Length; i++)
				myDamagedMeshes[i].SetActive(true);
		}
	}
	
	public virtual void  DestroyBossPart (){
		if(destroyable)
			spawnerScript.allEnemyColliders.Remove(((EnemyCollider)(gameObject.GetComponent(typeof(EnemyCollider)))));
		if(((EnemyCollider)(gameObject.GetComponent(typeof(EnemyCollider)))).locked)
				DestroyParentedHomingTarget();
		destroyed = true;
		collider.enabled = false;
		particleManager.PlayParticle("EnemyXplosion", new Vector3(transform.position.x,10,transform.position.z));
		// The mesh swap happens only when destroyed meshes exist. Without them, the normal and
		// damaged meshes stay visible.
		if(myDestroyedMeshes.Length>0){
			for(int i=0; i<myNormalMeshes.Length; i++)
				myNormalMeshes[i].SetActive(false);
			
			for(int i=0; i<myDamagedMeshes.Length; i++)
				myDamagedMeshes[i].SetActive(false);
			
			for(int i=0; i<myDestroyedMeshes.Length; i++)
				myDestroyedMeshes[i].SetActive(true);
		}
		((Boss)(parentBoss.GetComponent(typeof(Boss)))).CheckEssentials(essentialsGroup);
	}

	/// <summary>
	/// Does the same collider and target cleanup as DestroyBossPart, but with no explosion, no mesh
	/// swap and no call to the Boss.
	/// </summary>
	public virtual void  DestroyBossPartArbitrary (){
        if (destroyable)
            spawnerScript.allEnemyColliders.Remove(((EnemyCollider)(gameObject.GetComponent(typeof(EnemyCollider)))));
		if(((EnemyCollider)(gameObject.GetComponent(typeof(EnemyCollider)))).locked)
			DestroyParentedHomingTarget();
		destroyed = true;
		collider.enabled = false;
	}
	
	
	/// <summary>
	/// Unlocks the part and detaches its "Target(Clone)" child. It then moves the child to x = 20,
	/// stops its ripple particles, stores both in SpajzSystem's lists and deactivates the target.
	/// </summary>
	public virtual void  DestroyParentedHomingTarget (){
		((EnemyCollider)(gameObject.GetComponent(typeof(EnemyCollider)))).locked = false;
		// Expects the target to be a direct child of this part under that exact name.
		GameObject myTarget = transform.Find("Target(Clone)").gameObject;
		ParticleSystem myPSys = ((ParticleSystem)(myTarget.transform.Find("targgeting_system/target_ripple").GetComponent(typeof(ParticleSystem))));
		myTarget.transform.parent = null;
		Vector3 targetPosition = myTarget.transform.position;
		targetPosition.x = 20;
		myTarget.transform.position = targetPosition;
		myPSys.Stop();
		SpajzSystem.targetList.Add(myTarget);
		SpajzSystem.targetPSystemList.Add(myPSys);
		myTarget.SetActive(false);
	}
}
