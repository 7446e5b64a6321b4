/*
 * Drives one character each physics step: the 2D input vector becomes motion along the body's
 * forward and right axes, and the body yaws toward a detached direction anchor. Shots and throws
 * are queued by flags and fire only once the body faces within 5 degrees of that anchor. The same
 * state also covers the switch between the animated rigidbody and the ragdoll, timed weapon swaps
 * that lock player controls, entering and leaving cover through lerped DestinationAnchor moves,
 * loot on death, and revival. Start has to find and measure the anchor before detaching it, and
 * has to fill the component caches before TurnRegDoll iterates them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;
using Debug = Service.Debug;

[RequireComponent(typeof(CharacterMain))]
public class RootCharacterController : MonoBehaviour {

	/// <summary>
	/// Not serialized, so every instance starts at false. It is set by ChangePlayerAimingState and
	/// cleared by HideProcess.
	/// </summary>
	[NonSerialized]
	public bool amIaiming = false;
	/// <summary>
	/// HideProcess flips this on each call. OnHideZoneExit, ChangePlayerAimingState and the weapon
	/// swap read it to decide which controls come back.
	/// </summary>
	public bool amIHiding = false;
	public GameObject DebugAim;
	AudioSource audioSource;

	/// <summary>
	/// Serves two purposes: wrapping yaw into the range -180..180, and scaling rotation input so
	/// that an input of 1 means one full turn.
	/// </summary>
	const float MAXDEGREES = 360f;

	/// <summary>
	/// The delegates default to empty lambdas, so Invoke needs no null check when nothing has
	/// subscribed.
	/// </summary>
	public System.Action OnShoot = () => {};
	public System.Action OnDie = () => {};

	/// <summary>
	/// Holds the type of the hide zone the character stands in, or none. It is set only when the
	/// zone's fraction allows this character.
	/// </summary>
	public HidingPlaceType _possibleHiding = HidingPlaceType.none;
	/// <summary>
	/// Keeps a copy of the hiding type while hiding. ForceUnhide uses it to restore possibleHiding
	/// after a zone exit has cleared it.
	/// </summary>
	HidingPlaceType cachedPossibleHiding = HidingPlaceType.none;
	GameObject _hidingPlace;
	public virtual HidingPlaceType possibleHiding {
		get {
			return _possibleHiding;
		}
		set {
			_possibleHiding = value;
		}
	}
	/// <summary>
	/// Set on entering any HideZone collider, even one whose fraction does not allow hiding.
	/// </summary>
	public virtual GameObject hidingPlace {
		get {
			return _hidingPlace;
		}
		protected set {
			_hidingPlace = value;
		}
	}
	public AnimationController GetAnimationController() {
		return animationController;
	}

	public CharacterStates GetCurrentCharacterState() {
		return characterState;
	}
	#region controllerVariables
	public float rotateSpeed;
	public Vector2 moveSpeed;

	/// <summary>
	/// A child named "DirectionAnchor" whose forward is the facing the body turns toward. Start
	/// detaches it, and Update keeps it at a fixed offset from the body.
	/// </summary>
	protected Transform directionAnchor;
	protected Vector2 moveDirection;
	/// <summary>
	/// The anchor's offset from the body, measured in Start while the anchor is still a child.
	/// </summary>
	protected Vector3 directionAnchorDeltaPosition;

	/// <summary>
	/// Filled by GetCachedComponents. GetComponentsInChildren also returns this object's own
	/// collider and rigidbody, so the root is included in these arrays.
	/// </summary>
	protected Collider[]cachedCollides;
	protected Rigidbody[]cachedRbsComponets;
	protected Rigidbody myCachedRb;
	protected CharacterJoint[]cachedJoints;

	/// <summary>
	/// Set by the Begin methods and cleared once the queued action has been dispatched.
	/// </summary>
	protected bool INeedToRotate = false;
	protected bool INeedToShoot = false;
	protected bool INeedToThrow = false;

	protected AnimationController animationController ;
	#endregion
	public CharacterStates characterState = CharacterStates.Active;

	public CharacterType myType {
		get;
		protected set;
	}

	#region velocityCapability
	/// <summary>
	/// The position at the previous FixedUpdate. It is used to derive velocity by finite
	/// difference.
	/// </summary>
	Vector3 lastPosition;
	Vector3 lastCalcVelocity;
	/// <summary>
	/// Returns distance per second over the last physics step. For example, moving 0.1 units in a
	/// 0.02 s step gives 5 units/s.
	/// </summary>
	public Vector3 GetCalulatedVelocity() {
		return lastCalcVelocity;
	}
	/// <summary>
	/// Only written through SetFireRay. Until then it holds the default Ray.
	/// </summary>
	Ray calculatedFireRay;
	#endregion
	#region debug
	public Ray eyeLookDirection;
	#endregion
	#region MonoBehaviour
	/// <summary>
	/// RequireComponent ensures CharacterMain exists, so myType is known before any Start runs.
	/// </summary>
	protected virtual void Awake() {
		myType = gameObject.GetComponent<CharacterMain>().myType;
	}

	/// <summary>
	/// The order matters here. SetupAnchors has to run before directionAnchor is read, and the
	/// caches and animationController have to exist before TurnRegDoll uses them. The offset must
	/// be taken before SetParent(null).
	/// </summary>
	protected virtual void Start () {
		possibleHiding = HidingPlaceType.none;
		SetupAnchors(amIaiming);
		GetCachedComponents();
		animationController = GetComponent<AnimationController>();
		TurnRegDoll(false);
		directionAnchorDeltaPosition = directionAnchor.position - transform.position;

		// Once detached, the anchor no longer turns with the body. Otherwise Rotate would chase a
		// target that rotates along with it.
		directionAnchor.SetParent(null);
	}

	/// <summary>
	/// Only the anchor's position follows the body. Its rotation, set by SetRotationValue, is kept
	/// as the desired facing.
	/// </summary>
	protected virtual void Update () {
		if (!NeedToUpdateThisObject())
			return;
		directionAnchor.position = transform.position + directionAnchorDeltaPosition;
	}

	/// <summary>
	/// Velocity is sampled every step in every state, but movement, rotation and shooting run only
	/// while the character is Active.
	/// </summary>
	void FixedUpdate() {
		SharedFixedUpdateLogic();

		if (!NeedToUpdateThisObject())
			return;

		Move();
		Rotate();
		Shoot();
	}
	#endregion
	protected void SharedFixedUpdateLogic() {
		lastCalcVelocity = (transform.position - lastPosition)/Time.fixedDeltaTime;
		lastPosition = transform.position;
	}

	/// <summary>
	/// Clamps each cached rigidbody's speed to 5 and its spin to 10 while keeping direction. For
	/// example, a velocity of (6,0,8) has magnitude 10 and becomes (3,0,4).
	/// </summary>
	void CheckVelocity() {
		
		foreach(var rb in cachedRbsComponets) {
			
			if (rb.velocity.magnitude > 5f) {
				UnityEngine.Debug.Log("velocity : " + rb.name + " with " + rb.velocity.magnitude.ToString());
				rb.velocity = rb.velocity.normalized * 5f;
			}

			if (rb.angularVelocity.magnitude > 10f) {
				UnityEngine.Debug.Log("Angvelocity : " + rb.name + " with " + rb.angularVelocity.magnitude.ToString());
				rb.angularVelocity = rb.angularVelocity.normalized * 10f;
			}
		}

	}

	#region MainController
	protected virtual void Move() {
		// Input y drives forward and input x drives sideways, each scaled by its own moveSpeed
		// component. For example, input (0,1) with moveSpeed.y 3 and a 0.02 s step moves 0.06
		// units forward.
		Vector3 directionMove = transform.forward * moveDirection.y * moveSpeed.y + transform.right * moveDirection.x * moveSpeed.x;
		directionMove *= Time.fixedDeltaTime;
		Vector3 newPosition = transform.position + directionMove;

		// An active destination anchor overrides input movement. Each step lerps from the current
		// position by the elapsed fraction of the duration. Because the start point moves every
		// step, the approach runs ahead of linear. On the step where progress passes 1, movement
		// stops and input motion is used instead.
		if (destinationAnchor != null && destinationAnchor.needToMove) {
			float progress = (Time.time - destinationAnchor.StartTimer)/destinationAnchor.duration;
			if (progress > 1f) {
				destinationAnchor.needToMove = false;
			}
			else
				newPosition = Vector3.Lerp(transform.position, destinationAnchor.moveToAnchor, progress);
		}
		MoveWithPhysic(newPosition);
		// Each axis is reduced to -1, 0 or 1 using a 0.2 dead zone. For example, (0.5, -0.1)
		// becomes (1, 0).
		float xAxys = Mathf.Abs(moveDirection.x) > 0.2f ? Mathf.Sign(moveDirection.x) : 0f;
		float yAxys = Mathf.Abs(moveDirection.y) > 0.2f ? Mathf.Sign(moveDirection.y) : 0f;
		Vector2 animationMoveDirection = new Vector2(xAxys, yAxys);

		AnimatePositionChange(animationMoveDirection);
	}

	protected virtual void Rotate() {
		// The yaw from FromToRotation lies in 0..360 and is remapped so its sign picks the shorter
		// turn, for example 270 becomes -90. A larger gap turns by a fixed rotateSpeed*dt step;
		// for example, 180 deg/s over 0.02 s gives 3.6 degrees. A smaller gap snaps the remaining
		// yaw in one step.
		float	rotateStep = rotateSpeed * Time.fixedDeltaTime;
		float yawToAnchor = Quaternion.FromToRotation(transform.forward, directionAnchor.forward).eulerAngles.y;
		yawToAnchor = yawToAnchor > 180 ? yawToAnchor - MAXDEGREES : yawToAnchor;
		// The test uses the full 3D angle between forwards, while the turn itself is yaw only.
		if (Vector3.Angle(directionAnchor.forward, transform.forward) > rotateStep) {
			Quaternion newRotation = transform.rotation * Quaternion.Euler(new Vector3(0f, Mathf.Sign(yawToAnchor) * rotateSpeed * Time.fixedDeltaTime, 0f));
			RotateWithPhysics(newRotation);
		}
		else {
			Quaternion newRotation = transform.rotation * Quaternion.Euler(new Vector3(0f, yawToAnchor, 0f));
			RotateWithPhysics(newRotation);
		}
	}

	/// <summary>
	/// Uses Rigidbody.MovePosition when a rigidbody exists, and writes the transform directly when
	/// it does not.
	/// </summary>
	void MoveWithPhysic(Vector3 _newPosition) {
		if (myCachedRb != null)
			myCachedRb.MovePosition(_newPosition);
		else
			transform.position = _newPosition;
	}

	protected void RotateWithPhysics(Quaternion _newRotation) {
		if (myCachedRb != null) {
			// Clearing the spin first stops leftover angular velocity from adding to the rotation
			// that is set here.
			myCachedRb.angularVelocity = Vector3.zero;
				myCachedRb.MoveRotation(_newRotation);
		}
		else
			transform.rotation = _newRotation;
	}

	public virtual void SetMoveVector(Vector2 direction) {
		moveDirection = direction;
	}

	/// <summary>
	/// Only the x component is used, as a fraction of a full turn. For example, 0.25 rotates the
	/// anchor 90 degrees, and Rotate then brings the body round over later steps.
	/// </summary>
	public virtual void SetRotationValue(Vector2 _rotationVector) {

		float deltaY = _rotationVector.x * MAXDEGREES;
		directionAnchor.Rotate(new Vector3(0f, deltaY, 0f));
	}

	/// <summary>
	/// Passing true enables every cached collider, makes every cached rigidbody dynamic with
	/// gravity and stops the animator. Passing false does the reverse. TurnInGamePhysic runs last,
	/// so the root's own capsule and rigidbody end up with the opposite of the ragdoll settings.
	/// </summary>
	protected void TurnRegDoll(bool _state) {
		foreach(var collider in cachedCollides) {
			collider.enabled = _state;
		}
		foreach(var rb in cachedRbsComponets) {
			rb.isKinematic = !_state;
			rb.useGravity = _state;
		}
		animationController.SetAnimationController(!_state);

		if (_state) {
			foreach(var rb in cachedRbsComponets) {
				// Compares names case-insensitively by lowercasing both sides.
				if (rb.gameObject.name.ToLower() == "mixamorig:Hips".ToLower()) {
					// The root's velocity is read here, before TurnInGamePhysic(false) makes the
					// root kinematic. The hips body inherits it multiplied by 5.
					rb.velocity = myCachedRb.velocity * 5;
				}
			}
		}

		TurnInGamePhysic(!_state);
	}

	/// <summary>
	/// Returns the root rigidbody while it is dynamic (animated mode). Otherwise it returns the
	/// ragdoll's hips body, or null when no body has that name.
	/// </summary>
	public Rigidbody GetActualRigidBody() {
		if (!myCachedRb.isKinematic)
			return myCachedRb;
		foreach(var rb in cachedRbsComponets) {
			if (rb.gameObject.name.ToLower() == "mixamorig:Hips".ToLower()) {
				return rb;
			}
		}
		return null;
	}
		
	protected virtual void TurnInGamePhysic(bool _state) {
		// Puts the centre of mass 20 units below the root when in-game physics is turned on. This
		// makes the upright capsule resist tipping. It is not reset when turning off.
		if (_state)
			myCachedRb.centerOfMass = Vector3.down * 20;
		var capsule = GetComponent<CapsuleCollider>();
		if (capsule != null)
			capsule.enabled = _state;

		var rb = GetComponent<Rigidbody>();
		if(rb != null) {
			rb.detectCollisions = _state;
			rb.isKinematic = !_state;
			rb.useGravity = _state;
		}
		// BroadcastMessage calls TurnCollider on this object and its children with the same state.
		BroadcastMessage("TurnCollider", _state);
	}

	/// <summary>
	/// These caches have to be filled before TurnRegDoll or CheckVelocity iterate them.
	/// </summary>
	protected void GetCachedComponents() {
		cachedCollides = transform.GetComponentsInChildren<Collider>();
		cachedJoints = transform.GetComponentsInChildren<CharacterJoint>();
		cachedRbsComponets =  transform.GetComponentsInChildren<Rigidbody>();
		myCachedRb = GetComponent<Rigidbody>();
		audioSource = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Logs each body's depenetration limit before and after setting it to 0.1, and caps angular
	/// velocity at 50.
	/// </summary>
	void ShowMaxDepenetrationVelocity() {
		foreach(var rb in cachedRbsComponets) {
			Debug.Log(rb.name + ". Max: " + rb.maxDepenetrationVelocity.ToString());
			rb.maxDepenetrationVelocity = 0.1f;
			Debug.Log(rb.name + ". Max: " + rb.maxDepenetrationVelocity.ToString());
			rb.maxAngularVelocity = 50;
		}
	}

	/// <summary>
	/// Receives the Vector2 from Move converted to a Vector3 with z equal to 0.
	/// </summary>
	protected void AnimatePositionChange(Vector3 _moveDirection) {
		animationController.MoveAnimation(_moveDirection);
	}

	/// <summary>
	/// This only queues the shot. FixedUpdate fires it once the facing condition holds.
	/// </summary>
	public virtual void ShootPressed() {
		BeginShootActivity();
	}

	protected virtual void BeginShootActivity() {
		INeedToShoot = true;
		INeedToRotate = true;
	}

	/// <summary>
	/// Throw is checked first on every step. Each action needs its flag set, facing within 5
	/// degrees of the anchor, and CanToShoot returning true. The flags are cleared as soon as
	/// dispatch is scheduled, so each request fires once.
	/// </summary>
	protected void Shoot() {
		Throw();
		if (!INeedToShoot)
			return;
		
		float angle = Vector3.Angle(transform.forward, directionAnchor.forward);
		// For example, at 7 degrees off the call returns, and Rotate narrows the gap before the
		// check repeats on the next step.
		if (angle > 5)
			return;

		if (!CanToShoot())
			return;
		// Dispatch waits until the end of the frame. The this != null test skips the call if Unity
		// has destroyed the object during that wait.
		StartCoroutine(WaitOneFrame(() => { if (this != null) MainInGameLogic.GetInstance().Shoot(this); }));
		INeedToShoot = false;
		INeedToRotate = false;
	}

	/// <summary>
	/// Goes through the same gates as shooting in Throw, then calls Shoot with the throw argument
	/// set to true.
	/// </summary>
	public void BeginThrowGrenade() {
		
		INeedToRotate = true;
		INeedToThrow = true;
	}

	protected void Throw() {
		if (!INeedToThrow)
			return;
		float angle = Vector3.Angle(transform.forward, directionAnchor.forward);
		if (angle > 5)
			return;
		
		if (!CanToShoot())
			return;
		StartCoroutine(WaitOneFrame(() => MainInGameLogic.GetInstance().Shoot(this, true)));
		INeedToThrow = false;
		INeedToRotate = false;
	}

	IEnumerator WaitOneFrame(Action _method) {
		yield return new WaitForEndOfFrame();
		_method.Invoke();
	}

	/// <summary>
	/// The base version never blocks. Subclasses override it to add ammo or state checks.
	/// </summary>
	protected virtual bool CanToShoot() {
		return true;
	}

	/// <summary>
	/// A repeat call on a dead character does nothing. Setting the state to Dead stops Update and
	/// movement, and the anchor is destroyed 0.1 s later. Loot is attempted for any fraction other
	/// than Player, but PlaceLoot then drops it only for Foe.
	/// </summary>
	public virtual void Die() {
		if (characterState == CharacterStates.Dead)
			return;
		TurnRegDoll(true);

		SetPlayerState(CharacterStates.Dead);

		Destroy(directionAnchor.gameObject, 0.1f);
		CameraFoVService.AddTransformToRemove(transform);
		EventManager.Invoke(new EventManager.SimpleEvent(EventManager.SimpleEvent.EventType.NPC_Death, gameObject));
		OnDie.Invoke();

		//check for loot
		if (GetComponent<CharacterMain>().myFraction != Fraction.Player)
			PlaceLoot();

	}

	/// <summary>
	/// Only the Active state lets Update and FixedUpdate move, rotate and shoot.
	/// </summary>
	protected virtual bool NeedToUpdateThisObject() {

		if (characterState == CharacterStates.Active) {
			return true;
		}

		return false;
	}

	protected virtual void SetPlayerState(CharacterStates _state) {
		characterState = _state;
	}

	public virtual Ray GetFireRay() {
		return calculatedFireRay;
	}

	public void SetFireRay(Ray _ray) {
		calculatedFireRay = _ray;
	}
	#endregion

	protected void ServePhysx() {
		if (myCachedRb.angularVelocity.magnitude > 0f) {
			myCachedRb.angularVelocity = Vector3.zero;
		}

	}

	#region virtualMethods
	/// <summary>
	/// The base multiplier is always 1. Overrides can scale rotation by swipe speed.
	/// </summary>
	protected virtual float GetRotateSpeedKFromSwipeSpeed(Vector3 _rotVector, float deltaTime) {
		return 1f;
	}

	/// <summary>
	/// Copies only the two speed settings, from _in to _out.
	/// </summary>
	protected void CopyControllerProperties(RootCharacterController _out, RootCharacterController _in) {
		_out.moveSpeed = _in.moveSpeed;
		_out.rotateSpeed = _in.rotateSpeed;
	}

	protected virtual void CharacterInitializaion() {
		;
	}

	/// <summary>
	/// The child is looked up only while directionAnchor is null, so after Start later calls do
	/// nothing in the base class. _aimState is ignored here.
	/// </summary>
	protected virtual void SetupAnchors(bool _aimState) {
		if (directionAnchor == null)
			directionAnchor = transform.FindChild("DirectionAnchor");
	}

	public Transform GetAnchor() {
		return directionAnchor;
	}

	#endregion

	#region WeaponController
	public virtual void TakeWeapon(GameObject _weaponPrefab, Action<int, int> _method = null) {
		StartCoroutine(ChangeWeaponProcess(_weaponPrefab, _method));
	}
	/// <summary>
	/// Loads the prefab from "weaponprefabs/" plus the name, then runs the same swap as the prefab
	/// overload.
	/// </summary>
	public virtual void TakeWeapon(string _weaponName, Action<int, int> _method = null) {
		GameObject weaponPrefab = ResourceManager.instance.GetResource("weaponprefabs/" + _weaponName).data.GetObject() as GameObject;
		TakeWeapon(weaponPrefab, _method);
	}

	/// <summary>
	/// A response that is not OK is logged, and the clip lookup still continues.
	/// </summary>
	public void PlaySound(string resName, float pos = 0) {
		var response = ResourceManager.instance.GetResource(resName);
		if (response.responseType != ResourceManager.ResponseType.OK) {
			Debug.LogError(response.errMsg);
		}
		var audioClip = response.data.GetObject() as AudioClip;
		audioSource.PlaySound(audioClip, pos);
	}

	/// <summary>
	/// The swap runs in this order: wait while the old weapon is not Normal, lock the player
	/// controls, hide and destroy the old weapon after 1 s, then create the new one under
	/// "weapon_end". After that it initializes the weapon with the abilities for the prefab's name,
	/// shows it, marks it Normal after 1 s, restores controls and reloads if it is empty.
	/// </summary>
	IEnumerator ChangeWeaponProcess(GameObject _weaponPrefab, Action<int, int> _method = null) {
		string resName = "audio/weapons/deploy2";
		PlaySound(resName);
		var curWeapon = GetComponent<CharacterMain>().currentWeapon;
		if (curWeapon != null) {
			while (curWeapon.weaponState != Weapon.State.Normal)
				yield return new WaitForSeconds(0.1f);
		}

		if (myType == CharacterType.Player) {
			MainController.instance.SetControlActive("Hide", false, true);
			MainController.instance.SetControlActive("Aim", false, true);
			MainController.instance.SetControlActive("Throw", false, true);
			MainController.instance.SetControlActive("FireControl", false, true);
			MainController.instance.SetControlActive("Reload", false, true);
			MainController.instance.SetControlActive("ChangeWeapon", false, true);
		}

		if (curWeapon != null) {
			curWeapon.weaponState = Weapon.State.Replacing;
			animationController.HideWeaponAnimation();
			yield return new WaitForSeconds(1f);
			// Checked again because the old weapon may have been destroyed during the one-second
			// wait.
			if ((curWeapon != null) && (curWeapon.gameObject != null))
				Destroy(curWeapon.gameObject);
		}


		GameObject weaponAnchor = transform.SearchHierarchyForChild("weapon_end").gameObject;
		// Passing false keeps the prefab's local position and rotation relative to the anchor.
		GameObject weapon = Instantiate(_weaponPrefab, weaponAnchor.transform, false);

		GetComponent<CharacterMain>().currentWeapon = weapon.GetComponent<WeaponBase>();

		if (myType == CharacterType.Player) {
			var wpName = GetComponent<CharacterMain>().currentWeapon.weaponName;
			MainController.instance.GetControllerByName("Reload").ChangeIconStyle(wpName);
		}
		weapon.GetComponent<WeaponBase>().Initialize(gameObject, MainInGameLogic.GetInstance().mainvariables.weaponAbilitiesSet.GetAbilities(_weaponPrefab.GetComponent<WeaponBase>().weaponName), _method);

		resName = "audio/weapons/deploy1";
		PlaySound(resName);
		animationController.ShowWeaponAnimation();
		yield return new WaitForSeconds(1f);

		weapon.GetComponent<WeaponBase>().weaponState = Weapon.State.Normal;

		if (myType == CharacterType.Player) {
			MainController.instance.SetControlActive("Hide", true, true);
			MainController.instance.SetControlActive("Aim", true, true);

			// Not hiding restores Throw and FireControl. Hiding while aiming restores only
			// FireControl. Hiding without aiming restores neither.
			if (!amIHiding) {
				MainController.instance.SetControlActive("Throw", true, true);
				MainController.instance.SetControlActive("FireControl", true, true);
			}
			else {
				if (amIaiming)
				MainController.instance.SetControlActive("FireControl", true, true);
			}
			MainController.instance.SetControlActive("Reload", true, true);
			MainController.instance.SetControlActive("ChangeWeapon", true, true);
		}

		if (GetComponent<CharacterMain>().characterWeaponsSet.GetAmmo(weapon.GetComponent<WeaponBase>().weaponName).rounds < 1)
			Reload();
	}

	/// <summary>
	/// Reads the player's weapon list and keeps only the usable entries. It returns _weaponName if
	/// that matches a lowercased entry, and otherwise the first entry lowercased. For example, with
	/// [Pistol, Rifle], "rifle" returns "rifle" but "Rifle" returns "pistol".
	/// </summary>
	public string GetAvailableWeapon(string _weaponName) {
		if (myType != CharacterType.Player) {
			Debug.LogError("Weapon availability is not allowed for NPC");
		}
		string result;
		List<Weapon.WeaponResource> wps = MainController.instance.GetPlayer().GetComponent<CharacterMain>().characterWeaponsSet.weaponResources;
		var availableWeaponsArray = wps.Where((Weapon.WeaponResource wp) => wp.IsWeaponCanBeUsed()).Select(wp => wp.inGameWeaponName).ToArray();
		if (availableWeaponsArray.Length < 1) {
			Debug.LogError("CycleChangeWeapon no available wps");
		}
		result = availableWeaponsArray[0].ToLower();
		for (int i = 0; i < availableWeaponsArray.Length; i++) {
			if (_weaponName == availableWeaponsArray[i].ToLower())
				result = _weaponName;
		}

		return result;
	}

	/// <summary>
	/// Picks the usable weapon after the current one and skips "throwweapon". For example, with
	/// [pistol, throwweapon, rifle] and pistol current, the result is rifle. The last weapon never
	/// matches in the loop, so the choice wraps to the first entry.
	/// </summary>
	public virtual void CycleChangeWeapon(Action<int, int> _method = null) {
		if (myType != CharacterType.Player) {
			Debug.LogError("Weapon availability is not allowed for NPC");
		}
		CharacterMain ch = gameObject.GetComponent<CharacterMain>();
		string curWeapon = ch.currentWeapon.weaponName.ToLower();
		List<Weapon.WeaponResource> wps = MainController.instance.GetPlayer().GetComponent<CharacterMain>().characterWeaponsSet.weaponResources;
		var availableWeaponsArray = wps.Where((Weapon.WeaponResource wp) => wp.IsWeaponCanBeUsed()).Select(wp => wp.inGameWeaponName).ToArray();
		string newWeapon = null;

		if (availableWeaponsArray.Length < 1) {
			Debug.LogError("CycleChangeWeapon no available wps");
		}
		for(int i = 0; i < availableWeaponsArray.Length - 1; i++) {
			if (curWeapon == availableWeaponsArray[i].ToLower()) {
				newWeapon = availableWeaponsArray[i+1].ToLower();
			}
			// Runs on every iteration. When no weapon follows the throw weapon, the index past the
			// end throws, which the catch turns into null, and the method falls back to the first
			// entry.
			if (newWeapon == "throwweapon") {
				try {
					newWeapon = availableWeaponsArray[i+2].ToLower();
				}
				catch (Exception) {
					newWeapon = null;
				}
			}
		}
		if (newWeapon == null) {
			newWeapon = availableWeaponsArray[0];
		}

		TakeWeapon(newWeapon, _method);
	}

	public virtual void Reload() {
		WeaponBase weapon = GetComponent<CharacterMain>().currentWeapon;
		weapon.Reload();
	}
	#endregion
	#region Hide
	/// <summary>
	/// hidingPlace is recorded for any HideZone. possibleHiding is set only when the zone allows
	/// this fraction or All.
	/// </summary>
	public void OnHideZoneEnter(Collider other) {

		HideZone hz = other.gameObject.GetComponent<HideZone>();
		if (hz != null) {
			hidingPlace = other.gameObject;
			if ((GetComponent<CharacterMain>().myFraction == hz.allowedFraction) || (hz.allowedFraction == Fraction.All)) {
				possibleHiding = hz.zoneIs;
			}
		}
		
	}

	public void OnHideZoneExit(Collider other) {
		// StartCoroutine runs HideProcess synchronously up to its first yield. So hidingPlace and
		// possibleHiding are read before the lines below clear them.
		if (amIHiding)
			ForceUnhide();
		HideZone hz = other.gameObject.GetComponent<HideZone>();
		if (hz != null) {
			hidingPlace = null;
			possibleHiding = HidingPlaceType.none;
		}

	}

	public void Hide() {
		StartCoroutine(HideProcess());
	}

	public void ForceUnhide() {
		if (amIHiding) {
			// If a zone exit has already cleared possibleHiding, the cached type is restored so
			// that HideProcess does not stop at its none check.
			if (possibleHiding == HidingPlaceType.none) {
				possibleHiding = cachedPossibleHiding;
			}
			if (myType == CharacterType.Player)
				MainController.instance.GetControllerByName("hide").SetHighLighted(false);
			Hide();
		}

	}

	/// <summary>
	/// Each call flips between entering and leaving cover. Controls stay disabled for the
	/// one-second transition.
	/// </summary>
	protected IEnumerator HideProcess() {
		if (possibleHiding == HidingPlaceType.none) {
			yield break;
		}
		// Leaving the zone clears possibleHiding during the wait, so the place type is kept here.
		HidingPlaceType hidingPlaceType = possibleHiding;
		bool controllerTurnOn = false;
		if (myType == CharacterType.Player) {
			MainController.instance.SetControlActive("FireControl", controllerTurnOn, true);
			MainController.instance.SetControlActive("Reload", controllerTurnOn, true);
			MainController.instance.SetControlActive("ChangeWeapon", controllerTurnOn, true);
			MainController.instance.SetControlActive("Aim", controllerTurnOn, true);
			MainController.instance.SetControlActive("Hide", controllerTurnOn, true);
			MainController.instance.SetControlActive("Throw", controllerTurnOn, true);
			MainController.instance.TurnJoystic(controllerTurnOn);
		}

		amIHiding = !amIHiding;
		if (amIHiding)
			cachedPossibleHiding = possibleHiding;
		else
			cachedPossibleHiding = HidingPlaceType.none;

		// The collider shrinks at once when entering cover. When leaving, it is restored only
		// after the wait.
		if (amIHiding)
			ChangeCollider(amIHiding, possibleHiding);


		if (myType == CharacterType.Player) {
			SetupAnchors(false);
			MainController.instance.GetPlayerCamera().GetComponent<MainCameraLogic>().SetFovAngle(false);
		}


		// When leaving cover while aiming, the hide animation call is skipped.
		if (!amIHiding && amIaiming) {
			//animation already playing, so no need to duplicate action
		}
		else {
			animationController.HideAnimation(possibleHiding, amIHiding);
		}

		amIaiming = false;
		if (myType == CharacterType.Player)
			MainController.instance.GetControllerByName("aim").SetHighLighted(false);
		// With an "Anchor" child, entering cover stores three targets: the hide spot, the optional
		// shoot spot and the current position to return to. The move to the hide spot then starts
		// over 0.5 s. Without that child, no movement happens.
		if (amIHiding) {
			var hideAnchor = hidingPlace.transform.FindChild("Anchor");
			var shootAnchor = hidingPlace.transform.FindChild("ShootAnchor");
			if (hideAnchor != null) {

				if (shootAnchor == null)
					Debug.LogError("No shootAnchor in hiding place", false);
				hideDestinationAnchor = new DestinationAnchor(hideAnchor.transform.position);
				fireDestinationAnchor = shootAnchor != null ? new DestinationAnchor(shootAnchor.transform.position) : null;
				destinationAnchor = hideDestinationAnchor;
				normalPositionDestinationAnchor = new DestinationAnchor(transform.position);
				destinationAnchor.StartMoving(0.5f);
			}
			else {
				destinationAnchor = null;
				hideDestinationAnchor = null;
				fireDestinationAnchor = null;
			}
		}
		else {
			var hideAnchor = hidingPlace.transform.FindChild("Anchor");
			var shootAnchor = hidingPlace.transform.FindChild("ShootAnchor");
			if (hideAnchor != null) {
				if (shootAnchor == null)
					Debug.LogError("No shootAnchor in hiding place", false);
				// Returns to the position saved when entering cover.
				destinationAnchor = normalPositionDestinationAnchor;
				destinationAnchor.StartMoving(0.5f);
			}
			else
				destinationAnchor = null;
		}
		yield return new WaitForSeconds(1f);

		if (!amIHiding) {
			ChangeCollider(amIHiding, hidingPlaceType);
		}

		// While hiding, FireControl, the joystick and Throw stay off. Aim, Reload, ChangeWeapon
		// and Hide come back.
		controllerTurnOn = true;
		if (myType == CharacterType.Player) {
			if (!amIHiding)
				MainController.instance.SetControlActive("FireControl", controllerTurnOn, true);
			MainController.instance.SetControlActive("Reload", controllerTurnOn, true);
			MainController.instance.SetControlActive("ChangeWeapon", controllerTurnOn, true);
			MainController.instance.SetControlActive("Aim", controllerTurnOn, true);
			if (!amIHiding)
				MainController.instance.TurnJoystic(controllerTurnOn);
			if (!amIHiding)
				MainController.instance.SetControlActive("Throw", controllerTurnOn, true);
			MainController.instance.SetControlActive("Hide", controllerTurnOn, true);
		}
		yield return null;
	}

	/// <summary>
	/// Holds the capsule's original centre height and height. It is filled only for Horizontal
	/// cover.
	/// </summary>
	SavedCapsuleColliderParams savedCapsuleColliderParams;
	class SavedCapsuleColliderParams {
		public float yOffset;
		public float height;
	}

	/// <summary>
	/// Acts only on Horizontal cover. Hiding sets the capsule to centre y 0.5 and height 1, so it
	/// spans local y 0 to 1. Unhiding restores the saved values.
	/// </summary>
	void ChangeCollider(bool _hiding, HidingPlaceType _hidingPlaceType){
		if (_hidingPlaceType != HidingPlaceType.Horizontal)
			return;
		CapsuleCollider cc = GetComponent<CapsuleCollider>();
		if (_hiding) {
			savedCapsuleColliderParams = new SavedCapsuleColliderParams() {
				yOffset = cc.center.y,
				height = cc.height
			};
			cc.center = new Vector3(cc.center.x, 0.5f, cc.center.z);
			cc.height = 1f;
		}
		else {
			cc.center = new Vector3(cc.center.x, savedCapsuleColliderParams.yOffset, cc.center.z);
			cc.height = savedCapsuleColliderParams.height;
			savedCapsuleColliderParams = null;

		}
	}
	#endregion

	#region AimControl
	/// <summary>
	/// A target position with timing. Move consumes it while needToMove is true.
	/// </summary>
	public class DestinationAnchor {
		public bool needToMove;
		public Vector3 moveToAnchor;
		public float duration;
		public float StartTimer;

		public DestinationAnchor(Vector3 _newPosition, float _duration = 0.5f) {
			needToMove = false;
			duration = _duration;
			moveToAnchor = _newPosition;
		}

		/// <summary>
		/// Passing 0 keeps the current duration. For example, StartMoving() keeps the constructor's
		/// 0.5 s.
		/// </summary>
		public void StartMoving(float _duration = 0) {
			StartTimer = Time.time;
			if (_duration != 0)
				duration = _duration;
			needToMove = true;
		}
	}

	/// <summary>
	/// Outside cover, this only sets the flag and the highlight. In cover, Aim is disabled at once
	/// and re-enabled after 0.5 s of game time. Aiming moves to the shoot spot with FireControl on.
	/// Stopping moves back to the hide spot with FireControl off.
	/// </summary>
	public virtual void ChangePlayerAimingState(bool _state) {
		amIaiming = _state;
		if (myType == CharacterType.Player)
			MainController.instance.GetControllerByName("aim").SetHighLighted(_state);
		if (amIHiding) {
			if (myType == CharacterType.Player) {
				MainController.instance.SetControlActive("Aim", false, true);
			}
			if (_state) {
				if (fireDestinationAnchor != null) {
					destinationAnchor = fireDestinationAnchor;
					destinationAnchor.StartMoving();
				}
				if (myType == CharacterType.Player) {
					//if control inactive - Aim control activates, but it need to be inactive
					StartCoroutine(Extensions.WaitTime(this, 0.5f, () => {
						MainController.instance.SetControlActive("FireControl", true, true);
						MainController.instance.SetControlActive("Aim", true, true);
					}, TimeType.GameTime));
				}
				animationController.HideAnimation(possibleHiding, !amIHiding);
			}
			else {
				if (hideDestinationAnchor != null) {
					destinationAnchor = hideDestinationAnchor;
					destinationAnchor.StartMoving();
				}
				if (myType == CharacterType.Player) {
					//if control inactive - Aim control activates, but it need to be inactive
					StartCoroutine(Extensions.WaitTime(this, 0.5f, () => {
						MainController.instance.SetControlActive("FireControl", false, true);
						MainController.instance.SetControlActive("Aim", true, true);
						}, TimeType.GameTime));
				}
				animationController.HideAnimation(possibleHiding, amIHiding);
			}
		}
	}

	/// <summary>
	/// Move reads this current target. The other three are the targets swapped into it.
	/// </summary>
	public DestinationAnchor destinationAnchor;
	protected DestinationAnchor normalPositionDestinationAnchor;
	protected DestinationAnchor fireDestinationAnchor;
	protected DestinationAnchor hideDestinationAnchor;

	/// <summary>
	/// Returns the angle between the look direction and its horizontal projection, negative when
	/// looking up. For example, direction (0,1,1) gives -45. A zero direction returns 0.
	/// </summary>
	public virtual float GetHorizontAimAngle() {
		if (eyeLookDirection.direction == Vector3.zero)
			return 0f;
		UnityEngine.Debug.DrawRay(eyeLookDirection.origin, eyeLookDirection.direction * 30f);
		
		Vector3 flatEyeLookDirection = Vector3.ProjectOnPlane(eyeLookDirection.direction, Vector3.up);
		float angle = Vector3.Angle(flatEyeLookDirection, eyeLookDirection.direction) * (eyeLookDirection.direction.y > flatEyeLookDirection.y ? -1 : 1);//return angle of +,-
		return angle;
	}

	#endregion
	/// <summary>
	/// Drops loot only for Foe. Money spawns now and the weapon loot 0.3 s later. The weapon name
	/// is read before the delay.
	/// </summary>
	void PlaceLoot() {
		var ch = GetComponent<CharacterMain>();
		if (ch.myFraction != Fraction.Foe)
			return;
		string lootName = ch.currentWeapon.weaponName;
		int moneyCount = GetLootMoneyCount(ch);
		BornLoot("money").GetComponent<LootItem>().SetMoneyCount(moneyCount);
		StartCoroutine(Extensions.WaitTime(this, 0.3f, () => {
			BornLoot(lootName);
		}, TimeType.GameTime));
	}

	int GetLootMoneyCount(CharacterMain _characterMain) {
		// The integer overload excludes its maximum, so the result is 50 to 199. The argument is
		// not used.
		return UnityEngine.Random.Range(50, 200);
	}

	GameObject BornLoot(string lootName) {
		string fullPathName = "prefabs/loot/" + lootName;
		GameObject prefab = ResourceManager.instance.GetResourceItemAsObject(fullPathName) as GameObject;
		// Spawns 1.4 units above the character and registers the item with the loot manager.
		GameObject loot = Instantiate(prefab, transform.position + Vector3.up * 1.4f, Quaternion.identity);
		MainInGameLogic.GetInstance().lootManager.AddLootItem(loot);
		return loot;
	}

	#region InactiveState
	/// <summary>
	/// Waits out the death delay plus 0.1 s, then plays the get-up. After the animation's length it
	/// restores physics, the Active state and the revive health.
	/// </summary>
	public virtual IEnumerator InactiveAction(float persDeadDelay, float reviveHealth) {
		//set persons death
		yield return new WaitForSeconds(persDeadDelay + 0.1f);
		float wakeUpDelay = WakeUp();
		yield return new WaitForSeconds(wakeUpDelay);
		TurnInGamePhysic(true);
		characterState = CharacterStates.Active;
		GetComponent<CharacterMain>().SetHealth(reviveHealth);
	}

	/// <summary>
	/// TurnRegDoll(false) turns in-game physics on, and the next line turns it off again for the
	/// get-up. InactiveAction re-enables it afterwards.
	/// </summary>
	protected float WakeUp() {
		TurnRegDoll(false);
		TurnInGamePhysic(false);
		return animationController.GetUp();
	}
	#endregion
	#region delegates
	/// <summary>
	/// These set the same control states as the delayed lambdas in ChangePlayerAimingState: aiming
	/// on one side, and not aiming on the other.
	/// </summary>
	static void FireControlModeOne() {
		MainController.instance.SetControlActive("FireControl", true, true);
		MainController.instance.SetControlActive("Aim", true, true);
	}
	static void FireControlModeTwo() {
		MainController.instance.SetControlActive("FireControl", false, true);
		MainController.instance.SetControlActive("Aim", true, true);
	}
	#endregion

}
