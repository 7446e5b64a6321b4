/*
 * Checks how the game starts with and without an existing save. A first start writes gamedata.json
 * holding the starting purchases and the unlocked level, and the menu shows that save's money and
 * settings. A later start with newSave: false shows the values that were edited into the file in
 * between.
 */
using System.IO;
using Service;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FirstStartMakesAndSavesANewGameThatTheMenuShows()
    {
        TestGame.Start();
        string menu = TestGame.Run("wait 0.5", "show MainMenu/marketScreen", "show MainMenu/settingsScreen");

        Assert.True(File.Exists(Path.Combine(TestGame.SaveFolder, "gamedata.json")));
        GameData saved = new GameDataFileWork().LoadGameData();
        // A new game owns the pistol and uzi and has level1 open; the menu shows 1500 soft money,
        // 3 hard and full volume.
        Assert.True(saved.weapons["pistol"].isBought && saved.weapons["uzi"].isBought && saved.levels["level1"].enabled);
        Assert.Contains("softMoneyLabel text=\"1500\"", menu);
        Assert.Contains("hardMoneyLabel text=\"3\"", menu);
        Assert.Contains("volumeSlider value=1", menu);
        Assert.Contains("qualityLevelLabel text=\"Среднее\"", menu);
    }

    [Fact]
    public void NextStartShowsWhatTheSaveHolds()
    {
        TestGame.Start();
        GameData saved = new GameDataFileWork().LoadGameData();
        // After this change the menu shows 2000, which is 500 more than the new game's 1500.
        saved.changeSoftMoneyValue(-500);
        saved.setVolumeData(0.25f);
        saved.setDifficultyLevel(2);
        new GameDataFileWork().SaveGameData(saved);

        TestGame.Start(newSave: false);
        string menu = TestGame.Run("wait 0.5", "show MainMenu/marketScreen", "show MainMenu/settingsScreen");

        Assert.Contains("softMoneyLabel text=\"2000\"", menu);
        Assert.Contains("volumeSlider value=0.25", menu);
        Assert.Contains("difficultyLabel text=\"Сложная\"", menu);
        // The saved volume is applied to AudioListener at start, not only shown on the slider.
        Assert.Equal(0.25f, AudioListener.volume);
    }
}
