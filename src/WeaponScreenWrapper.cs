/*
 * Drives the player's weapon as two copies so it can wrap across the screen's side edges. Shoot,
 * TricksterImpact and SpringImpact only queue work. FixedUpdate first lets the current state check
 * the edges, then applies at most one shot, the pending spring force and the pending trickster
 * knock. The state switches between OneWeapon, which turns on the second copy when the active one
 * crosses an edge, and TwoWeapons, which drops a copy that has fully left. Initialize must run
 * first, since it creates both copies, the bullet spawner, the edges and the forces.
 */
using UnityEngine;

public class WeaponScreenWrapper : MonoBehaviour
{
    public Weapon ActiveInstance;
    public Weapon InactiveInstance;
    private OneWeapon _oneWeaponState = new OneWeapon();
    private TwoWeapons _twoWeaponState = new TwoWeapons();
    private WeaponWrapperState _currentState;
    private BulletsSpawner _bulletsSpawner;

    private float _leftScreenBoundary;
    private float _rightScreenBoundary;

    private float _horizontalMovementReduction = 0.5f;
    private float _shootingForce;
    private float _torqueForce;
    private float _torqueForceDropCoeff;
    public bool _clockwiseRotation;

    /// <summary>
    /// Shots add up and are spent one per physics step; trickster and spring hits keep a single
    /// pending entry, and a newer spring direction replaces the older one.
    /// </summary>
    private int _shootingQueue;
    private int _tricksterQueue;
    private int _springQueue;
    private Vector3 _springDirection = Vector3.zero;
    /// <summary>
    /// Largest horizontal offset between hammer and barrel, in world units, that still counts as an
    /// accurate upward shot.
    /// </summary>
    public float NiceShotAccuracy = 0.2f;

    public float SpringMultiplyCoeffNegativeSpeed;
    public float SpringMultiplyCoeffPositiveSpeed;

    /// <summary>
    /// The steps run in order, and each failure returns false without undoing the earlier steps;
    /// the boundaries and shooting values must be read before Reset and before the first
    /// FixedUpdate.
    /// </summary>
    public bool Initialize()
    {
        GameObject selectedWeaponPrefab = SingletonManager<WeaponManager>.Instance._WeaponGameplayInfo.Prefab;

        if(InstantiateWeapon(selectedWeaponPrefab))
        {
            if (InstantiateWeapon(selectedWeaponPrefab))
            {
                _bulletsSpawner = GetComponent<BulletsSpawner>();
                if(!UsefullFunctions.LinkEqualsNull(_bulletsSpawner, "Missing bullets spawner"))
                {
                    if(_bulletsSpawner.Initialize())
                    {
                        CalculateScreenBoundaries();
                        GetShootingValues();
                        Reset();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                    
                }
                return false;
            }
            return false;
        }
        return false;
    }

    private bool InstantiateWeapon(GameObject selectedWeaponPrefab)
    {
        GameObject instanceGO = Instantiate(selectedWeaponPrefab);
        Weapon instance = instanceGO.GetComponent<Weapon>();

        if(!UsefullFunctions.LinkEqualsNull(instance, "Instantiated weapon missing weapon component."))
        {
            if(instance.Initialize())
            {
                // If ActiveInstance is already set, both new copies go to InactiveInstance and the
                // second one replaces the first.
                if (ActiveInstance == null)
                {
                    ActiveInstance = instance;
                    instance.MakeActive();
                }
                else
                {
                    InactiveInstance = instance;
                    instance.MakeInactive();
                }
                return true;
            }
            return false;
        }
        return false;
    }

    private void CalculateScreenBoundaries()
    {
        _leftScreenBoundary = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
        _rightScreenBoundary = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;

        // Stored in static fields so both state objects test against the same world-space edges.
        WeaponWrapperState.LeftScreenBoundary = _leftScreenBoundary;
        WeaponWrapperState.RightScreenBoundary = _rightScreenBoundary;
    }

    private void GetShootingValues()
    {
        _shootingForce = SingletonManager<WeaponManager>.Instance._WeaponGameplayInfo.ShootingForce;
        _torqueForce = SingletonManager<WeaponManager>.Instance._WeaponGameplayInfo.TorqueForce;
        _torqueForceDropCoeff = SingletonManager<WeaponManager>.Instance._WeaponGameplayInfo.TorqueForceDropCoeff;
        _horizontalMovementReduction = SingletonManager<WeaponManager>.Instance._WeaponGameplayInfo.HorizontalForceReduction;
    }

    /// <summary>
    /// Puts both copies back at their starting transform with zero velocity, returns to the
    /// one-copy state, clears every queue and reactivates this object.
    /// </summary>
    public void Reset()
    {
        ActiveInstance.SetTransformStartingValues();
        ActiveInstance.ResetRigidbodyVelocity();
        ActiveInstance.MakeActive();

        InactiveInstance.SetTransformStartingValues();
        InactiveInstance.ResetRigidbodyVelocity();
        InactiveInstance.MakeInactive();

        _currentState = _oneWeaponState;

        _shootingQueue = 0;
        _tricksterQueue = 0;
        _springQueue = 0;

        _clockwiseRotation = false;

        gameObject.SetActive(true);
    }

    public void Shoot()
    {
        _shootingQueue++;
    }

    public void TricksterImpact()
    {
        _tricksterQueue = 1;
    }

    public void SpringImpact(Vector3 direction)
    {
        _springQueue = 1;
        _springDirection = direction;
    }

    private void FixedUpdate()
    {
        _currentState.CheckBoundaries(this);

        SingletonManager<WeaponManager>.Instance.WeaponPositionChangedEvent.Invoke(ActiveInstance.GetPosition().y);

        // One shot per step, so three quick taps fire over three physics steps.
        if(_shootingQueue > 0)
        {
            CalculateForcesAndShoot();
            SpawnBullets();
            _shootingQueue--;
        }

        if (_springQueue > 0)
        {
            AddSpringboardForce(_springDirection);
            _springQueue = 0;
        }

        if (_tricksterQueue > 0)
        {
            AddTricksterTorque();
            _tricksterQueue = 0;
        }
    }

    /// <summary>
    /// The torque keeps the weapon spinning one way while the barrel stays on that side of the
    /// hammer; when the barrel crosses, the spin reverses at the drop-coefficient strength and the
    /// flag flips. For example, counter-clockwise with the barrel right of the hammer gives
    /// +torque; once the barrel passes to the left, the torque is -torque times the coefficient,
    /// and later shots follow the clockwise rules.
    /// </summary>
    private void CalculateForcesAndShoot()
    {
        Vector3 direction = ActiveInstance.Hammer.position - ActiveInstance.Barrel.position;
        CheckShotAccuracy(direction);

        // Example: offset (0.4, 1, 0) with reduction 0.5 and force 10 becomes (2, 10, 0).
        direction.x = direction.x * _horizontalMovementReduction;
        direction = direction * _shootingForce;

        Vector3 torqueForce = Vector3.zero;
        if (_clockwiseRotation)
        {
            if (ActiveInstance.Barrel.position.x < ActiveInstance.Hammer.position.x)
            {
                torqueForce.z = -_torqueForce;
            }
            else
            {
               
                torqueForce.z = _torqueForce* _torqueForceDropCoeff;
                _clockwiseRotation = false;
               
            }

        }
        else
        {
            if (ActiveInstance.Barrel.position.x > ActiveInstance.Hammer.position.x)
            {
                torqueForce.z = _torqueForce;
            }
            else
            {
                torqueForce.z = -_torqueForce * _torqueForceDropCoeff;
                _clockwiseRotation = true;
            }
        }

        _currentState.Shoot(this, direction, torqueForce);
    }

    /// <summary>
    /// Uses the offset before scaling. A downward offset raises no event; otherwise an absolute x
    /// at or below NiceShotAccuracy reports true, so 0.15 with the default 0.2 is accurate and 0.3
    /// is not.
    /// </summary>
    private void CheckShotAccuracy(Vector3 direction)
    {
        if (direction.y < 0)
        {
            return;
        }
        if (Mathf.Abs(direction.x) > NiceShotAccuracy)
        {
            SingletonManager<WeaponManager>.Instance.ShotAccuracyEvent.Invoke(false);
        }
        else
        {
            SingletonManager<WeaponManager>.Instance.ShotAccuracyEvent.Invoke(true);
        }
    }

    /// <summary>
    /// With two copies, the bullet leaves from the active copy while its barrel is strictly inside
    /// the screen edges, and from the other copy otherwise.
    /// </summary>
    private void SpawnBullets()
    {
        if(_currentState == _oneWeaponState)
        {
            _bulletsSpawner.SpawnBullet(ActiveInstance);
        }
        else
        {
            if(ActiveInstance.Barrel.position.x < _rightScreenBoundary && ActiveInstance.Barrel.position.x > _leftScreenBoundary)
            {
                _bulletsSpawner.SpawnBullet(ActiveInstance);
            }
            else
            {
                _bulletsSpawner.SpawnBullet(InactiveInstance);
            }
        }
    }

    /// <summary>
    /// Places the second copy one screen width away on the other side. Example with edges -5 and 5:
    /// active at x -4.8 gives difference -0.2 and the copy at 5.2; active at 4.8 gives difference
    /// 0.2 and the copy at -5.2. Rotation and rigidbody state are copied so both copies move
    /// together.
    /// </summary>
    public void TurnOnSecondInstance(float side)
    {
        float difference = 0;
        Vector3 newPosition = ActiveInstance.GetPosition();

        if (side < 0)
        {
            difference = _leftScreenBoundary - ActiveInstance.GetPosition().x;
            newPosition.x = _rightScreenBoundary - difference;
        }
        else
        {
            difference = _rightScreenBoundary - ActiveInstance.GetPosition().x;
            newPosition.x = _leftScreenBoundary - difference;
        }

        InactiveInstance.SetPosition(newPosition);
        InactiveInstance.SetRotation(ActiveInstance.GetRotation());
        InactiveInstance.CloneRigidbodyState(ActiveInstance.GetRigidbody());

        InactiveInstance.MakeActive();

        _currentState = _twoWeaponState;
    }

    public void WeaponInstanceLeftScreen(Weapon instance)
    {
        // If the departing copy was active, the other copy becomes active; either way the
        // departing copy ends up as InactiveInstance, made inactive, and the state returns to one
        // copy.
        if(instance == ActiveInstance)
        {
            ActiveInstance = InactiveInstance;
            ActiveInstance.MakeActive();
        }
        
        InactiveInstance = instance;
        instance.MakeInactive();

        _currentState = _oneWeaponState;
        
    }

    public void AddStartingImpulse()
    {
        Vector3 impulse = Vector3.up * _shootingForce;
        ActiveInstance.AddSpecialForce(impulse);
        if(_currentState == _twoWeaponState)
        {
            InactiveInstance.AddSpecialForce(impulse);
        }
    }

    /// <summary>
    /// The coefficient depends on whether the active copy is falling, and automatic weapons get
    /// 1.34 times the force. Example: direction (0, 1, 0), force 10 and coefficient 1.5 give (0,
    /// 15, 0), or (0, 20.1, 0) for an automatic weapon.
    /// </summary>
    private void AddSpringboardForce(Vector3 direction)
    {
        Vector3 springForce;
        if (ActiveInstance.GetRigidbody().velocity.y < 0)
        {
            springForce = direction * _shootingForce * SpringMultiplyCoeffNegativeSpeed;
        }
        else
        {
            
            springForce = direction * _shootingForce * SpringMultiplyCoeffPositiveSpeed;
        }
        

        if (SingletonManager<WeaponManager>.Instance._WeaponGameplayInfo.Automatic)
        {
            springForce *= 1.34f;
        }
        
        ActiveInstance.AddSpecialForce(springForce);
        if (_currentState == _twoWeaponState)
        {
            InactiveInstance.AddSpecialForce(springForce);
        }
    }

    /// <summary>
    /// Random knock of 0.5–0.92 of the shooting force sideways and 0.75–0.85 upward, plus the base
    /// torque scaled by 1–1.25. Each integer Range(0, 2) yields 0 or 1, which acts as a coin flip
    /// for the sign. Automatic weapons get 1.38 times the sideways force, 1.35 times the upward
    /// force and 1.5 times the torque.
    /// </summary>
    private void AddTricksterTorque()
    {
        float direction = Random.Range(0.5f, 0.92f);
        float power = Random.Range(0.75f, 0.85f);
        int left = Random.Range(0, 2);
        if (left == 0)
        {
            direction = -direction;
        }

        Vector3 trickForce = new Vector3(direction * _shootingForce, power * _shootingForce, 0);
        Vector3 torque = new Vector3(0, 0, _torqueForce);
        left = Random.Range(0, 2);
        if (left == 0)
        {
            torque.z = -torque.z;
        }

        float randomModifier = Random.Range(1f, 1.25f);
        torque.z *= randomModifier;
        

        if (SingletonManager<WeaponManager>.Instance._WeaponGameplayInfo.Automatic)
        {
            trickForce.x *= 1.38f;
            trickForce.y *= 1.35f;
            torque *= 1.5f;
            
        }
        ActiveInstance.AddTricksterForce(trickForce, torque);
        if (_currentState == _twoWeaponState)
        {
            InactiveInstance.AddTricksterForce(trickForce, torque);
        }
    }

    public void StopShootingAnimation()
    {
        ActiveInstance.StopShootingAnimation();
        InactiveInstance.StopShootingAnimation();
    }
}
