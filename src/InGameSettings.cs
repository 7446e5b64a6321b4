/*
 * Binds the in-game settings sliders to the shared GameData. On enable, each slider is set from
 * the stored music, sound, volume, difficulty and sensitivity values. Slider callbacks write
 * changes back through the gameData field, so they rely on OnEnable having run first. On disable,
 * the whole GameData is saved to file.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Service;

public class InGameSettings: MonoBehaviour {
	private GameData gameData;
	
	private void OnEnable()
	{
		this.gameData = MainProcessLogic.instance.postBox.gameData;
		LoadSetupGameDataValues ();
	}
	
	private void OnDisable()
	{
		new Service.GameDataFileWork ().SaveGameData (MainProcessLogic.instance.postBox.gameData);
	}


	private void LoadSetupGameDataValues ()
	{
		var canvasTR	= GameObject.Find ("InGameCanvas").transform;
		var	ingSettingTR= canvasTR.SearchHierarchyForChild("SettingsScrollView");
		var data 		= MainProcessLogic.instance.postBox.gameData;

		// The booleans become 0 or 1 for these toggle sliders. The matching handlers turn any
		// nonzero value back into true.
		ingSettingTR.SearchHierarchyForChild("MusicToggleSlider").GetComponent<Slider> ().value = System.Convert.ToInt16 (data.getMusicState ());
		ingSettingTR.SearchHierarchyForChild("SoundToggleSliderNew").GetComponent<Slider> ().value = System.Convert.ToInt16 (data.getSoundState ());
		ingSettingTR.SearchHierarchyForChild("VolumeSlider").GetComponent<Slider> ().value = data.getVolumeData ();

		ingSettingTR.SearchHierarchyForChild("DifficultySlider").GetComponent<Slider> ().value = data.getDifficultyLevel ();	//int
		ingSettingTR.SearchHierarchyForChild("SensitivitySlider").GetComponent<Slider> ().value = data.getSensitivityLevel ();


	}

	public void OnMusicTogle (float value)
	{
		gameData.setMusicState (System.Convert.ToBoolean (value));
	}

	public void OnSoundToggle (float value)
	{
		gameData.setSoundState (System.Convert.ToBoolean (value));
	}


	public void OnVolumeChange (float value)
	{
		gameData.setVolumeData (value);
		// Volume is stored and also applied to the AudioListener immediately.
		AudioListener.volume = value;
	}

    public void OnDifficultyChange(float value)
    {
        // Convert.ToInt16 rounds to the nearest integer and sends halves to the even number, so
        // 2.5 becomes 2 and 3.5 becomes 4.
        gameData.setDifficultyLevel(Convert.ToInt16(value));
    }

    public void OnSensivityChange(float value)
    {
        gameData.setSensitivityLevel (value);
    }


}
