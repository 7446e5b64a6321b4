using UnityEngine.EventSystems;

/// <summary>
/// Aim button: each press switches aiming on or off.
/// </summary>
public class AimController : Controller
{
	const string RESOURCEROOTNAME = "gui/controls/aim";
	void Start()
	{
		DebugLoadImage(RESOURCEROOTNAME);
	}
	protected override void PointerAction(PointerEventData data)
	{
		MainController.instance.ControllerValueChange(MainController.ControllerType.Aim, null);
	}
}
