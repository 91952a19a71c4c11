/// <summary>
/// Sides compared by Projectile so that damage skips Damageable objects on the same team; eNone is
/// a separate third value.
/// </summary>
[System.Serializable]
public enum Team
{
	eNone,
	ePlayer,
	eMonster
}
