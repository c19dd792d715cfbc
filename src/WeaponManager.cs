using System;

using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Controls weapon objects behavior.
/// </summary>
[RequireComponent(typeof(WeaponScreenWrapper))]
public class WeaponManager : SingletonManager<WeaponManager> {

    /// <summary>
    /// gameplay info object linked in weapon prefab instance
    /// </summary>
    public WeaponGameplayInfo _WeaponGameplayInfo;

    /// <summary>
    /// skin gameplay info object linked in weapon prefab instancce
    /// </summary>
    public WeaponSkin _WeaponSkin;

    /// <summary>
    /// event raised when no ammo hit so ui methods would be executed
    /// </summary>
    public UnityEvent NoAmmoShotEvent;

    /// <summary>
    /// event raised when weapon position was changed so ui methods would be executed
    /// </summary>
    public OneFloatEvent WeaponPositionChangedEvent;

    /// <summary>
    /// event raised when shot was fired so ui methods could be executed
    /// </summary>
    public OneIntEvent ShotEvent;

    /// <summary>
    /// event raised when ammo was changed so ui methods could be executed
    /// </summary>
    public OneIntEvent ReloadEvent;

    /// <summary>
    /// event raised when shot landed in flask
    /// </summary>
    public OneBoolEvent ShotAccuracyEvent;

    /// <summary>
    /// Initial position of weapon at the beginning of game level
    /// </summary>
    public Vector3 PlayerStartingPosition = Vector3.zero;

    private WeaponScreenWrapper _weaponWrapper;

    private int _weaponMagazineSize;
    private int _halfWeaponMagazineSize;
    private float _timeBetweenShots;
    private int _bulletsLeft;
    private float _reloadTimer;

    private int _shotVibration;

    [Header("Vibration values")]
    public int ShotVibration;
    public int SpringVibration;
    public int TricksterVibration;

    public int GetBulletsLeft() {
        return _bulletsLeft;
    }

    public override bool Initialize() {

        if(InitializeWeaponScreenWrapper()) {

            _weaponMagazineSize = _WeaponGameplayInfo.MagazineSize;
            // Integer division, so a magazine of 7 gives 3 bullets per ammo pickup.
            _halfWeaponMagazineSize = _weaponMagazineSize / 2;
            // Seconds between shots; a FireRate of 4 gives 0.25.
            _timeBetweenShots = 1/_WeaponGameplayInfo.FireRate;

            ResetShootingValues();
            CalculateVibrationValues();

            // Events are created after ResetShootingValues above, which invokes ReloadEvent.
            WeaponPositionChangedEvent = new OneFloatEvent();
            ShotEvent = new OneIntEvent();
            ReloadEvent = new OneIntEvent();
            NoAmmoShotEvent = new UnityEvent();
            ShotAccuracyEvent = new OneBoolEvent();
            

            return true;
        } else {
            return false;
        }
    }

    private bool InitializeWeaponScreenWrapper() {
        CheckWeaponWrapperComponent();
        if(_WeaponGameplayInfo != null && _WeaponSkin != null) {
            if(_WeaponGameplayInfo.Prefab != null) {
                return _weaponWrapper.Initialize();
            } else {
                LogMessage("Can't init weapon manager. WeaponGameplayInfo missing weapon prefab link");
                return false;
            }
        } else {
            LogMessage("Can't init weapon manager. Missing WeaponGameplayInfo or WeaponSKin link. Set it via inspector or via script before initialization.");
            return false;
        }
    }

    private void CheckWeaponWrapperComponent() {
        _weaponWrapper = GetComponent<WeaponScreenWrapper>();
        if(_weaponWrapper == null) {
            LogMessage("Missing WeaponScreenWrapper component. Adding it.");
            _weaponWrapper = gameObject.AddComponent<WeaponScreenWrapper>();
        }
    }

    private void ResetShootingValues() {
        _bulletsLeft = _weaponMagazineSize;
        // A negative timer means a shot may be fired now.
        _reloadTimer = -1f;
        ReloadEvent.Invoke(_bulletsLeft);
    }

    private void CalculateVibrationValues() {
        if(_WeaponGameplayInfo.Automatic) {
            _shotVibration = ShotVibration;
        } else {
            // Single-shot weapons vibrate longer with stronger shots: ShotVibration 20 with
            // ShootingForce 30 gives 35.
            _shotVibration = ShotVibration + (int)(0.5f * _WeaponGameplayInfo.ShootingForce);
        }
    }

    public override void Reset() {
        ResetShootingValues();
        _weaponWrapper.Reset();
    }

    /// <summary>
    /// Based on reload timer and bullets left decides if shot will be fired
    /// </summary>
    /// <returns>shot info returned in bool value</returns>
    public bool Shoot() {
        // Shots are refused while the timer still runs.
        if(_reloadTimer < 0) {
            if(_bulletsLeft > 0) {
                _bulletsLeft--;
                ShotEvent.Invoke(_bulletsLeft);
                _reloadTimer = _timeBetweenShots;
                _weaponWrapper.Shoot();
                Vibration.Vibrate(_shotVibration);
                return true;
            } else {
                // An empty trigger pull also starts the timer, so the no-ammo event fires at most
                // once per shot interval.
                _reloadTimer = _timeBetweenShots;
                NoAmmoShotEvent.Invoke();
                return false;
            }
        } else {
            return false;
        }
    }

    void Update() {
        // Counts down until it drops to zero or below, at which point Shoot accepts the next shot.
        if(_reloadTimer > 0) {
            _reloadTimer -= Time.deltaTime;
        }
    }

    public void AddStartingImpulse() {
        _weaponWrapper.AddStartingImpulse();
    }

    public void PickUpAmmo() {

        _bulletsLeft += _halfWeaponMagazineSize;

        // Ammo never exceeds one full magazine.
        if(_bulletsLeft > _weaponMagazineSize) {
            _bulletsLeft = _weaponMagazineSize;
        }

        // Single-shot weapons may fire again right after picking up ammo; automatic ones still
        // wait out the timer.
        if(!_WeaponGameplayInfo.Automatic) {
            _reloadTimer = -1f;
        }

        ReloadEvent.Invoke(_bulletsLeft);
    }

    public void HitSpringboard(Vector3 direction) {
        _weaponWrapper.SpringImpact(direction);
    }

    public void HitTrickster() {
        _weaponWrapper.TricksterImpact();
    }

    public float GetCurrentWeaponY() {
        return _weaponWrapper.ActiveInstance.GetPosition().y;
    }

    public Weapon GetActiveInstance() {
        return _weaponWrapper.ActiveInstance;
    }

    public void TurnOffWeapons() {
        _weaponWrapper.ActiveInstance.MakeInactive();
        _weaponWrapper.InactiveInstance.MakeInactive();
        _weaponWrapper.gameObject.SetActive(false);
    }

    public void FinishShootingAnimation() {
        _weaponWrapper.StopShootingAnimation();
    }

    public bool ThisIsActiveInstance(Weapon instance) {
        return instance == _weaponWrapper.ActiveInstance;
    }

    public override void FinalizeManager() {

        WeaponPositionChangedEvent.RemoveAllListeners();
        ShotEvent.RemoveAllListeners();
        ReloadEvent.RemoveAllListeners();
        NoAmmoShotEvent.RemoveAllListeners();
        ShotAccuracyEvent.RemoveAllListeners();

        base.FinalizeManager();
    }



    [Serializable]
    public class OneFloatEvent : UnityEvent<float> { }

    [Serializable]
    public class OneIntEvent : UnityEvent<int> { }

    [Serializable]
    public class OneBoolEvent : UnityEvent<bool> { }
}
