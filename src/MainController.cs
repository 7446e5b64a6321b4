/*
 * Singleton hub between the on-screen controls and the player. Controls call ControllerValueChange
 * with a ControllerType and an optional value; it forwards to PlayerCharacterController and then
 * invokes OnControllerUse listeners. Controls are looked up by name under
 * "InGameCanvas/Controlls", and ControllerTypeToString maps each type to its object name.
 * GetPlayerContollerHandlerAndSetupTheCamera must run before any forwarding, because it is the
 * only place the player reference is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Debug = Service.Debug;

public class MainController : MonoBehaviour
{
	//player part
	private PlayerCharacterController playerControllerScript;
	/// <summary>
	/// Returns null until a player has been registered.
	/// </summary>
	public GameObject GetPlayer()
	{
		if (playerControllerScript == null)
		{
			return null;
		}
		return playerControllerScript.gameObject;
	}
	public PlayerCharacterController GetPlayerController()
	{
		return playerControllerScript;
	}
	//constructor
	public MainController()
	{
		// Filled in the constructor because the field is readonly. FreeAmmo and FreeLife have no
		// entry, so looking them up throws KeyNotFoundException.
		ControllerTypeToString = new Dictionary<ControllerType, string>()
		{
			{ControllerType.CameraRotation, "AreaControl" },
			{ControllerType.JoysticPosition, "JoystickArea" },
			{ControllerType.ShootWeapon,"FireControl" },
			{ControllerType.ChangeWeapon, "ChangeWeapon" },
			{ControllerType.ReloadWeapon, "Reload" },
			{ControllerType.Aim, "Aim" },
			{ControllerType.Hide,"Hide" },
			{ControllerType.ThrowGrenade,"Throw" }
		};
	}
	/// <summary>
	/// The first instance to reach Awake keeps the slot; later ones do not replace it.
	/// </summary>
	public static MainController instance = null;		//This class is a Singleton class
	void Awake()
	{
		if (instance == null)
			instance = this;
	}
	void Start()
	{
	}

	void Update()
	{
	}
	//***********************************************************
	//***********************************************************
	//============================================================________________!!!!
	//methods about controllers behaviour
	public void ControllerValueChange(ControllerType _controller, object _value)
	{
		// CameraRotation and JoysticPosition need a boxed Vector2, or the cast throws; the other
		// cases ignore the value. Types without a case still reach OnControllerUse.
		switch (_controller)
		{//JUST change from gui to player
			case ControllerType.CameraRotation:
				{
					playerControllerScript.SetRotationValue((Vector2)_value);
					break;
				}
			case ControllerType.JoysticPosition:
				{
					playerControllerScript.SetMoveVector((Vector2)_value);
					break;
				}
			case ControllerType.ShootWeapon:
				{
					playerControllerScript.ShootPressed();
					break;
				}
			case ControllerType.ChangeWeapon:
				{
					// Hands the reload control's DisplayRounds over as a callback, so the Reload
					// control must exist.
					playerControllerScript.CycleChangeWeapon(GetControllerByType(ControllerType.ReloadWeapon).GetComponent<ReloadController>().DisplayRounds);
					break;
				}
			case ControllerType.Aim:
				{
					ChangeAimMode(playerControllerScript);
					break;
				}
			case ControllerType.ReloadWeapon:
				{
					playerControllerScript.Reload();
					break;
				}
			case ControllerType.Hide:
				{
					playerControllerScript.Hide();
					break;
				}
			case ControllerType.ThrowGrenade:
				{
					playerControllerScript.BeginThrowGrenade();
					break;
				}
		}
		// Listeners run after the player has handled the input.
		OnControllerUse(_controller, _value);
	}

	public void GetPlayerContollerHandlerAndSetupTheCamera(GameObject _go)
	{

		try
		{
			// Any failure here, such as a null object or a missing component or camera, is caught
			// and logged; the player reference may already have been replaced by then.
			playerControllerScript = _go.GetComponent<PlayerCharacterController>();
			GetPlayerCamera().GetComponent<Follower>().SetupFollowObject(GetFollowCameraAnchor(playerControllerScript.gameObject, playerControllerScript.playerAiming));
			GetPlayerCamera().GetComponent<MainCameraLogic>().SetFovAngle(playerControllerScript.playerAiming);											//fov angle change
		}
		catch (Exception _e)
		{
			Debug.LogError("something wrong with player handler setup\n " + _e.Message);
		}
	}
	GameObject GetFollowCameraAnchor(GameObject _go, bool _cameraAiming)
	{
		// The anchor is always the "NormalCameraPosition" child of the character's anchor.
		return _go.GetComponent<RootCharacterController>().GetAnchor().FindChild("NormalCameraPosition").gameObject;
	}
	public GameObject GetPlayerCamera()
	{
		return FindPlayerCamera();
	}
	GameObject FindPlayerCamera()
	{
		// Searches the scene by name on every call; nothing is cached.
		return GameObject.Find("CameraMain");
	}

	Transform GetJoystic()
	{
		var parent = this.transform.FindChild("InGameCanvas/Controlls/JoystickArea");
		if (parent == null)
		{
			Debug.LogError("Can't find the Joystic");
			return null;
		}
		return parent;
	}
	public void TurnJoystic(bool _state)
	{
		// Zeroes the move vector first so the player stops whichever state follows.
		ControllerValueChange(ControllerType.JoysticPosition, Vector2.zero);
		GetJoystic().GetComponent<JoysticController>().SetActive(_state);
	}

	void ChangeAimMode(PlayerCharacterController _playerController)
	{
		// Aiming is toggled. The joystick comes back on when leaving aim and goes off when
		// entering it, but is left alone while hiding.
		bool wasAiming = _playerController.playerAiming;
		_playerController.playerAiming = !wasAiming;
		if (!_playerController.amIHiding)
			TurnJoystic(wasAiming);

		// Re-running the setup makes the camera FOV follow the new aim state.
		GetPlayerContollerHandlerAndSetupTheCamera(MainProcessLogic.GetPlayer(false));
	}
	//==================================================================================================================
	//============================================================________________!!!!
	public GameObject GetController(string _controlName)
	{
		var parent = this.transform.FindChild("InGameCanvas/Controlls");
		for (int i = 0; i < parent.childCount; i++)
		{
			// Case-insensitive exact match among direct children only, unlike the deeper search in
			// GetControllerByName.
			string childName = parent.GetChild(i).name.ToLower();
			if (_controlName.ToLower() == childName)
			{
				return parent.GetChild(i).gameObject;
			}
		}
		return null;
	}
	public bool GetControlActive(string _controlName)
	{
		Controller controller = GetControllerByName(_controlName);
		if (controller != null)
		{
			return controller.GetEnabled();
		}
		else
		{
			Debug.LogError("Control " + _controlName + " not found", true);
			return false;
		}
	}

	public Controller GetControllerByName(string _controlName)
	{
		var parent = this.transform.FindChild("InGameCanvas/Controlls");
		var controlTransform = parent.SearchHierarchyForChild(_controlName);
		if (controlTransform != null)
		{
			return controlTransform.GetComponent<Controller>();
		}
		// Callers receive null when nothing matches.
		Debug.LogError("No such controller " + _controlName);
		return null;
	}
	public Controller GetControllerByType(ControllerType _controllerType)
	{
		return GetControllerByName(GetControllerStringNameByType(_controllerType));
	}
	public void SetControllerVisibleAndAvailable(string _controlName, bool state)
	{
		var controller = GetControllerByName(_controlName);
		if (controller == null) {
			Debug.LogError(_controlName + " not found in " + this, true);
			return;
		}
		// Toggles the whole GameObject, whereas SetControlActive goes through
		// Controller.SetEnabled.
		controller.gameObject.SetActive(state);
		Debug.Log("Control "+_controlName+" is " + state);
	}
	public void SetControllerVisibleAndAvailable(ControllerType _controllerType, bool state)
	{
		SetControllerVisibleAndAvailable(GetControllerStringNameByType(_controllerType), state);
	}
	public string GetControllerStringNameByType(ControllerType _controllerType)
	{
		return ControllerTypeToString[_controllerType];
	}
	/// <summary>
	/// Включатель\выключатель элемента управления по имени
	/// </summary>
	public int SetControlActive(string _controlName, bool _state, bool outgame = true)
	{
		// Ends as 1 on success and 0 when the lookup or SetEnabled throws.
		int result = 0;
		var parent = this.transform.FindChild("InGameCanvas/Controlls");
		try
		{
			Controller controller = GetControllerByName(_controlName);
			// The joystick's vector is zeroed before its state changes so the player does not keep
			// moving.
			if (controller.gameObject.name.ToLower() == "joystickarea")
				ControllerValueChange(ControllerType.JoysticPosition, Vector2.zero);			//clean up current joystick position
			controller.SetEnabled(_state);
			result++;
		}
		catch
		{
			Debug.LogError("Control " + _controlName + " not found", true);
		}
		if (result < 1)
		{
			Debug.LogError("Control " + _controlName + " not found", true);
		}
		return result;
	}
    public void RenewRoundsDiplaying()
    {
        // Requires a registered player with both a current weapon and a throw weapon.
        CharacterMain playerChar = GetPlayer().GetComponent<CharacterMain>();
        Weapon.WeaponResource currentWeaponVolume = playerChar.currentWeapon.GetWeaponResource();
        Weapon.WeaponResource throwWeaponVolume = playerChar.throwWeapon.GetWeaponResource();

        ReloadController reloadController = GetControllerByType(ControllerType.ReloadWeapon).GetComponent<ReloadController>();
        ThrowController throwController = GetControllerByType(ControllerType.ThrowGrenade).GetComponent<ThrowController>();
        // The reload control shows "rounds/all", while the throw control shows a single total.
        reloadController.DisplayRounds(currentWeaponVolume.rounds, currentWeaponVolume.allHavingrounds);
        throwController.DisplayRounds(throwWeaponVolume.rounds, throwWeaponVolume.allHavingrounds);

    }


	public readonly Dictionary<ControllerType, string> ControllerTypeToString;
	public enum ControllerType
	{
		CameraRotation = 0, JoysticPosition = 1, ShootWeapon = 2, ChangeWeapon = 3, ReloadWeapon = 4, Aim = 5, Hide = 6, ThrowGrenade = 7, FreeAmmo = 8, FreeLife = 9
	}


    /// <summary>
    /// Starts as an empty delegate so ControllerValueChange can invoke it without a null check;
    /// subscribers add handlers with +=.
    /// </summary>
    public System.Action<ControllerType,object> OnControllerUse = (_controllerType,_object) =>
    {

    };
}
