/// <summary>
/// Spawns projectile prefabs from shootingTransform toward a point, with a cooldown. CanShoot
/// compares the time since the last shot with timeBetweenShots, and ShootAt checks it again before
/// spawning.
/// </summary>
[System.Serializable]
public class Shootable : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform shootingTransform;
	public Projectile projectilePrefab;
	public float projectileSpeed = 5.0f;
	public float timeBetweenShots = 0.5f;
	/// <summary>
	/// Starting far in the past lets the first shot go at once.
	/// </summary>
	private float lastShootTime = -1000;

	public virtual void Start()
	{
	}

	public virtual bool CanShoot()
	{
		return UnityEngine.Time.time - this.lastShootTime > this.timeBetweenShots;
	}

	public virtual void ShootAt(UnityEngine.Vector3 aPos)
	{
		if (CanShoot())
		{
			this.lastShootTime = UnityEngine.Time.time;
			Projectile newProjectile = (Projectile)UnityEngine.Object.Instantiate(projectilePrefab, shootingTransform.position, UnityEngine.Quaternion.identity);
			// The target is flattened to muzzle height, so shots travel level; a target straight
			// above or below the muzzle gives a zero direction.
			aPos.y = shootingTransform.position.y;
			UnityEngine.Vector3 direction = (aPos - shootingTransform.position).normalized;
			newProjectile.gameObject.GetComponent<UnityEngine.Rigidbody>().velocity = direction * this.projectileSpeed;
		}
	}
}
