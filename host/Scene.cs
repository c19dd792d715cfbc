// The game's scenes, built in code as the scene files would hold them: LoginScene, TutorialScene,
// MenuScene and GameScene, with the prefabs that they hand to the game's scripts.
using System.Collections.Generic;
using EZCameraShake;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each game scene in code. The helper methods create objects and components, and the Build
/// methods wire them into the game scripts' fields.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Maps each game scene name to its builder, then adds the development scenes. Nothing is built
    /// until a scene is loaded.
    /// </summary>
    public static void Register()
    {
        // The login scene is only a controller on an empty object.
        Engine.Scenes["LoginScene"] = () => Obj("LoginController").AddComponent<LoginController>();
        Engine.Scenes["TutorialScene"] = BuildTutorial;
        Engine.Scenes["MenuScene"] = BuildMenu;
        Engine.Scenes["GameScene"] = BuildGame;
        DevScenes.Register();
    }

    /// <summary>
    /// The position is local: with a parent it is relative to it, without one it is a world
    /// position. SetParent with false keeps local values, so the parent's transform does not shift
    /// the position set next.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// UI objects get a RectTransform from the start and, unlike Obj, take no position.
    /// </summary>
    public static GameObject UI(string name, Transform parent, bool active = true)
    {
        var g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        Text t = UI(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A button: an image with its label in a child text.</summary>
    public static GameObject Button(string name, Transform parent, string label)
    {
        GameObject button = UI(name, parent);
        button.AddComponent<Image>();
        // The label lives on a child named "Text", so callers that need it, such as the
        // ClaimReward setup, fetch it with GetComponentInChildren.
        Text("Text", button.transform, label);
        return button;
    }

    /// <summary>A manager on its own object, named in the inspector as its object.</summary>
    public static T Manager<T>(string name, GameObject on = null) where T : CommonManager
    {
        // When on is given, the manager joins that object and name only sets Name. Otherwise a new
        // object carrying that name is made.
        T manager = (on ?? Obj(name)).AddComponent<T>();
        manager.Name = name;
        return manager;
    }

    /// <summary>
    /// Colliders made here are triggers, so pickups and the below-view zone report overlaps instead
    /// of blocking bodies.
    /// </summary>
    private static BoxCollider Trigger(GameObject g, Vector3 size)
    {
        var box = g.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        return box;
    }

    /// <summary>
    /// Each particle prefab carries both the ParticleSystem and the pool component of type T on one
    /// object.
    /// </summary>
    private static GameObject Particles<T>(string name) where T : PoolableParticle
    {
        GameObject g = Obj(name);
        g.AddComponent<ParticleSystem>();
        g.AddComponent<T>();
        return Engine.Prefab(g);
    }

    /// <summary>The rig that CameraFollow moves, the main camera under it with the shaker, and a
    /// trigger below the view.</summary>
    private static GameObject CameraRig(out GameObject belowView)
    {
        // CameraFollow lives on the object "CameraRig" but its Name is "CameraFollow". Upward
        // moves use a smooth time of 0.3 and an offset of 3; downward moves use a slower 1.5 and
        // an offset of 2.
        CameraFollow follow = Manager<CameraFollow>("CameraFollow", Obj("CameraRig"));
        GameObject rig = follow.gameObject;
        follow.MovingUpSmoothTime = 0.3f;
        follow.MovingUpOffset = 3;
        follow.MovingDownSmoothTime = 1.5f;
        follow.MovingDownOffset = 2;
        GameObject camera = Obj("Main Camera", rig.transform);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographicSize = 10;
        camera.AddComponent<CameraShaker>();
        // The camera sits at the rig's origin with an orthographic size of 10, so it shows 10
        // units above and below. The trigger at y = -12 is 2 units tall, spans -13 to -11, and
        // lies just under the bottom edge. As a child of the rig, it moves with the view.
        belowView = Obj("BelowView", rig.transform, new Vector3(0, -12, 10));
        Trigger(belowView, new Vector3(40, 2, 40));
        return rig;
    }

    /// <summary>The managers that a run and the tutorial share.</summary>
    private static void GameplayManagers()
    {
        // One object holds WeaponManager, WeaponScreenWrapper and BulletsSpawner.
        WeaponManager manager = Manager<WeaponManager>("WeaponManager");
        GameObject weapons = manager.gameObject;
        manager.ShotVibration = 20;
        manager.SpringVibration = 46;
        manager.TricksterVibration = 78;
        // The wrapper is read, not added, so it must already be on the WeaponManager's object when
        // this runs, or the next line has nothing to set.
        WeaponScreenWrapper wrapper = weapons.GetComponent<WeaponScreenWrapper>();
        wrapper.SpringMultiplyCoeffNegativeSpeed = 1.3f;
        wrapper.SpringMultiplyCoeffPositiveSpeed = 1f;
        // The bullet is made in the scene, then becomes the spawner's prefab through
        // Engine.Prefab.
        GameObject bullet = Obj("Bullet");
        bullet.AddComponent<Bullet>();
        BulletsSpawner spawner = weapons.AddComponent<BulletsSpawner>();
        spawner.BulletPrefab = Engine.Prefab(bullet);
        spawner.BulletsSpeed = 30;
        Manager<InputManager>("InputManager");
        AudioManager audio = Manager<AudioManager>("AudioManager");
        audio.Sounds = Data.Sounds();
        ParticlesManager particles = Manager<ParticlesManager>("ParticlesManager");
        particles.CoinParticlesPrefab = Particles<CoinPickupParticle>("CoinParticles");
        particles.AmmoParticlesPrefab = Particles<AmmoPickupParticle>("AmmoParticles");
        particles.BulletImpactParticlesPrefab = Particles<BulletImpactParticle>("BulletImpactParticles");
        // The springboard particles are a parent plus a child particle system that links back
        // through SpringboardParticleChild.Parent. The whole pair becomes one prefab.
        GameObject springParticles = Obj("SpringboardParticles");
        SpringboardImpactParticles parent = springParticles.AddComponent<SpringboardImpactParticles>();
        GameObject child = Obj("Sparks", springParticles.transform);
        child.AddComponent<ParticleSystem>();
        child.AddComponent<SpringboardParticleChild>().Parent = parent;
        particles.SpringboardImpactParticlesPrefab = Engine.Prefab(springParticles);
        ServiceManager service = Manager<ServiceManager>("ServiceManager");
        // The starting point sits at the ServiceManager's origin and the first zone border 6 units
        // above it, both as its children.
        service.StartingPoint = Obj("StartingPoint", service.transform).transform;
        service.FirstZoneBorder = Obj("FirstZoneBorder", service.transform, new Vector3(0, 6)).transform;
    }

    /// <summary>
    /// The gameplay managers and the camera rig come first, so the tutorial's reset trigger can go
    /// on the rig's below-view object.
    /// </summary>
    private static void BuildTutorial()
    {
        GameplayManagers();
        CameraRig(out GameObject belowView);
        TutorialResetTrigger trigger = belowView.AddComponent<TutorialResetTrigger>();
        Obj("RotationSniffer").AddComponent<TutorialRotationSniffer>();
        // Three coins stacked at y = 4, 7 and 10, each with a unit trigger and an Animator.
        for (int i = 0; i < 3; i++)
        {
            GameObject coin = Obj("TutorialCoin" + i, null, new Vector3(0, 4 + 3 * i));
            Trigger(coin, Vector3.one);
            coin.AddComponent<Animator>();
            coin.AddComponent<TutorialCoin>();
        }
        GameObject canvas = UI("Canvas", null);
        TutorialController tutorial = Obj("TutorialController").AddComponent<TutorialController>();
        // Index 0 of Data.Weapons is the pistol, and its skin 0 is pistol_default. These are the
        // same shared objects the menu lists.
        tutorial.Weapon = Data.Weapons[0]._WeaponGameplayInfo;
        tutorial.Skin = Data.Weapons[0].Skins[0];
        tutorial.TutorTextUI = Text("TutorText", canvas.transform, "SHOOT WHEN THE GUN POINTS DOWN").gameObject;
        tutorial.TapTOShootText = Text("TapToShoot", canvas.transform, "TAP TO SHOOT").gameObject;
        tutorial.ClaimReward = Button("ClaimReward", canvas.transform, "CLAIM 300$");
        tutorial.Claim300 = Text("Claim300", canvas.transform, "+300$").gameObject;
        // The "+300$" text starts hidden.
        tutorial.Claim300.SetActive(false);
        tutorial.Trigger = trigger;
    }

    private static void BuildMenu()
    {
        // The menu gets the shared weapon list itself, not a copy.
        Obj("MenuController").AddComponent<MenuController>().MainWeaponList = Data.Weapons;
        Manager<AudioManager>("AudioManager").Sounds = Data.Sounds();
        GameObject canvas = UI("Canvas", null);
        // MenuUIManager sits on the canvas itself, and its layouts are the canvas's children.
        MenuUIManager ui = Manager<MenuUIManager>("MenuUIManager", canvas);

        MainLayout main = UI("MainLayout", canvas.transform).AddComponent<MainLayout>();
        ui._MainLayout = main;
        GameObject scroll = UI("SkinsScroll", main.transform);
        ScrollRect scrollRect = scroll.AddComponent<ScrollRect>();
        GameObject content = UI("Content", scroll.transform);
        scrollRect.content = (RectTransform)content.transform;
        // The skin panel is built with no parent and becomes SnapScrolling's 300 by 300 panel
        // prefab; it is not a child of the content.
        GameObject panel = UI("SkinPanel", null);
        ((RectTransform)panel.transform).sizeDelta = new Vector2(300, 300);
        panel.AddComponent<Image>();
        SnapScrolling snap = content.AddComponent<SnapScrolling>();
        snap.PanelPrefab = Engine.Prefab(panel);
        snap.PanelsOffset = 50;
        snap.ScrollPanel = scrollRect;
        snap.ScrollingVelocityThresholdValue = 1000;
        snap.SnapTime = 0.1f;
        main.SkinsSnapScrollingPanel = snap;
        main.ActionButton = Button("ActionButton", main.transform, "");
        main.ActionButton.AddComponent<Animator>();
        main.ReadyToPlayColor = new Color(0, 1, 0);
        main.BuyForCoinsColor = new Color(1, 0.8f, 0);
        main.BuyForAdsColor = new Color(0, 0.6f, 1);
        main.LockedColor = new Color(0.5f, 0.5f, 0.5f);
        main.WeaponIcon = UI("WeaponIcon", main.transform).AddComponent<Image>();
        // The arrow buttons are cast to RectTransform, which every object made by UI carries.
        main.NextWeaponButton = (RectTransform)Button("NextWeapon", main.transform, ">").transform;
        main.PreviousWeaponButton = (RectTransform)Button("PreviousWeapon", main.transform, "<").transform;
        main.ArrowsOffset = 40;
        main.BestScore = Text("BestScore", main.transform);
        main.CoinsPanel = UI("CoinsPanel", main.transform);
        main.CoinsPanel.AddComponent<Animator>();
        main.Coins = Text("Coins", main.CoinsPanel.transform);

        // The exit and settings layouts start inactive, so only the main layout is active when the
        // scene loads.
        ui._ExitGameLayout = UI("ExitGameLayout", canvas.transform, false).AddComponent<ExitGameLayout>();
        Text("Question", ui._ExitGameLayout.transform, "EXIT GAME?");
        SettingsLayout settings = UI("SettingsLayout", canvas.transform, false).AddComponent<SettingsLayout>();
        settings.OptionEnabledColor = new Color(1, 1, 1);
        settings.OptionDisabledColor = new Color(0.4f, 0.4f, 0.4f);
        settings.SoundButton = Button("SoundButton", settings.transform, "");
        settings.VibrationButton = Button("VibrationButton", settings.transform, "");
        ui._SettingsLayout = settings;
    }

    /// <summary>
    /// Unlike the development Pickup, this adds a trigger of the given size before the pickup
    /// component.
    /// </summary>
    private static GameObject Pickup<T>(string name, Vector3 size) where T : PoolablePickup
    {
        GameObject g = Obj(name);
        Trigger(g, size);
        g.AddComponent<T>();
        return g;
    }

    /// <summary>
    /// Uses TextMeshPro, not the UGUI variant, so these inscriptions are scene objects outside the
    /// canvas.
    /// </summary>
    private static TextMeshPro Inscription(string name) => Obj(name).AddComponent<TextMeshPro>();

    private static void BuildGame()
    {
        GameplayManagers();
        // EndGameTrigger goes on the below-view object, and GameController is given that same
        // component.
        GameObject rig = CameraRig(out GameObject belowView);
        EndGameTrigger endGame = belowView.AddComponent<EndGameTrigger>();
        Obj("GameController").AddComponent<GameController>()._EndGameTrigger = endGame;

        // LevelRandomizer and LevelManager share the one "LevelManager" object.
        GameObject level = Obj("LevelManager");
        LevelRandomizer randomizer = level.AddComponent<LevelRandomizer>();
        randomizer.ZonesBlueprints = Data.PlainBlueprints();
        randomizer.ZonesBlueprintsWithSprings = Data.SpringBlueprints();
        LevelManager levelManager = Manager<LevelManager>("LevelManager", level);
        GameObject coin = Pickup<Coin>("Coin", Vector3.one);
        // The coin's Animator is added and handed to the Coin in one step, before the coin becomes
        // a prefab.
        coin.GetComponent<Coin>()._Animator = coin.AddComponent<Animator>();
        levelManager.CoinPrefab = Engine.Prefab(coin);
        levelManager.AmmoPrefab = Engine.Prefab(Pickup<Ammo>("Ammo", Vector3.one));
        // The springboard's trigger is 2 wide and 0.6 tall. NarrowPoint sits 0.5 above its centre
        // and WidePoint 0.5 below it.
        GameObject spring = Pickup<Springboard>("Springboard", new Vector3(2, 0.6f, 1));
        Springboard springboard = spring.GetComponent<Springboard>();
        springboard.NarrowPoint = Obj("NarrowPoint", spring.transform, new Vector3(0, 0.5f)).transform;
        springboard.WidePoint = Obj("WidePoint", spring.transform, new Vector3(0, -0.5f)).transform;
        springboard.ActiveMesh = Obj("ActiveMesh", spring.transform);
        springboard.InactiveMesh = Obj("InactiveMesh", spring.transform);
        levelManager.SpringboardsPrefab = Engine.Prefab(spring);
        levelManager.TricksterPrefab = Engine.Prefab(Pickup<Trickster>("Trickster", Vector3.one));
        levelManager.MinDistanceBetweenZones = 2;
        levelManager.MaxDistanceBetweenZones = 5;
        // Three moving inscriptions plus the best and previous ones; the previous one's object is
        // named "LastInscription".
        levelManager.MovingInscriptions = new[] { Inscription("Inscription0"), Inscription("Inscription1"), Inscription("Inscription2") };
        levelManager.BestInscription = Inscription("BestInscription");
        levelManager.PreviousInscription = Inscription("LastInscription");

        GameObject canvas = UI("Canvas", null);
        GameplayUIManager ui = Manager<GameplayUIManager>("GameplayUIManager", canvas);
        ui.Coins = Text("Coins", canvas.transform);
        // The flash is an image on the canvas, driven by the Animator that the UI manager holds as
        // FlashbangImage.
        GameObject flash = UI("Flashbang", canvas.transform);
        flash.AddComponent<Image>();
        ui.FlashbangImage = flash.AddComponent<Animator>();
        // The Hud, claim and reset layouts all start inactive.
        Hud hud = UI("Hud", canvas.transform, false).AddComponent<Hud>();
        hud.Score = Text("Score", hud.transform);
        hud.Ammo = Text("Ammo", hud.transform);
        hud.MaxAmmo = UI("MaxAmmo", hud.transform).AddComponent<TextMeshProUGUI>();
        ui._Hud = hud;
        ClaimReward claim = UI("ClaimReward", canvas.transform, false).AddComponent<ClaimReward>();
        // Each claim button's label is reached through the child Text that Button makes.
        claim.ClaimSimple = Button("ClaimSimple", claim.transform, "").GetComponentInChildren<Text>();
        claim.ClaimX = Button("ClaimX", claim.transform, "").GetComponentInChildren<Text>();
        ui._ClaimReward = claim;
        ResetGameLayout reset = UI("ResetGame", canvas.transform, false).AddComponent<ResetGameLayout>();
        reset.ThisSessionScore = Text("Score", reset.transform);
        reset.BestScore = Text("BestScore", reset.transform);
        // Restart and Menu carry only labels; nothing is attached to their clicks in this builder.
        Button("Restart", reset.transform, "RESTART");
        Button("Menu", reset.transform, "MENU");
        ui._ResetGameLayout = reset;

        // The cheer-up text is a canvas child with its own Animator, given three messages in this
        // order.
        CheerUpTextManager cheer = Manager<CheerUpTextManager>("CheerUpTextManager");
        cheer.CheerUpText = Text("CheerUpText", canvas.transform).gameObject;
        cheer.CheerUpText.AddComponent<Animator>();
        cheer.ShootingMessages = new[] { "NICE SHOT!", "GREAT!", "AWESOME!" };
    }
}
