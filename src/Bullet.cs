/*
 * Moves a pooled bullet forward each frame and handles it leaving the play area. At the left,
 * right or top edge it places impact particles and ricochets. At the bottom edge it places
 * particles and goes back to the pool. BulletsSpawner fills the shared static fields before any
 * bullet runs, and Setup must be called each time a bullet is taken from the pool.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    // data from bullet spawner
    public static Vector3 BulletSpeed;    
    public static float LeftScreenBorder;
    public static float RightScreenBorder = 0;
    public static ObjectPool<Bullet> Pool;
    public static int MaxReflections;
    public static float CameraSize;

    // instance data
    private int _reflectionsCount;
    
    public void Setup(Vector3 position, Vector3 lookAtPoint)
    {
        transform.position = position;
        transform.LookAt(lookAtPoint);

        // Each reuse restores the full ricochet budget.
        _reflectionsCount = MaxReflections;
    }

    private void Update()
    {
        // Translate works in local space, so speed along forward follows the facing set by LookAt
        // in Setup.
        transform.Translate(BulletSpeed * Time.deltaTime);  
        
        // right screen border
        if (transform.position.x > Bullet.RightScreenBorder)
        {
            Vector3 collisionPoint = transform.position;
            collisionPoint.x = Bullet.RightScreenBorder;
            SingletonManager<ParticlesManager>.Instance.PlaceBulletImpactParticles(collisionPoint);
            ReflectBullet(Vector3.right);
            
            return;
        }
        
        // left screen border
        if (transform.position.x < Bullet.LeftScreenBorder)
        {
            Vector3 collisionPoint = transform.position;
            collisionPoint.x = Bullet.LeftScreenBorder;
            SingletonManager<ParticlesManager>.Instance.PlaceBulletImpactParticles(collisionPoint);
            ReflectBullet(Vector3.left);
            
            return;
        }
        
        // down screen border (actually camera box)
        float downBorder = SingletonManager<CameraFollow>.Instance.GetCameraY() - Bullet.CameraSize;
        if (transform.position.y < downBorder)
        {
            Vector3 collisionPoint = transform.position;
            collisionPoint.y = downBorder;
            SingletonManager<ParticlesManager>.Instance.PlaceBulletImpactParticles(collisionPoint);
            ReturnToPool();
            
            return;
        }
        
        // up screen border (actually camera box)
        float upBorder = SingletonManager<CameraFollow>.Instance.GetCameraY() + Bullet.CameraSize;
        if (transform.position.y > upBorder)
        {
            Vector3 collisionPoint = transform.position;
            collisionPoint.y = upBorder;
            SingletonManager<ParticlesManager>.Instance.PlaceBulletImpactParticles(collisionPoint);
            ReflectBullet(Vector3.up);
            
            return;
        }
    }

    private void ReflectBullet(Vector3 normal)
    {
        // The heading is mirrored off the border, so a bullet going right turns back to the left.
        transform.forward = Vector3.Reflect(transform.forward, normal);
        // Each ricochet costs 1 or 2, because integer Random.Range excludes its upper bound. With
        // MaxReflections 3, a bullet lasts through one to three ricochets and returns to the pool
        // on the bounce that takes the count below 0.
        _reflectionsCount -= Random.Range(1, 3);

        if (_reflectionsCount < 0)
        {
            ReturnToPool();
        }
        else
        {
            PlayRicochetSound();
        }
    }

    private void PlayRicochetSound()
    {
        // Picks one of ricochet1 to ricochet4, since the upper bound 5 is exclusive.
        int sndIndex = Random.Range(1, 5);
        SingletonManager<AudioManager>.Instance.PlaySound("ricochet" + sndIndex);
    }

    private void ReturnToPool()
    {
        Pool.ReturnToPool(this);
    }
}
