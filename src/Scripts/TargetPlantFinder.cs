/// <summary>
/// A TargetFinder whose search accepts only colliders carrying a Plant that is not dying.
/// </summary>
[System.Serializable]
public class TargetPlantFinder : TargetFinder
{
	public override bool ColliderIsTarget(UnityEngine.Collider aCollider)
	{
		Plant plant = (Plant)aCollider.GetComponent(typeof(Plant));
		return plant != null && !plant.IsDying();
	}
}
