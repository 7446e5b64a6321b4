/*
 * Holds the player's saved state: settings, currencies, weapons, levels and the current
 * achievement targets. The constructor creates only the three achievement dictionaries, so
 * weapons, levels and selectedWeapons stay null until resetToDefaults builds a new-game state. The
 * settings fields are private and are read or written through get and set pairs. Achievement
 * targets live in three parallel dictionaries keyed by the same achievement type, and
 * ClearAchievements, AddTargetAchievement and GetAchievement keep them in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameData
{
    /// <summary>
    /// HideInInspector keeps this field out of the Unity Inspector while it stays public and
    /// serialized.
    /// </summary>
    [HideInInspector] public int version = 1039;
    public bool created;

    private string language;
    private float gameVolume;
    private bool isMusicOff;
    private bool isSoundOff;
    private int levelIndex;
    private int qualityLevel;
    private int resolutionLevel;
    public int initialResolutionWidth;
    public int initialResolutionHeight;
    private bool isShadowsOn;
    private int difficultyLevel;
    private float sensitivityLevel;
    public int gangAmount;
    public int grenadeAmount;
    public int gangSelected;
    public int grenadeSelected;

    public bool menuTutorialCompleted;

    /// <summary>
    /// Keyed by the lower-case weapon name, the same string that is stored in each Weapon.
    /// </summary>
    public Dictionary<string, Weapon> weapons;
    /// <summary>
    /// Keys run from "level1" to "level8", while each Level's name is "Level_1" and so on; callers
    /// look levels up by key, not by name.
    /// </summary>
    public Dictionary<string, Level> levels;
    /// <summary>
    /// Holds weapon names; IsWeaponInSlot matches them without regard to case.
    /// </summary>
    public List<string> selectedWeapons;

    [Serializable]
    public class Weapon
    {
        public string name;
        public bool isBought;
        public int ammo;

        public Weapon(string name, bool isBought, int ammo)
        {
            this.name = name;
            this.isBought = isBought;
            this.ammo = ammo;
        }
    }

    [Serializable]
    public class Level
    {
        public string name;
        public bool enabled;
        public int score;

        /// <summary>
        /// Maps each achievement type to a completed flag. It starts empty; RegionSelector reads
        /// its CompleteLevel entry and LevelSelectionView reads its first three values, and both
        /// throw until those entries exist.
        /// </summary>
        public Dictionary<MainInGameLogic.WhatToDoAchievement, bool> objectives = new Dictionary<MainInGameLogic.WhatToDoAchievement, bool>();

        public Level(string name, bool enabled, int score)
        {
            this.name = name;
            this.enabled = enabled;
            this.score = score;
        }
    }

    private int softMoneyAmount;
    private int hardMoneyAmount;

    public Dictionary<MainInGameLogic.WhatToDoAchievement, float> targetAchievements;
    public Dictionary<MainInGameLogic.WhatToDoAchievement, string> targetAchievementsLocalizedText;
    public Dictionary<MainInGameLogic.WhatToDoAchievement, int> targetAchievementsBonus;

    public int bonusLevelComplete = 0;

    public int bundleVersionNumber = 0;

    /// <summary>
    /// One achievement's entries, gathered by GetAchievement from the three parallel dictionaries.
    /// </summary>
    public class PacketAchievementData
    {
        public MainInGameLogic.WhatToDoAchievement type;
        public float amount;
        public string localizedText;
        public int bonus;
    }

    /// <summary>
    /// Only the achievement dictionaries are created here; the other collections need
    /// resetToDefaults.
    /// </summary>
    public GameData()
    {
        targetAchievementsLocalizedText = new Dictionary<MainInGameLogic.WhatToDoAchievement, string>();
        targetAchievementsBonus = new Dictionary<MainInGameLogic.WhatToDoAchievement, int>();
        targetAchievements = new Dictionary<MainInGameLogic.WhatToDoAchievement, float>();
    }

    public void getNewAchievements()
    {
        AchievementsGenerator.getAchievements(this);
    }

    public void setGrenadesAmount()
    {
        // Throws if weapons is null or has no "grenade" entry, so resetToDefaults or DebugValueSet
        // must run first.
        weapons["grenade"].ammo = grenadeSelected;
    }

    public void resetToDefaults()
    {
        //have to set all the values to newgame states
        menuTutorialCompleted = false;
        language = GetDefaultLanguage();
        created = true;
        gameVolume = 1.0f;
        isMusicOff = true;
        isSoundOff = true;
        isShadowsOn = true;
        difficultyLevel = 1;
        qualityLevel = 1;
        resolutionLevel = 2;
        sensitivityLevel = 0.7f;

        // The starting resolution is captured from the screen at reset time, not taken from a
        // setting.
        initialResolutionWidth = Screen.currentResolution.width;
        initialResolutionHeight = Screen.currentResolution.height;

        levelIndex = 0;
        softMoneyAmount = 1500;
        hardMoneyAmount = 3;
        gangAmount = 2;
        grenadeAmount = 0;

        // Fresh dictionaries replace any earlier ones, so the Add calls below cannot hit duplicate
        // keys.
        weapons = new Dictionary<string, Weapon>();
        levels = new Dictionary<string, Level>();

        selectedWeapons = new List<string>();

        Weapon pistol = new Weapon("pistol", true, 36);
        Weapon silencer = new Weapon("silencer", false, 0);
        Weapon tes9 = new Weapon("tes9", false, 0);
        Weapon uzi = new Weapon("uzi", true, 120);
        Weapon m16 = new Weapon("m16", false, 0);
        Weapon ak47 = new Weapon("ak47", false, 0);
        Weapon rifle = new Weapon("rifle", false, 0);
        Weapon shotgun = new Weapon("shotgun", false, 0);
        Weapon grenade = new Weapon("grenade", true, 0);
        Weapon rocket = new Weapon("rocket", false, 0);

        weapons.Add("pistol", pistol);
        weapons.Add("silencer", silencer);
        weapons.Add("tes9", tes9);
        weapons.Add("uzi", uzi);
        weapons.Add("m16", m16);
        weapons.Add("ak47", ak47);
        weapons.Add("rifle", rifle);
        weapons.Add("shotgun", shotgun);
        weapons.Add("grenade", grenade);
        weapons.Add("rocket", rocket);

        // Only the first level starts enabled; the rest start locked with a score of 0.
        Level level1 = new Level("Level_1", true, 0);
        Level level2 = new Level("Level_2", false, 0);
        Level level3 = new Level("Level_3", false, 0);
        Level level4 = new Level("Level_4", false, 0);
        Level level5 = new Level("Level_5", false, 0);
        Level level6 = new Level("Level_6", false, 0);
        Level level7 = new Level("Level_7", false, 0);
        Level level8 = new Level("Level_8", false, 0);

        levels.Add("level1", level1);
        levels.Add("level2", level2);
        levels.Add("level3", level3);
        levels.Add("level4", level4);
        levels.Add("level5", level5);
        levels.Add("level6", level6);
        levels.Add("level7", level7);
        levels.Add("level8", level8);

        // Called after all the levels are added, so the generator receives the full level set.
        AchievementsGenerator.getLevelAchievements(this);

    }

    /// <summary>
    /// Overwrites settings, money and weapons with test values. It leaves levels, gangAmount,
    /// menuTutorialCompleted and the initial resolution as they were, so levels stays null on a
    /// fresh object.
    /// </summary>
    public void DebugValueSet()
    {
        language = GetDefaultLanguage();
        created = true;
        gameVolume = 1.0f;
        isMusicOff = true;
        isSoundOff = true;
        isShadowsOn = true;
        difficultyLevel = 1;
        qualityLevel = 0;
        resolutionLevel = 2;
        sensitivityLevel = 0.7f;

        levelIndex = 0;
        softMoneyAmount = 250000;
        hardMoneyAmount = 500;
        grenadeAmount = 0;

        weapons = new Dictionary<string, Weapon>();

        selectedWeapons = new List<string>();

        Weapon pistol = new Weapon("pistol", true, 100);
        Weapon silencer = new Weapon("silencer", false, 100);
        Weapon tes9 = new Weapon("tes9", true, 100);
        Weapon uzi = new Weapon("uzi", false, 100);
        Weapon m16 = new Weapon("m16", true, 100);
        Weapon ak47 = new Weapon("ak47", true, 100);
        Weapon rifle= new Weapon("rifle", true, 100);
        Weapon shotgun = new Weapon("shotgun", false, 100);
        Weapon grenade = new Weapon("grenade", true, 0);
        Weapon rocket = new Weapon("rocket", true, 100);

        weapons.Add("pistol", pistol);
        weapons.Add("silencer", silencer);
        weapons.Add("tes9", tes9);
        weapons.Add("uzi", uzi);
        weapons.Add("m16", m16);
        weapons.Add("ak47", ak47);
        weapons.Add("rifle", rifle);
        weapons.Add("shotgun", shotgun);
        weapons.Add("grenade", grenade);
        weapons.Add("rocket", rocket);
    }

    public void setLanguage(string value)
    {
        language = value;
    }

    public string getLanguage()
    {
        return language;
    }

    public void setQualityLevel(int value)
    {
        qualityLevel = value;
    }

    public int getQualityLevel()
    {
        return qualityLevel;
    }

    public void setResolutionLevel(int value)
    {
        resolutionLevel = value;
    }

    public int getResolutionLevel()
    {
        return resolutionLevel;
    }

    public void setShadowsValue()
    {
        // Takes no argument: each call flips the shadows flag.
        isShadowsOn = !isShadowsOn;
    }

    public bool getShadowsValue()
    {
        return isShadowsOn;
    }

    public void setDifficultyLevel(int value)
    {
        difficultyLevel = value;
    }

    public int getDifficultyLevel()
    {
        return difficultyLevel;
    }

    public void setSensitivityLevel(float value)
    {
        sensitivityLevel = value;
    }

    public float getSensitivityLevel()
    {
        return sensitivityLevel;
    }

    public void setSoftMoneyAmount(int value)
    {
        softMoneyAmount = value;
    }

    public int getSoftMoneyAmount()
    {
        return softMoneyAmount;
    }

    public void setHardMoneyAmount(int value)
    {
        hardMoneyAmount = value;
    }

    public int getHardMoneyAmount()
    {
        return hardMoneyAmount;
    }

    public void setVolumeData(float value)
    {
        gameVolume = value;
    }

    public float getVolumeData()
    {
        return gameVolume;
    }

    public void setMusicState(bool value)
    {
        isMusicOff = value;
    }

    public bool getMusicState()
    {
        return isMusicOff;
    }

    public void setSoundState(bool value)
    {
        isSoundOff = value;
    }

    public bool getSoundState()
    {
        return isSoundOff;
    }

    public void setLevelIndex(int index)
    {
        levelIndex = index;
    }

    public int getLevelIndex()
    {
        return levelIndex;
    }

    public void changeSoftMoneyValue(int value)
    {
        // Subtracts, so it spends money: 1500 minus 200 gives 1300. A negative value adds money,
        // and nothing stops the total from going below zero.
        softMoneyAmount -= value;
    }

    public void changeHardMoneyValue(int value)
    {
        // Follows the same subtraction rule as changeSoftMoneyValue, applied to the hard currency.
        hardMoneyAmount -= value;
    }

    public void ClearAchievements()
    {
        // All three dictionaries are cleared together so they keep the same set of keys.
        targetAchievements.Clear();
        targetAchievementsLocalizedText.Clear();
        targetAchievementsBonus.Clear();
    }

    public void AddTargetAchievement(MainInGameLogic.WhatToDoAchievement _achievementType, float _amount, string _localizedText, int _bonus)
    {
        // Dictionary.Add throws if the type is already present, so targets must be cleared before
        // they are regenerated.
        targetAchievements.Add(_achievementType, _amount);
        targetAchievementsLocalizedText.Add(_achievementType, _localizedText);
        targetAchievementsBonus.Add(_achievementType, _bonus);
    }

    public PacketAchievementData GetAchievement(MainInGameLogic.WhatToDoAchievement _achievementType)
    {
        var packet = new PacketAchievementData();
        packet.type = _achievementType;
        // Each lookup throws KeyNotFoundException if the type was never added.
        packet.amount = targetAchievements[packet.type];
        packet.localizedText = targetAchievementsLocalizedText[packet.type];
        packet.bonus = targetAchievementsBonus[packet.type];

        return packet;
    }

    public bool IsWeaponInSlot (string menuWeaponName)
    {
        bool retVal = false;
        // Scans the whole list without stopping early; "Pistol" matches "pistol".
        foreach (var weapon in selectedWeapons)
        {
            if (menuWeaponName.ToLower () == weapon.ToLower ())
            {
                retVal = true;
            }
        }

        return retVal;
    }

    private string GetDefaultLanguage()
    {
        // The list is rebuilt on every call and compared against the system language that Unity
        // reports.
        List<SystemLanguage> allowedLanguages = new List<SystemLanguage>
        {
            SystemLanguage.Russian,
            SystemLanguage.Ukrainian,
            SystemLanguage.Belarusian
        };

        // Russian, Ukrainian and Belarusian system languages map to "RU"; every other language
        // gets "EN".
        if (allowedLanguages.Contains(Application.systemLanguage))
        {
                return "RU";
        }
        else
        {
            return "EN";
        }
    }
}
