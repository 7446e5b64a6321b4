/*
 * Grenade button. It loads its sprites from "gui/controls/throw", sends ThrowGrenade on each press
 * while enabled, and shows the grenade count.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ThrowController : Controller
{
	const string RESOURCEROOTNAME = "gui/controls/throw";
	void Start()
	{
		DebugLoadImage(RESOURCEROOTNAME);
	}
	void Update()
	{

	}
	public override void OnPointerDown(PointerEventData data)
	{
		if(enabledState)
			MainController.instance.ControllerValueChange(MainController.ControllerType.ThrowGrenade, null);		//главный контроллер будет знать о том, что тут идет бросание гранаты
	}
	public void DisplayRounds(int _current, int _max)
	{
		
		// Shows the sum of both counts, for example 1 and 2 give "3", unlike the reload control's
		// "current/max".
		transform.FindChild("Text").GetComponent<Text>().text = (_current + _max).ToString();
	}
}
