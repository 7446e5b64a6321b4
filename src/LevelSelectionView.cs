/*
 * Fills the level selection screen: mission and briefing labels, objective icons, money counters,
 * the briefing button and the sliding right panel. initialize must run first, since it supplies
 * the game data and the menu view that levelSelected forwards to.
 */
using UnityEngine;
using UnityEngine.UI;
using Debug = Service.Debug;

public class LevelSelectionView : MonoBehaviour {

    private IMainMenuView view;

    //level and objectives text

    public Text missionLabel;
    public Text missionObjective1;
    public Text missionObjective2;
    public Text missionObjective3;

    public Text briefingMissionLabel;
    public Text briefingObjective1;
    public Text briefingObjective2;
    public Text briefingObjective3;

    public GameObject rightPanel;

    private bool rightPanelHidden = true;

    public Text softMoneyAmount;
    public Text hardMoneyAmount;

    public GameData gameData;

    public Button briefingButton;
    public Sprite objectiveCompletedSprite;
    public Sprite objectiveAvailiableSprite;
    public System.Collections.Generic.List<UnityEngine.UI.Image> objectivesImages;

    public MenuTutorialView tutorial;

    public void setMissionLabels(int levelId, string missionName, string objective1, string objective2, string objective3)
    {
        // levelId is the 1-based mission number, so 1 reads the "level1" entry; a missing key
        // throws.
        GameData.Level level = gameData.levels["level" + levelId];

        // Debug here is the Service.Debug alias declared above, not UnityEngine.Debug.
        Debug.Log("level" + levelId);
        Debug.Log(level.name, level.enabled);
        // The icons follow the dictionary's enumeration order; fewer than three objectives or
        // three images throws IndexOutOfRangeException.
        var objectives = System.Linq.Enumerable.ToArray( level.objectives.Values);
        if (objectives[0])
        {
            objectivesImages[0].sprite = objectiveCompletedSprite;
        }
        else
        {
            objectivesImages[0].sprite = objectiveAvailiableSprite;
        }
        if (objectives[1])
        {
            objectivesImages[1].sprite = objectiveCompletedSprite;
        }
        else
        {
            objectivesImages[1].sprite = objectiveAvailiableSprite;
        }
        if (objectives[2])
        {
            objectivesImages[2].sprite = objectiveCompletedSprite;
        }
        else
        {
            objectivesImages[2].sprite = objectiveAvailiableSprite;
        }

        // The same texts go to both the mission panel and the briefing panel.
        missionLabel.text = missionName;
        missionObjective1.text = objective1;
        missionObjective2.text = objective2;
        missionObjective3.text = objective3;

        briefingMissionLabel.text = missionName;
        briefingObjective1.text = objective1;
        briefingObjective2.text = objective2;
        briefingObjective3.text = objective3;
    }

    public void briefingButtonEnable()
    {
        // The flag is set just before it is tested, so this always shows the button.
        rightPanelHidden = false;
        if (!rightPanelHidden)
        {
            briefingButton.gameObject.SetActive(true);
        }
    }

    public void briefingButtonDisable()
    {
        rightPanelHidden = true;
        if (rightPanelHidden)
        {
            briefingButton.gameObject.SetActive(false);
        }
    }    

    public void levelSelected(int levelIndex)
    {
        view.levelSelected(levelIndex);
    }

    public void hideRightPanel()
    {
        // RegionSelector calls this method or showRightPanel every frame.
        UIAnimations.levelSelectionSliderRight(rightPanel.gameObject);
    }

    public void showRightPanel()
    {
        UIAnimations.levelSelectionSliderLeft(rightPanel.gameObject);
    }

    /// <summary>
    /// Sets the data and view used by the other methods, then shows the current money.
    /// </summary>
    public void initialize(GameData data, IMainMenuView view)
    {
        this.gameData = data;
        this.view = view;
        setMoneyAmounts();
    }

    /// <summary>
    /// Skipped when either money label is not assigned; gameData must already be set.
    /// </summary>
    public void setMoneyAmounts()
    {
        if (softMoneyAmount != null && hardMoneyAmount != null)
        {
            softMoneyAmount.text = gameData.getSoftMoneyAmount().ToString();
            hardMoneyAmount.text = gameData.getHardMoneyAmount().ToString();
        }
    }
}
