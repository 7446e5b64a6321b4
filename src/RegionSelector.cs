/*
 * Picks a level on the selection map by reading the colour of the map pixel under a click and
 * matching it to each marker's levelColor. A match that is enabled, or any match while LevelsDebug
 * is on, becomes the selected level. Its index is stored in GameData, its mission texts are shown
 * and the briefing button appears; a miss resets the index to 0. Start marks each marker as
 * locked, open or finished from the saved levels, and Update slides the right panel in or out
 * every frame to follow the last result.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RegionSelector : MonoBehaviour, IPointerClickHandler
{
    public LevelSelectionView levelSelectionView;
    public MainMenuView view;

    public Color32 color;
    Texture2D tex;
    public MenuTutorialView tutorial;

    public int levelIndex;

    bool levelSelected;

    public LevelObject[] levels;

    LevelObject selectedLevel;

    GameData gameData;

    void Start()
    {
        // Reads the data that LevelSelectionView holds, so that view must have been initialized or
        // given its gameData before this Start runs.
        gameData = levelSelectionView.gameData;

        checkLevels();       
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The texture is fetched on every click. as returns null when the image's main texture is
        // not a Texture2D, and GetPixel needs the texture to be readable.
        tex = GetComponent<UnityEngine.UI.Image>().mainTexture as Texture2D;
        // Scales screen coordinates to texture pixels as if the image filled the screen: with a
        // 1920-pixel-wide screen and a 1024-pixel texture, a click at x 960 samples column 512.
        int x = Mathf.RoundToInt(eventData.position.x * tex.width / Screen.width);
        int y = Mathf.RoundToInt(eventData.position.y * tex.height / Screen.height);
        // The sample is held as Color32, so its channels are rounded to 0 to 255 steps before the
        // comparison below.
        color = tex.GetPixel(x, y);

        // Every marker is cleared first, so at most one stays highlighted after the click.
        hideAllSelections();
        selectedLevel = null;

        for(int i = 0; i <= levels.Length - 1; i++)
        {
            // If several markers share the colour, the last selectable one in the array wins.
            if (levels[i].levelColor == color)
            {
                if (levels[i].isEnabled || LevelsDebug.enabled)
                    selectedLevel = levels[i];
            }   
        }

        if(selectedLevel != null)
        {
            levelIndex = selectedLevel.levelIndex;
            selectedLevel.setSelected();
            levelSelectionView.briefingButtonEnable();
            levelSelected = true;
            setLevelLabels();
        }
        else
        {
            // A click that hits no selectable marker sets index 0, and the panel slides out on the
            // next Update.
            levelIndex = 0;
            levelSelected = false;
            levelSelectionView.briefingButtonDisable();
        }

        // The tutorial is notified only when marker index 3 is chosen while the tutorial is
        // running.
        if(levelIndex == 3 && tutorial.isTutorial)
        {
            tutorial.tutorialClicked();
        }

        // The index is written to GameData before it is forwarded, so the view receives the stored
        // value.
        gameData.setLevelIndex(levelIndex);
        levelSelectionView.levelSelected(gameData.getLevelIndex());
    }

    void Update()
    {
        // Runs every frame, so the panel animation is requested again and again, not once per
        // change.
        if(levelSelected)
        {
            levelSelectionView.showRightPanel();
        }
        else
        {
            levelSelectionView.hideRightPanel();
        }
    }

    public void hideAllSelections()
    {
        levelSelectionView.briefingButtonDisable();
        for(int i = 0; i < levels.Length; i++)
        {
            levels[i].setUnselected();
        }
    }

    void checkLevels()
    {
        // Does nothing without data. Otherwise each saved "levelN" key updates the marker at index
        // N minus 1, so levels needs eight entries when all the keys exist.
        if (gameData != null)
        {
            if (gameData.levels.ContainsKey("level1"))
            {
                GameData.Level level = gameData.levels["level1"];
                levels[0].setAvailability(level.enabled);
                // The objectives indexer throws if CompleteLevel was never added for that level; a
                // finished level gets its finished sprite after its availability is set.
                if (level.objectives[MainInGameLogic.WhatToDoAchievement.CompleteLevel])
                    levels[0].setFinished();
            }
            if (gameData.levels.ContainsKey("level2"))
            {
                GameData.Level level = gameData.levels["level2"];
                levels[1].setAvailability(level.enabled);
                if (level.objectives[MainInGameLogic.WhatToDoAchievement.CompleteLevel])
                    levels[1].setFinished();
            }
            if (gameData.levels.ContainsKey("level3"))
            {
                GameData.Level level = gameData.levels["level3"];
                levels[2].setAvailability(level.enabled);
                if (level.objectives[MainInGameLogic.WhatToDoAchievement.CompleteLevel])
                    levels[2].setFinished();
            }
            if (gameData.levels.ContainsKey("level4"))
            {
                GameData.Level level = gameData.levels["level4"];
                levels[3].setAvailability(level.enabled);
                if (level.objectives[MainInGameLogic.WhatToDoAchievement.CompleteLevel])
                    levels[3].setFinished();
            }
            if (gameData.levels.ContainsKey("level5"))
            {
                GameData.Level level = gameData.levels["level5"];
                levels[4].setAvailability(level.enabled);
                if (level.objectives[MainInGameLogic.WhatToDoAchievement.CompleteLevel])
                    levels[4].setFinished();
            }
            if (gameData.levels.ContainsKey("level6"))
            {
                GameData.Level level = gameData.levels["level6"];
                levels[5].setAvailability(level.enabled);
                if(level.objectives[MainInGameLogic.WhatToDoAchievement.CompleteLevel])
                    levels[5].setFinished();
            }
            if (gameData.levels.ContainsKey("level7"))
            {
                GameData.Level level = gameData.levels["level7"];
                levels[6].setAvailability(level.enabled);
                if (level.objectives[MainInGameLogic.WhatToDoAchievement.CompleteLevel])
                    levels[6].setFinished();
            }
            if (gameData.levels.ContainsKey("level8"))
            {
                GameData.Level level = gameData.levels["level8"];
                levels[7].setAvailability(level.enabled);
                if (level.objectives[MainInGameLogic.WhatToDoAchievement.CompleteLevel])
                    levels[7].setFinished();
            }
        }
    }

    void setLevelLabels()
    {
        // Marker indexes 2 to 9 map to missions 1 to 8, one lower: index 2 shows the Mission1
        // texts and reads "level1". Any other index leaves the labels unchanged.
        if (levelIndex == 2)
        {
            // The first objective line is always the shared CompleteTheMission text; the other two
            // are specific to the mission.
            levelSelectionView.setMissionLabels(1,
                GetLocalizedLabel.getLabel("Mission1_name"),
                GetLocalizedLabel.getLabel("CompleteTheMission"),
                GetLocalizedLabel.getLabel("Mission1_obj1"),
                GetLocalizedLabel.getLabel("Mission1_obj2"));
        }
        if (levelIndex == 3)
        {
            levelSelectionView.setMissionLabels(2,
                GetLocalizedLabel.getLabel("Mission2_name"),
                GetLocalizedLabel.getLabel("CompleteTheMission"),
                GetLocalizedLabel.getLabel("Mission2_obj1"),
                GetLocalizedLabel.getLabel("Mission2_obj2"));
        }
        if (levelIndex == 4)
        {
            levelSelectionView.setMissionLabels(3,
                GetLocalizedLabel.getLabel("Mission3_name"),
                GetLocalizedLabel.getLabel("CompleteTheMission"),
                GetLocalizedLabel.getLabel("Mission3_obj1"),
                GetLocalizedLabel.getLabel("Mission3_obj2"));
        }
        if (levelIndex == 5)
        {
            levelSelectionView.setMissionLabels(4,
                GetLocalizedLabel.getLabel("Mission4_name"),
                GetLocalizedLabel.getLabel("CompleteTheMission"),
                GetLocalizedLabel.getLabel("Mission4_obj1"),
                GetLocalizedLabel.getLabel("Mission4_obj2"));
        }
        if (levelIndex == 6)
        {
            levelSelectionView.setMissionLabels(5,
                GetLocalizedLabel.getLabel("Mission5_name"),
                GetLocalizedLabel.getLabel("CompleteTheMission"),
                GetLocalizedLabel.getLabel("Mission5_obj1"),
                GetLocalizedLabel.getLabel("Mission5_obj2"));
        }
        if (levelIndex == 7)
        {
            levelSelectionView.setMissionLabels(6,
                GetLocalizedLabel.getLabel("Mission6_name"),
                GetLocalizedLabel.getLabel("CompleteTheMission"),
                GetLocalizedLabel.getLabel("Mission6_obj1"),
                GetLocalizedLabel.getLabel("Mission6_obj2"));
        }
        if (levelIndex == 8)
        {
            levelSelectionView.setMissionLabels(7,
                GetLocalizedLabel.getLabel("Mission7_name"),
                GetLocalizedLabel.getLabel("CompleteTheMission"),
                GetLocalizedLabel.getLabel("Mission7_obj1"),
                GetLocalizedLabel.getLabel("Mission7_obj2"));
        }
        if (levelIndex == 9)
        {
            levelSelectionView.setMissionLabels(8,
                GetLocalizedLabel.getLabel("Mission8_name"),
                GetLocalizedLabel.getLabel("CompleteTheMission"),
                GetLocalizedLabel.getLabel("Mission8_obj1"),
                GetLocalizedLabel.getLabel("Mission8_obj2"));
        }
    }
}
