/// <summary>
/// A TargetFinder that accepts only colliders whose object has a City that is not dying.
/// </summary>
[System.Serializable]
public class TargetCityFinder : TargetFinder
{
	public override bool ColliderIsTarget(UnityEngine.Collider aCollider)
	{
		City city = (City)aCollider.GetComponent(typeof(City));
		return city != null && !city.IsDying();
	}
}
