/*
 * Runs the main menu through TestGame commands and checks both what the screens show and what
 * GameDataFileWork writes to disk. Many tests first start a fresh game, then call
 * RestartWithLevel1Won. That helper edits the saved file and restarts with newSave: false, so the
 * menu reads the edited state and Play opens the level map. Active reads a scene object's
 * activeSelf. Saved loads the file again each time, so its results show what was really written
 * and not the in-memory data. Steps within a test depend on the money and screens left by earlier
 * steps.
 */
using System.Collections.Generic;
using Service;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The main menu's jobs run through the host's commands: settings, language, back navigation,
/// market, currency packs, level map, briefing and the menu tutorial.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Scene paths of the four menu screens that the tests address.
    /// </summary>
    const string Settings = "MainMenu/settingsScreen/";
    const string Market = "MainMenu/marketScreen/";
    const string Map = "MainMenu/levelSelectionScreen/";
    const string Briefing = "MainMenu/briefingScreen/";

    /// <summary>
    /// Marks mission 1 won in the save (and the menu tutorial done or not), then starts again on it.
    /// </summary>
    static void RestartWithLevel1Won(bool tutorialDone)
    {
        // The edit goes to the file, and the restart reads it. With level1 unwon, Play loads
        // mission 1 directly, as the last test shows; once it is won, Play opens the level map.
        GameData save = new GameDataFileWork().LoadGameData();
        save.levels["level1"].objectives[MainInGameLogic.WhatToDoAchievement.CompleteLevel] = true;
        save.menuTutorialCompleted = tutorialDone;
        new GameDataFileWork().SaveGameData(save);
        TestGame.Start(newSave: false);
    }

    static bool Active(string path)
    {
        return Commands.Find(path).activeSelf;
    }

    static GameData Saved()
    {
        return new GameDataFileWork().LoadGameData();
    }

    [Fact]
    public void SettingsAreAppliedSavedByBackAndShownOnTheNextStart()
    {
        TestGame.Start();
        MainMenuView view = Object.FindObjectOfType<MainMenuView>();
        // Pressing the resolution slider at x=500 applies 1440x810 at once, before Back.
        TestGame.Run("click MainMenu/scrollView/settingsButton", "wait 1", "press " + Settings + "resolutionSlider 500 0");
        Assert.Equal(new[] { 1440, 810 }, new[] { Screen.width, Screen.height });
        // Slider presses set values from x. For example, sensitivity pressed at 300 is saved as
        // 0.3, and volume pressed at -300 gives 0.
        TestGame.Run("press " + Settings + "qualitySlider 1000 0", "press " + Settings + "resolutionSlider 0 0",
            "click " + Settings + "shadowsToggle", "press " + Settings + "sensitivitySlider 300 0",
            "press " + Settings + "volumeSlider -300 0",
            "press " + Settings + "soundToggle 0 0", "press " + Settings + "musicToggle 0 0");

        // Volume, resolution, click sound and music take effect immediately. Unity's quality level
        // reads 3 while the screen is open.
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(new[] { 960, 540 }, new[] { Screen.width, Screen.height });
        Assert.Equal(0f, view.clickAudio.volume);
        Assert.False(view.musicAudio.enabled);
        Assert.Equal(3, QualitySettings.GetQualityLevel());

        // Back saves the settings and moves Unity's quality level to 5, while the save stores
        // quality index 2 and resolution index 0.
        TestGame.Run("click MainMenu/topBar/backButton");
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        GameData saved = Saved();
        Assert.Equal(new[] { 2, 0 }, new[] { saved.getQualityLevel(), saved.getResolutionLevel() });
        Assert.False(saved.getShadowsValue() || saved.getSoundState() || saved.getMusicState());
        Assert.Equal(0.3f, saved.getSensitivityLevel(), 3);

        // After a restart the settings screen shows the saved values.
        TestGame.Start(newSave: false);
        string shown = TestGame.Run("show MainMenu/settingsScreen");
        Assert.Contains("qualityLevelLabel text=\"Высокое\"", shown);
        Assert.Contains("resolutionSlider value=0", shown);
        Assert.Contains("shadowsToggle value=1", shown);
        Assert.Contains("sensitivitySlider value=0.3", shown);
        Assert.Contains("soundToggle value=0", shown);
        Assert.Contains("musicToggle value=0", shown);
    }

    [Fact]
    public void LanguageChoiceRelabelsTheMenuAndIsSaved()
    {
        TestGame.Start();
        // Choosing RU sets Localization.language and the save at once, and relabels the open
        // screen.
        TestGame.Run("click MainMenu/scrollView/settingsButton", "wait 1", "click " + Settings + "languageDropdown/RU");

        Assert.Equal("RU", Localization.language);
        Assert.Equal("RU", Saved().getLanguage());
        Assert.Contains("text=\"Настройки\"", TestGame.Run("show " + Settings + "title"));
        Assert.Contains("label text=\"Русский\"", TestGame.Run("show " + Settings + "languageDropdown"));
        // After Back, the main menu's Play label is also relabeled.
        TestGame.Run("click MainMenu/topBar/backButton", "wait 1");
        Assert.Contains("text=\"Играть\"", TestGame.Run("show MainMenu/scrollView/playButton"));

        // Switching back to EN makes the labels and the save follow.
        TestGame.Run("click MainMenu/scrollView/settingsButton", "wait 1", "click " + Settings + "languageDropdown/EN");
        Assert.Contains("text=\"Settings\"", TestGame.Run("show " + Settings + "title"));
        Assert.Contains("label text=\"English\"", TestGame.Run("show " + Settings + "languageDropdown"));
        Assert.Equal("EN", Saved().getLanguage());

        // RU is picked again before the restart, so the dropdown label after the restart shows the
        // saved language.
        TestGame.Run("click " + Settings + "languageDropdown/RU");
        TestGame.Start(newSave: false);
        TestGame.Run("click MainMenu/scrollView/settingsButton", "wait 1");
        Assert.Contains("label text=\"Русский\"", TestGame.Run("show " + Settings + "languageDropdown"));
    }

    [Fact]
    public void BackButtonAndEscapeStepBackOneScreenButNotInTheTutorialAndAQuickSecondClickIsIgnored()
    {
        TestGame.Start();
        // Two Back clicks with no wait between them close only the details screen. The second,
        // quick click is ignored, so the market stays open.
        TestGame.Run("click MainMenu/marketButton", "wait 1", "click " + Market + "scrollRect/m16",
            "click " + Market + "detailsButton", "wait 1",
            "click MainMenu/topBar/backButton", "click MainMenu/topBar/backButton", "wait 1");

        Assert.False(Active(Market + "detailsScreen"));
        Assert.True(Active("MainMenu/marketScreen"));
        Assert.False(Active("MainMenu/scrollView"));

        // After a wait, Escape steps back one more screen, to the main scroll view.
        TestGame.Run("key Escape", "wait 1");
        Assert.False(Active("MainMenu/marketScreen"));
        Assert.True(Active("MainMenu/scrollView"));

        // With the menu tutorial not done, Escape on the level map leaves the map open.
        RestartWithLevel1Won(tutorialDone: false);
        TestGame.Run("click MainMenu/scrollView/playButton", "wait 1", "key Escape", "wait 1");
        Assert.True(Active("MainMenu/levelSelectionScreen"));
    }

    [Fact]
    public void WeaponBoughtAfterYesIsPaidOwnedAndSavedWhileNoAndAnUnaffordablePriceChangeNothing()
    {
        TestGame.Start();
        GameData game = MainProcessLogic.instance.postBox.gameData;
        // A new game has 1500 soft and 3 hard money, and the silencer's hard-price button is not
        // interactable.
        string details = TestGame.Run("click MainMenu/marketButton", "wait 1", "click " + Market + "scrollRect/silencer",
            "click " + Market + "detailsButton", "wait 1", "show " + Market + "detailsScreen");
        Assert.Contains("buyHardButton not interactable", details);
        Assert.Contains("weaponName text=\"Silenced pistol\"", details);

        // Clicking the disabled hard button and answering No to the soft price leave both amounts
        // and the ownership as they were.
        TestGame.Run("click " + Market + "detailsScreen/buyHardButton", "click " + Market + "detailsScreen/buySoftButton",
            "click MainMenu/modalWindow/modalPanelObject/noButton");
        Assert.Equal(new[] { 1500, 3 }, new[] { game.getSoftMoneyAmount(), game.getHardMoneyAmount() });
        Assert.False(game.weapons["silencer"].isBought);

        // Yes pays the soft price: 1500 drops to 300, so the silencer costs 1200 soft.
        TestGame.Run("click " + Market + "detailsScreen/buySoftButton", "click MainMenu/modalWindow/modalPanelObject/yesButton");
        Assert.True(Active(Market + "detailsScreen/boughtButton"));
        Assert.Contains("text=\"300\"", TestGame.Run("show " + Market + "softMoneyLabel"));
        // After Back, the market list marks the silencer bought, and the save on disk holds both
        // the new money and the ownership.
        TestGame.Run("click MainMenu/topBar/backButton", "wait 1");
        Assert.True(Active(Market + "scrollRect/silencer/boughtSprite"));
        GameData saved = Saved();
        Assert.Equal(300, saved.getSoftMoneyAmount());
        Assert.True(saved.weapons["silencer"].isBought);
        // Each market opening logs store_page_open and the purchase logs weapon_purchase, while
        // the No answer logs nothing.
        Assert.Equal(new List<string> { "store_page_open", "weapon_purchase", "store_page_open" }, AppMetrica.Instance.Events);
    }

    [Fact]
    public void CurrencyPacksAddMoneyShownInMarketAndMapAndTheRewardedVideoPaysPackZero()
    {
        TestGame.Start();
        // The first Start writes a new save. The restart then marks level1 won with the tutorial
        // done, and the event list is cleared so that only the pack screen's events are counted.
        RestartWithLevel1Won(tutorialDone: true);
        AppMetrica.Instance.Events.Clear();
        string packs = TestGame.Run("click MainMenu/scrollView/playButton", "wait 1",
            "click MainMenu/topBar/hardCurrencyButton", "show MainMenu/currencyScreen");
        Assert.Contains("currencyCostLabel2 text=\"4.99\"", packs);
        Assert.Contains("currencyRecieveLabel4 text=\"1000\"", packs);

        // Buying pack1 closes the screen and raises hard money from 3 to 53 in both the market and
        // map labels, so pack1 adds 50.
        TestGame.Run("click MainMenu/currencyScreen/pack1");
        Assert.False(Active("MainMenu/currencyScreen"));
        Assert.Contains("text=\"53\"", TestGame.Run("show " + Market + "hardMoneyLabel"));
        Assert.Contains("text=\"53\"", TestGame.Run("show " + Map + "hardMoneyAmount"));

        // pack0, reached from the soft button, raises soft money from 1500 to 3000, and both
        // amounts reach the save.
        TestGame.Run("click MainMenu/topBar/softCurrencyButton", "click MainMenu/currencyScreen/pack0");
        Assert.Contains("text=\"3000\"", TestGame.Run("show " + Map + "softMoneyAmount"));
        Assert.Equal(new[] { 3000, 53 }, new[] { Saved().getSoftMoneyAmount(), Saved().getHardMoneyAmount() });
        // Each opening of the pack screen logs currencies_opened, and the purchases themselves log
        // nothing.
        Assert.Equal(new List<string> { "currencies_opened", "currencies_opened" }, AppMetrica.Instance.Events);
    }

    [Fact]
    public void MapTapSelectsTheEnabledLevelOfThatColourAndNothingOnALockedLevelOrBesideTheLevels()
    {
        TestGame.Start();
        RestartWithLevel1Won(tutorialDone: true);
        // Neither the tap at (1500,300) nor the one at (100,1000) selects a level. The saved level
        // index stays 0 and the briefing button stays hidden.
        TestGame.Run("click MainMenu/scrollView/playButton", "wait 1",
            "click " + Map + "map 1500 300", "click " + Map + "map 100 1000");
        for (int i = 1; i <= 8; i++) Assert.False(Active(Map + "levels/level" + i + "/levelSelectedObject"));
        Assert.Equal(0, Saved().getLevelIndex());
        Assert.False(Active(Map + "rightPanel/briefingButton"));

        // A tap at (300,300) selects level1, slides the right panel in and fills it with level1's
        // mission name and objectives.
        string map = TestGame.Run("click " + Map + "map 300 300", "wait 1", "show MainMenu/levelSelectionScreen");
        Assert.True(Active(Map + "levels/level1/levelSelectedObject"));
        Assert.True(Active(Map + "rightPanel/briefingButton"));
        Assert.Contains("level1 sprite=levelFinishedSprite", map);
        Assert.Contains("level5 sprite=levelDisabledSprite", map);
        Assert.Contains("rightPanel state=MainMenu_level_selection_slide_left", map);
        Assert.Contains("objective1Image sprite=objectiveCompletedSprite", map);
        Assert.Contains("objective2Image sprite=objectiveAvailiableSprite", map);
        Assert.Contains("missionLabel text=\"Training\"", map);
        Assert.Contains("missionObjective1 text=\"Complete the mission\"", map);
        Assert.Contains("missionObjective3 text=\"Kill 7 enemies\"", map);
        GameData saved = Saved();
        // Selecting level1 saves level index 2, the same index that loadLevel(2) uses to start
        // mission 1 in the other tests, and fills targetAchievements.
        Assert.Equal(2, saved.getLevelIndex());
        Assert.NotEmpty(saved.targetAchievements);
    }

    [Fact]
    public void BriefingBuysAndSelectsWithinCapsSlotsWrapAndLockAndAnUnownedWeaponOpensTheMarket()
    {
        TestGame.Start();
        RestartWithLevel1Won(tutorialDone: true);
        // Starting from 1500 soft and 3 hard, the test buys a grenade with soft money, a helper
        // with hard money and pistol ammo with soft money, then clicks getMoreGrenades.
        TestGame.Run("click MainMenu/scrollView/playButton", "wait 1", "click " + Map + "map 300 300",
            "click " + Map + "rightPanel/briefingButton", "wait 1",
            "click " + Briefing + "grenadeSlot", "click " + Briefing + "grenadesBuyModalWindow/modalPanelObject/softButton",
            "click " + Briefing + "gangSlot", "click " + Briefing + "gangBuyModalWindow/modalPanelObject/hardButton",
            "click " + Briefing + "secondaryWaeaponSlot", "click " + Briefing + "ammoModalWindow/modalPanelObject/softButton",
            "click " + Briefing + "grenadeSlot/getMoreGrenades");
        GameData saved = Saved();
        // Together these cost 400 soft and 2 hard, leaving 1100 and 1, with 4 grenades, 3 helpers
        // and 72 pistol rounds.
        Assert.Equal(new[] { 1100, 1 }, new[] { saved.getSoftMoneyAmount(), saved.getHardMoneyAmount() });
        Assert.Equal(new[] { 4, 3, 72 }, new[] { saved.grenadeAmount, saved.gangAmount, saved.weapons["pistol"].ammo });
        // With 1 hard left, the helper's hard button is not interactable.
        Assert.Contains("hardButton not interactable", TestGame.Run("click " + Briefing + "gangSlot", "show " + Briefing + "gangBuyModalWindow"));
        TestGame.Run("click " + Briefing + "gangBuyModalWindow/modalPanelObject/closeButton");

        // Four plus taps stop at the 3 owned helpers: the label reads 3/3, the plus button is
        // disabled and 3 is saved as selected.
        string gang = TestGame.Run("click " + Briefing + "gangSlot/gangPlus", "click " + Briefing + "gangSlot/gangPlus",
            "click " + Briefing + "gangSlot/gangPlus", "click " + Briefing + "gangSlot/gangPlus", "show " + Briefing + "gangSlot");
        Assert.Contains("gangAmountLabel text=\"3/3\"", gang);
        Assert.Contains("gangPlus not interactable", gang);
        Assert.Equal(3, Saved().gangSelected);

        // prev shows tes9 with its lock, and two next taps from there show the silencer, which is
        // not owned.
        string slot = TestGame.Run("click " + Briefing + "secondaryWaeaponSlot/prev", "show " + Briefing + "secondaryWaeaponSlot");
        Assert.Contains("secondaryWaeaponSlot sprite=tes9", slot);
        Assert.True(Active(Briefing + "secondaryWaeaponSlot/secondaryWeaponLock"));
        TestGame.Run("click " + Briefing + "secondaryWaeaponSlot/next", "click " + Briefing + "secondaryWaeaponSlot/next", "wait 0.1");
        Assert.Contains("secondaryWaeaponSlot sprite=silencer", TestGame.Run("show " + Briefing + "secondaryWaeaponSlot"));
        // With an unowned weapon in the slot, the play button is hidden and no weapon is saved as
        // selected.
        Assert.False(Active(Briefing + "playButton"));
        Assert.Empty(Saved().selectedWeapons);

        // Tapping the slot then opens that weapon's market details.
        TestGame.Run("click " + Briefing + "secondaryWaeaponSlot", "wait 1");
        Assert.True(Active(Market + "detailsScreen"));
        Assert.Contains("text=\"Silenced pistol\"", TestGame.Run("show " + Market + "detailsScreen/weaponName"));
    }

    [Fact]
    public void MissionBringsTheHelpersAndGrenadesThatTheBriefingShows()
    {
        TestGame.Start();
        // The save gets 2 helpers and 3 grenades owned, with 2 of each chosen. The briefing still
        // shows 0 chosen for the first pass, so opening it starts the choice from zero.
        GameData save = Saved();
        save.gangAmount = 2;
        save.grenadeAmount = 3;
        // An earlier briefing's choice.
        save.gangSelected = 2;
        save.grenadeSelected = 2;
        new GameDataFileWork().SaveGameData(save);
        RestartWithLevel1Won(tutorialDone: true);
        // For 0 and then 1 pick, the mission must spawn that many CompanionAI helpers and show
        // that many grenades on the throw control.
        foreach (int picked in new[] { 0, 1 })
        {
            TestGame.Run("click MainMenu/scrollView/playButton", "wait 1", "click " + Map + "map 300 300",
                "click " + Map + "rightPanel/briefingButton", "wait 1");
            for (int i = 0; i < picked; i++)
                TestGame.Run("click " + Briefing + "gangSlot/gangPlus", "click " + Briefing + "grenadeSlot/grenadePlus");
            Assert.Contains("gangAmountLabel text=\"" + picked + "/2\"", TestGame.Run("show " + Briefing + "gangSlot"));
            Assert.Contains("grenadesAmountLabel text=\"" + picked + "/3\"", TestGame.Run("show " + Briefing + "grenadeSlot"));

            // The map tap selects level1, which is mission 1, so its comic is skipped before
            // counting.
            TestGame.Run("click " + Briefing + "playButton", "wait 2", "click Comics/comicsCanvas/skipButton", "wait 2");
            Assert.Equal(picked, Object.FindObjectsOfType<CompanionAI>().Length);
            Assert.Contains("Text text=\"" + picked + "\"", TestGame.Run("show Main/InGameCanvas/Controlls/Throw"));
            // Restarting from the save brings the menu back for the next pick count.
            TestGame.Start(newSave: false);
        }
    }

    [Fact]
    public void NewGamePlaysMissionOneThenTheTutorialStepsThroughOnceAndIsMarkedDone()
    {
        TestGame.Start();
        // With level1 unwon, Play loads scene 1st directly, with the pistol selected for it.
        TestGame.Run("click MainMenu/scrollView/playButton", "wait 1");
        Assert.Equal("1st", SceneManager.GetActiveScene().name);
        Assert.Equal(new List<string> { "pistol" }, Saved().selectedWeapons);

        RestartWithLevel1Won(tutorialDone: false);
        // With level1 won and the tutorial not done, Play starts the menu tutorial.
        MenuTutorialView tutorial = Object.FindObjectOfType<MenuTutorialView>();
        TestGame.Run("click MainMenu/scrollView/playButton", "wait 1");
        // steps and overlays record the tutorial state before the clicks and after each click
        // group, plus one overlay's active flag each time.
        var steps = new List<MenuTutorialView.TutorialState> { tutorial.tutorialState };
        var overlays = new List<bool> { tutorial.tutorialCaptured.activeSelf };
        // One click group per tutorial step. Within one step, the briefing's secondary slot is
        // opened and closed twice.
        string[][] clicks = {
            new[] { "click MainMenu/tutorial/levelSelectionTutorialPanel" },
            new[] { "click " + Map + "map 600 480" },
            new[] { "click " + Map + "rightPanel/briefingButton", "wait 1" },
            new[] { "click MainMenu/tutorial/briefingTutorialPanel" },
            new[] { "click " + Briefing + "secondaryWaeaponSlot", "click " + Briefing + "ammoModalWindow/modalPanelObject/closeButton",
                "click " + Briefing + "secondaryWaeaponSlot", "click " + Briefing + "ammoModalWindow/modalPanelObject/closeButton" },
            new[] { "click " + Briefing + "gangSlot", "click " + Briefing + "gangBuyModalWindow/modalPanelObject/closeButton" } };
        // overlay[i] is the object that must be active after clicks[i].
        GameObject[] overlay = { tutorial.tutorialZoneSelect, tutorial.playBlock, tutorial.tutorialBriefing,
            tutorial.tutorialAmmo, tutorial.tutorialGang, tutorial.tutorialPlay };
        for (int i = 0; i < clicks.Length; i++)
        {
            TestGame.Run(clicks[i]);
            steps.Add(tutorial.tutorialState);
            overlays.Add(overlay[i].activeSelf);
        }
        // The seven recorded states must equal all TutorialState values in ascending order, so
        // each group advances exactly one step. Every checked overlay must be active.
        Assert.Equal((MenuTutorialView.TutorialState[])System.Enum.GetValues(typeof(MenuTutorialView.TutorialState)), steps);
        Assert.DoesNotContain(false, overlays);

        // Play in the briefing marks the tutorial completed in the save and loads Level_2.
        TestGame.Run("click " + Briefing + "playButton", "wait 1");
        Assert.True(Saved().menuTutorialCompleted);
        Assert.Equal("Level_2", SceneManager.GetActiveScene().name);

        // On the next start, Play opens the map with no tutorial.
        TestGame.Start(newSave: false);
        TestGame.Run("click MainMenu/scrollView/playButton", "wait 1");
        Assert.False(Object.FindObjectOfType<MenuTutorialView>().isTutorial);
        Assert.True(Active("MainMenu/levelSelectionScreen"));
    }
}
