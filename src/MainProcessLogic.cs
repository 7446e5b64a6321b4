using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Service;

/// <summary>
/// Root of the application, made in the entry scene and kept through every scene load. Holds the
/// game data that the menu and the missions share and opens the main menu at start.
/// </summary>
public class MainProcessLogic : MonoBehaviour {

	public class PostBox {
		public GameData gameData;
		public string sceneToLoad;
		// Run when "loadingscene" is up, before it loads sceneToLoad.
		public Action loadingSceneScenario;
	}

	public static MainProcessLogic instance = null;

	public PostBox postBox = new PostBox ();
	public MainInGameLogic mainIngameLogicInstance;

	GameObject player;

	void Awake () {
		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);

		postBox.gameData = new GameDataFileWork ().LoadGameData ();
		Localization.language = postBox.gameData.getLanguage ();

		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	void OnSceneLoaded (Scene _scene, LoadSceneMode _mode) {
		mainIngameLogicInstance = FindObjectOfType<MainInGameLogic> ();
		if (mainIngameLogicInstance != null)
			StartCoroutine (StartMission ());

		// The entry scene, at start or when the pause menu's main menu button loads it again, opens the main menu.
		if (_scene.buildIndex == 0) {
			CloseGame ();
			SceneManager.LoadScene ("MainMenu");
		}

		if (_scene.name == "loadingscene") {
			if (postBox.loadingSceneScenario != null) {
				Action scenario = postBox.loadingSceneScenario;
				postBox.loadingSceneScenario = null;
				scenario ();
			}
			SceneManager.LoadSceneAsync (postBox.sceneToLoad);
		}
	}

	// Spawns the hero once the mission is initialized; its anchors exist after its Start.
	IEnumerator StartMission () {
		while (!mainIngameLogicInstance.Initialized)
			yield return null;
		GameObject hero = GetPlayer (true);
		// The helpers chosen in the briefing join beside the hero.
		for (int i = 0; i < postBox.gameData.gangSelected; i++)
			Instantiate (ResourceManager.instance.GetResourceItemAsObject ("Prefabs/Character/Companion"), hero.transform.position - hero.transform.right * (2 + i), Quaternion.identity);
		yield return null;
		MainController.instance.GetPlayerContollerHandlerAndSetupTheCamera (hero);
	}

	/// <summary>
	/// The hero of the current mission. With _bornIfAbsent, a mission that has no hero yet gets
	/// one at its HeroStartPoint.
	/// </summary>
	public static GameObject GetPlayer (bool _bornIfAbsent) {
		if (instance.player == null) {
			PlayerCharacterController hero = FindObjectOfType<PlayerCharacterController> ();
			if (hero != null) {
				instance.player = hero.gameObject;
			} else if (_bornIfAbsent) {
				instance.player = FindObjectOfType<HeroStartPoint> ().BornMainHero ();
			}
		}
		return instance.player;
	}

	public static Transform GetMainInGameCanvas () {
		return GameObject.Find ("InGameCanvas").transform;
	}

	/// <summary>
	/// Ends the mission: stops the threads it left running here and lets time run again, since a
	/// pause or the dead panel may have stopped it.
	/// </summary>
	public void CloseGame () {
		StopAllCoroutines ();
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Runs the routine on this object, so it goes on after the object that started it is gone.
	/// </summary>
	public void ExecuteThread (IEnumerator _routine) {
		StartCoroutine (_routine);
	}
}
