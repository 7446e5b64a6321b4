using UnityEngine;

/// <summary>
/// The mission map: a top-down camera over the hero, seen through the small map in the HUD or,
/// opened, through the big map panel. Map markers lie flat under the characters.
/// </summary>
public class IngameMap : MonoBehaviour
{
	public enum MapState
	{
		Mini,
		Full
	}

	public static Transform player;
	public static MapState mapstate = MapState.Mini;

	public GameObject miniMap;
	public GameObject bigMap;
	public Transform mapCamera;
	// Heights of the map camera above the hero; the big map must show the 14-unit ring where far
	// markers are pinned.
	public float miniMapHeight = 15f;
	public float bigMapHeight = 30f;

	void Start()
	{
		ShowBigMap(false);
	}

	void LateUpdate()
	{
		if (player == null)
			return;
		float height = mapstate == MapState.Full ? bigMapHeight : miniMapHeight;
		mapCamera.position = player.position + Vector3.up * height;
	}

	public void ShowBigMap(bool _state)
	{
		mapstate = _state ? MapState.Full : MapState.Mini;
		bigMap.SetActive(_state);
		miniMap.SetActive(!_state);
	}
}
