/*
 * Menu-creatable asset holding one weapon's tuning: its prefab, shooting and torque forces, fire
 * rate, automatic flag, magazine size, shot sound, and animation clips for idle, single-shot and
 * burst shooting. ApplicationModel.SelectedWeapon stores the chosen asset.
 */
using UnityEngine;
using UnityEngine.Animations;

[CreateAssetMenu(fileName = "new weapon gameplay info")]

public class WeaponGameplayInfo : ScriptableObject
{
    public GameObject Prefab;
    public float ShootingForce;
    public float HorizontalForceReduction = 0.5f;
    public float FireRate = 1;
    public bool Automatic;
    public int MagazineSize;
    public float TorqueForce;
    public float TorqueForceDropCoeff = 1;
    public SoundFX ShotSound;
    public AnimationClip IdleAnimation;
    public AnimationClip OneShotAnimation;
    public AnimationClip BeginBurstShootingAnimation;
    public AnimationClip BurstShootingAnimation;
}
