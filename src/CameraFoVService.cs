using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Clears away the bodies of the dead: a body is destroyed once it has lain REMOVE_DELAY seconds
/// and is out of the player camera's field of view, so the player never sees it vanish.
/// </summary>
public static class CameraFoVService
{
	const float REMOVE_DELAY = 5f;
	const float CHECK_PERIOD = 1f;

	static Dictionary<Transform, float> transformsToRemove = new Dictionary<Transform, float>();
	static MainProcessLogic runner;

	/// <summary>
	/// The check runs as a coroutine of the persistent MainProcessLogic, started with the first body.
	/// </summary>
	public static void AddTransformToRemove(Transform _transform)
	{
		transformsToRemove[_transform] = Time.time;
		if (runner != MainProcessLogic.instance)
		{
			runner = MainProcessLogic.instance;
			runner.ExecuteThread(RemoveProcess());
		}
	}

	static IEnumerator RemoveProcess()
	{
		while (true)
		{
			yield return new WaitForSeconds(CHECK_PERIOD);
			GameObject cameraObject = MainController.instance == null ? null : MainController.instance.GetPlayerCamera();
			List<Transform> removed = new List<Transform>();
			foreach (KeyValuePair<Transform, float> item in transformsToRemove)
			{
				if (item.Key == null)
				{
					removed.Add(item.Key);
				}
				else if (item.Value + REMOVE_DELAY < Time.time && !IsInFoV(cameraObject, item.Key))
				{
					Object.Destroy(item.Key.gameObject);
					removed.Add(item.Key);
				}
			}
			foreach (Transform t in removed)
				transformsToRemove.Remove(t);
		}
	}

	static bool IsInFoV(GameObject _cameraObject, Transform _transform)
	{
		if (_cameraObject == null)
			return false;
		Camera cam = _cameraObject.GetComponent<Camera>();
		Vector3 direction = _transform.position - cam.transform.position;
		return Vector3.Angle(cam.transform.forward, direction) < cam.fieldOfView;
	}
}
