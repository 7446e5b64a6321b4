/*
 * Floating virtual joystick. A press shows the body centred at the touch point inside the area.
 * Dragging measures the offset from the body centre, clamps it to the unit circle and moves the
 * button. Release recentres the button and zeroes the vector. FixedUpdate forwards the vector to
 * MainController every step while it is non-zero, and sends it once more when it returns to zero
 * so the player stops.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JoysticController : Controller
{
	/// <summary>
	/// Lets a drag that arrives without a prior press event still show and place the body.
	/// </summary>
	private bool pointerDown;
	private RectTransform joystickBody, joystickButton, joystickAfreaRectTransform;
	Vector2 normalizedJoysticPosition = Vector2.zero, lastNormalizedJoysticPosition = Vector2.zero;
	UnityEngine.UI.CanvasScaler canvasScaler;
	void Start()
	{
		InitJoysticBodyTransforms();
		canvasScaler = GameObject.Find("InGameCanvas").GetComponent<UnityEngine.UI.CanvasScaler>();
	}

	void Update()
	{
        
    }
	private void OnEnable()
	{
		try
		{
			// If the player is aiming or hiding when the area is activated, the area switches
			// itself off. Any exception, such as no player yet, is swallowed and the area stays
			// active.
			if (MainProcessLogic.GetPlayer(false).GetComponent<RootCharacterController>().amIaiming || MainProcessLogic.GetPlayer(false).GetComponent<RootCharacterController>().amIHiding)
				this.gameObject.SetActive(false);
		}
		catch
		{
			//ignored
		}
	}

    void InitJoysticBodyTransforms()
	{
		joystickAfreaRectTransform = this.GetComponent<RectTransform>();
		// Expects the body to be a child of the area and the button a child of the body; a missing
		// child leaves null here.
		joystickBody = joystickAfreaRectTransform.FindChild("JoysticBody") as RectTransform;
		joystickButton = joystickBody.FindChild("JoysticButton") as RectTransform;
	}

	public override void OnPointerDown(PointerEventData data)
	{
		TurnJoysticBody(true);
		MoveJoysticBodyToPosition(data);
		pointerDown = true;
    }

	public override void OnPointerUp(PointerEventData data)
	{
		// The button is reset and the vector cleared; FixedUpdate then sends a single zero because
		// it differs from the last value sent.
		joystickButton.SetPositionOfPivot(new Vector2(0, 0));
		normalizedJoysticPosition = Vector2.zero;
		TurnJoysticBody(false);
		pointerDown = false;
    }

	void TurnJoysticBody(bool _value)
	{
		joystickBody.gameObject.SetActive(_value);
	}

	public override void OnDrag(PointerEventData data)
	{
		if (!pointerDown)
		{
			OnPointerDown(data);
		}
		// Offset of the touch from the body centre, in the body's local units.
		Vector2 curPos = GetRelativePosFromScreenPos(joystickBody, data.position) - new Vector2(joystickBody.rect.width / 2, joystickBody.rect.height / 2);
		// Example: body 200x200, local touch (180,100) gives curPos (80,0) and a vector of
		// (0.8,0); a touch at (300,100) gives (2,0), which is clamped to (1,0).
		normalizedJoysticPosition = Vector2.ClampMagnitude(new Vector2(curPos.x / (joystickBody.rect.width / 2), curPos.y / (joystickBody.rect.height / 2)),1);
		// The button moves by the vector times the button size, so full deflection shifts it by
		// one button width.
		joystickButton.SetPositionOfPivot(new Vector2(normalizedJoysticPosition.x * joystickButton.rect.width,normalizedJoysticPosition.y * joystickButton.rect.height));
	}
	void FixedUpdate()
	{
		if (normalizedJoysticPosition.magnitude > 0)
		{
			MainController.instance.ControllerValueChange(MainController.ControllerType.JoysticPosition, normalizedJoysticPosition);			//posting current touch position to controller
			lastNormalizedJoysticPosition = normalizedJoysticPosition;
		}
		else if (normalizedJoysticPosition != lastNormalizedJoysticPosition)
		{
			// After this send the last value equals zero, so no further messages go out until the
			// stick moves again.
			lastNormalizedJoysticPosition = normalizedJoysticPosition;
			MainController.instance.ControllerValueChange(MainController.ControllerType.JoysticPosition, normalizedJoysticPosition);
		}
	}
	//=================================================================================================================
	void MoveJoysticBodyToPosition(PointerEventData _data)
	{
		var relativePos = GetRelativePosFromScreenPos(joystickAfreaRectTransform, _data.position);	//новая позиция джойстика в процентах
		// Subtracting half the area size gives a position relative to the area centre. Example:
		// area width 400, relative x 300 gives 100.
		Vector2 centredPos = new Vector2(relativePos.x-joystickAfreaRectTransform.rect.width /2, relativePos.y - joystickAfreaRectTransform.rect.height /2 );
		joystickBody.SetPositionOfPivot(centredPos);
		
	}
	Vector2 GetRelativePositionFromWorldToLocal(RectTransform _transform)
	{

		Vector3[] corners = new Vector3[4];
		_transform.GetWorldCorners(corners);
		return corners[0].Vector3to2() + new Vector2(_transform.rect.width / 2, _transform.rect.height / 2);
	}
	protected Vector2 ConvertScreenPosToCanvasPos(Vector2 _pointerPosition)
	{
		return ConvertScreenPosToCanvasPos(canvasScaler, _pointerPosition);
	}

	public override void SetActive(bool _state)
	{
		gameObject.SetActive(_state);
		SetEnabled(_state);
		// OnPointerUp does not read its argument, so null is accepted; the stick is reset on both
		// activation and deactivation.
		OnPointerUp(null);
	}

	public override void SetEnabled(bool _state)
	{
		// Only stores the flag; the pointer handlers in this class never read it.
		enabledState = _state;
	}
}
