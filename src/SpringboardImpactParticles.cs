/*
 * Pooled springboard-impact effect whose ParticleSystem sits on a child object; Place also applies
 * the rotation, and SpringboardParticleChild returns the effect to the pool when that system
 * stops.
 */
using UnityEngine;

public class SpringboardImpactParticles : PoolableParticle
{
    public static ObjectPool<PoolableObject> Pool = null;

    public override void ReturnToPool()
    {
        Pool.ReturnToPool(this);
    }

    public override void Place(Vector3 position, Quaternion rotation)
    {
        if (object.ReferenceEquals(_particleSystem, null))
        {
            _particleSystem = this.GetComponentInChildren<ParticleSystem>();
        }
        transform.position = position;
        transform.rotation = rotation;
        _particleSystem.Play();
    }
}
