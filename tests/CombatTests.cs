using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Mission 2 (level index 3) with pistol, rocket launcher and 2 grenades: Enemy1 12 units ahead
/// comes at the hero, Enemy2 13 to the right and Enemy3 20 behind (by a wall) wait; a low cover
/// lies 4 units ahead of the hero.
/// </summary>
public class CombatTests
{
    /// <summary>
    /// Paths below are appended straight after this prefix, so it has to keep its trailing slash.
    /// </summary>
    const string Controls = "Main/InGameCanvas/Controlls/";

    /// <summary>
    /// gang sets how many helpers come along. foeCoverWeight becomes Enemy1's weight for choosing
    /// cover.
    /// </summary>
    static CharacterMain StartMission(int gang = 0, float foeCoverWeight = 1f)
    {
        TestGame.Start();
        GameData gameData = MainProcessLogic.instance.postBox.gameData;
        gameData.weapons["rocket"].isBought = true;
        gameData.weapons["rocket"].ammo = 3;
        gameData.selectedWeapons.AddRange(new[] { "pistol", "rocket", "grenade" });
        gameData.grenadeSelected = 2;
        // Runs after grenadeSelected is set, so the count it applies is the 2 grenades this
        // mission starts with.
        gameData.setGrenadesAmount();
        gameData.gangSelected = gang;
        new GameObject("LoadingScreen").AddComponent<LoadingScreen>().loadLevel(3);
        // Enemy1 exists only once the level has loaded, so its weight is set after this first 0.2
        // s. The rest of the 2 s start comes after that change.
        TestGame.Run("wait 0.2");
        Foe("Enemy1").GetComponent<MobAI>().missionsTypeWeight.Find(w => w._type == AIMissionsType.SearchForHide).weight = foeCoverWeight;
        TestGame.Run("wait 1.8");
        return MainProcessLogic.GetPlayer(false).GetComponent<CharacterMain>();
    }

    static CharacterMain Foe(string name)
    {
        return GameObject.Find(name).GetComponent<CharacterMain>();
    }

    /// <summary>
    /// Press and release go in one run, then the test waits the given seconds for the result.
    /// </summary>
    static void Tap(string control, float wait)
    {
        TestGame.Run("press " + Controls + control, "release " + Controls + control, "wait " + wait);
    }

    /// <summary>
    /// Turns the hero by that share of a full turn (a drag across the look area at the saved
    /// sensitivity).
    /// </summary>
    static void Turn(float share)
    {
        // At sensitivity 1, a quarter turn is 0.25 * 1920 = 480 pixels, a drag from x 960 to 1440.
        // A negative share drags left.
        float pixels = share * 1920 / MainProcessLogic.instance.postBox.gameData.getSensitivityLevel();
        TestGame.Run("press " + Controls + "AreaControl 960 500", "drag " + Controls + "AreaControl " + (960 + pixels) + " 500", "release " + Controls + "AreaControl", "wait 1");
    }

    static void Walk(float seconds)
    {
        // The stick is held at (300, 600) for the given seconds. The 0.2 s after release lets the
        // hero come to rest.
        TestGame.Run("press " + Controls + "JoystickArea 300 300", "drag " + Controls + "JoystickArea 300 600", "wait " + seconds, "release " + Controls + "JoystickArea", "wait 0.2");
    }

    [Fact]
    public void FoeWalksUpSeesTheHeroAndShootsBursts()
    {
        CharacterMain hero = StartMission();
        CharacterMain foe = Foe("Enemy1");

        // Waits at most 40 * 0.5 = 20 s, and stops once the foe has come inside z 11 (from 12) and
        // the hero has lost health.
        for (int i = 0; i < 40 && (hero.characterHealth == hero.MaxCharacterHealth || foe.transform.position.z > 11f); i++)
            TestGame.Run("wait 0.5");

        Assert.True(foe.transform.position.z < 11f);
        Assert.True(hero.characterHealth < hero.MaxCharacterHealth);
        Assert.Equal(hero.characterHealth / hero.MaxCharacterHealth, Commands.Find("Main/InGameCanvas/HealthBar").GetComponent<Slider>().value, 3);
        bl_HudDamageManager hud = GameObject.Find("DamageHUD").GetComponent<bl_HudDamageManager>();
        Assert.Equal(hero.characterHealth, hud.Health);
        // The damage sender can be a child object such as a weapon, so its root is compared with
        // the foe.
        Assert.Equal(foe.gameObject, hud.LastDamage.Sender.transform.root.gameObject);
        // Enemy2 at full health shows that only Enemy1 attacked.
        Assert.Equal(100f, Foe("Enemy2").characterHealth);
    }

    [Fact]
    public void FoeFartherThanItsAngryDistanceWalksIntoItsCoverAndHides()
    {
        // When cover is possible, Enemy1 all but always picks it.
        StartMission(foeCoverWeight: 1000f);
        Transform foe = Foe("Enemy1").transform;
        // The cover point Enemy1 heads for. The test waits up to 100 * 0.1 = 10 s to get within
        // 0.05 of it.
        Vector3 anchor = new Vector3(3, 0, 9.3f);
        for (int i = 0; i < 100 && Vector3.Distance(foe.position, anchor) > 0.05f; i++)
            TestGame.Run("wait 0.1");

        Assert.Contains("Enemy1 position=(3.0, 0.0, 9.3)", TestGame.Run("show Enemy1"));
        Assert.Contains("health=100 Active hiding", TestGame.Run("show Enemy1"));
    }

    [Fact]
    public void HelperJoinsFollowsFightsAndRevivesAfterFalling()
    {
        CharacterMain hero = StartMission(gang: 1);
        CharacterMain helper = GameObject.Find("Companion(Clone)").GetComponent<CharacterMain>();
        CharacterMain foe = Foe("Enemy1");
        Assert.Equal(Fraction.Friendly, helper.myFraction);

        Transform target = null;
        // Keeps the aim target of the latest shot the helper fires.
        helper.cachedCharacterController.OnShoot += () => target = helper.GetComponent<MobAI>().aimTarget;
        for (int i = 0; i < 20 && target == null; i++)
            TestGame.Run("wait 0.5");
        Assert.Equal(Fraction.Foe, target.GetComponent<CharacterMain>().myFraction);

        // With Enemy1 gone the helper has nothing to fight, so it follows.
        foe.gameObject.SetActive(false);
        // A quarter turn left, then about 3 s of walking, takes the hero past x -7.
        Turn(-0.25f);
        Walk(3);
        for (int i = 0; i < 30 && (helper.transform.position.x > -4f || Vector3.Distance(hero.transform.position, helper.transform.position) > 4f); i++)
            TestGame.Run("wait 0.5");
        Assert.True(hero.transform.position.x < -7f);
        Assert.True(helper.transform.position.x < -4f);
        Assert.InRange(Vector3.Distance(hero.transform.position, helper.transform.position), 0f, 4f);

        // 1000 damage exceeds any health here. Enemy2's weapon stands as the source.
        helper.GetDamage(1000f, Foe("Enemy2").currentWeapon.gameObject);
        TestGame.Run("wait 1");
        Assert.Equal(CharacterStates.Inactive, helper.GetCurrentCharacterState());
        Assert.Contains("Companion unconscious", TestGame.Run("show Main/InGameCanvas/Messages/Popup"));
        // The helper revives by itself within 12 s of falling, with full health.
        TestGame.Run("wait 11");
        Assert.Equal(CharacterStates.Active, helper.GetCurrentCharacterState());
        Assert.Equal(helper.MaxCharacterHealth, helper.characterHealth);
    }

    [Fact]
    public void HeroHidesAimsFromCoverFiresAndLeaves()
    {
        CharacterMain hero = StartMission();
        Foe("Enemy1").gameObject.SetActive(false);
        CapsuleCollider capsule = hero.GetComponent<CapsuleCollider>();
        // The Hide button shows only near cover.
        Assert.False(Commands.Find(Controls + "Hide").GetComponent<Image>().enabled);
        // At about 3 units a second, 1.3 s brings the hero to roughly 3.9 units, just short of the
        // cover 4 ahead.
        Walk(1.3f);
        Vector3 stood = hero.transform.position;
        Assert.True(Commands.Find(Controls + "Hide").GetComponent<Image>().enabled);

        Tap("Hide", 1.5f);
        Assert.True(hero.cachedCharacterController.amIHiding);
        // Hiding snaps the hero to a fixed spot behind cover and lowers the capsule from 1.8 to 1.
        Assert.Equal(new Vector3(0, 0, 4.2f), hero.transform.position);
        Assert.Equal(1f, capsule.height);

        Tap("Aim", 1.5f);
        // Aiming from cover moves the hero 0.2 forward, to z 4.4.
        Assert.Equal(new Vector3(0, 0, 4.4f), hero.transform.position);
        TestGame.Run("press " + Controls + "FireControl", "wait 1", "release " + Controls + "FireControl");
        Assert.True(hero.characterWeaponsSet.GetAmmo("gun").rounds < 12);

        Tap("Hide", 1.5f);
        Assert.False(hero.cachedCharacterController.amIHiding);
        // Leaving cover puts the hero back exactly where he stood.
        Assert.Equal(stood, hero.transform.position);
        Assert.Equal(1.8f, capsule.height);
    }

    [Fact]
    public void RocketAndGrenadeKillWithinSevenUnits()
    {
        CharacterMain hero = StartMission();
        Foe("Enemy1").gameObject.SetActive(false);
        MainInGameLogic logic = MainInGameLogic.GetInstance();
        // No spread: a rocket that misses the foe flies on.
        hero.accuracy = 1f / 0.95f;

        // Faces Enemy2, 13 units to the right.
        Turn(0.25f);
        // The 2.5 s wait gives the weapon switch time to finish.
        Tap("ChangeWeapon", 2.5f);
        Assert.Equal("rocketlauncher", hero.currentWeapon.weaponName);
        Tap("Aim", 0.5f);
        TestGame.Run("press " + Controls + "FireControl", "wait 0.1", "release " + Controls + "FireControl", "wait 2.5");
        Assert.Equal(CharacterStates.Dead, Foe("Enemy2").GetCurrentCharacterState());
        Assert.Equal("rocket_explode", GameObject.Find("explosion1(Clone)").GetComponent<AudioSource>().clip.name);

        // A second quarter turn right faces Enemy3, behind the hero's starting view.
        Turn(0.25f);
        Tap("Throw", 5f);
        Assert.Equal(CharacterStates.Dead, Foe("Enemy3").GetCurrentCharacterState());
        // One rocket kill plus one grenade kill makes 2.
        Assert.Equal(2f, logic.mainAchievements.GetcurrentAchievementValue(MainInGameLogic.WhatToDoAchievement.ExplodeEnemy));
        Assert.Equal(CharacterStates.Active, hero.GetCurrentCharacterState());
        Assert.Equal("grenade_explode", GameObject.Find("explosion1(Clone)").GetComponent<AudioSource>().clip.name);

        // A second blast on the body counts no kill.
        Tap("Throw", 5f);
        // Both grenades are spent, in the hand and in reserve.
        Assert.Equal(0, hero.characterWeaponsSet.GetAmmo("throwweapon").allHavingrounds + hero.characterWeaponsSet.GetAmmo("throwweapon").rounds);
        Assert.Equal(2f, logic.mainAchievements.GetcurrentAchievementValue(MainInGameLogic.WhatToDoAchievement.ExplodeEnemy));
        Assert.Equal(2f, logic.mainAchievements.GetcurrentAchievementValue(MainInGameLogic.WhatToDoAchievement.DoKills));
    }

    [Fact]
    public void HeadshotKillCountsDropsLootAndTheHeroPicksItUp()
    {
        CharacterMain hero = StartMission();
        CharacterMain foe = Foe("Enemy2");
        Foe("Enemy1").gameObject.SetActive(false);
        MainInGameLogic logic = MainInGameLogic.GetInstance();
        int money = logic.cachedGameData.softMoneyAmount;
        // A kill removes its foe's marker: 3 down to 2.
        Assert.Equal(3, Object.FindObjectsOfType<EnemyNPCMapMarker>().Length);

        // Turned to the foe 13 units away, the view's centre is on its head; with no spread every
        // aimed shot goes there.
        hero.accuracy = 1f / 0.95f;
        Turn(0.25f);
        Tap("Aim", 0.5f);
        TestGame.Run("press " + Controls + "FireControl", "wait 1", "release " + Controls + "FireControl");
        // The extra second lets the death, popup and loot drop happen.
        TestGame.Run("wait 1");

        Assert.Equal(CharacterStates.Dead, foe.GetCurrentCharacterState());
        Assert.Equal(1f, logic.mainAchievements.GetcurrentAchievementValue(MainInGameLogic.WhatToDoAchievement.DoHeadshots));
        Assert.Contains("HEADSHOT", TestGame.Run("show Main/InGameCanvas/Messages/Popup"));
        Assert.Equal(1f, logic.mainAchievements.GetcurrentAchievementValue(MainInGameLogic.WhatToDoAchievement.DoKills));
        Assert.Equal(50, logic.mainvariables.progressPercent);
        Assert.Equal(2, Object.FindObjectsOfType<EnemyNPCMapMarker>().Length);
        Assert.Equal(2, logic.lootManager.lootItems.Count);

        Tap("Aim", 0.5f);
        // Read before the pickup so the 12 rounds it adds can be checked.
        int reserve = hero.characterWeaponsSet.GetAmmo("gun").allHavingrounds;
        // At 3 units a second this covers the foe's x less 0.5, stopping half a unit short of the
        // body.
        Walk((foe.transform.position.x - 0.5f) / 3f);

        Assert.Empty(logic.lootManager.lootItems);
        // The money pickup pays between 50 and 199.
        Assert.InRange(logic.cachedGameData.softMoneyAmount - money, 50, 199);
        Assert.Equal(reserve + 12, hero.characterWeaponsSet.GetAmmo("gun").allHavingrounds);
    }

    [Fact]
    public void AnObjectiveAboveOnePopsUpWhenItIsMet()
    {
        StartMission();
        MainInGameLogic.Achievements achievements = MainInGameLogic.GetInstance().mainAchievements;
        // Target of 2 explosions: the first must not pop up, the second must.
        MainProcessLogic.instance.postBox.gameData.AddTargetAchievement(MainInGameLogic.WhatToDoAchievement.ExplodeEnemy, 2, "", 0);

        achievements.AddOneAchievement(MainInGameLogic.WhatToDoAchievement.ExplodeEnemy);
        Assert.DoesNotContain("is complete", TestGame.Run("show Main/InGameCanvas/Messages/Popup"));
        achievements.AddOneAchievement(MainInGameLogic.WhatToDoAchievement.ExplodeEnemy);
        Assert.Contains("ExplodeEnemy is complete", TestGame.Run("show Main/InGameCanvas/Messages/Popup"));
    }
}
