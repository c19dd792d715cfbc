/*
 * Creates the bullet pool, writes the shared settings into Bullet's static fields, and spawns
 * bullets from a weapon. Initialize must run before SpawnBullet. It must also run after
 * CameraFollow's Instance exists, because it reads the camera size from it.
 */
using UnityEngine;

public class BulletsSpawner : MonoBehaviour
{      
    // properties to attach in the inspector
    public GameObject BulletPrefab;
    public float BulletsSpeed = 1.0f;
    public int BulletsPoolSize = 10;
    public int BulletMaxReflections = 3;
    private ObjectPool<Bullet> _bulletsPool;
    
    public bool Initialize()
    {  
        if (!object.ReferenceEquals(BulletPrefab, null))
        {
            CreatePool();
            SetBulletsGlobalVars();
            
            return true;
        }
        else
        {
            Debug.LogWarning("No bullet prefab");
            return false;
        }     
    }

    private void CreatePool()
    {
        _bulletsPool = new ObjectPool<Bullet>(BulletPrefab, BulletsPoolSize);
    }

    private void SetBulletsGlobalVars()
    {
        // Screen x 0 and Screen.width, mapped to world space through the main camera, become the
        // left and right ricochet walls.
        Bullet.LeftScreenBorder = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
        Bullet.RightScreenBorder = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
        // Only the forward component is set; Translate then turns it into the bullet's own facing.
        Bullet.BulletSpeed = Vector3.forward * BulletsSpeed;
        Bullet.Pool = _bulletsPool;
        Bullet.MaxReflections = BulletMaxReflections;
        Bullet.CameraSize = SingletonManager<CameraFollow>.Instance.GetCameraOrthoSize();
    }
    
    public void SpawnBullet(Weapon instance)
    {
        for (int i = 0; i < instance.BulletsPoints.Length; i++)
        {
            // Spawns one bullet per aim point, each placed at the barrel and facing its point. A
            // null instance from the pool is skipped.
            Bullet newBullet = _bulletsPool.GetInstance();

            if (!object.ReferenceEquals(newBullet, null))
            {
                newBullet.Setup(instance.Barrel.position, instance.BulletsPoints[i].position);
            }
        }
    }
}
