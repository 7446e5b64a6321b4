/*
 * Restart button. A press kills the player, reports an analytics event, waits two seconds, closes
 * the game through MainProcessLogic and reloads the active scene by name.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Debug = Service.Debug;

public class RestartController : Controller
{

	void Start()
	{

	}

	void Update()
	{
	}
	public override void OnPointerDown(PointerEventData data)
	{
		// No enabled check is made, and every press starts another restart coroutine.
		MainController.instance.GetPlayer().GetComponent<PlayerCharacterController>().Die();
		StartCoroutine(RestartLevel());
	}
	IEnumerator RestartLevel()
	{
		AppMetrica.Instance.ReportEvent("level_restart_"+Extensions.GetLevelName());
		Debug.Log("restarting.......", true);
		// WaitForSeconds uses scaled time, so with a time scale of zero the reload never arrives.
		yield return new WaitForSeconds(2);
		MainProcessLogic.instance.CloseGame();
		Scene active = SceneManager.GetActiveScene();
		SceneManager.LoadScene(active.name);		
	}
}
