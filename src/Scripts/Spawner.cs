/// <summary>
/// Instantiates the spawned prefab at its own position whenever more than spawnTime seconds have
/// passed; the -1000 start makes the first spawn happen on the first Update.
/// </summary>
[System.Serializable]
public class Spawner : UnityEngine.MonoBehaviour
{
	public float spawnTime = 10.0f;
	public UnityEngine.GameObject spawned;
	public float lastSpawn = -1000;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (UnityEngine.Time.time - this.lastSpawn > this.spawnTime)
		{
			lastSpawn = UnityEngine.Time.time;
			UnityEngine.Object.Instantiate(this.spawned, this.transform.position, UnityEngine.Quaternion.identity);
		}
	}
}
