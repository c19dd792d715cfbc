/*
 * Base for pooled particle effects: Place moves the object and replays its ParticleSystem, which
 * is looked up on first use and then cached. The rotation overload ignores the rotation.
 */
using UnityEngine;

public abstract class PoolableParticle : PoolableObject
{
    protected ParticleSystem _particleSystem;

    public override void Place(Vector3 position)
    {
        if(object.ReferenceEquals(_particleSystem,null))
        {
            _particleSystem = GetComponent<ParticleSystem>();
        }
        transform.position = position;
        _particleSystem.Play();
    }

    public override void Place(Vector3 position, Quaternion rotation)
    {
        Place(position);
    }
}
