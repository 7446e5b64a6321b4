/*
 * Fills GameData with per-level mission goals in two forms. getLevelAchievements attaches each
 * level's objective types, all unmet, to the entries "level1" to "level8" in data.levels.
 * getAchievements rebuilds the active target list for the current level index, with a count, a
 * localized label and a reward for each goal. The two methods line up by an offset of one: level
 * index N uses the same objective types as "level(N-1)" and the label keys "Mission(N-1)_obj1" and
 * "_obj2". Changing a mission's goals means editing both methods so the stored flags and the live
 * targets still match.
 */
using UnityEngine;

public static class AchievementsGenerator{

	/// <summary>
	/// Gives each of the eight levels exactly three objectives: CompleteLevel first, then two
	/// level-specific ones. Each is added with the value false, as not yet achieved. It expects
	/// data.levels to already hold the keys "level1" to "level8" and does nothing to create them.
	/// </summary>
	public static void getLevelAchievements(GameData data){
		// The level1 goals (CompleteLevel, KillFromHide, DoKills) are the same types that
		// getAchievements sets up for level index 2.
		data.levels ["level1"].objectives.Add (MainInGameLogic.WhatToDoAchievement.CompleteLevel, false);
		data.levels ["level1"].objectives.Add (MainInGameLogic.WhatToDoAchievement.KillFromHide, false);
		data.levels ["level1"].objectives.Add (MainInGameLogic.WhatToDoAchievement.DoKills, false);

		data.levels ["level2"].objectives.Add (MainInGameLogic.WhatToDoAchievement.CompleteLevel, false);
		data.levels ["level2"].objectives.Add (MainInGameLogic.WhatToDoAchievement.ExplodeEnemy, false);
		data.levels ["level2"].objectives.Add (MainInGameLogic.WhatToDoAchievement.DoHeadshots, false);

		data.levels ["level3"].objectives.Add (MainInGameLogic.WhatToDoAchievement.CompleteLevel, false);
		data.levels ["level3"].objectives.Add (MainInGameLogic.WhatToDoAchievement.ExplodeEnemy, false);
		data.levels ["level3"].objectives.Add (MainInGameLogic.WhatToDoAchievement.KillFromHide, false);

		data.levels ["level4"].objectives.Add (MainInGameLogic.WhatToDoAchievement.CompleteLevel, false);
		data.levels ["level4"].objectives.Add (MainInGameLogic.WhatToDoAchievement.CompleteLevelLessThan20Left, false);
		data.levels ["level4"].objectives.Add (MainInGameLogic.WhatToDoAchievement.DoHeadshots, false);

		data.levels ["level5"].objectives.Add (MainInGameLogic.WhatToDoAchievement.CompleteLevel, false);
		data.levels ["level5"].objectives.Add (MainInGameLogic.WhatToDoAchievement.DoKills, false);
		data.levels ["level5"].objectives.Add (MainInGameLogic.WhatToDoAchievement.ExplodeEnemy, false);

		data.levels ["level6"].objectives.Add (MainInGameLogic.WhatToDoAchievement.CompleteLevel, false);
		data.levels ["level6"].objectives.Add (MainInGameLogic.WhatToDoAchievement.KillWithGrenadeAtOneTime, false);
		data.levels ["level6"].objectives.Add (MainInGameLogic.WhatToDoAchievement.KillWithGun, false);

		data.levels ["level7"].objectives.Add (MainInGameLogic.WhatToDoAchievement.CompleteLevel, false);
		data.levels ["level7"].objectives.Add (MainInGameLogic.WhatToDoAchievement.DoHeadshots, false);
		data.levels ["level7"].objectives.Add (MainInGameLogic.WhatToDoAchievement.CompleteLevelMoreThan80Left, false);

		data.levels ["level8"].objectives.Add (MainInGameLogic.WhatToDoAchievement.CompleteLevel, false);
		data.levels ["level8"].objectives.Add (MainInGameLogic.WhatToDoAchievement.KillFromHide, false);
		data.levels ["level8"].objectives.Add (MainInGameLogic.WhatToDoAchievement.KillBoss, false);
	}	

	/// <summary>
	/// Rebuilds the live target list for whichever level GameData reports as current. Clearing
	/// first means repeated calls replace the list rather than appending to it.
	/// </summary>
	public static void getAchievements(GameData data){
		// Without this reset, the targets from a previously played level would remain alongside
		// the new ones.
		data.ClearAchievements ();

		// The level-completion bonus is the same 1500 for every level and is set before the
		// level-specific branches.
		data.bonusLevelComplete = 1500;


		// Each block is an independent check on getLevelIndex. Only indices 2 to 9 add targets;
		// any other index leaves the list empty after ClearAchievements. Each call passes the goal
		// type, the count needed, the localized label and the reward.
		if (data.getLevelIndex  () == 2) {
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.CompleteLevel, 1, GetLocalizedLabel.getLabel("CompleteTheMission"), 1000);
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.KillFromHide, 3, GetLocalizedLabel.getLabel("Mission1_obj1"), 1000);
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.DoKills, 7, GetLocalizedLabel.getLabel("Mission1_obj2"), 1500);
		}	

		if (data.getLevelIndex  () == 3) {
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.CompleteLevel, 1, GetLocalizedLabel.getLabel("CompleteTheMission"), 1000);
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.ExplodeEnemy, 2, GetLocalizedLabel.getLabel("Mission2_obj1"), 1500);
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.DoHeadshots, 4, GetLocalizedLabel.getLabel("Mission2_obj2"), 1500);
		}	


		// Example for index 4: exploding 4 enemies rewards 2500 and 12 kills from hiding rewards
		// 2000, on top of 1000 for completing the mission.
		if (data.getLevelIndex  () == 4) {
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.CompleteLevel, 1, GetLocalizedLabel.getLabel("CompleteTheMission"), 1000);
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.ExplodeEnemy, 4, GetLocalizedLabel.getLabel("Mission3_obj1"), 2500);
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.KillFromHide, 12, GetLocalizedLabel.getLabel("Mission3_obj2"), 2000);
		}	

		if (data.getLevelIndex  () == 5) {
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.CompleteLevel, 1, GetLocalizedLabel.getLabel("CompleteTheMission"), 1500);
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.CompleteLevelLessThan20Left, 1, GetLocalizedLabel.getLabel("Mission4_obj1"), 2000);
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.DoHeadshots, 8, GetLocalizedLabel.getLabel("Mission4_obj2"), 2000);
		}	

		if (data.getLevelIndex  () == 6) {
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.CompleteLevel, 1, GetLocalizedLabel.getLabel("CompleteTheMission"), 1500);
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.DoKills, 15, GetLocalizedLabel.getLabel("Mission5_obj1"), 2000);
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.ExplodeEnemy, 6, GetLocalizedLabel.getLabel("Mission5_obj2"), 2500);
		}	
		if (data.getLevelIndex  () == 7) {
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.CompleteLevel, 1, GetLocalizedLabel.getLabel("CompleteTheMission"), 1500);
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.KillWithGrenadeAtOneTime, 4, GetLocalizedLabel.getLabel("Mission6_obj1"), 3000);
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.KillWithGun, 20, GetLocalizedLabel.getLabel("Mission6_obj2"), 1500);
		}	

		if (data.getLevelIndex  () == 8) {
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.CompleteLevel, 1, GetLocalizedLabel.getLabel("CompleteTheMission"), 1500);
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.DoHeadshots, 15, GetLocalizedLabel.getLabel("Mission7_obj1"), 1500);
			// Goals that only check a completion state, such as finishing with more than 80 left
			// or killing the boss, use a target count of 1.
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.CompleteLevelMoreThan80Left, 1, GetLocalizedLabel.getLabel("Mission7_obj2"), 4000);
		}	

		if (data.getLevelIndex  () == 9) {
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.CompleteLevel, 1, GetLocalizedLabel.getLabel("CompleteTheMission"), 2000);
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.KillFromHide, 20, GetLocalizedLabel.getLabel("Mission8_obj1"), 2000);
			data.AddTargetAchievement (MainInGameLogic.WhatToDoAchievement.KillBoss, 1, GetLocalizedLabel.getLabel("Mission8_obj2"), 4000);
		}	
	}

}
