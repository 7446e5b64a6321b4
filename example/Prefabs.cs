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
    /// The hero: its aim anchor with the camera's place behind the shoulder, the hand that holds the
    /// weapon, the floating health bar and the body-part hit colliders.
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
        hero.AddComponent<AnimationController>();
        hero.AddComponent<Animator>();
        hero.AddComponent<Rigidbody>();
        hero.AddComponent<AudioSource>();
        CapsuleCollider capsule = hero.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0, 0.9f, 0);
        capsule.height = 1.8f;
        capsule.radius = 0.3f;

        Transform anchor = Child("DirectionAnchor", hero.transform, new Vector3(0, 1.5f, 0));
        Child("NormalCameraPosition", anchor, new Vector3(0.5f, 0.6f, -2.5f)).localRotation = Quaternion.Euler(10f, 0, 0);
        Child("weapon_end", Child("RightHand", hero.transform, new Vector3(0.25f, 1.3f, 0.3f)), Vector3.zero);
        Child("Fill", Child("healthBar", hero.transform, new Vector3(0, 2.1f, 0)), Vector3.zero);
        Transform head = Child("headcollider", hero.transform, new Vector3(0, 1.65f, 0));
        head.gameObject.AddComponent<SphereCollider>().radius = 0.15f;
        head.gameObject.AddComponent<TurnMyCollider>();
        Transform body = Child("bodycollider", hero.transform, new Vector3(0, 1.1f, 0));
        body.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.8f, 0.3f);
        body.gameObject.AddComponent<TurnMyCollider>();
        return hero;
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

    static Transform Child(string name, Transform parent, Vector3 localPosition)
    {
        Transform child = new GameObject(name).transform;
        child.SetParent(parent, false);
        child.localPosition = localPosition;
        return child;
    }
}
