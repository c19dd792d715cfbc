/*
 * Pooled coin-pickup particle effect that returns itself to its static pool when its particle
 * system stops.
 */
using UnityEngine;

public class CoinPickupParticle : PoolableParticle
{
    public static ObjectPool<PoolableObject> Pool = null;

    public override void ReturnToPool()
    {
        Pool.ReturnToPool(this);
    }

    public void OnParticleSystemStopped()
    {
        ReturnToPool();
    }
}
