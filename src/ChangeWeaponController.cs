using UnityEngine.EventSystems;

/// <summary>
/// Change weapon button: each press takes the next weapon the player can use.
/// </summary>
public class ChangeWeaponController : Controller
{
	const string RESOURCEROOTNAME = "gui/controls/changeweapon";
	void Start()
	{
		DebugLoadImage(RESOURCEROOTNAME);
	}
	protected override void PointerAction(PointerEventData data)
	{
		MainController.instance.ControllerValueChange(MainController.ControllerType.ChangeWeapon, null);
	}
}
