/// <summary>
/// Keeps one current target: FindTarget picks the nearest collider within searchRadius that
/// ColliderIsTarget accepts, sends it a Targeted message, and stores its transform. Update searches
/// again whenever that transform is null or destroyed, including after TargetKilled clears it. The
/// base ColliderIsTarget accepts nothing, so subclasses supply the filter.
/// </summary>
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
		// Any collider nearer than 5000 units can win, so it acts as no limit for ordinary radii.
		float targetDist = 5000;
		UnityEngine.Transform closestTarget = null;
		foreach (UnityEngine.Collider collider in UnityEngine.Physics.OverlapSphere(this.transform.position, searchRadius))
		{
			if (this.ColliderIsTarget(collider))
			{
				float dist = UnityEngine.Vector3.Distance(collider.transform.position, this.transform.position);
				if (dist < targetDist)
				{
					closestTarget = collider.transform;
					targetDist = dist;
				}
			}
		}
		if (closestTarget)
		{
			// With default SendMessage options, an error is logged if nothing on the target
			// handles Targeted.
			closestTarget.SendMessage("Targeted", this);
		}
		this.targetTransform = closestTarget;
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
}
