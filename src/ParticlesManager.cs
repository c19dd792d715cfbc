/*
 * Builds one object pool per particle effect and stores each pool in the matching particle class's
 * static Pool, which those effects use to return themselves when they stop. Initialize must
 * succeed before any Place call, because the pools stay null until then. Each Place method takes
 * an instance from its pool and positions it, and does nothing when the pool hands out null. Reset
 * is empty, so effects that are already playing are not recalled.
 */
using UnityEngine;

public class ParticlesManager : SingletonManager<ParticlesManager>
{
    [Header("Coin particles")]
    public GameObject CoinParticlesPrefab;
    [Header("Ammo particles")]
    public GameObject AmmoParticlesPrefab;
    [Header("Bullet impact particles")]
    public GameObject BulletImpactParticlesPrefab;
    [Header("Springboard impact particles")]
    public GameObject SpringboardImpactParticlesPrefab;

    private ObjectPool<PoolableObject> _coinsParticles;
    private ObjectPool<PoolableObject> _ammoParticles;
    private ObjectPool<PoolableObject> _impactParticles;
    private ObjectPool<PoolableObject> _springboardParticles;

    public int CoinParticlesPoolSize = 10;
    public int AmmoParticlesPoolSize = 10;
    public int BulletImpactParticlesPoolSize = 10;
    public int SpringboardImpactParticlesPoolSize = 10;

    public override bool Initialize()
    {
        return CreatePools();
    }

    /// <summary>
    /// Stops at the first missing prefab and returns false; the pools created before it stay built
    /// and published, and the later ones stay null.
    /// </summary>
    private bool CreatePools()
    {
        if(CoinParticlesPrefab != null)
        {
            _coinsParticles = new ObjectPool<PoolableObject>(CoinParticlesPrefab, CoinParticlesPoolSize);
            // Assigning this static field is what lets each coin effect send itself back to the
            // pool when it stops.
            CoinPickupParticle.Pool = _coinsParticles;
        }
        else
        {
            return false;
        }

        if (AmmoParticlesPrefab != null)
        {
            _ammoParticles = new ObjectPool<PoolableObject>(AmmoParticlesPrefab, AmmoParticlesPoolSize);
            AmmoPickupParticle.Pool = _ammoParticles;
        }
        else
        {
            return false;
        }

        if(BulletImpactParticlesPrefab != null)
        {
            _impactParticles = new ObjectPool<PoolableObject>(BulletImpactParticlesPrefab, BulletImpactParticlesPoolSize);
            BulletImpactParticle.Pool = _impactParticles;
        }
        else
        {
            return false;
        }

        if (SpringboardImpactParticlesPrefab != null)
        {
            _springboardParticles = new ObjectPool<PoolableObject>(SpringboardImpactParticlesPrefab, SpringboardImpactParticlesPoolSize);
            SpringboardImpactParticles.Pool = _springboardParticles;
        }
        else
        {
            return false;
        }

        return true;
    }

    public override void Reset()
    {
        
    }

    public void PlaceCoinParticles(Vector3 position)
    {
        PoolableObject particles = _coinsParticles.GetInstance();
        PlaceParticles(particles, position);
    }

    public void PlaceAmmoParticles(Vector3 position)
    {
        PoolableObject particles = _ammoParticles.GetInstance();
        PlaceParticles(particles, position);
    }

    public void PlaceBulletImpactParticles(Vector3 position)
    {
        PoolableObject particles = _impactParticles.GetInstance();
        PlaceParticles(particles, position);
    }

    public void PlaceSpringboardImpactParticles(Vector3 position, Quaternion rotation)
    {
        PoolableObject particles = _springboardParticles.GetInstance();
        // Only the springboard effect passes a rotation; SpringboardImpactParticles applies it,
        // while the base PoolableParticle overload ignores it.
        PlaceParticles(particles, position, rotation);
    }

    private void PlaceParticles(PoolableObject particles, Vector3 position)
    {
        // ReferenceEquals tests for a real null and bypasses Unity's overloaded == check for
        // destroyed objects.
        if(object.ReferenceEquals(particles, null))
        {
            return;
        }

        particles.Place(position);
    }

    private void PlaceParticles(PoolableObject particles, Vector3 position, Quaternion rotation)
    {
        if (object.ReferenceEquals(particles, null))
        {
            return;
        }

        particles.Place(position,rotation);
    }
}
