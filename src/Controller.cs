/*
 * Base class for the on-screen touch controls. Unity's event system calls OnPointerDown and
 * OnPointerUp, which keep the pointer data while the control is held; subclasses override
 * PointerAction to react to a press. With continiousPress set, FixedUpdate repeats PointerAction
 * every physics step while the pointer is held and the control is enabled; otherwise it fires once
 * on press. Sprites come from ResourceManager under "<resourceRootName>/enabled" and "/disabled",
 * and SetEnabled swaps the Image between them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Debug = Service.Debug;

public class Controller : MonoBehaviour,IPointerDownHandler, IDragHandler, IPointerUpHandler
{
	/// <summary>
	/// Non-null only from a press on an enabled control until release, so FixedUpdate treats it as
	/// the "held" flag.
	/// </summary>
	private PointerEventData pointerData;
	public Sprite normalSprite, pressed, inactiveSprite;
	protected bool enabledState = true;
	public bool continiousPress;
	protected string resourceRootName;

	void Start()
	{
		
	}
	void FixedUpdate()
	{
		if (pointerData != null && continiousPress && enabledState)
		{
			PointerAction(pointerData);
		}
	}

	public virtual void SetEnabled(bool _state)
	{
		enabledState = _state;
		Image img = gameObject.GetComponent<Image>();
		if (_state)
			img.sprite = normalSprite;
		else
			img.sprite = inactiveSprite;
	}

	public virtual void SetActive(bool _state)
	{
	}

	public virtual bool GetEnabled()
	{
		return enabledState;
	}

	protected virtual void PointerAction(PointerEventData data)
	{

	}
	public virtual void OnPointerDown(PointerEventData data)
	{
		if (enabledState == true)
		{
			// Stored even when continiousPress is false, but FixedUpdate ignores it in that case.
			pointerData = data;
			if (!continiousPress)
				PointerAction(data);
		}
	}

	public virtual void OnPointerUp(PointerEventData data)
	{
		 // Cleared whatever the enabled state is, which stops FixedUpdate from repeating the
		 // action.
		 pointerData = null;
	}
	public virtual void OnDrag(PointerEventData data)
	{
		
	}
	public virtual void OnBeginDrag(PointerEventData data)
	{
		
	}

	/// <summary>
	/// Maps a screen position to the rect's local units, measured from its bottom-left world corner
	/// and scaled from world span to rect size. Example: corners[0].x=100, world width 200,
	/// rect.width 400, pos.x=150 gives (150-100)/200*400 = 100.
	/// </summary>
	protected Vector2 GetRelativePosFromScreenPos(RectTransform _rectTransform, Vector2 _pos)
	{
		var corners = new Vector3[4];
		_rectTransform.GetWorldCorners(corners);
		var worldPos = _pos - RectTransformExtensions.Vector3to2(corners[0]);
		// Width is taken from the top-left to top-right corners, and height from the bottom-left
		// to top-left corners.
		var width = (corners[2] - corners[1]).x;
		var height = (corners[1] - corners[0]).y;
		var relativePos = new Vector2(worldPos.x / width * _rectTransform.rect.width, worldPos.y / height * _rectTransform.rect.height);
		return relativePos;
	}

	protected Vector2 ConvertScreenPosToCanvasPos(CanvasScaler canvasScaler, Vector2 _pointerPosition)
	{
		// Scales pixels to the CanvasScaler reference resolution. Example: x=540 on a 1080-wide
		// screen with reference width 1920 gives 960.
		var  x = _pointerPosition.x / Screen.width * canvasScaler.referenceResolution.x;
		var  y = _pointerPosition.y / Screen.height * canvasScaler.referenceResolution.y;
		return new Vector2(x, y);
	}

	/// <summary>
	/// Load needed sprite from resources by resourceName
	/// </summary>
	public virtual void LoadMySprites(bool _overwrite)
	{
		// With false nothing is loaded, and the sprites set in the inspector stay.
		if (!_overwrite)
		{
			return;
		}
		//if sprite has been loaded -> success
		var response = ResourceManager.instance.GetResource(resourceRootName + "/enabled");
		// A failed lookup is only logged; the sprite is still taken from that response below.
		if (response.responseType != ResourceManager.ItemResponse.ResponseType.success)
		{
			Debug.LogError(response.errMsg, true);
		}
		normalSprite = GetSpriteFromResourceResponse(response);
		response = ResourceManager.instance.GetResource(resourceRootName + "/disabled");
		if (response.responseType != ResourceManager.ItemResponse.ResponseType.success)
		{
			Debug.LogError(response.errMsg, true);
		}
		inactiveSprite = GetSpriteFromResourceResponse(response);
		// Reapplies the current state so the Image shows the newly loaded sprite.
		SetEnabled(enabledState);
	}
	/// <summary>
	/// Extracts sprite out response. Converts it to sprite if needed
	/// </summary>
	/// <param name="response"> Response from resources, that contain some gameObject. It might be sprite or texture2d</param>
	protected Sprite GetSpriteFromResourceResponse(ResourceManager.ItemResponse response)
	{
		Sprite sprite;
		// A Texture2D is wrapped in a sprite that covers the whole texture, with a centred pivot
		// and 100 pixels per unit.
		if (response.resourceType == typeof(Texture2D))
		{
			Texture2D texture = response.data.GetObject() as Texture2D;
			// Assuming the pixels per unit for the sprite is 100...
			sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100.0f);
		}
		else
		{
			// The as cast gives null when the object is not a Sprite.
			sprite = response.data.GetObject() as Sprite;
		}
		return sprite;
	}
	protected virtual void DebugLoadImage(string _resourceName)
	{
		// Must be set before LoadMySprites, because both resource paths are built from it.
		resourceRootName = _resourceName;
		LoadMySprites(true);
	}
	public virtual void SetHighLighted(bool _state)
	{

	}
	public virtual void ChangeIconStyle(string _weaponName)
	{

	}
}
