/*
 * Handles the in-game menu buttons: it slides the settings panel in and out, and it replays the
 * mission or returns to the map menu after a yes/no modal confirmation. Replay and return-to-map
 * both close the game through MainProcessLogic and hide the big map when one exists. Each then
 * loads the next scene after a 0.3 second real-time delay and may request an ad. Returning to the
 * map first saves the cached in-game progress. It then goes through a loading scene, leaving a
 * scenario that adds OpenMainMenuMap to the MainProcessLogic object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Service;
using Debug = Service.Debug;

public class InGameMenuElementsLogic : MonoBehaviour {
	/// <summary>
	/// Bundles the return-to-map options so that one overload can take them all. By default a
	/// confirmation dialog is shown and an ad is requested.
	/// </summary>
	public class ToMapParamsContainer{
		public System.Action _yesAction;
		public bool needToConfirm = true;
		public bool needToShowAd = true;
		public ToMapParamsContainer(System.Action _action, bool _needToConfirm, bool _needToSHowAd){
			this._yesAction = _action;
			this.needToConfirm = _needToConfirm;
			this.needToShowAd = _needToSHowAd;
		}
	}

	#region buttons
	public void OnSettingsPressed()
	{
		
		Transform SettingsScreenTR = transform.SearchHierarchyForChild("SettingsScrollView");
		
		SettingsScreenTR.gameObject.SetActive (true);
		SettingsScreenTR.GetComponent<Animator>().Play("MainMenu_slide_in_settings");
		
	}
	
	public void SettingsHide()
	{
		Transform SettingsScreenTR = transform.SearchHierarchyForChild("SettingsScrollView");

		SettingsScreenTR.GetComponent<Animator>().Play("MainMenu_slide_out_settings");
		
		// The panel is deactivated only after 0.8 seconds of real time rather than game time, so
		// that the slide-out animation has time to play first.
		StartCoroutine (SettingsScreenTR.WaitTime (0.8f, () => {
			SettingsScreenTR.gameObject.SetActive(false);
		}, TimeType.RealTime));
	}





	/// <summary>
	/// This parameterless overload can serve as a UI button handler, and it forwards with no extra
	/// action.
	/// </summary>
	public void OnReplayPressed(){
		OnReplayPressed (null);
	}

	public void OnReplayPressed(System.Action _yesAction = null)
	{
		UnityAction buttonYesAction = delegate {
			Debug.Log("restarting.......", true);
			MainProcessLogic.instance.CloseGame();
			// The active scene is captured now so that the delayed load reloads this same scene by
			// name.
			Scene scene = SceneManager.GetActiveScene();
			// In scenes without an IngameMap this call throws, and the exception is swallowed and
			// only logged.
			try{ GetComponentInChildren<IngameMap>().ShowBigMap(false); }catch{ Debug.Log("Map is not found dnotworry. 1st scene w/o map ", false); }
			StartCoroutine(this.WaitTime(0.3f,()=>{
				SceneManager.LoadScene(scene.name);
			},TimeType.RealTime));

			Monetization.instance.ShowAd(Monetization.AdPoints.mission_replay_point,()=>{});
			// The extra action runs right away, while the scene load is still waiting out its
			// delay.
			if (_yesAction != null) _yesAction ();

		};
		UnityAction buttonNoAction = delegate {  };
		
		InGameGUIModalWindow.Instance().choice2Buttons("missionreplay", buttonYesAction, buttonNoAction);
	}

	/// <summary>
	/// Reports an analytics event, then asks for confirmation and allows an ad.
	/// </summary>
	public void OnToMapMenuButton(){
		AppMetrica.Instance.ReportEvent ("button_main_menu");
		OnToMapMenuButton (new ToMapParamsContainer (null, true, true));
	}

	public void OnToMapMenuButton(System.Action _yesAction = null, bool needToConfirm = true){
		OnToMapMenuButton (new ToMapParamsContainer (_yesAction, needToConfirm, true));
	}

	public void OnToMapMenuButton(ToMapParamsContainer _params)
	{
		System.Action _yesAction = _params._yesAction;
		bool needToConfirm = _params.needToConfirm;
		bool needToShowAd = _params.needToShowAd;
		UnityAction buttonYesAction = delegate {
			if (_yesAction != null) _yesAction (); 
			// The caller's action runs first, and then the cached progress is written back to the
			// shared GameData before any scene change.
			MainInGameLogic.GetInstance().cachedGameData.SaveToGameData(MainProcessLogic.instance.postBox.gameData);
			Scene scene = SceneManager.GetActiveScene();
			try{ GetComponentInChildren<IngameMap>().ShowBigMap(false); }catch{ Debug.Log("Map is not found dnotworry. 1st scene w/o map ", false); }


			GameObject mainObject = MainProcessLogic.instance.gameObject;
			// These postBox fields carry the target scene and a setup step into the load of
			// loadingscene. mainObject is captured so that the delegate keeps the same object.
			MainProcessLogic.instance.postBox.loadingSceneScenario = delegate {
				mainObject.AddComponent<OpenMainMenuMap>();
			};
			MainProcessLogic.instance.postBox.sceneToLoad = "MainMenu";
			StartCoroutine(this.WaitTime(0.3f,()=>{
				MainProcessLogic.GetMainInGameCanvas().gameObject.SetActive(false);
				SceneManager.LoadScene("loadingscene");
			},TimeType.RealTime));


			MainProcessLogic.instance.CloseGame();
			if (needToShowAd)
				Monetization.instance.ShowAd(Monetization.AdPoints.mission_replay_point,()=>{});
		};
		UnityAction buttonNoAction = delegate {  };
		// When needToConfirm is false, the yes branch runs at once and no modal window is shown.
		if (needToConfirm){
			InGameGUIModalWindow.Instance().choice2Buttons("returntomap", buttonYesAction, buttonNoAction);
		} else {
			buttonYesAction ();
		}
	}


	#endregion
}
