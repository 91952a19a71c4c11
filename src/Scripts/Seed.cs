/// <summary>
/// On touching a collider with a Hex, it hands its position and pregrownAmount to SeedHit and
/// destroys itself; other contacts leave it flying.
/// </summary>
[System.Serializable]
public class Seed : UnityEngine.MonoBehaviour
{
	public float pregrownAmount = 0;

	public virtual void OnTriggerEnter(UnityEngine.Collider aCollider)
	{
   		Hex hex = (Hex)aCollider.gameObject.GetComponent(typeof(Hex));
   		if (hex)
   		{
       		hex.SeedHit(this.transform.position, this.pregrownAmount);
       		UnityEngine.Object.Destroy(this.gameObject);
   		}
	}
}
