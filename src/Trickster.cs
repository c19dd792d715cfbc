/*
 * Pooled trickster pickup. On weapon contact it tells WeaponManager, plays a sound, a vibration, a
 * flash and a camera shake, and then deactivates its GameObject instead of calling ReturnToPool.
 */
using UnityEngine;

public class Trickster : PoolablePickup
{
    public static ObjectPool<PoolableObject> Pool = null;

    public override void ReturnToPool()
    {
        Pool.ReturnToPool(this);
    }

    protected override void PickUp()
    {
        SingletonManager<WeaponManager>.Instance.HitTrickster();
        SingletonManager<AudioManager>.Instance.PlaySound("trickster");
        Vibration.Vibrate(78);
        SingletonManager<GameplayUIManager>.Instance.ShowFlashbangEffect();
        EZCameraShake.CameraShaker.Instance.ShakeOnce(6f, 6f, .1f, 2f);
        gameObject.SetActive(false);
    }

    public override PickupType GetPickupType()
    {
        return PickupType.trickster;
    }
}
