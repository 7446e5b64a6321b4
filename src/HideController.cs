/*
 * Hide button. It loads the normal and disabled sprites plus a highlighted "/active" sprite, and
 * each press toggles the highlight and sends Hide to MainController. Visibility follows whether
 * the player currently has a hiding place. Instead of switching to the inactive sprite, SetEnabled
 * turns the whole Image off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class HideController : Controller
{
	const string RESOURCEROOTNAME = "gui/controls/hide";

	bool highlightState = false;
	public Sprite highlightedSprite, nonHighlightedSprite;
	void Start()
	{
		// Loading must come first so that nonHighlightedSprite holds the loaded sprite before
		// ChangeTexture chooses between the two.
		DebugLoadImage(RESOURCEROOTNAME);
		highlightState = false;
		ChangeTexture();
	}
	void OnEnable()
	{
	}

	void Update()
	{
		
	}
	public override void SetEnabled(bool _state)
	{	
		try
		{
			// Shown only when it is requested and the player's possibleHiding is not none.
			enabledState = MainController.instance.GetPlayerController().possibleHiding != HidingPlaceType.none && _state;		//player could hide
		}
		catch
		{//ко огда еще не заспавнился игрок
			// If the player lookup throws, for example before the player exists, the requested
			// state is used as is.
			enabledState = _state;
		}
		Image img = gameObject.GetComponent<Image>();
		// normalSprite already holds the highlighted or plain sprite picked by ChangeTexture.
		img.sprite = normalSprite;
		if (enabledState)
		{
			img.enabled = true;
		}
		else
		{
			img.enabled = false;
		}
	}
	protected override void PointerAction(PointerEventData data)
	{
		highlightState = !highlightState;
		ChangeTexture();
		MainController.instance.ControllerValueChange(MainController.ControllerType.Hide, null);
	}
	public override void SetHighLighted(bool _state)
	{
		highlightState = _state;
		ChangeTexture();
	}

	protected override void DebugLoadImage(string _resourceName)
	{
		base.DebugLoadImage(_resourceName);
		//загрузка дополнительных подсвеченных текстур
		string resourceName = RESOURCEROOTNAME + "/active";
		ResourceManager.ItemResponse response = ResourceManager.instance.GetResource(resourceName);
		highlightedSprite = GetSpriteFromResourceResponse(response);
		// Keeps a copy because ChangeTexture overwrites normalSprite.
		nonHighlightedSprite = normalSprite;
	}
	void ChangeTexture()
	{
		normalSprite = highlightState ? highlightedSprite : nonHighlightedSprite;
		SetEnabled(enabledState);
	}

}
