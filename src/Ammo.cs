/// <summary>
/// Ammo pickup: when picked up it tells the weapon manager to add ammo, spawns particles at its
/// spot and hides itself; LevelManager sets its static pool.
/// </summary>
public class Ammo : PoolablePickup
{
	public static ObjectPool<PoolableObject> Pool = null;

	public override void ReturnToPool()
	{
		Pool.ReturnToPool(this);
	}

	protected override void PickUp()
	{
		SingletonManager<WeaponManager>.Instance.PickUpAmmo();
		SingletonManager<ParticlesManager>.Instance.PlaceAmmoParticles(transform.position);
		gameObject.SetActive(false);
	}

	public override PickupType GetPickupType()
	{
		return PickupType.ammo;
	}
}
