/*
 * Runs a play session. It reads the weapon and skin chosen in the menu, hands them to the managers
 * and initializes every registered manager. It then subscribes to the input and weapon events and
 * starts the run. Shooting goes through a delegate that is swapped between a live shoot routine
 * and an empty one when the game ends. The highest weapon height reached is the score. At game end
 * that score is compared with the saved best, stored, and possibly posted to a leaderboard. Coins
 * and the best score persist in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class GameController : MonoBehaviour
{
    public static GameController Instance { get; private set; }

    private WeaponGameplayInfo _weapon;
    private WeaponSkin _skin;

    //total coins of the user
    private int _coins;
    /// <summary>
    /// Stays 0 when nothing is saved; LevelManager treats 0 as having no best score and hides the
    /// score markers.
    /// </summary>
    private int _bestScore;
    //highest player position reached in this session, used as score
    private float _playerMaxY;
    //coins picked up during this session
    private int _sessionCoins;

    public EndGameTrigger _EndGameTrigger;

    /// <summary>
    /// Used only to log the session length.
    /// </summary>
    float _debugTimer = 0;
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A second controller destroys only this component, not its game object.
            Destroy(this);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        InitializeGame();
    }

    private void InitializeGame()
    {
        transform.position = Vector3.zero;
        GetSelectionFromMenu();
        if (_weapon != null)
        {
            if (_skin != null)
            {
                PrepareManagersData();
                // Inscription placement in the managers' initialization reads the best score.
                GetSavedBestScore();
                // Stops at the first manager that fails, and then no listeners are added and the
                // game does not start.
                if (ManagersList.InitializeAll())
                {
                    AddEventListeners();
                    LoadSelectedWeaponShotSound();
                    // Coins are loaded after the managers exist, because UI updates go through them.
                    GetSavedCoins();
                    ResetValues();
                    Vibration.Prepare();
                    StartGame();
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

    private void GetSelectionFromMenu()
    {
        if (object.ReferenceEquals(ApplicationModel.SelectedWeapon, null) == false)
        {
            _weapon = ApplicationModel.SelectedWeapon;
        }
        if (object.ReferenceEquals(ApplicationModel.SelectedSkin, null) == false)
        {
            _skin = ApplicationModel.SelectedSkin;
        }
    }

    private void PrepareManagersData()
    {
        SingletonManager<WeaponManager>.Instance._WeaponGameplayInfo = _weapon;
        SingletonManager<WeaponManager>.Instance._WeaponSkin = _skin;
        SingletonManager<WeaponManager>.Instance.PlayerStartingPosition = SingletonManager<ServiceManager>.Instance.GetStartingPosition();
        SingletonManager<CheerUpTextManager>.Instance.WeaponIsAutomatic = _weapon.Automatic;
        SingletonManager<InputManager>.Instance.WeaponIsAutomatic = _weapon.Automatic;
        SingletonManager<CameraFollow>.Instance.PlayerStartingPosition = SingletonManager<ServiceManager>.Instance.GetStartingPosition();
    }

    private void AddEventListeners()
    {
        SingletonManager<InputManager>.Instance.FireEvent.AddListener(ShootCommandFromInput);
        SingletonManager<InputManager>.Instance.TouchFinishedEvent.AddListener(PlayerStopsHoldingTheTrigger);
        SingletonManager<WeaponManager>.Instance.WeaponPositionChangedEvent.AddListener(WeaponVerticalPositionChanged);
        SingletonManager<WeaponManager>.Instance.ShotEvent.AddListener(ShotEventHandler);
        SingletonManager<WeaponManager>.Instance.ReloadEvent.AddListener(ReloadEventHandler);
        SingletonManager<WeaponManager>.Instance.NoAmmoShotEvent.AddListener(NoAmmoShotEventHandler);
        SingletonManager<WeaponManager>.Instance.ShotAccuracyEvent.AddListener(ShotAccuracyEventHandler);
    }

    private void GetSavedCoins()
    {
        if (PlayerPrefs.HasKey("coins"))
        {
            _coins = PlayerPrefs.GetInt("coins");
        }
        else
        {
            // On first run this creates the key with a value of 0.
            PlayerPrefs.SetInt("coins", 0);
            _coins = 0;
        }
        UpdateCoinsUIValue();
    }

    private void UpdateCoinsUIValue()
    {
        SingletonManager<GameplayUIManager>.Instance.UpdateCoins(_coins);
    }

    private void GetSavedBestScore()
    {
        if (PlayerPrefs.HasKey("bestScore"))
        {
            _bestScore = PlayerPrefs.GetInt("bestScore");
        }
    }

    public int GetBestScore()
    {
        return _bestScore;
    }

    public float GetScore()
    {
        return _playerMaxY;
    }

    private void ResetValues()
    {
        // The score starts at the starting height, so only climbing above the start raises it.
        _playerMaxY = SingletonManager<ServiceManager>.Instance.GetStartingPosition().y;
        _sessionCoins = 0;
        _EndGameTrigger.TriggerWorked = false;
    }

    public void PickupCoin()
    {
        ++_coins;
        ++_sessionCoins;
        UpdateCoinsUIValue();
    }

    public int GetSessionCoins()
    {
        return _sessionCoins;
    }

    private void StartGame()
    {
        SingletonManager<GameplayUIManager>.Instance.UpdateAmmo(SingletonManager<WeaponManager>.Instance.GetBulletsLeft());
        // Re-enables shooting on every start, because EndGame swaps in the empty routine.
        ShootCommandAction = GameActiveShoot;
        SingletonManager<WeaponManager>.Instance.AddStartingImpulse();
        _debugTimer = Time.time;
    }

    private void LoadSelectedWeaponShotSound()
    {
        SingletonManager<AudioManager>.Instance.LoadWeaponShotSound(_weapon.ShotSound);
    }

    delegate void ActionDelegate();
    private ActionDelegate ShootCommandAction;
    public void ShootCommandFromInput()
    {
        ShootCommandAction();
    }

    public void PlayerStopsHoldingTheTrigger()
    {
        SingletonManager<WeaponManager>.Instance.FinishShootingAnimation();
    }

    private void GameActiveShoot()
    {
        if (SingletonManager<WeaponManager>.Instance.Shoot())
        {
            SingletonManager<AudioManager>.Instance.PlayWeaponShotSound();
        }
    }

    private void GameInactiveShoot()
    {

    }

    public void WeaponVerticalPositionChanged(float y)
    {
        SingletonManager<CameraFollow>.Instance.MoveCamera(y);
        // Only a new maximum height updates the level, the score and the inscriptions. If y falls
        // from 120 to 100, just the camera follows.
        if (y > _playerMaxY)
        {
            _playerMaxY = y;
            SingletonManager<LevelManager>.Instance.BuildLevel(y);
            // The cast truncates, so a height of 57.9 shows as 57.
            SingletonManager<GameplayUIManager>.Instance.UpdateScore((int)y);
        }
    }

    public void ShotEventHandler(int value)
    {
        SingletonManager<GameplayUIManager>.Instance.UpdateAmmo(value);
    }

    public void ReloadEventHandler(int value)
    {
        SingletonManager<GameplayUIManager>.Instance.UpdateAmmo(value);
        SingletonManager<AudioManager>.Instance.PlaySound("reload");
    }

    public void NoAmmoShotEventHandler()
    {
        SingletonManager<AudioManager>.Instance.PlaySound("noammo");
        SingletonManager<GameplayUIManager>.Instance.ShowRedFlashbangEffect();
    }

    public void ShotAccuracyEventHandler(bool accurate)
    {
        // Accurate shots also flash the screen and add more to the cheer-up counter.
        if (!accurate)
        {
            SingletonManager<CheerUpTextManager>.Instance.InaccurateShot();
        }
        else
        {
            SingletonManager<GameplayUIManager>.Instance.ShowFastFlashbangEffect();
            SingletonManager<CheerUpTextManager>.Instance.AccurateShot();
        }
    }

    /// <summary>
    /// Stays 0 until the first EndGame. LevelManager compares it with the best score to decide
    /// whether to show the LAST marker.
    /// </summary>
    private int _previousScore;
    public int GetPreviousScore()
    {
        return _previousScore;
    }

    public void EndGame()
    {
        SingletonManager<AudioManager>.Instance.PlaySound("endgame");
        Vibration.Vibrate(88);
        EZCameraShake.CameraShaker.Instance.ShakeOnce(6f, 6f, 0.1f, 2f);
        // From here on, fire events do nothing until StartGame runs again.
        ShootCommandAction = GameInactiveShoot;
        SingletonManager<WeaponManager>.Instance.TurnOffWeapons();
        _previousScore = (int)_playerMaxY;
        // Example: a max height of 57.9 gives 57; with a best of 50, the value 57 is saved and
        // reported.
        if ((int)_playerMaxY > _bestScore)
        {
            _bestScore = (int)_playerMaxY;
            PlayerPrefs.SetInt("bestScore", _bestScore);
            TryToPostScoreToALeaderboard(_bestScore);
        }
        // The reward offer appears only when coins were collected this session; otherwise the
        // reset screen is shown directly.
        if (_sessionCoins > 0)
        {
            SingletonManager<GameplayUIManager>.Instance.ShowClaimRewardUI();
        }
        else
        {
            SingletonManager<GameplayUIManager>.Instance.ShowResetGameUI();
        }
        Debug.Log("session time " + (Time.time - _debugTimer) + ", score " + _playerMaxY);
    }

    private void TryToPostScoreToALeaderboard(int score)
    {
        // The score is reported only for an authenticated local user, and the outcome is just
        // logged.
        if (UnityEngine.Social.Active.localUser.authenticated)
        {
            UnityEngine.Social.ReportScore(score, "LEADERBOARD_ID_PLACEHOLDER", success =>
            {
                if (success)
                {
                    Debug.Log("highscore posted");
                }
                else
                {
                    Debug.Log("failed to post highscore");
                }
            });
        }
    }

    public void ClaimReward(int x)
    {
        // PickupCoin has already added the session coins once, so adding (x-1) times that amount
        // gives x times in total. Example: 5 coins and x=3 adds 10. PickupCoin does not save, so
        // coins reach PlayerPrefs here.
        _coins += (x - 1) * _sessionCoins;
        UpdateCoinsUIValue();
        PlayerPrefs.SetInt("coins", _coins);
        SingletonManager<GameplayUIManager>.Instance.ShowResetGameUI();
    }

    public void ResetGame()
    {
        // Managers reset first, and LevelManager's reset reads the best and previous scores that
        // EndGame has just set. ResetValues then clears the score and the end trigger before
        // StartGame.
        ManagersList.ResetAll();
        ResetValues();
        StartGame();
    }

    public void BackToMenu()
    {
        SingletonManager<AudioManager>.Instance.ReleaseResources();
        // Finalizes and clears every manager before the scene changes, so the menu starts with an
        // empty registry.
        ManagersList.RemoveAll();
        SceneManager.LoadScene("MenuScene");
    }
}
