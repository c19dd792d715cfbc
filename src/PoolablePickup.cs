/*
 * Base for pooled pickups: when a collider tagged weapon enters this object's trigger, the
 * subclass's PickUp runs, and GetPickupType names which kind it is.
 */
using UnityEngine;

public abstract class PoolablePickup : PoolableObject
{

    public enum PickupType
    {
        coin,
        ammo,
        springboard,
        trickster
    }


    void OnTriggerEnter(Collider trigger)
    {
        if(trigger.CompareTag("weapon"))
        {
            PickUp();
        }
    }

    abstract protected void PickUp();
    abstract public PickupType GetPickupType();

}
