/// <summary>
/// When it enters a trigger, it damages any object whose Damageable is on a different team, then
/// destroys itself if dieOnHit is set. Objects without a Damageable, or on the same team, are
/// passed through.
/// </summary>
[System.Serializable]
public class Projectile : UnityEngine.MonoBehaviour
{
	public Team team;
	public int damage;
	public bool dieOnHit = true;

	public virtual void OnTriggerEnter(UnityEngine.Collider aCollider)
	{
   		Damageable damageable = (Damageable)aCollider.gameObject.GetComponent(typeof(Damageable));
   		if (damageable && damageable.team != this.team)
   		{
       		damageable.TakeDamage(this.damage);
       		if (this.dieOnHit)
       		{
       			UnityEngine.Object.Destroy(this.gameObject);
       		}
   		}
	}
}
