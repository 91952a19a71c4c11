/// <summary>
/// SpawnSeeds calls GameManager.RandSeed first, then launches spawnedSeedCount seed prefabs from
/// this position with random upward velocities, and finally destroys its own GameObject.
/// </summary>
[System.Serializable]
public class SeedSpawner : UnityEngine.MonoBehaviour
{
	public int spawnedSeedCount = 2;
	public float spawnedSeedSpeed = 5.0f;
	public UnityEngine.GameObject seedPrefab;

	public virtual void SpawnSeeds()
	{
		GameManager.Singleton().RandSeed();
		for (uint i = 0; i < this.spawnedSeedCount; i++)
		{
			UnityEngine.Vector3 spawnSeedVelocity = UnityEngine.Random.onUnitSphere * this.spawnedSeedSpeed;
			// Negating a negative y mirrors the direction into the upper half and keeps the
			// length: (0.6, -0.8, 0) times 5 becomes (3, 4, 0).
			if (spawnSeedVelocity.y < 0)
			{
				spawnSeedVelocity.y = -spawnSeedVelocity.y;
			}
			UnityEngine.GameObject newSpawnedSeed = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.seedPrefab, this.transform.position, UnityEngine.Quaternion.identity);
			// The seed prefab needs a Rigidbody for this velocity assignment.
			newSpawnedSeed.GetComponent<UnityEngine.Rigidbody>().velocity = spawnSeedVelocity;
		}
		Destroy(this.gameObject);
	}
}
