/*
 * On start, initializes the shared AudioManager, then loads the assigned shot sound into it.
 */
using UnityEngine;

public class AudioManagerTest : MonoBehaviour
{
    public SoundFX ShotSound;

    private void Start()
    {
        SingletonManager<AudioManager>.Instance.Initialize();
        SingletonManager<AudioManager>.Instance.LoadWeaponShotSound(ShotSound);
    }
}
