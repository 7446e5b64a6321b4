/*
 * Checks that saved data survives a load from disk. The test points the persistent data path at a
 * new temporary folder and resets the engine host, so the first load creates gamedata.json with
 * 1500 soft money. After money, an m16 purchase, an objective and the language change, the data is
 * saved and then loaded again through new instances.
 */
using System;
using System.IO;
using Service;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveTests
{
    [Fact]
    public void SaveKeepsMoneyWeaponsAndObjectivesAcrossALoad()
    {
        string folder = Path.Combine(Path.GetTempPath(), "save-" + Guid.NewGuid());
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
        EngineHost.Reset();

        GameData fresh = new GameDataFileWork().LoadGameData();
        Assert.Equal(1500, fresh.getSoftMoneyAmount());
        Assert.True(File.Exists(Path.Combine(folder, "gamedata.json")));

        // Passing 200 lowers the balance, from 1500 to the 1300 checked after loading.
        fresh.changeSoftMoneyValue(200);
        fresh.weapons["m16"].isBought = true;
        fresh.levels["level1"].objectives[MainInGameLogic.WhatToDoAchievement.CompleteLevel] = true;
        fresh.setLanguage("RU");
        new GameDataFileWork().SaveGameData(fresh);

        GameData loaded = new GameDataFileWork().LoadGameData();
        Assert.Equal(1300, loaded.getSoftMoneyAmount());
        Assert.True(loaded.weapons["m16"].isBought);
        Assert.True(loaded.levels["level1"].objectives[MainInGameLogic.WhatToDoAchievement.CompleteLevel]);
        Assert.Equal("RU", loaded.getLanguage());
    }
}
