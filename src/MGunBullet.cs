/*
 * Moves a pooled machine-gun bullet along its forward axis each frame until it hits something,
 * reaches its distance limit or a global stop flag is raised. Enabling the object starts
 * MoveBullet. OnTriggerEnter damages whatever component the struck layer carries and sets didHit,
 * which ends the loop on its next step. Every exit from the loop goes through DestroyBullet, which
 * returns the object to SpajzSystem.mGunAmmo and deactivates it, so re-enabling reuses the same
 * instance.
 */
using System;
using UnityEngine;

[Serializable]
public class MGunBullet : MonoBehaviour
{
    public float speed = 10f;
    public float relativeDistanceLimit;
    public float distanceLimit = 10f;
    public float wpnInitialStrength = 5f;
    public int wpnLevel = 1;
    private float wpnStrength;
    private bool didHit;
    private ParticleManager particleManager;

    public virtual void Awake()
    {
        // The inspector value of distanceLimit is always replaced here, scaled to the playground
        // height; for example 0.5 × a height of 20 gives 10 units.
        distanceLimit = relativeDistanceLimit * Gameplay.playGroundSize.y;
        wpnStrength = wpnInitialStrength;
        particleManager = (ParticleManager) GameObject.Find("ParticleManager").GetComponent(typeof(ParticleManager));
    }

    public virtual void OnEnable()
    {
        // Reset because pooled bullets are re-enabled rather than created anew.
        didHit = false;
        StartCoroutine(MoveBullet());
    }

    public virtual System.Collections.IEnumerator MoveBullet()
    {
        float distance = 0;
        // The shared counter is incremented for the running loop and decremented once it ends by
        // any route.
        GUI_Control.whiles++;
        while (!didHit && distance < distanceLimit && !Gameplay.stopWhiles)
        {
            // At speed 10 and 0.02 s per frame the bullet advances 0.2 units a frame, so a 10-unit
            // limit takes 50 frames.
            distance += Time.deltaTime * speed;
            transform.position = transform.position + transform.forward * Time.deltaTime * speed;
            yield return null;
        }
        GUI_Control.whiles--;
        // Only running out of range counts as a miss; a hit or the stop flag skips the splash.
        if (distance >= distanceLimit)
        {
            // Integer Range excludes its upper bound, so this is 0 or 1, a 50% chance.
            var doPlayParticleMiss = UnityEngine.Random.Range(0, 2);
            if (doPlayParticleMiss == 1)
            {
                var randomPitch = UnityEngine.Random.Range(0.8f, 1.2f);
                SoundManager.PlayCappedSFX(SoundManager.Load("Small_Splash"), "mgun_splash", 0.36f, randomPitch);
                particleManager.PlayParticle("MachineGunMiss", transform.position);
            }
        }

        DestroyBullet();
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // A layer-9 object only counts when its EnemyCollider is vulnerable; otherwise nothing
        // happens and the bullet flies on.
        if ((other.collider.gameObject.layer == 9 && ((EnemyCollider) other.collider.gameObject.GetComponent(typeof(EnemyCollider))).vulnerable) || other.collider.gameObject.layer == 17 || other.collider.gameObject.layer == 18 ||
            other.collider.gameObject.layer == 16)
        {
            // Bosses take half strength and EnemyWeaponInfo objects 0.8 of it, so strength 5 deals
            // 2.5 and 4.
            if (other.collider.gameObject.layer == 9)
                ((Enemy) ((EnemyCollider) other.collider.gameObject.GetComponent(typeof(EnemyCollider))).uberparent.GetComponent(typeof(Enemy))).HitEnemy(wpnStrength, "m");
            else if (other.collider.gameObject.layer == 16)
                ((Crate) other.collider.gameObject.GetComponent(typeof(Crate))).HitCrate(wpnStrength, "m");
            else if (other.collider.gameObject.layer == 17)
                ((BossParts) other.collider.gameObject.GetComponent(typeof(BossParts))).HitBoss(wpnStrength / 2, new Vector3(100, 0, 0), "MachineGun");
            else if (other.collider.gameObject.layer == 18)
                ((EnemyWeaponInfo) other.collider.gameObject.GetComponent(typeof(EnemyWeaponInfo))).HitBullet(wpnStrength * 0.8f);

            didHit = true;
            var doPlayParticle = UnityEngine.Random.Range(0, 2);
            if (doPlayParticle == 1) particleManager.PlayParticle("MachineGunHit", transform.position);

            var randomPitch = UnityEngine.Random.Range(0.8f, 1.2f);
            // Range(1, 7) yields 1 to 6, so each of the six branches below is equally likely.
            var rndMGunCollisionSFX = UnityEngine.Random.Range(1, 7);

            if (rndMGunCollisionSFX == 1) SoundManager.PlayCappedSFX(SoundManager.Load("gun_ricochet"), "machine gun hits", 0.65f, randomPitch);
            else if (rndMGunCollisionSFX == 2) SoundManager.PlayCappedSFX(SoundManager.Load("gun_ricochet_single_shot_1"), "machine gun hits", 0.65f, randomPitch);
            else if (rndMGunCollisionSFX == 3) SoundManager.PlayCappedSFX(SoundManager.Load("gun_ricochet_single_shot_2"), "machine gun hits", 0.65f, randomPitch);
            else if (rndMGunCollisionSFX == 4) SoundManager.PlayCappedSFX(SoundManager.Load("spade_hit_1"), "machine gun hits", 0.65f, randomPitch);
            else if (rndMGunCollisionSFX == 5) SoundManager.PlayCappedSFX(SoundManager.Load("spade_hit_dull_1"), "machine gun hits", 0.65f, randomPitch);
            else if (rndMGunCollisionSFX == 6) SoundManager.PlayCappedSFX(SoundManager.Load("wood_hit_aluminium_heavy_1"), "machine gun hits", 0.65f, randomPitch);
        }
    }

    public virtual void DestroyBullet()
    {
        SpajzSystem.mGunAmmo.Add(this.gameObject);
        var parkedPosition = transform.position;
        // Moved aside to x = 20 before being deactivated and pooled.
        parkedPosition.x = 20;
        transform.position = parkedPosition;
        gameObject.SetActive(false);
    }
}
