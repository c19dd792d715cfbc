/*
 * Coin pickup: when picked up it credits the game controller, plays particles and a sound, and
 * hides itself.
 */
using UnityEngine;

public class Coin : PoolablePickup
{
	public static ObjectPool<PoolableObject> Pool = null;

	public Animator _Animator;
	public override void Place(Vector3 position)
	{
		base.Place(position);
		// Starts the spin at a random normalized time so that neighbouring coins don't spin in
		// step.
		_Animator.Play("coinSpin", -1, Random.Range(0f, 1f));
	}

	public override void ReturnToPool()
	{
		Pool.ReturnToPool(this);
	}

	protected override void PickUp()
	{
		GameController.Instance.PickupCoin();
		SingletonManager<ParticlesManager>.Instance.PlaceCoinParticles(transform.position);
		SingletonManager<AudioManager>.Instance.PlaySound("coin");
		gameObject.SetActive(false);
	}

	public override PickupType GetPickupType()
	{
		return PickupType.coin;
	}
}
