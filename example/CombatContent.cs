using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The combat part of a mission: the foes and the helper prefab (body-part colliders, ragdoll hips,
/// navigation anchor), map markers, grenade, rocket, explosion and loot prefabs; in the scene the
/// event manager, the on-screen messages, a cover zone, a wall and the foes.
/// </summary>
public static class CombatContent
{
    public const string CompanionPrefab = "Prefabs/Character/Companion";

    // The weapons a character can drop (prefab "prefabs/loot/NAME").
    static readonly string[] LootWeapons = { "gun", "silencer", "tes9", "uzi", "m16", "ak47", "rifle", "shotgun", "rocketlauncher" };

    public static void Register()
    {
        EngineHost.RegisterPrefab(CompanionPrefab, () => Character("Companion", Fraction.Friendly, "m16", 1200f));
        EngineHost.RegisterPrefab("prefabs/markers/enemy", () => Marker("enemyMarker"));
        EngineHost.RegisterPrefab("prefabs/markers/ally", () => Marker("allyMarker"));
        EngineHost.RegisterPrefab("weaponprefabs/grenade", Grenade);
        EngineHost.RegisterPrefab("weaponprefabs/rocket", Rocket);
        EngineHost.RegisterPrefab("prefabs/explosion1", Explosion);
        EngineHost.RegisterPrefab("prefabs/loot/money", () => Loot("money", null));
        foreach (string name in LootWeapons)
        {
            string weaponName = name;
            EngineHost.RegisterPrefab("prefabs/loot/" + weaponName, () => Loot(weaponName, weaponName));
        }
    }

    /// <summary>
    /// The hero starts facing +z with a low cover 4 units ahead. A foe with a pistol stands 12 units
    /// ahead and comes at him (it notices him within 14 units), beside a low cover for the foes that
    /// faces the hero; one waits 13 units to the right (for a rocket), one 20 units behind by a wall (for
    /// a grenade); these two notice him within 10 units. A foe farther than 8 units from its target
    /// may take cover.
    /// </summary>
    public static void Build()
    {
        new GameObject("EventManager").AddComponent<EventManager>();
        Messages(GameObject.Find("Main").transform.Find("InGameCanvas"));

        HideZone(new Vector3(0, 0, 4.5f), 0f, Fraction.Friendly);
        HideZone(new Vector3(3, 0, 9), 180f, Fraction.Foe);
        Box("BackWall", new Vector3(0, 1.5f, -23f), new Vector3(30, 3, 1));

        Place(Character("Enemy1", Fraction.Foe, "gun", 14f), new Vector3(1.2f, 0, 12), 180f);
        Place(Character("Enemy2", Fraction.Foe, "gun", 10f), new Vector3(13, 0, 0), -90f);
        Place(Character("Enemy3", Fraction.Foe, "gun", 10f), new Vector3(0, 0, -20), 0f);
    }

    static void Place(GameObject go, Vector3 position, float yaw)
    {
        go.transform.position = position;
        go.transform.rotation = Quaternion.Euler(0, yaw, 0);
    }

    /// <summary>
    /// A foe or a helper: controller, AI with mission weights, rigidbody, capsule (not hit by rays:
    /// shots and sight meet the head and body colliders), the ragdoll hips and the navigation
    /// anchor that the AI walks after.
    /// </summary>
    static GameObject Character(string name, Fraction fraction, string weapon, float senseDistance)
    {
        GameObject go = new GameObject(name);
        CharacterMain character = go.AddComponent<CharacterMain>();
        character.myType = CharacterType.NPC;
        character.myFraction = fraction;
        character.accuracy = 0.8f;
        character.startNPCWeapon = weapon;
        RootCharacterController controller = fraction == Fraction.Friendly ? go.AddComponent<CompanionCharacterController>() : go.AddComponent<RootCharacterController>();
        controller.rotateSpeed = 180f;
        controller.moveSpeed = new Vector2(2f, 2f);
        MobAI ai = go.AddComponent<MobAI>();
        ai.senseDistance = senseDistance;
        if (fraction == Fraction.Foe)
            ai.AngryDistance = 8f;
        ai.minDistanceFromDefendTarget = 3f;
        ai.maxDistanceFromDefendTarget = 12f;
        ai.missionsTypeWeight = new List<AIMissionManager.MissionsTypeWeight>
        {
            Weight(AIMissionsType.MoveToTarget, 1f),
            Weight(AIMissionsType.TargetShoot, 3f),
            Weight(AIMissionsType.SearchForHide, 1f)
        };
        if (fraction == Fraction.Friendly)
            go.AddComponent<CompanionAI>();
        Prefabs.Body(go);
        Transform hips = Prefabs.Child("mixamorig:Hips", go.transform, new Vector3(0, 0.9f, 0));
        hips.gameObject.AddComponent<Rigidbody>();
        hips.gameObject.AddComponent<SphereCollider>().radius = 0.2f;
        Transform anchor = Prefabs.Child("NavigationAnchor", go.transform, Vector3.zero);
        anchor.gameObject.AddComponent<NavMeshAgent>();
        anchor.gameObject.AddComponent<NavigationAgentScript>();
        return go;
    }

    static AIMissionManager.MissionsTypeWeight Weight(AIMissionsType type, float weight)
    {
        return new AIMissionManager.MissionsTypeWeight { _type = type, weight = weight };
    }

    static GameObject Marker(string name)
    {
        GameObject marker = new GameObject(name);
        marker.AddComponent<EnemyNPCMapMarker>();
        return marker;
    }

    static GameObject Grenade()
    {
        GameObject grenade = new GameObject("grenade");
        grenade.AddComponent<Grenade>();
        grenade.AddComponent<Rigidbody>();
        grenade.AddComponent<SphereCollider>().radius = 0.1f;
        grenade.AddComponent<AudioSource>();
        return grenade;
    }

    static GameObject Rocket()
    {
        GameObject rocket = new GameObject("rocket");
        rocket.AddComponent<Rocket>();
        rocket.AddComponent<AudioSource>();
        return rocket;
    }

    static GameObject Explosion()
    {
        GameObject explosion = new GameObject("explosion1");
        explosion.AddComponent<Explosion>();
        explosion.AddComponent<AudioSource>();
        return explosion;
    }

    /// <summary>
    /// Loot lying where it fell: a trigger the hero walks into.
    /// </summary>
    static GameObject Loot(string name, string weaponName)
    {
        GameObject loot = new GameObject("loot_" + name);
        loot.layer = 2;
        loot.AddComponent<LootItem>().weaponName = weaponName;
        SphereCollider trigger = loot.AddComponent<SphereCollider>();
        trigger.isTrigger = true;
        trigger.radius = 1f;
        return loot;
    }

    /// <summary>
    /// A horizontal cover for that side, shielding from the zone's forward (yaw): the trigger around
    /// a low wall, the place behind it (Anchor) and the place to shoot from (ShootAnchor).
    /// </summary>
    static void HideZone(Vector3 position, float yaw, Fraction fraction)
    {
        GameObject zone = new GameObject("HideZone");
        zone.transform.position = position;
        zone.transform.rotation = Quaternion.Euler(0, yaw, 0);
        zone.layer = 2;
        BoxCollider trigger = zone.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.center = new Vector3(0, 1, 0);
        trigger.size = new Vector3(3, 2, 3);
        HideZone hideZone = zone.AddComponent<HideZone>();
        hideZone.allowedFraction = fraction;
        hideZone.zoneIs = HidingPlaceType.Horizontal;
        Prefabs.Child("Anchor", zone.transform, new Vector3(0, 0, -0.3f));
        Prefabs.Child("ShootAnchor", zone.transform, new Vector3(0, 0, -0.1f));
        Box("Cover", position + zone.transform.rotation * new Vector3(0, 0.45f, 0.9f), new Vector3(2, 0.9f, 0.4f));
    }

    static void Box(string name, Vector3 position, Vector3 size)
    {
        GameObject box = new GameObject(name);
        box.transform.position = position;
        box.AddComponent<BoxCollider>().size = size;
    }

    /// <summary>
    /// The on-screen messages: a popup line (objectives met, headshots, a helper down).
    /// </summary>
    static void Messages(Transform canvas)
    {
        GameObject messages = new GameObject("Messages", typeof(RectTransform));
        messages.transform.SetParent(canvas, false);
        OnScreenMessager messager = messages.AddComponent<OnScreenMessager>();
        Text popup = Wire.Child<Text>(messages.transform, "Popup");
        messager.mboxItems = new[]
        {
            new OnScreenMessager.MessageBoxItem { txtComp = popup, TextColor = Color.white, mwindowType = OnScreenMessager.MesswindowType.popup }
        };
    }
}
