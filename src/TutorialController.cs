/*
 * Runs the tutorial scene as a chain of event handlers. Start checks the chosen weapon and skin,
 * passes them to the gameplay managers, initializes those managers and begins a cycle. The weapon
 * hangs without gravity until the first tap; TutorialRotationSniffer then reports when it has
 * turned far enough, time slows, and a tap within the next 30 degrees of turn re-arms the next
 * cycle. Each handler swaps its listeners and ShootCommandAction, which decides whether a fire
 * input shoots. Five counted taps finish the tutorial and offer a reward, and ResetTutorial starts
 * again from the beginning.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialController : MonoBehaviour
{
    public static TutorialController Instance { get; private set; }

    public GameObject TutorTextUI;
    public GameObject TapTOShootText;
    public GameObject ClaimReward;

    public WeaponGameplayInfo Weapon;
    public WeaponSkin Skin;

    /// <summary>
    /// Fire input always goes through ShootCommandFromInputHandler; whether this holds
    /// GameActiveShoot or GameInactiveShoot decides if that input shoots.
    /// </summary>
    private delegate void ActionDelegate();

    private ActionDelegate ShootCommandAction;

    public int TapsInTutor;
    public bool Tutorfinished;
    public GameObject Claim300;
    public TutorialResetTrigger Trigger;

    private void Awake()
    {
        // A second controller destroys only this component and leaves the first one as Instance.
        if (Instance == null) Instance = this;
        else Destroy(this);
    }

    private void Start()
    {
        InitializeTutor();
    }

    private void InitializeTutor()
    {
        transform.position = Vector3.zero;

        //Validate which weapon and skin were selected
        if (Weapon != null)
        {
            if (Skin != null)
            {
                //Save this data to the WeaponManager so it could be used in controlls initialisation
                PrepareManagersData();

                //Initialize gameplay managers
                if (ManagersList.InitializeAll())
                {
                    // Listeners are added only here; ResetTutorial does not add them again.
                    AddEventListeners();

                    LoadSelectedWeaponShotSound();

                    //Reset vibration

                    Vibration.Prepare();

                    StartTutor();
                }
                else
                {
                    Debug.LogError("Failed to start game. Managers initialization fail.");
                }
            }
            else
            {
                Debug.LogError("Failed to start the game. No skin selected.");
            }
        }
        else
        {
            Debug.LogError("Failed to start the game. No weapon selected.");
        }
    }

    /// <summary>
    /// Saves the starting weapon information to the WeaponManager so it could be used in controlls initialisation.
    /// </summary>
    private void PrepareManagersData()
    {
        SingletonManager<WeaponManager>.Instance._WeaponGameplayInfo = Weapon;
        SingletonManager<WeaponManager>.Instance._WeaponSkin = Skin;
        // The weapon and the camera get the same starting position from ServiceManager.
        SingletonManager<WeaponManager>.Instance.PlayerStartingPosition = SingletonManager<ServiceManager>.Instance.GetStartingPosition();
        SingletonManager<InputManager>.Instance.WeaponIsAutomatic = Weapon.Automatic;
        SingletonManager<CameraFollow>.Instance.PlayerStartingPosition = SingletonManager<ServiceManager>.Instance.GetStartingPosition();
    }

    private void AddEventListeners()
    {
        SingletonManager<InputManager>.Instance.FireEvent.AddListener(ShootCommandFromInputHandler);
        SingletonManager<InputManager>.Instance.TouchFinishedEvent.AddListener(PlayerStopsHoldingTheTriggerHandler);
        SingletonManager<WeaponManager>.Instance.WeaponPositionChangedEvent.AddListener(WeaponVerticalPositionChanged);
        SingletonManager<WeaponManager>.Instance.ReloadEvent.AddListener(ReloadEventHandler);
    }

    private void LoadSelectedWeaponShotSound()
    {
        SingletonManager<AudioManager>.Instance.LoadWeaponShotSound(Weapon.ShotSound);
    }

    /// <summary>
    /// Also used on restart, after ResetTutorial drops the last cycle's listeners, so the rest of the
    /// tutorial state is reset here, including the trigger latch.
    /// </summary>
    private void StartTutor()
    {
        TutorTextUI.SetActive(true);
        TapTOShootText.SetActive(true);
        ClaimReward.SetActive(false);
        Tutorfinished = false;
        Trigger.TriggerWorked = false;
        TapsInTutor = 0;
        ShootCommandAction = GameActiveShoot;
        // With gravity off the weapon stays in place until FirstTapInTutor turns it back on.
        SingletonManager<WeaponManager>.Instance.GetActiveInstance().GetRigidbody().useGravity = false;
        TutorialRotationSniffer.ActiveWeaponLink = SingletonManager<WeaponManager>.Instance.GetActiveInstance();
        TutorialRotationSniffer.WeaponTransform = SingletonManager<WeaponManager>.Instance.GetActiveInstance().GetComponent<Transform>();
        TutorialRotationSniffer.PreviousUp = TutorialRotationSniffer.WeaponTransform.up;
        // The first cycle fires once the weapon has turned through more than 345 degrees in total.
        TutorialRotationSniffer.TargetRotation = 345f;
        TutorialRotationSniffer.RotationValue = 0f;
        // ShootCommandAction is GameActiveShoot at this point, so the first tap can shoot;
        // FirstTapInTutor then turns shooting off and removes itself, so it runs once per start.
        SingletonManager<InputManager>.Instance.FireEvent.AddListener(FirstTapInTutor);
        TutorialCoin.ResetAllCoins();
    }

    public void FirstTapInTutor()
    {
        TapTOShootText.SetActive(false);
        TapsInTutor++;
        SingletonManager<WeaponManager>.Instance.GetActiveInstance().GetRigidbody().useGravity = true;
        SingletonManager<InputManager>.Instance.FireEvent.RemoveListener(FirstTapInTutor);
        ShootCommandAction = GameInactiveShoot;
        // Reaching the target rotation does something only from this point on.
        TutorialRotationSniffer.TargetRotationReachedEvent.AddListener(TargetRotationReachedEventHandler);
    }

    public void TargetRotationReachedEventHandler()
    {
        TapTOShootText.SetActive(true);
        // Time runs at a twentieth of normal speed while the 30 degree window is open.
        Time.timeScale = 0.05f;
        ShootCommandAction = GameActiveShoot;
        TutorialRotationSniffer.TargetRotation = 30f;
        TutorialRotationSniffer.RotationValue = 0;
        TutorialRotationSniffer.TargetRotationReachedEvent.RemoveListener(TargetRotationReachedEventHandler);
        // Swaps handlers so that turning another 30 degrees without a tap closes the window.
        TutorialRotationSniffer.TargetRotationReachedEvent.AddListener(TargetRotationReachedAndMissedATap);
        SingletonManager<InputManager>.Instance.FireEvent.AddListener(TapFromSlowmotion);
    }

    /// <summary>
    /// Closes the window without re-arming TargetRotationReachedEventHandler, so no further cycle
    /// starts and only a reset lets the tutorial go on.
    /// </summary>
    public void TargetRotationReachedAndMissedATap()
    {
        TapTOShootText.SetActive(false);
        Time.timeScale = 1f;
        ShootCommandAction = GameInactiveShoot;
        SingletonManager<InputManager>.Instance.FireEvent.RemoveListener(TapFromSlowmotion);
        TutorialRotationSniffer.TargetRotationReachedEvent.RemoveListener(TargetRotationReachedAndMissedATap);
    }

    public void TapFromSlowmotion()
    {
        TapTOShootText.SetActive(false);
        TapsInTutor++;
        Time.timeScale = 1f;
        ShootCommandAction = GameInactiveShoot;
        SingletonManager<InputManager>.Instance.FireEvent.RemoveListener(TapFromSlowmotion);
        TutorialRotationSniffer.TargetRotationReachedEvent.RemoveListener(TargetRotationReachedAndMissedATap);
        Debug.Log("RotationValue " + TutorialRotationSniffer.RotationValue);
        // The next target shrinks by how far the tap was from the middle of the 30 degree window:
        // a tap at 10 or at 20 degrees gives 340, and a tap at 15 gives 345.
        if (TutorialRotationSniffer.RotationValue < 15)
        {
            TutorialRotationSniffer.TargetRotation = 345f - (15 - TutorialRotationSniffer.RotationValue);
        }
        else if (TutorialRotationSniffer.RotationValue < 30)
        {
            TutorialRotationSniffer.TargetRotation = 345f - (TutorialRotationSniffer.RotationValue - 15);
        }
        else return;
        Debug.Log("TargerRotation after slow mo shot " + TutorialRotationSniffer.TargetRotation);
        TutorialRotationSniffer.RotationValue = 0;
        ShootCommandAction = GameInactiveShoot;
        TutorialRotationSniffer.TargetRotationReachedEvent.AddListener(TargetRotationReachedEventHandler);
        // The first tap plus four slow-motion taps bring TapsInTutor to 5.
        if (TapsInTutor == 5)
        {
            FinishTutorial();
        }
    }

    public void FinishTutorial()
    {
        TutorTextUI.SetActive(false);
        // Removes the handler that was re-armed just above, so no further slow motion starts.
        TutorialRotationSniffer.TargetRotationReachedEvent.RemoveListener(TargetRotationReachedEventHandler);
        Tutorfinished = true;
        ClaimReward.SetActive(true);
    }

    public void ShootCommandFromInputHandler()
    {
        ShootCommandAction();
    }

    /// <summary>
    /// Shoot from weapon and play sound.
    /// </summary>
    private void GameActiveShoot()
    {
        if (SingletonManager<WeaponManager>.Instance.Shoot())
        {
            SingletonManager<AudioManager>.Instance.PlayWeaponShotSound();
        }
    }

    private void GameInactiveShoot()
    {
        //Do nothing
    }

    /// <summary>
    /// Trigger finished can be played
    /// </summary>
    public void PlayerStopsHoldingTheTriggerHandler()
    {
        SingletonManager<WeaponManager>.Instance.FinishShootingAnimation();
    }

    public void WeaponVerticalPositionChanged(float y)
    {
        SingletonManager<CameraFollow>.Instance.MoveCamera(y);
    }

    public void ReloadEventHandler(int value)
    {
        SingletonManager<AudioManager>.Instance.PlaySound("reload");
    }

    public void ClaimTutorReward()
    {
        ClaimReward.SetActive(false);
        Claim300.SetActive(true);
        // Sets the saved coins to 300 rather than adding to them, and stores 1 under tutor.
        PlayerPrefs.SetInt("coins", 300);
        PlayerPrefs.SetInt("tutor", 1);
    }

    public void ExitTutorial()
    {
        // The static coin list is cleared before the scene changes so it does not keep references
        // to coins from the unloaded scene.
        TutorialCoin.ClearList();
        SingletonManager<AudioManager>.Instance.ReleaseResources();
        ManagersList.RemoveAll();
        SceneManager.LoadScene("MenuScene");
    }

    public void ResetTutorial()
    {
        // StartTutor follows, so the weapon hangs again and the counters start from zero.
        ManagersList.ResetAll();
        // A restart in the middle of a cycle drops its listeners and slow motion.
        Time.timeScale = 1f;
        SingletonManager<InputManager>.Instance.FireEvent.RemoveListener(TapFromSlowmotion);
        TutorialRotationSniffer.TargetRotationReachedEvent.RemoveListener(TargetRotationReachedEventHandler);
        TutorialRotationSniffer.TargetRotationReachedEvent.RemoveListener(TargetRotationReachedAndMissedATap);
        StartTutor();
    }

    public void ResetTutorialFromTrigger()
    {
        // Once the tutorial is finished, entering the trigger turns the weapons off instead of
        // restarting; TriggerWorked limits this to the first entry after each start.
        if (Tutorfinished)
        {
            SingletonManager<WeaponManager>.Instance.TurnOffWeapons();
        }
        else
        {
            ResetTutorial();
        }
    }
}
