/*
 * Plays missions to their end through TestGame commands and checks the panels, time scale, money,
 * save and scene that follow. StartMission2 edits the in-memory game data instead of the file and
 * loads level index 3. It then removes every MobAI, so that only the debug keys harm the hero.
 * DieAndShowPanel kills the hero and returns the death panel's show output. The death tests read
 * and set the mission's money through MainInGameLogic's cachedGameData. Later steps in a test rely
 * on the state earlier ones leave, such as money spent or revives used.
 */
using Service;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The mission's end and its menus, through the host's commands and the game's debug keys
/// (F1 hurts the hero by 3000, F3 wins): win, death and revive, replay, surrender, pause menu and
/// in-game settings.
/// </summary>
public class MissionEndTests
{
    /// <summary>
    /// Paths of the in-game canvas, the death modal window inside the spawned deadpanel clone, and
    /// the in-game menu.
    /// </summary>
    const string Canvas = "Main/InGameCanvas/";
    const string Dead = Canvas + "deadpanel(Clone)/DeadModalWindow/";
    const string Menu = Canvas + "GameMenu/";

    /// <summary>
    /// Mission 2 (level index 3) from a save where mission 1 is won, with the pistol; its foes are
    /// taken away so that only the test hurts the hero.
    /// </summary>
    static CharacterMain StartMission2()
    {
        // The edits go to postBox.gameData in memory; nothing is written to the save file here.
        TestGame.Start();
        GameData gameData = MainProcessLogic.instance.postBox.gameData;
        gameData.levels["level1"].objectives[MainInGameLogic.WhatToDoAchievement.CompleteLevel] = true;
        gameData.levels["level2"].enabled = true;
        gameData.menuTutorialCompleted = true;
        gameData.setLevelIndex(3);
        gameData.getNewAchievements();
        gameData.selectedWeapons.Add("pistol");
        new GameObject("LoadingScreen").AddComponent<LoadingScreen>().loadLevel(3);
        TestGame.Run("wait 2");
        // Object.Destroy takes effect only after the current frame, so the 0.1 s wait lets the
        // foes be gone before the player is fetched.
        foreach (MobAI foe in Object.FindObjectsOfType<MobAI>()) Object.Destroy(foe.gameObject);
        TestGame.Run("wait 0.1");
        return MainProcessLogic.GetPlayer(false).GetComponent<CharacterMain>();
    }

    static string DieAndShowPanel()
    {
        // The 2.5 s covers the death panel's delay, which the revive test shows to be over 1.5 s.
        TestGame.Run("key F1", "wait 2.5");
        return TestGame.Run("show " + Canvas + "deadpanel(Clone)");
    }

    static bool Active(string path)
    {
        return Commands.Find(path).activeSelf;
    }

    [Fact]
    public void WinWritesTheResultBackAndTheMapShowsItAfterARestart()
    {
        TestGame.Start();
        // F3 wins mission 1. At 0.5 s the complete panel is not there yet, and after another
        // second it is.
        TestGame.Run("click MainMenu/scrollView/playButton", "wait 2", "key F3", "wait 0.5");
        Assert.Null(GameObject.Find("LevelCompletePanel(Clone)"));

        TestGame.Run("wait 1");
        string panel = TestGame.Run("show " + Canvas + "LevelCompletePanel(Clone)");
        Assert.Contains("objective1Image sprite=objectiveCompletedSprite", panel);
        Assert.Contains("objective2Image sprite=objectiveAvailiableSprite", panel);
        // The panel shows objective 1 met, objective 2 open and a +2500 reward.
        Assert.Contains("rewardLabel text=\"+2500\"", panel);

        // Continue logs that progress was saved and returns to the menu on the level map.
        string after = TestGame.Run("click " + Canvas + "LevelCompletePanel(Clone)/continueButton", "wait 2");
        Assert.Contains("Progress was saved to gamedata", after);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Active("MainMenu/levelSelectionScreen"));

        TestGame.Start(newSave: false);
        GameData saved = new GameDataFileWork().LoadGameData();
        Assert.True(saved.levels["level1"].objectives[MainInGameLogic.WhatToDoAchievement.CompleteLevel]);
        Assert.False(saved.levels["level1"].objectives[MainInGameLogic.WhatToDoAchievement.DoKills]);
        Assert.True(saved.levels["level2"].enabled);
        Assert.False(saved.levels["level3"].enabled);
        // Saved soft money is 4000: the new game's 1500 plus the 2500 reward.
        Assert.Equal(1500 + 1500 + 1000, saved.getSoftMoneyAmount());
        TestGame.Run("click MainMenu/scrollView/playButton", "wait 1");
        string map = TestGame.Run("show MainMenu/levelSelectionScreen");
        Assert.Contains("level1 sprite=levelFinishedSprite", map);
        Assert.Contains("level2 sprite=levelEnabledSprite", map);
        Assert.Contains("softMoneyAmount text=\"4000\"", map);
    }

    [Fact]
    public void DeathPausesAndMoneyRevivesAtTheirPriceRefillAmmoAndHealthButAnUnaffordableOneChangesNothing()
    {
        CharacterMain hero = StartMission2();
        // The mission's money lives in cachedGameData. Setting 2 hard and 1000 soft prices the
        // revives: the soft revive later leaves 0 soft, and the hard revive leaves 0 hard.
        IngameMoneyWeaponsData cached = MainInGameLogic.GetInstance().cachedGameData;
        cached.hardMoneyAmount = 2;
        cached.softMoneyAmount = 1000;
        // 1.5 s after the fatal hit, the death panel is not shown yet.
        TestGame.Run("key F1", "wait 1.5");
        Assert.Null(GameObject.Find("deadpanel(Clone)"));

        TestGame.Run("wait 1");
        string panel = TestGame.Run("show " + Canvas + "deadpanel(Clone)");
        // The panel stops time and hides the controls. With enough of both currencies, neither
        // revive button is disabled.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Active(Canvas + "Controlls"));
        Assert.Contains("HardMoneyText text=\"2\"", panel);
        Assert.Contains("SoftMoneyText text=\"1000\"", panel);
        Assert.DoesNotContain("not interactable", panel);

        // The soft revive spends all 1000 soft and restarts time. It restores full health and the
        // Active state, and gives 48 reserve gun rounds (24 + 2 * 12).
        TestGame.Run("click " + Dead + "RevSoftButton", "wait 2");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("deadpanel(Clone)"));
        Assert.Equal(hero.MaxCharacterHealth, hero.characterHealth);
        Assert.Equal(CharacterStates.Active, hero.GetCurrentCharacterState());
        Assert.Equal(24 + 2 * 12, hero.characterWeaponsSet.GetAmmo("gun").allHavingrounds);
        Assert.Equal(0, cached.softMoneyAmount);

        // With 0 soft the soft button is disabled, and clicking it changes nothing: the hero stays
        // dead and time stays stopped.
        panel = DieAndShowPanel();
        Assert.Contains("RevSoftButton not interactable", panel);
        TestGame.Run("click " + Dead + "RevSoftButton", "wait 2");
        Assert.Equal(0, cached.softMoneyAmount);
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("deadpanel(Clone)"));
        Assert.Equal(CharacterStates.Dead, hero.GetCurrentCharacterState());

        // The hard revive spends both hard coins and restores full health and the controls. It
        // gives 108 reserve rounds (24 + 7 * 12).
        TestGame.Run("click " + Dead + "RevHardButton", "wait 2");
        Assert.Equal(0, cached.hardMoneyAmount);
        Assert.Equal(hero.MaxCharacterHealth, hero.characterHealth);
        Assert.Equal(24 + 7 * 12, hero.characterWeaponsSet.GetAmmo("gun").allHavingrounds);
        Assert.True(Active(Canvas + "Controlls"));

        // One below each price.
        cached.hardMoneyAmount = 1;
        cached.softMoneyAmount = 999;
        panel = DieAndShowPanel();
        Assert.Contains("RevHardButton not interactable", panel);
        Assert.Contains("RevSoftButton not interactable", panel);
    }

    [Fact]
    public void AdRevivesGiveAQuarterOfHealthTwiceThenReplayAsksAndReloads()
    {
        // Each of two ad revives logs an Appodeal video request and resumes time with the hero at
        // a quarter of max health.
        CharacterMain hero = StartMission2();
        for (int i = 0; i < 2; i++)
        {
            Assert.Contains("text=\"ПРОДОЛЖИТЬ\"", DieAndShowPanel());
            Assert.Contains("Appodeal: show video", TestGame.Run("click " + Dead + "ContinueBut"));
            TestGame.Run("wait 2");
            Assert.Equal(hero.MaxCharacterHealth * 0.25f, hero.characterHealth);
            Assert.Equal(1f, Time.timeScale);
        }

        // On the third death the button shows the replay label and asks first. No closes the
        // question and keeps the death panel.
        Assert.Contains("text=\"переиграть\"", DieAndShowPanel());
        TestGame.Run("click " + Dead + "ContinueBut");
        Assert.Contains("question text=\"Restart the mission?\"", TestGame.Run("show " + Canvas + "ModalPanel"));
        TestGame.Run("click " + Canvas + "ModalPanel/noButton", "wait 1");
        Assert.False(Active(Canvas + "ModalPanel"));
        Assert.NotNull(GameObject.Find("deadpanel(Clone)"));

        MainInGameLogic before = MainInGameLogic.GetInstance();
        // Yes reloads Level_2 with a new MainInGameLogic whose reviveUsedCount is 0, with no death
        // panel and time scale 1.
        TestGame.Run("click " + Dead + "ReplayButton", "click " + Canvas + "ModalPanel/yesButton", "wait 2");
        Assert.NotSame(before, MainInGameLogic.GetInstance());
        Assert.Equal("Level_2", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("deadpanel(Clone)"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, MainInGameLogic.GetInstance().reviveUsedCount);
    }

    [Fact]
    public void SurrenderAsksAndReturnsToTheMapWithoutAnAd()
    {
        StartMission2();
        DieAndShowPanel();

        // Surrender asks before leaving. Yes saves progress, shows no ad, opens the level map with
        // time scale 1 and leaves no OpenMainMenuMap object.
        TestGame.Run("click " + Dead + "SurrenderButton");
        Assert.Contains("question text=\"Return to the map?\"", TestGame.Run("show " + Canvas + "ModalPanel"));
        string after = TestGame.Run("click " + Canvas + "ModalPanel/yesButton", "wait 2");

        Assert.Contains("Progress was saved to gamedata", after);
        Assert.DoesNotContain("Appodeal: show", after);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Active("MainMenu/levelSelectionScreen"));
        Assert.Null(Object.FindObjectOfType<OpenMainMenuMap>());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PauseStopsTimeAndBackStepsSettingsPausedGameThenMainMenuLoadsTheMenu()
    {
        StartMission2();

        // Pause stops time and shows the game menu and its back button.
        TestGame.Run("click " + Menu + "pauseButton");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Active(Menu + "gameMenuScreen"));
        Assert.True(Active(Menu + "backButton"));

        // Settings slides the game menu out and shows the settings view.
        TestGame.Run("click " + Menu + "gameMenuScreen/settingsButton");
        Assert.True(Active(Canvas + "SettingsScrollView"));
        Assert.Contains("gameMenuScreen state=MainMenu_slide_out", TestGame.Run("show " + Canvas + "GameMenu"));

        // The first Back closes settings and slides the menu in while the game is still paused.
        // The second Back resumes time and slides the menu out.
        TestGame.Run("click " + Menu + "backButton", "wait 1");
        Assert.False(Active(Canvas + "SettingsScrollView"));
        Assert.Contains("gameMenuScreen state=MainMenu_slide_in", TestGame.Run("show " + Canvas + "GameMenu"));
        Assert.Equal(0f, Time.timeScale);

        TestGame.Run("click " + Menu + "backButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("gameMenuScreen state=MainMenu_slide_out", TestGame.Run("show " + Canvas + "GameMenu"));

        // Choosing the main menu from pause loads the MainMenu scene on its scroll view and
        // restores time scale 1.
        TestGame.Run("click " + Menu + "pauseButton", "click " + Menu + "gameMenuScreen/mainMenuButton", "wait 1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Active("MainMenu/scrollView"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void InGameSettingsShowTheSavedValuesAndAreSavedWhenClosed()
    {
        StartMission2();
        const string Settings = Canvas + "SettingsScrollView/";

        TestGame.Run("click " + Menu + "pauseButton", "click " + Menu + "gameMenuScreen/settingsButton");
        string shown = TestGame.Run("show " + Canvas + "SettingsScrollView");
        // The view opens with the saved music state, volume, difficulty 1 and sensitivity 0.7.
        Assert.Contains("MusicToggleSlider value=1", shown);
        Assert.Contains("VolumeSlider value=1", shown);
        Assert.Contains("DifficultySlider value=1", shown);
        Assert.Contains("SensitivitySlider value=0.7", shown);

        // The presses set values from x: volume at 250 gives 0.25, sensitivity at 400 gives 0.4
        // and difficulty at 1000 gives 2.
        TestGame.Run("press " + Settings + "MusicToggleSlider 0 0", "press " + Settings + "SoundToggleSliderNew 0 0",
            "press " + Settings + "VolumeSlider 250 0", "press " + Settings + "DifficultySlider 1000 0",
            "press " + Settings + "SensitivitySlider 400 0");
        // Volume applies at once, but the file still holds difficulty 1 until Back.
        Assert.Equal(0.25f, AudioListener.volume);
        Assert.Equal(1, new GameDataFileWork().LoadGameData().getDifficultyLevel());

        // Back writes every changed value to the save.
        TestGame.Run("click " + Menu + "backButton", "wait 1");
        GameData saved = new GameDataFileWork().LoadGameData();
        Assert.False(saved.getMusicState());
        Assert.False(saved.getSoundState());
        Assert.Equal(0.25f, saved.getVolumeData());
        Assert.Equal(2, saved.getDifficultyLevel());
        Assert.Equal(0.4f, saved.getSensitivityLevel(), 3);
    }
}
