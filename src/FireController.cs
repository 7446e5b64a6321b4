using UnityEngine.EventSystems;

/// <summary>
/// Fire button: asks the player to shoot on the press, or every physics step while held when
/// continiousPress is set.
/// </summary>
public class FireController : Controller
{
	const string RESOURCEROOTNAME = "gui/controls/fire";
	void Start()
	{
		DebugLoadImage(RESOURCEROOTNAME);
	}
	protected override void PointerAction(PointerEventData data)
	{
		MainController.instance.ControllerValueChange(MainController.ControllerType.ShootWeapon, null);
	}
}
