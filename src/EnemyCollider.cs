/// <summary>
/// On trigger contact with another vulnerable hitbox of a different affiliation, the parent Enemy
/// with health at least equal to the other's damages that Enemy by its own health, passing this
/// collider's affiliation as text.
/// </summary>
[System.Serializable]
public class EnemyCollider : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject uberparent;
	public bool locked;
	public bool vulnerable;
	public bool homingable;
	public bool homed;
	public int affiliation;
	public EnemyCollider() {
		this.vulnerable = true;
		this.homingable = true;
		this.affiliation = -1;
	}

	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		EnemyCollider vHitBox = (EnemyCollider)other.gameObject.GetComponent(typeof(EnemyCollider));
		// Same-affiliation contacts are ignored, so hitboxes sharing one parent never hurt each
		// other.
		if ((vHitBox && vHitBox.vulnerable && vulnerable) && vHitBox.affiliation != affiliation)
		{
			// Ties still hit: at 5 versus 5 health, this side deals 5.
			if(((Enemy)uberparent.GetComponent(typeof(Enemy))).health >= ((Enemy)vHitBox.uberparent.GetComponent(typeof(Enemy))).health)
			{
				((Enemy)vHitBox.uberparent.GetComponent(typeof(Enemy))).HitEnemy(((Enemy)uberparent.GetComponent(typeof(Enemy))).health, affiliation.ToString());
			}
		}
	}
}
