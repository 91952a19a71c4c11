/// <summary>
/// Destroys its GameObject lifespan seconds after Start, 5 by default.
/// </summary>
[System.Serializable]
public class SelfDestructor : UnityEngine.MonoBehaviour
{
	public float lifespan = 5.0f;

	public virtual void Start()
	{
		Destroy(this.gameObject, this.lifespan);
	}
}
