/*
 * Drives the game through TestGame's command strings and checks behaviour outside the main flows.
 * Mission 1 opens under a swipeable comic that freezes the mission. Debug keys change the hero,
 * the camera, the save and the mission's end. The menu holds one tester, a message ring and a Cube
 * that is gone after one level load. A link text reports the href that was tapped, and buttons
 * either ignore a quick repeat or answer Escape. Each test starts a fresh game with TestGame.Start
 * and reads results from show output, scene objects, the save file and AppMetrica events.
 */
using System.Linq;
using Service;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The remaining scripts where the game holds them: the intro comic over mission 1, the debug
/// keys, the message ring, Cube, the link text, the single-click button and Escape's back button.
/// </summary>
public class ExtrasTests
{
    /// <summary>
    /// Path prefix for the comic pages page0 and page1 under the scroll snap.
    /// </summary>
    const string Pages = "Comics/comicsCanvas/scrollSnap/";

    /// <summary>
    /// Starts a new game and loads level index 2, which the comic test shows to be mission 1 with
    /// its comic. The 2 s wait comes before callers look up Enemy1, the player or the comic.
    /// </summary>
    static void StartMission1()
    {
        TestGame.Start();
        new GameObject("LoadingScreen").AddComponent<LoadingScreen>().loadLevel(2);
        TestGame.Run("wait 2");
    }

    /// <summary>
    /// Presses at fromX, drags to toX and releases on the scroll snap, all at y=500, then waits 0.1
    /// s. The default right-to-left move from 1500 to 500 turns to the next page, and Swipe(500,
    /// 1500) turns back.
    /// </summary>
    static void Swipe(int fromX = 1500, int toX = 500)
    {
        TestGame.Run("press Comics/comicsCanvas/scrollSnap " + fromX + " 500", "drag Comics/comicsCanvas/scrollSnap " + toX + " 500",
            "release Comics/comicsCanvas/scrollSnap", "wait 0.1");
    }

    [Fact]
    public void ComicStopsTheMissionShowsLinesPerTapReportsEachPageAndItsEndAndRestoresTime()
    {
        StartMission1();
        Transform foe = GameObject.Find("Enemy1").transform;
        Vector3 foeStood = foe.position;
        CharacterMain hero = MainProcessLogic.GetPlayer(false).GetComponent<CharacterMain>();
        float health = hero.characterHealth;
        // Holding fire for 3 s while the comic is up must leave the foe in place and the hero's
        // health unchanged, and must spawn no bullet trail. This shows the mission is halted under
        // the comic.
        TestGame.Run("press Main/InGameCanvas/Controlls/FireControl", "wait 3", "release Main/InGameCanvas/Controlls/FireControl");
        Assert.Equal(foeStood, foe.position);
        Assert.Equal(health, hero.characterHealth);
        Assert.Null(GameObject.Find("bullittrail(Clone)"));

        // A page opens on its first line with its foreground still hidden.
        Assert.Contains("dialog text=\"" + Localization.value("comics1_1", "") + "\"", TestGame.Run("show " + Pages + "page0"));
        Assert.Contains("foreground (inactive)", TestGame.Run("show " + Pages + "page0"));

        // Two taps move page0 to its second line and show its foreground.
        TestGame.Run("click " + Pages + "page0", "click " + Pages + "page0", "wait 0.1");
        string page0 = TestGame.Run("show " + Pages + "page0");
        Assert.Contains("dialog text=\"" + Localization.value("comics1_2", "") + "\"", page0);
        Assert.DoesNotContain("foreground (inactive)", page0);

        // Moving to page1 hides page0's background and stops its Animator, while page1's Animator
        // runs.
        Swipe();
        Assert.Contains("dialog text=\"" + Localization.value("comics2_1", "") + "\"", TestGame.Run("show " + Pages + "page1"));
        Assert.Contains("background (inactive)", TestGame.Run("show " + Pages + "page0"));
        Assert.False(Commands.Find(Pages + "page0/background").GetComponent<Animator>().enabled);
        Assert.True(Commands.Find(Pages + "page1/background").GetComponent<Animator>().enabled);

        Swipe(500, 1500);
        // Returning to page0 starts it again at its first line, and this time one tap reaches the
        // second line.
        Assert.Contains("dialog text=\"" + Localization.value("comics1_1", "") + "\"", TestGame.Run("show " + Pages + "page0"));
        TestGame.Run("click " + Pages + "page0", "wait 0.1");
        Assert.Contains("dialog text=\"" + Localization.value("comics1_2", "") + "\"", TestGame.Run("show " + Pages + "page0"));

        // Skip restores time scale 1, hides the comic canvas and lets the foe move again within 1
        // s.
        TestGame.Run("click Comics/comicsCanvas/skipButton", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.NotEqual(foeStood, foe.position);
        Assert.False(Commands.Find("Comics/comicsCanvas").activeSelf);
        // Each page shown reports comics_slide_<n>, including the first page, and leaving by Skip
        // adds comics_skip.
        Assert.Equal(new[] { "comics_slide_0", "comics_slide_1", "comics_slide_0", "comics_skip" },
            AppMetrica.Instance.Events.Where(e => e.StartsWith("comics")).ToArray());

        // In a second run, three swipes from page0 add only slides 1 and 2, so the third swipe
        // adds no event. Skip on that page then reports comics_ended instead of comics_skip. The
        // expected list holds only this run's four events, so it relies on the restart leaving
        // none from the first run.
        StartMission1();
        Swipe();
        Swipe();
        Swipe();
        TestGame.Run("click Comics/comicsCanvas/skipButton", "wait 0.1");
        Assert.Equal(new[] { "comics_slide_0", "comics_slide_1", "comics_slide_2", "comics_ended" },
            AppMetrica.Instance.Events.Where(e => e.StartsWith("comics")).ToArray());
    }

    [Fact]
    public void DebugKeysDamageUnlockTheSilencerAimSaveLogWinAndLose()
    {
        StartMission1();
        // The comic is skipped first so that the mission is running when the keys are pressed.
        TestGame.Run("click Comics/comicsCanvas/skipButton", "wait 2");
        CharacterMain hero = MainProcessLogic.GetPlayer(false).GetComponent<CharacterMain>();
        // F10 logs that the tester is active.
        Assert.Contains("Tester is Active", TestGame.Run("key F10"));

        // F1 in mission 1 leaves the hero at exactly half of MaxCharacterHealth.
        TestGame.Run("key F1");
        Assert.Equal(hero.MaxCharacterHealth / 2f, hero.characterHealth);

        // F2 makes the silencer available with 5 rounds in reserve. The gun then reads 2 loaded
        // rounds and 0 in reserve.
        TestGame.Run("key F2");
        Weapon.WeaponResourceSet weapons = hero.characterWeaponsSet;
        Assert.True(weapons.GetAmmo("silencer").isAvailable);
        Assert.Equal(5, weapons.GetAmmo("silencer").allHavingrounds);
        Assert.Equal(new[] { 2, 0 }, new[] { weapons.GetAmmo("gun").rounds, weapons.GetAmmo("gun").allHavingrounds });

        // Tab aims, and after 0.5 s the main camera's field of view is 25.
        TestGame.Run("key Tab", "wait 0.5");
        Assert.Contains("fieldOfView=25", TestGame.Run("show CameraMain"));

        // The 4321 is set only in memory, so reading it back from disk after F9 shows that F9
        // writes the in-memory save to the file.
        MainProcessLogic.instance.postBox.gameData.setSoftMoneyAmount(4321);
        TestGame.Run("key F9");
        Assert.Equal(4321, new GameDataFileWork().LoadGameData().getSoftMoneyAmount());

        // F3 brings the level-complete panel within 1.5 s, and F4 brings the death panel within
        // 2.5 s.
        TestGame.Run("key F3", "wait 1.5");
        Assert.NotNull(GameObject.Find("Main/InGameCanvas/LevelCompletePanel(Clone)"));
        TestGame.Run("key F4", "wait 2.5");
        Assert.NotNull(GameObject.Find("Main/InGameCanvas/deadpanel(Clone)"));
    }

    [Fact]
    public void MenuExtrasCubeLeavesAfterOneLoadTheRingKeepsTheLastExceptionAndLinksAreTapped()
    {
        TestGame.Start();
        TestGame.Run("wait 0.5");
        // The menu holds exactly one RKTesterScript.
        Assert.Single(Object.FindObjectsOfType<RKTesterScript>());

        // F1 in the menu leaves MSGR.messStrs at 10 entries, and the newest one is a
        // NullReferenceException message.
        TestGame.Run("key F1");
        Assert.Equal(10, MSGR.messStrs.Count);
        Assert.Contains("NullReferenceException", MSGR.messStrs.Last());

        // The listener records the name that the links text reports. A tap at x=200 on it, once
        // the more screen is open, gives community.
        string hrefName = null;
        ((UnityEngine.UI.Extensions.TextPic)Commands.Find("MainMenu/moreScreen/links").GetComponent<Text>()).onHrefClick.AddListener(n => hrefName = n);
        TestGame.Run("click MainMenu/scrollView/moreButton", "wait 1", "click MainMenu/moreScreen/links 200 0");
        Assert.Equal("community", hrefName);

        Assert.NotNull(GameObject.Find("Cube"));
        // Loading level 2 logs a line naming Cube and removes it. It does not add a second
        // RKTesterScript.
        new GameObject("LoadingScreen").AddComponent<LoadingScreen>().loadLevel(2);
        Assert.Contains("This GO Cube", TestGame.Run("wait 2"));
        Assert.Null(GameObject.Find("Cube"));
        Assert.Single(Object.FindObjectsOfType<RKTesterScript>());
    }

    [Fact]
    public void SingleClickButtonWaitsItsDelayAndEscapeClicksOnlyTheLastEnabledBackButton()
    {
        TestGame.Start();
        int clicks = 0;
        UIButtonSingleClick single = new GameObject("single").AddComponent<UIButtonSingleClick>();
        single.onClick.AddListener(() => clicks++);
        // A second click 0.3 s after the first is ignored. A click 0.6 s after the first counts,
        // even though it comes only 0.3 s after the ignored one. So the delay runs from the last
        // accepted click and is over 0.3 s but no more than 0.6 s.
        TestGame.Run("click single", "wait 0.3", "click single");
        Assert.Equal(1, clicks);
        TestGame.Run("wait 0.3", "click single");
        Assert.Equal(2, clicks);

        string pressed = "";
        // Two objects, each with its own back button; upper is added last.
        GameObject lower = new GameObject("lower");
        lower.AddComponent<OnlyBackFunction>().GetComponent<Button>().onClick.AddListener(() => pressed += "lower ");
        GameObject upper = new GameObject("upper");
        upper.AddComponent<OnlyBackFunction>().GetComponent<Button>().onClick.AddListener(() => pressed += "upper ");
        // The first Escape clicks only upper, the last enabled one. Once upper is inactive, the
        // next Escape clicks lower, so the record reads upper, then lower.
        TestGame.Run("key Escape");
        upper.SetActive(false);
        TestGame.Run("key Escape");
        Assert.Equal("upper lower ", pressed);
    }
}
