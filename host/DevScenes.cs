// The scenes that hold the author's development scripts: TestScene (audio test, vibration test,
// saved data tools), LevelGenScene, BlueprintScene and PrototypeScene.
using UnityEngine;
using UnityEngine.UI;

public static class DevScenes
{
    /// <summary>
    /// Adds the development scenes to the same Engine.Scenes table that Scene.Register fills, each
    /// name mapped to the code that builds that scene.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["TestScene"] = BuildTest;
        Engine.Scenes["LevelGenScene"] = () => Scene.Obj("levelGenImitator").AddComponent<levelGenImitator>();
        Engine.Scenes["BlueprintScene"] = BuildBlueprint;
        Engine.Scenes["PrototypeScene"] = BuildPrototype;
    }

    /// <summary>
    /// The input field's change event is forwarded to VibrationTest.ValueChanged, dropping the new
    /// text. The host's "type" command sets the field's text and fires this event.
    /// </summary>
    private static void BuildTest()
    {
        Scene.Manager<AudioManager>("AudioManager").Sounds = Data.Sounds();
        Scene.Obj("AudioManagerTest").AddComponent<AudioManagerTest>().ShotSound = Data.Sound("pistol");
        VibrationTest vibration = Scene.Obj("VibrationTest").AddComponent<VibrationTest>();
        vibration._InputField = Scene.UI("InputField", vibration.transform).AddComponent<InputField>();
        vibration._InputField.onValueChanged.AddListener(_ => vibration.ValueChanged());
        Scene.Obj("ClearPlayerPrefs").AddComponent<ClearPlayerPrefs>();
    }

    /// <summary>
    /// Unlike Scene.Pickup, this adds no trigger collider. The object only carries the pickup
    /// component, at a position local to its parent.
    /// </summary>
    private static GameObject Pickup<T>(string name, Transform parent, Vector3 position) where T : PoolablePickup
    {
        GameObject g = Scene.Obj(name, parent, position);
        g.AddComponent<T>();
        return g;
    }

    /// <summary>
    /// The builder sits at y = 20 and the sample pickups are its children, so their positions are
    /// local: the first coin lands at (-2, 22) in the world. Each prefab gets its component after
    /// Engine.Prefab returns, so the component goes on the object that call handed back.
    /// </summary>
    private static void BuildBlueprint()
    {
        BlueprintBuilder builder = Scene.Obj("BlueprintBuilder", null, new Vector3(0, 20)).AddComponent<BlueprintBuilder>();
        builder.CoinPrefab = Engine.Prefab(Scene.Obj("Coin"));
        builder.CoinPrefab.AddComponent<Coin>();
        builder.AmmoPrefab = Engine.Prefab(Scene.Obj("Ammo"));
        builder.AmmoPrefab.AddComponent<Ammo>();
        builder.SpringboardPrefab = Engine.Prefab(Scene.Obj("Springboard"));
        builder.SpringboardPrefab.AddComponent<Springboard>();
        builder.Blueprint = ScriptableObject.CreateInstance<ZoneBlueprint>();
        Pickup<Coin>("Coin", builder.transform, new Vector3(-2, 2));
        Pickup<Coin>("Coin", builder.transform, new Vector3(2, 5));
        // The springboard is tilted 30 degrees about z, so the sample holds a rotated board.
        Pickup<Springboard>("Springboard", builder.transform, new Vector3(0, 3)).transform.rotation = Quaternion.Euler(0, 0, 30);
        Pickup<Ammo>("Ammo", builder.transform, new Vector3(1, 7));
    }

    /// <summary>
    /// Camera and controller share one Gun object: the follow script and the controller both point
    /// to it. The impulse and direction points are its children, so they move with it.
    /// </summary>
    private static void BuildPrototype()
    {
        GameObject camera = Scene.Obj("Main Camera", null, new Vector3(0, 0, -10));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographicSize = 10;
        PrototypeController controller = Scene.Obj("PrototypeController").AddComponent<PrototypeController>();
        controller.Gun = Scene.Obj("Gun", null, new Vector3(0, 2));
        controller.Gun.AddComponent<Rigidbody>();
        controller.ImpulsePoint = Scene.Obj("ImpulsePoint", controller.Gun.transform, new Vector3(1, -0.5f));
        controller.DirectionPoint = Scene.Obj("DirectionPoint", controller.Gun.transform, new Vector3(0.5f, 1));
        PrototypeCameraFollow follow = camera.AddComponent<PrototypeCameraFollow>();
        follow.Gun = controller.Gun;
        controller.CameraScript = follow;

        ScreenWrapperPrototype wrapper = Scene.Obj("ScreenWrapperPrototype").AddComponent<ScreenWrapperPrototype>();
        wrapper.Object1 = Wrapped("WrappedObject1");
        wrapper.Object2 = Wrapped("WrappedObject2");
    }

    /// <summary>
    /// A gravity-free body at y = 5 with two edge points half a unit to either side.
    /// </summary>
    private static WrappedObject Wrapped(string name)
    {
        GameObject g = Scene.Obj(name, null, new Vector3(0, 5));
        Rigidbody body = g.AddComponent<Rigidbody>();
        body.useGravity = false;
        WrappedObject wrapped = g.AddComponent<WrappedObject>();
        wrapped.Points = new[] { Scene.Obj("Left", g.transform, new Vector3(-0.5f, 0)), Scene.Obj("Right", g.transform, new Vector3(0.5f, 0)) };
        return wrapped;
    }
}
