/*
 * Drives the weapon selection menu: it keeps the chosen weapon and skin, decides what the single
 * action button does, and handles buying skins with coins or by watching rewarded ads. Ownership
 * and progress live in PlayerPrefs: a skin's name marks it owned with value 1, that name plus
 * "ads" holds its watched-ad count, and "coins" holds the balance. Skin 0 of a weapon stands for
 * the weapon itself, so owning it unlocks that weapon's other skins. SelectedSkinChanged picks one
 * of the Set* methods, which store the button action and restyle the button through MenuUIManager;
 * HitActionButton runs it, and every purchase calls SelectedSkinChanged again to refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GooglePlayGames.BasicApi;
using GooglePlayGames;

public class MenuController : MonoBehaviour {

    private delegate void ActionDelegate();

    public static MenuController Instance { get; private set; }

    public List<WeaponDescription> MainWeaponList;

    /// <summary>
    /// Index into MainWeaponList, kept in range by the wrap-around in SelectNextWeapon and
    /// SelectPreviousWeapon.
    /// </summary>
    private int _selectedWeapon;
    /// <summary>
    /// Stays -1 until SelectedSkinChanged sets it; the Set* and Action* methods index Skins with
    /// it, so they rely on that call having happened.
    /// </summary>
    private int _selectedSkin = -1;
    /// <summary>
    /// True when skin 0 of the selected weapon is stored as owned; SelectWeapon recomputes it on
    /// each weapon change or skin 0 purchase.
    /// </summary>
    private bool _weaponUnlocked;
    private int _coins;
    /// <summary>
    /// Action chosen by the most recent Set* call and run by HitActionButton.
    /// </summary>
    private ActionDelegate actionDelegate;
    /// <summary>
    /// Carries the ad count from WatchAdToUnlockWeapon into HandleShowResult, which runs later as
    /// the ad's result callback.
    /// </summary>
    private int _watchedAds;

    void Awake() {
        if(Instance == null) {
            Instance = this;
        } else {
            // Only this component is destroyed, so the first instance stays the one reachable
            // through Instance.
            Destroy(this);
        }
    }

    void Start() {
        InitializeMenu();
    }

    private void InitializeMenu() {

        GooglePlayServicesActivation();

        // The weapon setup below runs only when every manager reports a successful initialization.
        if(ManagersList.InitializeAll()) {

            if(MainWeaponList.Count > 0) {
                // Runs before SelectWeapon so that on a first launch weapon 0 already reads as
                // unlocked.
                UnlockDefaultWeapon();
                _selectedWeapon = 0;
                SelectWeapon();
                Vibration.Prepare();
                GetCoins();
            } else {
                Debug.LogError("No weapon models setted");
            }
        }
    }

    private void GooglePlayServicesActivation() {
        // The flag sits in ApplicationModel, so reloading the menu scene does not activate and
        // authenticate again.
        if(!ApplicationModel.GoogleServicesActivated) {
            PlayGamesPlatform.Activate();
            Social.Active.localUser.Authenticate((bool success) => {
                if(success) {
                    Debug.Log("Local user authenticated successfully");
                } else {
                    Debug.Log("Local user failed to authenticate");
                }
            });
            // Set right after authentication starts, whatever its later result, because the
            // callback arrives asynchronously.
            ApplicationModel.GoogleServicesActivated = true;
        }
    }

    private void UnlockDefaultWeapon() {
        // Stored as owned only once; an existing value is left alone.
        if(PlayerPrefs.HasKey(MainWeaponList[0].Skins[0].Name) == false) {
            PlayerPrefs.SetInt(MainWeaponList[0].Skins[0].Name, 1);
        }
    }

    private void SelectWeapon() {
        // A weapon counts as unlocked only when its skin 0 key exists and holds 1.
        if(PlayerPrefs.HasKey(MainWeaponList[_selectedWeapon].Skins[0].Name) && PlayerPrefs.GetInt(MainWeaponList[_selectedWeapon].Skins[0].Name) == 1) {
            _weaponUnlocked = true;
        } else {
            _weaponUnlocked = false;
        }

        SingletonManager<MenuUIManager>.Instance.ShowSelectedWeaponInfo(_selectedWeapon);
    }

    private void GetCoins() {
        if(PlayerPrefs.HasKey("coins")) {
            _coins = PlayerPrefs.GetInt("coins");
        } else {
            // The first run seeds the balance with 0, so later reads always find the key.
            PlayerPrefs.SetInt("coins", 0);
            _coins = 0;
        }
        UpdateCoinsUIValue();
    }

    private void UpdateCoinsUIValue() {
        SingletonManager<MenuUIManager>.Instance.UpdateCoins(_coins);
    }

    public void SelectNextWeapon() {
        // Wraps forward: with 3 weapons, index 2 becomes (2 + 1) % 3 = 0.
        _selectedWeapon = (_selectedWeapon + 1) % MainWeaponList.Count;
        SelectWeapon();
    }

    public void SelectPreviousWeapon() {
        // Wraps backward: index 0 becomes Count - 1.
        if(_selectedWeapon != 0) {
            --_selectedWeapon;
        } else {
            _selectedWeapon = MainWeaponList.Count - 1;
        }
        SelectWeapon();
    }

    public int GetMaxSkins() {
        // Returns 0 for an empty weapon list.
        int max = 0;
        for(int i = 0; i < MainWeaponList.Count; i++) {
            if(MainWeaponList[i].Skins.Count > max) {
                max = MainWeaponList[i].Skins.Count;
            }
        }
        return max;
    }

    public Sprite[] GetWeaponSkinsSprites(int weaponId) {

        Sprite[] skins = null;

        // Returns null when weaponId is past the end of the list.
        if(weaponId < MainWeaponList.Count) {

            skins = new Sprite[MainWeaponList[weaponId].Skins.Count];

            for(int i = 0; i < skins.Length; i++) {
                skins[i] = MainWeaponList[weaponId].Skins[i].Icon;
            }
        }

        return skins;
    }

    public Sprite GetWeaponIcon(int weaponId) {

        Sprite icon = null;

        if(weaponId < MainWeaponList.Count) {
            icon = MainWeaponList[weaponId].Icon;
        }

        return icon;
    }

    public void SelectedSkinChanged(int skinID) {
        // An out-of-range id only logs a warning and leaves the selection and button unchanged.
        if(skinID < MainWeaponList[_selectedWeapon].Skins.Count) {
            _selectedSkin = skinID;

            // A stored value of 1 means owned, so the button offers play.
            if(PlayerPrefs.HasKey(MainWeaponList[_selectedWeapon].Skins[skinID].Name)) {

                if(PlayerPrefs.GetInt(MainWeaponList[_selectedWeapon].Skins[skinID].Name) == 1) {
                    SetActionToPlay();
                }

            } else {
                // An unowned skin 0 is the weapon itself and can always be bought, by coins or by
                // ads depending on its price type.
                if(skinID == 0) {

                    if(MainWeaponList[_selectedWeapon].Skins[skinID]._PriceType == WeaponSkin.PriceType.coins) {
                        SetActionToBuyForCoins();
                    } else {
                        SetActionToBuyForAds();
                    }

                } else if(_weaponUnlocked) {

                    // Any other skin is buyable only once its weapon is unlocked; otherwise the
                    // button shows locked.
                    if(MainWeaponList[_selectedWeapon].Skins[skinID]._PriceType == WeaponSkin.PriceType.coins) {
                        SetActionToBuyForCoins();
                    } else {
                        SetActionToBuyForAds();
                    }

                } else {
                    SetActionToLocked();
                }
            }

        } else {
            Debug.LogWarning("Trying to select skin with id " + skinID + " which doesn't exist for weapon " + MainWeaponList[_selectedWeapon].Name);
        }
    }

    private void SetActionToPlay() {
        actionDelegate = this.ActionPlay;
        SingletonManager<MenuUIManager>.Instance.ChangeActionButtonAppearanceToPlay();
    }

    private void SetActionToBuyForCoins() {
        actionDelegate = this.ActionBuyForCoins;
        // The button shows the price of the skin just selected.
        SingletonManager<MenuUIManager>.Instance.ChangeActionButtonAppearanceToBuyForCoins(MainWeaponList[_selectedWeapon].Skins[_selectedSkin].Price);
    }

    private void SetActionToBuyForAds() {

        // If no rewarded video is ready, the button behaves as locked and shows the no-connection
        // look.
        if(Advertisement.IsReady("rewardedVideo")) {
            actionDelegate = this.ActionBuyForAds;

            int watchedAds = 0;
            // A missing progress key counts as 0 watched ads.
            if(PlayerPrefs.HasKey(MainWeaponList[_selectedWeapon].Skins[_selectedSkin].Name + "ads")) {
                watchedAds = PlayerPrefs.GetInt(MainWeaponList[_selectedWeapon].Skins[_selectedSkin].Name + "ads");
            }

            SingletonManager<MenuUIManager>.Instance.ChangeActionButtonAppearanceToBuyForAds(watchedAds, MainWeaponList[_selectedWeapon].Skins[_selectedSkin].Price);
        } else {
            actionDelegate = this.ActionLocked;
            SingletonManager<MenuUIManager>.Instance.ChangeActionButtonAppearanceToNoConnection();
        }
    }

    private void SetActionToLocked() {
        actionDelegate = this.ActionLocked;
        SingletonManager<MenuUIManager>.Instance.ChangeActionButtonAppearanceToLocked();
    }

    public void HitActionButton() {
        // Runs whichever action the last SelectedSkinChanged chose.
        actionDelegate();
    }

    private void ActionPlay() {
        // The choice is handed to the game scene through ApplicationModel before audio and
        // managers are released and the scene loads.
        ApplicationModel.SelectedWeapon = MainWeaponList[_selectedWeapon]._WeaponGameplayInfo;
        ApplicationModel.SelectedSkin = MainWeaponList[_selectedWeapon].Skins[_selectedSkin];
        SingletonManager<AudioManager>.Instance.ReleaseResources();
        ManagersList.RemoveAll();
        SceneManager.LoadScene("GameScene");
    }

    private void ActionBuyForCoins() {
        // Example: price 50 with 120 coins leaves 70, which is saved at once and shown.
        if(MainWeaponList[_selectedWeapon].Skins[_selectedSkin].Price <= _coins) {
            _coins -= MainWeaponList[_selectedWeapon].Skins[_selectedSkin].Price;
            PlayerPrefs.SetInt("coins", _coins);
            UpdateCoinsUIValue();
            PlayerPrefs.SetInt(MainWeaponList[_selectedWeapon].Skins[_selectedSkin].Name, 1);
            // Buying skin 0 unlocks the weapon, so _weaponUnlocked must be recomputed before the
            // button is refreshed.
            if(_selectedSkin == 0) {
                SelectWeapon();
            }
            // Re-evaluates the now owned skin so the button switches to play.
            SelectedSkinChanged(_selectedSkin);
        } else {
            SingletonManager<MenuUIManager>.Instance.BuyForCoinsError();
            // Not enough coins: the UI shows an error and the device vibrates.
            Vibration.Vibrate(72);
        }
    }

    private void ActionBuyForAds() {

        int watchedAds = 0;
        if(PlayerPrefs.HasKey(MainWeaponList[_selectedWeapon].Skins[_selectedSkin].Name + "ads")) {
            watchedAds = PlayerPrefs.GetInt(MainWeaponList[_selectedWeapon].Skins[_selectedSkin].Name + "ads");
        }

        // For ad-priced skins Price is the number of ads needed; example: price 3 with 1 watched
        // starts another ad, and a count equal to 3 grants the skin.
        if(watchedAds != MainWeaponList[_selectedWeapon].Skins[_selectedSkin].Price) {
            WatchAdToUnlockWeapon(watchedAds);
        } else {
            BuyWeaponForAds();
        }
    }

    private void ActionLocked() {
        Vibration.Vibrate(72);
    }

    private void WatchAdToUnlockWeapon(int watchedAds) {
        if(Advertisement.IsReady("rewardedVideo")) {
            // Cached because the result arrives later through HandleShowResult.
            _watchedAds = watchedAds;
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result) {
        switch(result) {
        case ShowResult.Finished:
            Debug.Log("The ad was successfully shown.");
            // Example: price 3 with 2 already watched gives 3, which equals the price and grants
            // the skin instead of saving progress.
            _watchedAds = _watchedAds + 1;
            if(_watchedAds != MainWeaponList[_selectedWeapon].Skins[_selectedSkin].Price) {
                PlayerPrefs.SetInt(MainWeaponList[_selectedWeapon].Skins[_selectedSkin].Name + "ads", _watchedAds);
                // Refreshes the button so it shows the new ad count.
                SelectedSkinChanged(_selectedSkin);
            } else {
                BuyWeaponForAds(); 
            }
            break;
        // Skipped and failed ads save no progress.
        case ShowResult.Skipped:
            Debug.Log("The ad was skipped before reaching the end.");
            break;
        case ShowResult.Failed:
            Debug.LogError("The ad failed to be shown.");
            break;
        }
    }

    private void BuyWeaponForAds() {
        // The progress key is removed once the skin is marked owned through the name key below.
        PlayerPrefs.DeleteKey(MainWeaponList[_selectedWeapon].Skins[_selectedSkin].Name + "ads");
        PlayerPrefs.SetInt(MainWeaponList[_selectedWeapon].Skins[_selectedSkin].Name, 1);
        if(_selectedSkin == 0) {
            SelectWeapon();
        }
        SelectedSkinChanged(_selectedSkin);
    }

    private void Update() {
        // Escape also serves as the Android back button and opens the exit layout.
        if(Input.GetKeyDown(KeyCode.Escape)) {
            SingletonManager<MenuUIManager>.Instance.ShowExitGameLayout();
        }
    }

    public void CloseGame() {
        // Audio resources are released before the application quits.
        SingletonManager<AudioManager>.Instance.ReleaseResources();
        Application.Quit();
    }

    public void ShowLeaderboard() {
        if(Social.Active.localUser.authenticated) {
            // Submits the saved best score, 0 if none is stored, before opening the leaderboard
            // UI; both need an authenticated user.
            Social.ReportScore(PlayerPrefs.GetInt("bestScore"), "LEADERBOARD_ID_PLACEHOLDER", (bool success) => {
                if(success) {
                    Debug.Log("highscore posted");
                } else {
                    Debug.Log("failed to post highscore");
                }
            });

            PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER", (UIStatus status) => {
                Debug.Log("UIStatus " + status);
            });

        } else {
            Debug.Log("Failed to show leaderboards. Local user isn't authenticated");
        }
    }
}
