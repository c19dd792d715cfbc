/*
 * Pooled springboard pickup that launches the weapon once per placement. Place arms it and shows
 * the active mesh. The first weapon contact sends a normalized direction to WeaponManager, plays
 * effects and swaps to the inactive mesh; later contacts do nothing until it is placed again.
 */
using UnityEngine;

public class Springboard : PoolablePickup
{
    public static ObjectPool<PoolableObject> Pool = null;
    public Transform NarrowPoint;
    public Transform WidePoint;
    private bool _isActive = false;
    public GameObject ActiveMesh;
    public GameObject InactiveMesh; 

    public override void ReturnToPool()
    {
        Pool.ReturnToPool(this);
    }

    protected override void PickUp()
    {
        if(_isActive)
        {
            // The direction runs from WidePoint toward NarrowPoint, and normalizing it means the
            // spacing of the two points does not change the launch strength.
            Vector3 direction = NarrowPoint.position - WidePoint.position;
            direction.Normalize();
            SingletonManager<WeaponManager>.Instance.HitSpringboard(direction);
            SingletonManager<ParticlesManager>.Instance.PlaceSpringboardImpactParticles(transform.position, transform.rotation);
            SingletonManager<AudioManager>.Instance.PlaySound("springimpact");
            Vibration.Vibrate(46);
            EZCameraShake.CameraShaker.Instance.ShakeOnce(6f, 4f, .1f, 1f);
            ActiveMesh.SetActive(false);
            InactiveMesh.SetActive(true);
            _isActive = false;
        }
    }

    public override PickupType GetPickupType()
    {
        return PickupType.springboard;
    }

    public override void Place(Vector3 position, Quaternion rotation)
    {
        base.Place(position, rotation);
        ActiveMesh.SetActive(true);
        InactiveMesh.SetActive(false);
        _isActive = true; 
    }
}
