/*
 * Drives TutorialScene and MenuScene through the host's typed commands (wait, tap, drag, click,
 * key, screen) and checks what the screen, PlayerPrefs and the printed sound, buzz and ad lines
 * show. The tutorial tests rest on a cycle of tap, spin and slow motion: WaitForSlowMotion polls
 * until Time.timeScale drops to 0.05, and PlayToTheEnd chains the taps that finish the tutorial.
 * The menu tests seed coins and owned skin keys through Menu before the scene loads, then read the
 * action button's label to see which action the selected skin offers. Skins are chosen by dragging
 * the carousel in steps of 350, so panel k is centred once its x has snapped to -350·k.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Path of the tap prompt; Screen returns null for it whenever the prompt is hidden, which is
    /// how the tests see the slow-motion window close.
    /// </summary>
    private const string TapToShoot = "Canvas/TapToShoot";

    /// <summary>Waits until the gun has spun far enough for the slow-motion window.</summary>
    private void WaitForSlowMotion()
    {
        // The window cannot open during the first 1.2 s of spin, so that time passes in one wait.
        Run("wait 1.2");
        // Then it polls in 0.05 s steps, at most eight of them (0.4 s more, 1.6 s in all), and
        // stops as soon as timeScale leaves 1.
        for (int step = 0; step < 8 && Time.timeScale == 1f; step++) Run("wait 0.05");
        // If the window never opened within that 1.6 s the test fails here, before any tap is sent
        // at the wrong moment.
        Assert.Equal(0.05f, Time.timeScale);
    }

    /// <summary>First tap, then four taps each timed inside the slow-motion window.</summary>
    private void PlayToTheEnd()
    {
        Load("TutorialScene");
        // The 0.3 s wait lets the scene settle; the first tap needs no window and is not timed.
        Run("wait 0.3", "tap");
        // i runs 1 to 4, so with the untimed first tap this sends five taps in all.
        for (int i = 1; i < 5; i++)
        {
            WaitForSlowMotion();
            // Inside the window the prompt is on screen; the tap then has to restore normal time
            // and hide the prompt, which is how a timed tap shows it was counted.
            Assert.Equal("\"TAP TO SHOOT\"", Screen(TapToShoot));
            Run("tap");
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(Screen(TapToShoot));
        }
    }

    [Fact]
    public void Tutorial_FiveTimedTapsFinishTheTutorialThenClaimAndExit()
    {
        PlayToTheEnd();
        // A short wait lets the finished state appear before the claim button is read.
        Run("wait 0.1");
        Assert.Equal("\"CLAIM 300$\"", Screen("Canvas/ClaimReward/Text"));
        Assert.Null(Screen("Canvas/TutorText"));

        // Claiming both adds 300 to the saved coins and stores tutor = 1, which is what later
        // sends LoginScene to the menu instead of the tutorial.
        Run("click TutorialController.ClaimTutorReward");
        Assert.Equal(300, PlayerPrefs.GetInt("coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("tutor"));
        Assert.Equal("\"+300$\"", Screen("Canvas/Claim300"));
        Assert.Null(Screen("Canvas/ClaimReward/Text"));

        // Exiting loads MenuScene; the 0.1 s wait lets the load finish before ActiveScene is read.
        Run("click TutorialController.ExitTutorial", "wait 0.1");
        Assert.Equal("MenuScene", Engine.ActiveScene);
    }

    [Fact]
    public void Tutorial_TheGunFloatsUntilTheFirstTapAndCoinsVanishWithASound()
    {
        Load("TutorialScene");
        Run("wait 1");
        // After a full second with no tap the pistol clone is still at the origin; the objects
        // command prints its position starting with (0.00, 0.00.
        Assert.Contains("Pistol(Clone) (0.00, 0.00", Run("objects Pistol(Clone)"));
        Assert.Equal("\"TAP TO SHOOT\"", Screen(TapToShoot));

        string shown = Run("tap", "wait 0.8");
        // Splitting on the sound marker gives one more piece than there are markers, so Length - 1
        // counts them: two coin sounds in the 0.8 s after the tap.
        Assert.Equal(2, shown.Split("[sound coin.wav]").Length - 1);
        // Collected coins no longer appear on screen, while the third, not yet reached, still
        // shows its spin animator.
        Assert.Null(Screen("TutorialCoin0"));
        Assert.Null(Screen("TutorialCoin1"));
        Assert.Equal("animator coinSpin", Screen("TutorialCoin2"));
    }

    [Fact]
    public void Tutorial_FallingIntoTheResetTriggerRestartsTheTutorialWithItsCoins()
    {
        Load("TutorialScene");
        Run("wait 0.3", "tap", "wait 0.8");
        Assert.Null(Screen("TutorialCoin0"));

        // Six seconds is enough for the gun to fall into the reset trigger; the reset brings back
        // both coins, the prompt and normal time.
        Run("wait 6");
        Assert.Equal("animator coinSpin", Screen("TutorialCoin0"));
        Assert.Equal("animator coinSpin", Screen("TutorialCoin1"));
        Assert.Equal("\"TAP TO SHOOT\"", Screen(TapToShoot));
        Assert.Equal(1f, Time.timeScale);
        // After the reset the gun floats at the origin again until it is tapped.
        Assert.Contains("Pistol(Clone) (0.00, 0.00", Run("wait 1", "objects Pistol(Clone)"));
    }

    [Fact]
    public void Tutorial_ARestartInSlowMotionStartsCleanAndCountsEachTapOnce()
    {
        Load("TutorialScene");
        Run("wait 0.3", "tap");
        WaitForSlowMotion();
        // Moves the gun straight into the reset trigger while time is slowed, so the reset itself
        // has to restore timeScale and set TapsInTutor back to 0.
        Find<WeaponManager>().GetActiveInstance().SetPosition(Find<TutorialResetTrigger>().transform.position);
        Run("wait 0.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, Find<TutorialController>().TapsInTutor);

        // After the reset one untimed tap and one timed tap give exactly 2, so no tap from before
        // the reset is counted again.
        Run("wait 0.3", "tap");
        WaitForSlowMotion();
        Run("tap");
        Assert.Equal(2, Find<TutorialController>().TapsInTutor);
    }

    [Fact]
    public void Tutorial_OnceFinishedTheResetTriggerOnlyTurnsTheWeaponsOff()
    {
        PlayToTheEnd();
        // Once the tutorial is finished, falling into the trigger only deactivates the weapons:
        // the pistol clone is gone, coins and prompt stay hidden, and the claim button remains.
        Run("wait 8");
        Assert.DoesNotContain("Pistol(Clone)", Run("objects Pistol"));
        Assert.Null(Screen("TutorialCoin0"));
        Assert.Null(Screen(TapToShoot));
        Assert.Equal("\"CLAIM 300$\"", Screen("Canvas/ClaimReward/Text"));
    }

    /// <summary>
    /// The action button's label names what pressing it does for the selected skin: PLAY, a price,
    /// an ads count, FAILED or LOCKED.
    /// </summary>
    private const string Button = "Canvas/MainLayout/ActionButton/Text";

    /// <summary>
    /// Seeds the coin balance and marks each listed skin key as owned with 1 before MenuScene
    /// loads, since the menu shows what these keys hold as it starts; the 0.1 s wait lets the load
    /// finish.
    /// </summary>
    private void Menu(int coins = 0, params string[] owned)
    {
        PlayerPrefs.SetInt("coins", coins);
        foreach (string skin in owned) PlayerPrefs.SetInt(skin, 1);
        Load("MenuScene");
        Run("wait 0.1");
    }

    /// <summary>
    /// Lists the skin panels' sprite names in screen order by taking the last space-separated word
    /// of each SkinPanel(Clone) line.
    /// </summary>
    private string[] Panels() =>
        Run("screen").Split('\n').Where(l => l.Contains("SkinPanel(Clone): sprite")).Select(l => l.Substring(l.LastIndexOf(' ') + 1)).ToArray();

    /// <summary>
    /// The carousel's local x; panel k is centred when it equals -350·k, e.g. -700 for the third
    /// panel.
    /// </summary>
    private float CarouselX => Find<SnapScrolling>().transform.localPosition.x;

    [Fact]
    public void Menu_StartShowsCoinsBestScoreWeaponSkinsAndSignsInOncePerRun()
    {
        // Turns the activation flag off so that the first menu load signs in; the later return
        // from GameScene must not sign in a second time.
        ApplicationModel.GoogleServicesActivated = false;
        PlayerPrefs.SetInt("tutor", 1);
        PlayerPrefs.SetInt("coins", 120);
        PlayerPrefs.SetInt("bestScore", 4321);
        Load("LoginScene");
        string first = Run("wait 0.1");
        Assert.Equal("MenuScene", Engine.ActiveScene);
        Assert.Contains("[Play Games] signed in", first);
        Assert.Equal("\"120$\"", Screen("Canvas/MainLayout/CoinsPanel/Coins"));
        Assert.Equal("\"BEST SCORE 4321\"", Screen("Canvas/MainLayout/BestScore"));
        Assert.Equal("sprite PistolIcon", Screen("Canvas/MainLayout/WeaponIcon"));
        // The pistol lists three skins, and its default skin is saved as owned on start even
        // though no key was set for it.
        Assert.Equal(new[] { "pistol_default", "pistol_gold", "pistol_camo" }, Panels());
        Assert.Equal(1, PlayerPrefs.GetInt("pistol_default"));
        Assert.Equal("\"PLAY\"", Screen(Button));

        // PLAY loads GameScene and BackToMenu loads the menu again; the output of that second load
        // is checked for a repeated sign-in.
        Run("click MenuController.HitActionButton", "wait 0.1");
        Assert.Equal("GameScene", Engine.ActiveScene);
        string again = Run("click GameController.BackToMenu", "wait 0.1");
        Assert.Equal("MenuScene", Engine.ActiveScene);
        Assert.DoesNotContain("signed in", again);
        Assert.Equal("\"PLAY\"", Screen(Button));
    }

    [Fact]
    public void Weapons_NextAndPreviousWeaponWrapAtBothEnds()
    {
        Menu();
        // With two weapons, Next from the pistol reaches the rifle and Next again wraps back to
        // the pistol.
        Run("click MenuController.SelectNextWeapon", "wait 0.1");
        Assert.Equal("sprite RifleIcon", Screen("Canvas/MainLayout/WeaponIcon"));
        Assert.Equal(new[] { "rifle_default", "rifle_neon" }, Panels());
        // At zero coins the rifle's default skin is unowned, so the button shows its price.
        Assert.Equal("\"500$\"", Screen(Button));
        Run("click MenuController.SelectNextWeapon", "wait 0.1");
        Assert.Equal("sprite PistolIcon", Screen("Canvas/MainLayout/WeaponIcon"));
        Assert.Equal(3, Panels().Length);

        // Previous from the pistol wraps to the rifle, and Previous again returns to the pistol.
        Run("click MenuController.SelectPreviousWeapon", "wait 0.1");
        Assert.Equal("sprite RifleIcon", Screen("Canvas/MainLayout/WeaponIcon"));
        Run("click MenuController.SelectPreviousWeapon", "wait 0.1");
        Assert.Equal("sprite PistolIcon", Screen("Canvas/MainLayout/WeaponIcon"));
        Assert.Equal("\"PLAY\"", Screen(Button));
    }

    [Fact]
    public void Skins_DraggingCoastsSnapsAndShowsWhatTheSkinAllows()
    {
        Menu(coins: 300);
        // A drag of -350 moves one panel left and plays the switch sound during the drag itself.
        Assert.Contains("[sound skinswitch.wav]", Run("drag -350"));
        Run("wait 0.05");
        // Just after the drag the carousel has coasted past the panel, below -360.
        Assert.True(CarouselX < -360, "coasts past the panel: " + CarouselX);
        Run("wait 1");
        // A second later it has snapped back to panel 1 at -350 to one decimal place; the gold
        // skin there costs 250.
        Assert.Equal(-350f, CarouselX, 1);
        Assert.Equal("\"250$\"", Screen(Button));

        Run("drag -350", "wait 1");
        Assert.Equal(-700f, CarouselX, 1);
        // Panel 2 is an ads skin with 0 of 3 ads watched.
        Assert.Equal("\"0/3 ADS\"", Screen(Button));

        Advertisement.Ready = false;
        // With no ad ready the same ads skin reads FAILED; leaving it and coming back is what
        // makes the label update.
        Run("drag 350", "wait 1", "drag -350", "wait 1");
        Assert.Equal("\"FAILED\"", Screen(Button));

        // The rifle's second skin reads LOCKED while the rifle is unowned, and pressing the button
        // only buzzes for 72 ms.
        Run("click MenuController.SelectNextWeapon", "wait 0.1", "drag -350", "wait 1");
        Assert.Equal("\"LOCKED\"", Screen(Button));
        Assert.Contains("[buzz 72 ms]", Run("click MenuController.HitActionButton"));
    }

    [Fact]
    public void Coins_BuyingASkinForCoinsTakesAndSavesThemOrShakesWhenTooFew()
    {
        Menu(coins: 300);
        // Buying the gold skin: 300 - 250 leaves 50, which is saved, and pistol_gold becomes 1, so
        // the button turns to PLAY.
        Run("drag -350", "wait 1", "click MenuController.HitActionButton");
        Assert.Equal("\"50$\"", Screen("Canvas/MainLayout/CoinsPanel/Coins"));
        Assert.Equal(50, PlayerPrefs.GetInt("coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("pistol_gold"));
        Assert.Equal("\"PLAY\"", Screen(Button));

        Run("click MenuController.SelectNextWeapon", "wait 0.1");
        Assert.Equal("\"500$\"", Screen(Button));
        // With 50 coins the 500 rifle is out of reach: the button buzzes, the coins panel plays
        // its shake animator, and neither the coins nor any rifle key change.
        Assert.Contains("[buzz 72 ms]", Run("click MenuController.HitActionButton"));
        Assert.Equal("animator coinsPlaneShake", Screen("Canvas/MainLayout/CoinsPanel"));
        Assert.Equal(50, PlayerPrefs.GetInt("coins"));
        Assert.False(PlayerPrefs.HasKey("rifle_default"));
    }

    [Fact]
    public void Coins_BuyingTheRiflesFirstSkinUnlocksTheRifle()
    {
        Menu(coins: 600);
        // 600 - 500 leaves 100; buying the rifle's default skin saves rifle_default.
        Run("click MenuController.SelectNextWeapon", "wait 0.1", "click MenuController.HitActionButton");
        Assert.Equal("\"100$\"", Screen("Canvas/MainLayout/CoinsPanel/Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("rifle_default"));
        Assert.Equal("\"PLAY\"", Screen(Button));
        // The rifle's neon skin now offers 0/2 ADS where an unowned rifle showed LOCKED, so buying
        // the first skin unlocks the weapon.
        Run("drag -350", "wait 1");
        Assert.Equal("\"0/2 ADS\"", Screen(Button));
    }

    [Fact]
    public void Ads_EachFinishedAdCountsAndTheLastUnlocksTheSkin()
    {
        Menu();
        // One drag of -700 reaches panel 2, the camo skin, after the snap.
        Run("drag -700", "wait 1");
        Assert.Equal("\"0/3 ADS\"", Screen(Button));
        for (int ads = 1; ads < 3; ads++)
        {
            // Each of the first two presses shows an ad to the end and stores the running count
            // under the skin name plus "ads".
            Assert.Contains("[ad] rewardedVideo shown to the end", Run("click MenuController.HitActionButton"));
            Assert.Equal(ads, PlayerPrefs.GetInt("pistol_camoads"));
            Assert.Equal("\"" + ads + "/3 ADS\"", Screen(Button));
        }
        // The third ad unlocks the skin: the count key is deleted and pistol_camo is saved as 1.
        Run("click MenuController.HitActionButton");
        Assert.False(PlayerPrefs.HasKey("pistol_camoads"));
        Assert.Equal(1, PlayerPrefs.GetInt("pistol_camo"));
        Assert.Equal("\"PLAY\"", Screen(Button));
    }

    [Fact]
    public void Play_HandsTheSelectedWeaponAndSkinToTheGame()
    {
        Menu(0, "pistol_gold");
        // With pistol_gold owned, panel 1 plays; pressing stores the pistol and the gold skin in
        // ApplicationModel before the scene changes.
        Run("drag -350", "wait 1", "click MenuController.HitActionButton");
        Assert.Equal("Pistol", ApplicationModel.SelectedWeapon.name);
        Assert.Equal("pistol_gold", ApplicationModel.SelectedSkin.Name);
        // The scene change completes only on the next wait.
        Run("wait 0.1");
        Assert.Equal("GameScene", Engine.ActiveScene);
    }

    [Fact]
    public void Settings_ToggleApplySaveAndSilenceSoundAndVibration()
    {
        Menu();
        Run("click MenuUIManager.ShowSettingsLayout");
        Assert.Equal("\"SOUND ON\"", Screen("Canvas/SettingsLayout/SoundButton/Text"));
        Assert.Equal("\"VIBRATION ON\"", Screen("Canvas/SettingsLayout/VibrationButton/Text"));
        // The settings layout replaces the main one, so the action button's label is not on
        // screen.
        Assert.Null(Screen(Button));

        Run("click SettingsLayout.SetSound");
        Assert.Equal("\"SOUND OFF\"", Screen("Canvas/SettingsLayout/SoundButton/Text"));
        // Turning vibration off prints no buzz; turning it back on prints one.
        Assert.DoesNotContain("[buzz", Run("click SettingsLayout.SetVibration"));
        Assert.Equal("\"VIBRATION OFF\"", Screen("Canvas/SettingsLayout/VibrationButton/Text"));
        Assert.Contains("[buzz]", Run("click SettingsLayout.SetVibration"));
        Assert.Equal("\"VIBRATION ON\"", Screen("Canvas/SettingsLayout/VibrationButton/Text"));
        // A third toggle leaves vibration off; only ApplyNewSettings saves both settings as 0 and
        // returns to the main layout.
        Run("click SettingsLayout.SetVibration", "click SettingsLayout.ApplyNewSettings");

        Assert.Equal(0, PlayerPrefs.GetInt("soundOn"));
        Assert.Equal(0, PlayerPrefs.GetInt("vibrationOn"));
        Assert.Null(Screen("Canvas/SettingsLayout/SoundButton/Text"));
        Assert.Equal("\"PLAY\"", Screen(Button));
        // The saved settings now silence the skin switch sound and, on a locked rifle skin, the
        // button's buzz.
        Assert.DoesNotContain("[sound", Run("drag -350", "wait 1"));
        Run("click MenuController.SelectNextWeapon", "wait 0.1", "drag -350", "wait 1");
        Assert.Equal("\"LOCKED\"", Screen(Button));
        Assert.DoesNotContain("[buzz", Run("click MenuController.HitActionButton"));
    }

    [Fact]
    public void Exit_EscapeShowsTheExitLayoutAndClosingQuits()
    {
        Menu();
        // Escape opens the exit layout in place of the main one.
        Run("key Escape");
        Assert.Equal("\"EXIT GAME?\"", Screen("Canvas/ExitGameLayout/Question"));
        Assert.Null(Screen(Button));
        // CloseGame prints the quit call and sets Engine.QuitRequested.
        Assert.Contains("Application.Quit", Run("click MenuController.CloseGame"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Leaderboard_ReportsTheSavedBestScore()
    {
        // With the flag off the menu load signs in, and ShowLeaderboard prints the saved best
        // score next to the player.
        ApplicationModel.GoogleServicesActivated = false;
        PlayerPrefs.SetInt("bestScore", 987654);
        Menu();
        Assert.Contains("leaderboard LEADERBOARD_ID_PLACEHOLDER: you 987654", Run("click MenuController.ShowLeaderboard"));
    }

    // Rules the menu rests on.

    [Fact]
    public void ActionButton_OwnedSkinsPlayAKeyNotOneKeepsTheActionAndNoAdLocks()
    {
        // pistol_gold and rifle_default are owned, while pistol_camo exists but holds 0.
        Menu(0, "pistol_gold", "rifle_default");
        PlayerPrefs.SetInt("pistol_camo", 0);
        Run("drag -350", "wait 1");
        Assert.Equal("\"PLAY\"", Screen(Button));
        Run("drag -350", "wait 1");
        Assert.Equal(-700f, CarouselX, 1);
        // On panel 2 the pistol_camo key holding 0 leaves the label at PLAY, the action of the
        // panel before it, rather than an ads count.
        Assert.Equal("\"PLAY\"", Screen(Button));

        Run("click MenuController.SelectNextWeapon", "wait 0.1");
        // Owning rifle_default makes the rifle's first skin playable.
        Assert.Equal("\"PLAY\"", Screen(Button));
        Advertisement.Ready = false;
        Run("drag -350", "wait 1");
        // With no ad ready the unowned neon skin reads FAILED.
        Assert.Equal("\"FAILED\"", Screen(Button));
        // Pressing on FAILED buzzes but shows no ad and stores no rifle_neonads count.
        string pressed = Run("click MenuController.HitActionButton");
        Assert.Contains("[buzz 72 ms]", pressed);
        Assert.DoesNotContain("[ad]", pressed);
        Assert.False(PlayerPrefs.HasKey("rifle_neonads"));
    }

    [Fact]
    public void Layouts_BackReturnsToTheLayoutShownBeforeAndResetToTheMain()
    {
        Menu();
        // Escape over the settings layout opens the exit layout on top of it.
        Run("click MenuUIManager.ShowSettingsLayout", "key Escape");
        Assert.Equal("\"EXIT GAME?\"", Screen("Canvas/ExitGameLayout/Question"));
        // Each HideSettings steps back one layout: first from the exit layout to settings, then
        // from settings to main.
        Run("click MenuUIManager.HideSettings");
        Assert.Equal("\"SOUND ON\"", Screen("Canvas/SettingsLayout/SoundButton/Text"));
        Assert.Null(Screen("Canvas/ExitGameLayout/Question"));
        Run("click MenuUIManager.HideSettings");
        Assert.Equal("\"PLAY\"", Screen(Button));
        Assert.Null(Screen("Canvas/SettingsLayout/SoundButton/Text"));

        // Reset returns straight to the main layout from two layouts deep and hides both others.
        Run("key Escape", "click MenuUIManager.ShowSettingsLayout", "click MenuUIManager.Reset");
        Assert.Equal("\"PLAY\"", Screen(Button));
        Assert.Null(Screen("Canvas/SettingsLayout/SoundButton/Text"));
        Assert.Null(Screen("Canvas/ExitGameLayout/Question"));
    }

    [Fact]
    public void Settings_VibrationSavedOffStaysOffAfterTheMenuIsLoadedAgain()
    {
        Menu();
        // The key is set after the menu has loaded, so the trip through GameScene is what makes
        // the menu read it again.
        PlayerPrefs.SetInt("vibrationOn", 0);
        Run("click MenuController.HitActionButton", "wait 0.1", "click GameController.BackToMenu", "wait 0.1");
        Assert.Equal("MenuScene", Engine.ActiveScene);
        Run("click MenuUIManager.ShowSettingsLayout");
        Assert.Equal("\"VIBRATION OFF\"", Screen("Canvas/SettingsLayout/VibrationButton/Text"));
        // Vibration stays off after the reload, so the locked rifle skin's button does not buzz.
        Run("click MenuUIManager.HideSettings", "click MenuController.SelectNextWeapon", "wait 0.1", "drag -350", "wait 1");
        Assert.Equal("\"LOCKED\"", Screen(Button));
        Assert.DoesNotContain("[buzz", Run("click MenuController.HitActionButton"));
    }

    [Fact]
    public void Login_OnlyASavedBestScoreOpensTheMenu()
    {
        // No tutor key is set; a saved best score alone sends LoginScene to the menu.
        PlayerPrefs.SetInt("bestScore", 15);
        Load("LoginScene");
        Run("wait 0.1");
        Assert.Equal("MenuScene", Engine.ActiveScene);
        Assert.Equal("\"BEST SCORE 15\"", Screen("Canvas/MainLayout/BestScore"));
    }
}
