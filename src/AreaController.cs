using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Look area: a drag turns the view. The move is sent as a share of the screen times the saved
/// sensitivity, so at 1 a swipe across the whole width is a full turn.
/// </summary>
public class AreaController : Controller
{
	public override void OnDrag(PointerEventData data)
	{
		float sensitivity = MainProcessLogic.instance.postBox.gameData.getSensitivityLevel();
		MainController.instance.ControllerValueChange(MainController.ControllerType.CameraRotation, new Vector2(data.delta.x / Screen.width, data.delta.y / Screen.height) * sensitivity);
	}
}
