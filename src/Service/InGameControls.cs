using UnityEngine;

namespace Service
{
	/// <summary>
	/// Switches parts of the mission's canvas (InGameCanvas).
	/// </summary>
	public class InGameControls
	{
		public void TurnGameControlls(bool state)
		{
			MainProcessLogic.GetMainInGameCanvas().FindChild("Controlls").gameObject.SetActive(state);
		}

		/// <summary>
		/// Hides the settings, the pause menu and the big map. The first mission has no map.
		/// </summary>
		public void TurnOffAllNonPlayablePanels()
		{
			Transform canvas = MainProcessLogic.GetMainInGameCanvas();

			Transform settings = canvas.SearchHierarchyForChild("SettingsScrollView");
			if (settings != null)
				settings.gameObject.SetActive(false);

			GameMenuView gameMenu = canvas.GetComponentInChildren<GameMenuView>(true);
			if (gameMenu != null)
			{
				gameMenu.gameMenuScreen.SetActive(false);
				gameMenu.settingsScreen.SetActive(false);
			}

			IngameMap map = canvas.GetComponentInChildren<IngameMap>(true);
			if (map != null)
				map.ShowBigMap(false);
		}
	}
}
