using UnityEngine;

/// <summary>
/// The prefabs the mission scripts load by path: the hero, the weapons, their shot effects and the
/// bullet trail.
/// </summary>
public static class Prefabs
{
    // In-game names of the weapons that shoot (prefab "weaponprefabs/NAME", effect "NAME_effect").
    static readonly string[] Guns = { "gun", "silencer", "tes9", "uzi", "m16", "ak47", "rifle", "shotgun", "rocketlauncher" };

    public static void Register()
    {
        EngineHost.RegisterPrefab("Prefabs/Character/MainHero", MainHero);
        foreach (string name in Guns)
        {
            string weaponName = name;
            EngineHost.RegisterPrefab("weaponprefabs/" + weaponName, () => Weapon(weaponName));
            EngineHost.RegisterPrefab("prefabs/weapon_effects/" + weaponName + "_effect", () => new GameObject(weaponName + "_effect"));
        }
        EngineHost.RegisterPrefab("weaponprefabs/Throwweapon", () => Weapon("throwweapon"));
        EngineHost.RegisterPrefab("prefabs/bullittrail", () => new GameObject("bullittrail"));
    }

    /// <summary>
    /// The hero: its aim anchor with the camera's place behind the shoulder (level at head height,
    /// turned in a little so the view's centre crosses the line ahead of the hero about 14 units
    /// out), the hand that holds the weapon, the floating health bar and the body-part hit colliders.
    /// </summary>
    static GameObject MainHero()
    {
        GameObject hero = new GameObject("MainHero");
        CharacterMain character = hero.AddComponent<CharacterMain>();
        character.myType = CharacterType.MainHero;
        character.myFraction = Fraction.Friendly;
        character.accuracy = 0.9f;
        PlayerCharacterController controller = hero.AddComponent<PlayerCharacterController>();
        controller.rotateSpeed = 180f;
        controller.moveSpeed = new Vector2(3f, 3f);
        Body(hero);
        Child("NormalCameraPosition", hero.transform.Find("DirectionAnchor"), new Vector3(0.5f, 0.15f, -2.5f)).localRotation = Quaternion.Euler(0, -1.7f, 0);
        return hero;
    }

    /// <summary>
    /// What the hero and the other characters share: animation, body, capsule (not hit by rays:
    /// shots and sight meet the body-part colliders), the aim anchor, the hand that holds the
    /// weapon, the floating health bar and the head and body hit colliders.
    /// </summary>
    public static void Body(GameObject go)
    {
        go.AddComponent<AnimationController>();
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<AudioSource>();
        go.layer = 2;
        CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0, 0.9f, 0);
        capsule.height = 1.8f;
        capsule.radius = 0.3f;

        Child("DirectionAnchor", go.transform, new Vector3(0, 1.5f, 0));
        Child("weapon_end", Child("RightHand", go.transform, new Vector3(0.25f, 1.3f, 0.3f)), Vector3.zero);
        Child("Fill", Child("healthBar", go.transform, new Vector3(0, 2.1f, 0)), Vector3.zero);
        Transform head = Child("headcollider", go.transform, new Vector3(0, 1.65f, 0));
        head.gameObject.AddComponent<SphereCollider>().radius = 0.15f;
        head.gameObject.AddComponent<TurnMyCollider>();
        Transform body = Child("bodycollider", go.transform, new Vector3(0, 1.1f, 0));
        body.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.8f, 0.3f);
        body.gameObject.AddComponent<TurnMyCollider>();
    }

    /// <summary>
    /// A weapon of that in-game name with its fire point at the muzzle; the grenade has none.
    /// </summary>
    static GameObject Weapon(string name)
    {
        GameObject weapon = new GameObject(name);
        WeaponBase script = name == "shotgun" ? weapon.AddComponent<ShotGun>()
            : name == "rocketlauncher" ? weapon.AddComponent<RocketLauncher>()
            : name == "throwweapon" ? weapon.AddComponent<ThrowWeapon>()
            : (WeaponBase)weapon.AddComponent<Rifle>();
        script.weaponName = name;
        if (name != "throwweapon")
            Child("firepoint", weapon.transform, new Vector3(0, 0.05f, 0.4f));
        return weapon;
    }

    public static Transform Child(string name, Transform parent, Vector3 localPosition)
    {
        Transform child = new GameObject(name).transform;
        child.SetParent(parent, false);
        child.localPosition = localPosition;
        return child;
    }
}
