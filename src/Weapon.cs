/*
 * A physics-driven weapon body. Initialize caches its components, places it at the manager's start
 * pose, checks its inspector links, applies the current skin's materials and swaps in the current
 * weapon's animation clips, returning false at the first failed step. It reads WeaponGameplayInfo,
 * WeaponSkin and PlayerStartingPosition from WeaponManager.Instance, so those must be assigned
 * before Initialize runs. Shots and impacts act on the Rigidbody through velocity changes and
 * torque impulses, and PlayAnimation runs the one-shot or burst routine chosen during setup. The
 * get, set and clone methods let a caller move position, rotation and velocities from one instance
 * to another.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
    private delegate void AnimationDelegate();

    /// <summary>
    /// points to transfer to screen wrapper
    /// </summary>
    public Transform[] BoundaryPoints = new Transform[4];

    /// <summary>
    /// points for visual effects
    /// </summary>
    public Transform Barrel;
    public Transform Hammer;
    public Transform[] BulletsPoints;
    public Renderer[] MeshParts;

    public ParticleSystem MuzzleFlash;

    private Transform _transform;
    private Rigidbody _rigidbody;
    private Animator _animator;
    /// <summary>
    /// Set by OverrideAnimations; PlayAnimation depends on Initialize having reached that step.
    /// </summary>
    private AnimationDelegate _playAnimationDelegate;

    public bool Initialize() {
        // Must come first because every later step uses the cached transform, rigidbody or
        // animator.
        CacheComponents();
        OverrideMaxAngularVelocity();
        SetTransformStartingValues();

        if(CheckBoundaryPoints()) {
            if(CheckHelpingPoints()) {
                if(ApplySkin()) {
                    if(OverrideAnimations()) {
                        return true;
                    }
                    Debug.Log("failed to override reloading animation");
                    return false;
                } else {
                    Debug.Log("failed to apply skin to weapon");
                    return false;
                }
            } else {
                Debug.Log("weapon check helping points failed");
                return false;
            }
        } else {
            Debug.Log("weapon check boundary points failed");
            return false;
        }
    }

    private void CacheComponents() {
        _transform = gameObject.GetComponent<Transform>();
        _rigidbody = gameObject.GetComponent<Rigidbody>();
        _animator = gameObject.GetComponent<Animator>();
    }

    private void OverrideMaxAngularVelocity() {
        // Raises the rigidbody's angular velocity cap to TorqueForce when the cap is lower, so
        // torque impulses are not clipped; the cap is never lowered.
        if(_rigidbody.maxAngularVelocity < WeaponManager.Instance._WeaponGameplayInfo.TorqueForce) {
            _rigidbody.maxAngularVelocity = WeaponManager.Instance._WeaponGameplayInfo.TorqueForce;
        }
    }

    public void SetTransformStartingValues() {
        _transform.position = WeaponManager.Instance.PlayerStartingPosition;
        // Starts rotated -90 degrees around z.
        _transform.eulerAngles = new Vector3(0, 0, -90);
    }

    private bool CheckBoundaryPoints() {
        for(int i = 0; i < BoundaryPoints.Length; i++) {
            // A null slot fails the check; an empty array passes.
            if(ReferenceEquals(BoundaryPoints[i], null)) {
                return false;
            }
        }
        return true;
    }

    private bool CheckHelpingPoints() {
        // Also requires at least one bullet point.
        return Barrel != null && Hammer != null && BulletsPoints.Length > 0;
    }

    private bool ApplySkin() {
        var materials = WeaponManager.Instance._WeaponSkin.Materials;

        // Materials map to mesh parts by index, so the counts must match; example: 3 parts with 2
        // materials fails and applies nothing.
        if(MeshParts.Length != materials.Count) {
            return false;
        }

        for(int i = 0; i < materials.Count; i++) {
            MeshParts[i].material = materials[i];
        }
        return true;
    }

    private bool OverrideAnimations() {
        if(_animator == null) {
            return false;
        }

        // Wraps the existing controller so clips can be replaced by their original names without
        // changing the state machine.
        var overrideController = new AnimatorOverrideController(_animator.runtimeAnimatorController);
        _animator.runtimeAnimatorController = overrideController;

        overrideController["idle"] = WeaponManager.Instance._WeaponGameplayInfo.IdleAnimation;

        // Automatic weapons get burst clips and the burst routine; others get the one-shot clip
        // and routine.
        if(WeaponManager.Instance._WeaponGameplayInfo.Automatic) {
            overrideController["beginBurstShooting"] = WeaponManager.Instance._WeaponGameplayInfo.BeginBurstShootingAnimation;
            overrideController["burstShooting"] = WeaponManager.Instance._WeaponGameplayInfo.BurstShootingAnimation;
            _playAnimationDelegate = this.PlayBurstAnimation;
        } else {
            overrideController["oneShot"] = WeaponManager.Instance._WeaponGameplayInfo.OneShotAnimation;
            _playAnimationDelegate = this.PlayOneshotAnimation;
        }

        return true;
    }

    public void ResetRigidbodyVelocity() {
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.angularVelocity = Vector3.zero;
    }

    public void MakeActive() {
        gameObject.SetActive(true);
    }

    public void MakeInactive() {
        gameObject.SetActive(false);
    }

    public Vector3 GetPosition() {
        return _transform.position;
    }

    public Quaternion GetRotation() {
        return _transform.rotation;
    }

    public Rigidbody GetRigidbody() {
        return _rigidbody;
    }

    /// <summary>
    /// simulates that this object has state of right weapon
    /// </summary>
    /// <param name="rigidbody"></param>
    public void CloneRigidbodyState(Rigidbody rigidbody) {
        // Only velocities are copied; position and rotation go through SetPosition and
        // SetRotation.
        _rigidbody.velocity = rigidbody.velocity;
        _rigidbody.angularVelocity = rigidbody.angularVelocity;
    }

    public void SetPosition(Vector3 value) {
        _transform.position = value;
    }

    public void SetRotation(Quaternion rotation) {
        _transform.rotation = rotation;
    }

    public void Shoot(Vector3 shootingForce, Vector3 torqueForce) {
        // While falling, downward speed is cancelled and the vertical push is scaled to 90%;
        // example: velocity y -5 with push y 10 ends at 9 instead of 5.
        if(_rigidbody.velocity.y < 0) { //falling weapons get additional force push up :)
            var velocity = _rigidbody.velocity;
            velocity.y = 0;
            _rigidbody.velocity = velocity;
            shootingForce.y *= 0.9f;
        }
        _rigidbody.AddForce(shootingForce, ForceMode.VelocityChange);
        // Clears the current spin so each shot's torque starts from rest.
        _rigidbody.angularVelocity = Vector3.zero;
        _rigidbody.AddTorque(torqueForce, ForceMode.Impulse);
        MuzzleFlash.Play();
        PlayAnimation();
    }

    public void PlayAnimation() {
        _playAnimationDelegate();
    }

    private void PlayOneshotAnimation() {
        _animator.Play("oneshot");
    }

    private void PlayBurstAnimation() {
        // The flag keeps repeated burst shots from restarting the begin state;
        // StopShootingAnimation clears it.
        if(!_animator.GetBool("burst")) {
            _animator.SetBool("burst", true);
            _animator.Play("beginburstshooting");
        }
    }

    public float GetTheLeftmostBoundaryPoint() {
        // Starts at the extreme so any point replaces it; example: x values -1, 0.5, 2, 1 give -1.
        float left = float.MaxValue;

        for(int i = 0; i < BoundaryPoints.Length; i++) {
            if(left > BoundaryPoints[i].position.x) {
                left = BoundaryPoints[i].position.x;
            }
        }

        return left;
    }

    public float GetTheRightmostBoundaryPoint() {
        float right = float.MinValue;

        for(int i = 0; i < BoundaryPoints.Length; i++) {
            if(right < BoundaryPoints[i].position.x) {
                right = BoundaryPoints[i].position.x;
            }
        }
        return right;
    }

    public void AddSpecialForce(Vector3 force) {
        var velocity = _rigidbody.velocity;
        // Only vertical speed is cleared; horizontal motion is kept before the force adds
        // velocity.
        velocity.y = 0;
        _rigidbody.velocity = velocity;

        _rigidbody.AddForce(force, ForceMode.VelocityChange);
    }

    public void AddTricksterForce(Vector3 force, Vector3 torque) {
        // Clears all linear and angular motion so force and torque act from rest.
        ResetRigidbodyVelocity();

        _rigidbody.AddForce(force, ForceMode.VelocityChange);
        _rigidbody.AddTorque(torque, ForceMode.Impulse);
    }

    public void StopShootingAnimation() {
        // Only an active weapon's animator is touched.
        if(gameObject.activeSelf) {
            _animator.SetBool("burst", false);
        }
    }
}
