/*
 * Holds inspector references to a barrel, a point, a bullet prefab and a speed; Awake calls
 * SetBulletsGlobalVars before any Start runs.
 */
using UnityEngine;

public class spawnerTemp : MonoBehaviour
{
    public Transform Barrel;
    public Transform Point;
    public GameObject BulletPrefab;
    public float BulletsSpeed = 1.0f;

    void Awake()
    {
        SetBulletsGlobalVars();
    }

    public void SpawnBullet()
    {
            
    }

    void SetBulletsGlobalVars()
    {
        
    }
}
