[System.Serializable]
public class TargetFinder : UnityEngine.MonoBehaviour
{
	public float searchRadius = 10;
	private UnityEngine.Transform targetTransform;

	public virtual void Start()
	{
		FindTarget();
	}

	public virtual void Update()
	{
		if (!this.targetTransform)
		{
			FindTarget();
		}
	}

	public virtual void FindTarget()
	{
		float targetDist = 5000;
		UnityEngine.Transform targetPlant = null;
		UnityEngine.Collider[] objectsInRange = UnityEngine.Physics.OverlapSphere(this.transform.position, searchRadius);
		UnityEngine.Collider[] colliders = objectsInRange;
		for (int index = 0, count = colliders.Length; index < count; ++index)
		{
			UnityEngine.Collider collider = colliders[index];
			if (this.ColliderIsTarget(collider))
			{
				float rangeVal = UnityEngine.Vector3.Distance(collider.transform.position, this.transform.position);
				if (rangeVal < targetDist)
				{
					targetPlant = collider.transform;
					targetDist = rangeVal;
				}
			}
		}
		if (targetPlant)
		{
			targetPlant.SendMessage("Targeted", this);
		}
		this.targetTransform = targetPlant;
	}

	virtual public bool ColliderIsTarget(UnityEngine.Collider aCollider)
	{
		return false;
	}

	virtual public void TargetKilled()
	{
		this.targetTransform = null;
	}

	virtual public UnityEngine.Transform TargetTransform()
	{
		return this.targetTransform;
	}

	public virtual void Main()
	{
	}
}
