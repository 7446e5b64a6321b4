using UnityEngine;
using UnityEngine.UI;
using Service;

/// <summary>
/// The win panel ("gui/panels/LevelCompletePanel"), made by MainInGameLogic when the last foe is
/// dead. It shows the level's targets and the money earned; Continue writes the result into the
/// game data and returns to the map.
/// </summary>
public class LevelCompletePanel : MonoBehaviour {

	public Text[] objectiveLabels;
	public Image[] objectiveImages;
	public Sprite objectiveCompletedSprite;
	public Sprite objectiveAvailiableSprite;
	public Text rewardLabel;
	public Button continueButton;

	MainInGameLogic.WhatToDoAchievement[] completedTargets;
	int reward;

	void Start () {
		new InGameControls ().TurnGameControlls (false);

		GameData gameData = MainProcessLogic.instance.postBox.gameData;
		MainInGameLogic.Achievements achievements = MainInGameLogic.GetInstance ().mainAchievements;
		completedTargets = achievements.CheckAchievements ();
		MainInGameLogic.WhatToDoAchievement[] targets = achievements.GetTargetAchievements ();

		// The level's bonus, and each met target's bonus on top.
		reward = gameData.bonusLevelComplete;
		for (int i = 0; i < targets.Length; i++) {
			bool completed = System.Array.IndexOf (completedTargets, targets [i]) >= 0;
			objectiveLabels [i].text = gameData.targetAchievementsLocalizedText [targets [i]];
			objectiveImages [i].sprite = completed ? objectiveCompletedSprite : objectiveAvailiableSprite;
			if (completed)
				reward += gameData.targetAchievementsBonus [targets [i]];
		}
		rewardLabel.text = "+" + reward;
	}

	public void Continue () {
		continueButton.interactable = false;
		MainProcessLogic.GetMainInGameCanvas ().GetComponent<InGameMenuElementsLogic> ().OnToMapMenuButton (
			new InGameMenuElementsLogic.ToMapParamsContainer (WriteResult, false, true));
	}

	/// <summary>
	/// Runs before the cached data is copied into gameData and saved. Level index 2..9 is the save
	/// key "level1".."level8"; the next level's key is "level" + index.
	/// </summary>
	void WriteResult () {
		GameData gameData = MainProcessLogic.instance.postBox.gameData;
		int levelIndex = gameData.getLevelIndex ();
		GameData.Level level = gameData.levels ["level" + (levelIndex - 1)];
		foreach (MainInGameLogic.WhatToDoAchievement target in completedTargets)
			level.objectives [target] = true;
		if (gameData.levels.ContainsKey ("level" + levelIndex))
			gameData.levels ["level" + levelIndex].enabled = true;

		MainInGameLogic.GetInstance ().cachedGameData.softMoneyAmount += reward;
	}
}
