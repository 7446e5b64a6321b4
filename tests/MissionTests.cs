/*
 * Runs the first mission end to end. StartMission starts a fresh game in its own save folder,
 * writes the loadout into the shared game data, loads level 2 and skips the comic, then returns
 * the hero. Each test presses, drags, waits on and releases on-screen controls through
 * TestGame.Run, then checks the hero, its weapon resources, the camera or the text that a show
 * command prints.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Mission 1 (level index 2) started through LoadingScreen with pistol, uzi and 3 grenades
/// selected, then played with the on-screen controls.
/// </summary>
public class MissionTests
{
    /// <summary>
    /// Path prefix for the on-screen controls; each command appends a control name to it.
    /// </summary>
    const string Controls = "Main/InGameCanvas/Controlls/";

    /// <summary>
    /// pistolAmmo is the pistol's total stock, which the level splits into clip and reserve: 36
    /// gives 12/24, and 5 leaves a clip of 5.
    /// </summary>
    static CharacterMain StartMission(int pistolAmmo = 36)
    {
        TestGame.Start();
        // The loadout is written here before loadLevel, and the spawned hero's weapons are
        // expected to reflect it.
        GameData gameData = MainProcessLogic.instance.postBox.gameData;
        gameData.weapons["pistol"].ammo = pistolAmmo;
        gameData.selectedWeapons.AddRange(new[] { "pistol", "uzi", "grenade" });
        gameData.grenadeSelected = 3;
        // Comes after grenadeSelected is set to 3, which the Throw control is later expected to
        // show.
        gameData.setGrenadesAmount();
        new GameObject("LoadingScreen").AddComponent<LoadingScreen>().loadLevel(2);
        // The first wait lets the comic appear, and the second lets the level finish after it is
        // skipped; the hero is looked up only then.
        TestGame.Run("wait 2", "click Comics/comicsCanvas/skipButton", "wait 2");
        return MainProcessLogic.GetPlayer(false).GetComponent<CharacterMain>();
    }

    [Fact]
    public void HeroIsSpawnedWithTheSelectedWeaponsAndTheirRoundsSplit()
    {
        CharacterMain hero = StartMission();

        Assert.True(MainInGameLogic.GetInstance().Initialized);
        Assert.True(Commands.Find("Main/InGameCanvas/Controlls").activeSelf);
        Assert.Equal(36, MainInGameLogic.GetInstance().cachedGameData.weapons["pistol"].ammo);
        Assert.Equal(Vector3.zero, hero.transform.position);
        Assert.Equal("gun", hero.currentWeapon.weaponName);
        Weapon.WeaponResourceSet weapons = hero.characterWeaponsSet;
        // Pistol resources are named gun: 36 rounds become a clip of 12 plus 24 in reserve.
        Assert.Equal(new[] { 12, 24 }, new[] { weapons.GetAmmo("gun").rounds, weapons.GetAmmo("gun").allHavingrounds });
        Assert.Equal(new[] { 30, 90 }, new[] { weapons.GetAmmo("uzi").rounds, weapons.GetAmmo("uzi").allHavingrounds });
        // m16 was not in the selected list, so it must not be usable.
        Assert.False(weapons.GetAmmo("m16").IsWeaponCanBeUsed());
        Assert.Equal("throwweapon", hero.throwWeapon.weaponName);
        Assert.Contains("text=\"12/24\"", TestGame.Run("show " + Controls + "Reload"));
        Assert.Contains("text=\"3\"", TestGame.Run("show " + Controls + "Throw"));
        Assert.Contains("CameraMain position=(0.5, 1.6, -2.5) rotation=(0.0, 358.3, 0.0) fieldOfView=60", TestGame.Run("show CameraMain"));
    }

    [Fact]
    public void JoystickMovesTheHeroAndTheLookAreaTurnsIt()
    {
        CharacterMain hero = StartMission();
        var sent = new List<Vector2>();
        MainController.instance.OnControllerUse += (type, value) => { if (type == MainController.ControllerType.JoysticPosition) sent.Add((Vector2)value); };

        TestGame.Run("press " + Controls + "JoystickArea 300 300", "drag " + Controls + "JoystickArea 300 600", "wait 1", "release " + Controls + "JoystickArea", "wait 0.5");

        // An upward drag of 300 pixels is sent as (0, 1), and no value may exceed length 1. The
        // release should send exactly one zero vector.
        Assert.All(sent, v => Assert.True(v.magnitude <= 1f));
        Assert.Equal(new Vector2(0, 1), sent[0]);
        Assert.Single(sent, v => v == Vector2.zero);
        Assert.InRange(hero.transform.position.z, 2.5f, 3.5f);

        TestGame.Run("press " + Controls + "AreaControl 1400 500", "drag " + Controls + "AreaControl 1880 500", "release " + Controls + "AreaControl");
        // A horizontal drag of 480 pixels turns the look anchor to 63 degrees at once, and the
        // hero's body only matches it after the one-second wait.
        Assert.Equal(63f, hero.cachedCharacterController.GetAnchor().eulerAngles.y, 1);
        TestGame.Run("wait 1");
        Assert.Equal(63f, hero.transform.eulerAngles.y, 1);

        // At sensitivity 0.1 the same drag turns the hero a seventh as far.
        MainProcessLogic.instance.postBox.gameData.setSensitivityLevel(0.1f);
        TestGame.Run("press " + Controls + "AreaControl 1400 500", "drag " + Controls + "AreaControl 1880 500", "release " + Controls + "AreaControl");
        // The turn adds to the existing 63 degrees: the slower drag turns 9 more, giving 72.
        Assert.Equal(72f, hero.cachedCharacterController.GetAnchor().eulerAngles.y, 1);
    }

    [Fact]
    public void FireEmptiesTheClipAndItReloadsByItself()
    {
        StartMission();

        // A 4.3-second hold spends the whole 12-round clip, leaving 0/24.
        TestGame.Run("press " + Controls + "FireControl", "wait 4.3", "release " + Controls + "FireControl");
        Assert.Contains("text=\"0/24\"", TestGame.Run("show " + Controls + "Reload"));
        Assert.NotNull(GameObject.Find("bullittrail(Clone)"));

        // After two seconds the automatic reload has moved 12 rounds from reserve into the clip,
        // giving 12/12. The pistol total in the cached game data drops from 36 to 24.
        TestGame.Run("wait 2");
        Assert.Contains("text=\"12/12\"", TestGame.Run("show " + Controls + "Reload"));
        Assert.Equal(24, MainInGameLogic.GetInstance().cachedGameData.weapons["pistol"].ammo);
    }

    [Fact]
    public void ChangeWeaponCyclesTheOwnedWeapons()
    {
        CharacterMain hero = StartMission();

        // Each tap gets 2.5 seconds for the switch to finish, and two taps cycle from gun to uzi
        // and back.
        TestGame.Run("press " + Controls + "ChangeWeapon", "release " + Controls + "ChangeWeapon", "wait 2.5");
        Assert.Equal("uzi", hero.currentWeapon.weaponName);
        Assert.Contains("text=\"30/90\"", TestGame.Run("show " + Controls + "Reload"));
        Assert.Contains("WeaponIcon sprite=uzi", TestGame.Run("show " + Controls + "Reload"));

        TestGame.Run("press " + Controls + "ChangeWeapon", "release " + Controls + "ChangeWeapon", "wait 2.5");
        Assert.Equal("gun", hero.currentWeapon.weaponName);
        Assert.Contains("text=\"12/24\"", TestGame.Run("show " + Controls + "Reload"));
        Assert.Contains("WeaponIcon sprite=gun", TestGame.Run("show " + Controls + "Reload"));
    }

    [Fact]
    public void AimNarrowsTheFieldOfViewAndHidesTheJoystick()
    {
        StartMission();
        Camera camera = GameObject.Find("CameraMain").GetComponent<Camera>();

        // Aim toggles: the first tap narrows the view to 25 and hides the joystick, and the second
        // restores 60 and shows it again.
        TestGame.Run("press " + Controls + "Aim", "release " + Controls + "Aim", "wait 1");
        Assert.Equal(25f, camera.fieldOfView);
        Assert.Contains("JoystickArea (inactive)", TestGame.Run("show " + Controls + "JoystickArea"));

        TestGame.Run("press " + Controls + "Aim", "release " + Controls + "Aim", "wait 1");
        Assert.Equal(60f, camera.fieldOfView);
        Assert.True(Commands.Find(Controls + "JoystickArea").activeSelf);
    }

    [Fact]
    public void ReloadWithAFullClipChangesNothing()
    {
        CharacterMain hero = StartMission();

        TestGame.Run("press " + Controls + "Reload", "release " + Controls + "Reload", "wait 1.5");

        // With the clip already full, reload must leave the counts, the weapon state and the fire
        // control as they were.
        Weapon.WeaponResource gun = hero.characterWeaponsSet.GetAmmo("gun");
        Assert.Equal(new[] { 12, 24 }, new[] { gun.rounds, gun.allHavingrounds });
        Assert.Equal(Weapon.State.Normal, hero.currentWeapon.weaponState);
        Assert.True(MainController.instance.GetControlActive("FireControl"));
        Assert.Contains("text=\"12/24\"", TestGame.Run("show " + Controls + "Reload"));
    }

    [Fact]
    public void ReloadWithNoReserveKeepsTheRoundsLeftAndTheControls()
    {
        // Five rounds in total fill only part of the clip and leave no reserve, so reload has
        // nothing to add.
        CharacterMain hero = StartMission(pistolAmmo: 5);

        TestGame.Run("press " + Controls + "Reload", "release " + Controls + "Reload", "wait 1.5");
        Assert.Equal(5, hero.characterWeaponsSet.GetAmmo("gun").rounds);
        foreach (string control in new[] { "FireControl", "Reload", "Aim", "Throw", "ChangeWeapon" })
            Assert.True(MainController.instance.GetControlActive(control), control);
    }

    [Fact]
    public void ReloadTappedTwiceLeavesFireWorking()
    {
        CharacterMain hero = StartMission();

        // A 0.9-second burst only partly spends the clip, and reload is then tapped again 0.3
        // seconds into the first reload.
        TestGame.Run("press " + Controls + "FireControl", "wait 0.9", "release " + Controls + "FireControl");
        TestGame.Run("press " + Controls + "Reload", "release " + Controls + "Reload", "wait 0.3");
        TestGame.Run("press " + Controls + "Reload", "release " + Controls + "Reload", "wait 2.5");
        Assert.True(MainController.instance.GetControlActive("FireControl"));

        // The same 4.3-second hold that emptied a full clip must empty this one too, which proves
        // fire still works.
        TestGame.Run("press " + Controls + "FireControl", "wait 4.3", "release " + Controls + "FireControl");
        Assert.Equal(0, hero.characterWeaponsSet.GetAmmo("gun").rounds);
    }
}
