// The assets that the game's scenes hold, in their plainest form: weapons with their skins and
// prefabs, zone blueprints and the sound list. Art is a blank placeholder.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the game's data objects in code. Only Weapons is cached: the sound and blueprint methods
/// make new objects on every call, so each scene that asks gets its own instances.
/// </summary>
public static class Data
{
    /// <summary>
    /// Backing field for Weapons. It stays null until the first read, then holds the one list that
    /// every later read returns.
    /// </summary>
    private static List<WeaponDescription> _weapons;

    /// <summary>A pistol (single shots) and a rifle (automatic); made once, shared by the scenes.</summary>
    public static List<WeaponDescription> Weapons => _weapons ??= new List<WeaponDescription>
    {
        Weapon("Pistol", automatic: false, force: 12, fireRate: 4, magazine: 8, torque: 4, bulletPoints: 1,
            Skin("pistol_default", WeaponSkin.PriceType.coins, 0),
            Skin("pistol_gold", WeaponSkin.PriceType.coins, 250),
            Skin("pistol_camo", WeaponSkin.PriceType.ads, 3)),
        Weapon("Rifle", automatic: true, force: 9, fireRate: 10, magazine: 30, torque: 3, bulletPoints: 3,
            Skin("rifle_default", WeaponSkin.PriceType.coins, 500),
            Skin("rifle_neon", WeaponSkin.PriceType.ads, 2)),
    };

    /// <summary>
    /// Makes a skin whose Name field and Unity object name both come from one value. It gets a 256
    /// by 256 sprite icon and two materials named with "_body" and "_grip" suffixes, e.g.
    /// "pistol_gold_body" and "pistol_gold_grip".
    /// </summary>
    private static WeaponSkin Skin(string name, WeaponSkin.PriceType priceType, int price)
    {
        var skin = ScriptableObject.CreateInstance<WeaponSkin>();
        skin.Name = skin.name = name;
        skin.Icon = new Sprite(name, 256, 256);
        skin.Materials.Add(new Material(name + "_body"));
        skin.Materials.Add(new Material(name + "_grip"));
        skin._PriceType = priceType;
        skin.Price = price;
        return skin;
    }

    /// <summary>
    /// Builds the gameplay info first (prefab with two mesh parts, shot sound, four animation clips
    /// named from the weapon), then the description that points to it. The shot sound is the
    /// lowercased name, so "Pistol" plays "pistol". The icon widens with the bullet points: 400 +
    /// 100 × 1 = 500 for the pistol, 700 for the rifle's three.
    /// </summary>
    private static WeaponDescription Weapon(string name, bool automatic, float force, float fireRate, int magazine, float torque, int bulletPoints, params WeaponSkin[] skins)
    {
        var info = ScriptableObject.CreateInstance<WeaponGameplayInfo>();
        info.name = name;
        info.Prefab = WeaponPrefab(name, 2, bulletPoints);
        info.ShootingForce = force;
        info.FireRate = fireRate;
        info.Automatic = automatic;
        info.MagazineSize = magazine;
        info.TorqueForce = torque;
        info.ShotSound = Sound(name.ToLower());
        info.IdleAnimation = new AnimationClip(name + "Idle");
        info.OneShotAnimation = new AnimationClip(name + "OneShot");
        info.BeginBurstShootingAnimation = new AnimationClip(name + "BeginBurst");
        info.BurstShootingAnimation = new AnimationClip(name + "Burst");
        var weapon = ScriptableObject.CreateInstance<WeaponDescription>();
        // Sets both the description's own Name field and the Unity object name from one value.
        weapon.Name = weapon.name = name;
        weapon.Icon = new Sprite(name + "Icon", 400 + 100 * bulletPoints, 200);
        weapon._WeaponGameplayInfo = info;
        // Skins keep the order given in the call, so index 0 is the first one listed, e.g.
        // pistol_default.
        weapon.Skins.AddRange(skins);
        return weapon;
    }

    /// <summary>The gun lies along its x axis: barrel at +x, hammer at -x; bullets fly past the barrel.</summary>
    private static GameObject WeaponPrefab(string name, int meshParts, int bulletPoints)
    {
        GameObject root = Scene.Obj(name);
        root.AddComponent<Rigidbody>();
        root.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "WeaponAnimator" };
        var weapon = root.AddComponent<Weapon>();
        // Four boundary points at the corners of a 2.4 by 0.8 box: i = 0 and 1 sit at x = 1.2, i =
        // 2 and 3 at x = -1.2; even i at y = 0.4, odd i at y = -0.4.
        for (int i = 0; i < 4; i++) weapon.BoundaryPoints[i] = Scene.Obj("Boundary" + i, root.transform, new Vector3(i < 2 ? 1.2f : -1.2f, i % 2 == 0 ? 0.4f : -0.4f)).transform;
        weapon.Barrel = Scene.Obj("Barrel", root.transform, new Vector3(0.5f, 0)).transform;
        weapon.Hammer = Scene.Obj("Hammer", root.transform, new Vector3(-0.5f, 0)).transform;
        weapon.BulletsPoints = new Transform[bulletPoints];
        // Bullet points line up at x = 3, centred on the axis in y: with three they sit at y = -1,
        // 0 and 1, with one at y = 0.
        for (int i = 0; i < bulletPoints; i++) weapon.BulletsPoints[i] = Scene.Obj("BulletPoint" + i, root.transform, new Vector3(3, i - (bulletPoints - 1) / 2f)).transform;
        weapon.MeshParts = new Renderer[meshParts];
        for (int i = 0; i < meshParts; i++) weapon.MeshParts[i] = Scene.Obj("Mesh" + i, root.transform).AddComponent<Renderer>();
        weapon.MuzzleFlash = Scene.Obj("MuzzleFlash", root.transform, new Vector3(0.6f, 0)).AddComponent<ParticleSystem>();
        weapon.MuzzleFlash.duration = 0.1f;
        // The hitbox is its own child tagged "weapon", and its WeaponLinkContainer points back to
        // the Weapon component, so whatever finds this collider can get from it to the weapon.
        GameObject hitbox = Scene.Obj("Hitbox", root.transform);
        hitbox.tag = "weapon";
        hitbox.AddComponent<BoxCollider>().size = new Vector3(1.6f, 1.6f, 1);
        hitbox.AddComponent<WeaponLinkContainer>().ThisObjectWeaponInstance = weapon;
        return Engine.Prefab(root);
    }

    public static SoundFX Sound(string name) => new SoundFX { Name = name };

    /// <summary>
    /// Returns a new array of 11 sounds on each call, one SoundFX per name in the order listed.
    /// </summary>
    public static SoundFX[] Sounds()
    {
        var names = new[] { "coin", "reload", "noammo", "endgame", "ricochet1", "ricochet2", "ricochet3", "ricochet4", "skinswitch", "springimpact", "trickster" };
        return System.Array.ConvertAll(names, Sound);
    }

    /// <summary>
    /// Springboards are optional: with null, none are added. Each one added also gets a rotation of
    /// springAngle degrees about z, so SpringboardsPositions and SpringboardRotations stay the same
    /// length and match by index.
    /// </summary>
    public static ZoneBlueprint Blueprint(string name, float height, Vector3 ammo, Vector3[] coins, Vector3[] springboards = null, float springAngle = 0)
    {
        var blueprint = ScriptableObject.CreateInstance<ZoneBlueprint>();
        blueprint.name = name;
        blueprint.Height = height;
        blueprint.AmmoPosition = ammo;
        blueprint.CoinsPositions.AddRange(coins);
        foreach (Vector3 position in springboards ?? new Vector3[0])
        {
            blueprint.SpringboardsPositions.Add(position);
            blueprint.SpringboardRotations.Add(Quaternion.Euler(0, 0, springAngle));
        }
        return blueprint;
    }

    /// <summary>
    /// Zones with no springboards, built anew on each call rather than cached like Weapons.
    /// </summary>
    public static List<ZoneBlueprint> PlainBlueprints() => new List<ZoneBlueprint>
    {
        Blueprint("Line", 8, new Vector3(3, 4), new[] { new Vector3(0, 0), new Vector3(0, 2), new Vector3(0, 4), new Vector3(0, 6), new Vector3(0, 8) }),
        Blueprint("Zigzag", 10, new Vector3(-2, 6), new[] { new Vector3(-3, 0), new Vector3(3, 2.5f), new Vector3(-3, 5), new Vector3(3, 7.5f), new Vector3(0, 10) }),
        Blueprint("Pair", 6, new Vector3(0, 3), new[] { new Vector3(-1, 0), new Vector3(1, 0), new Vector3(-1, 6), new Vector3(1, 6) }),
    };

    /// <summary>
    /// Zones with springboards: "Spring" has one level board at (0, 5), while "TiltedSprings" tilts
    /// both of its boards by 20 degrees and puts its ammo at the origin.
    /// </summary>
    public static List<ZoneBlueprint> SpringBlueprints() => new List<ZoneBlueprint>
    {
        Blueprint("Spring", 10, new Vector3(3, 8), new[] { new Vector3(-2, 2), new Vector3(2, 2), new Vector3(0, 9) }, new[] { new Vector3(0, 5) }),
        Blueprint("TiltedSprings", 12, Vector3.zero, new[] { new Vector3(0, 0), new Vector3(0, 12) }, new[] { new Vector3(-2, 4), new Vector3(2, 8) }, 20),
    };
}
