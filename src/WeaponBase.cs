/*
 * Implements the shared behaviour of a character's weapon. It binds to an owner character, fires
 * rays with accuracy-based spread, applies damage, tracks ammo and runs the reload coroutine.
 * Initialize must run first: it caches the owner's controller, CharacterMain, audio source and
 * rounds callback, and creates a detached copy of the fire point. That copy follows the model's
 * fire point on every animator late update. Ammo lives in the owner's characterWeaponsSet keyed by
 * weaponName, so shooting, decrementing, reloading and refreshing all read and write that one
 * WeaponResource and report changes through onRoundsChange. Virtual members let derived weapons
 * replace the firing and reloading steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = Service.Debug;

/// <summary>
/// Base class for weapon logic
/// </summary>
public class WeaponBase : MonoBehaviour
{
	public enum WeaponClassType
	{
		none,
		Gun,
		Rifle,
		assaultRifle,
		RocketLauncher,
		Grenade,
	}



	/// <summary>
	/// Set in Initialize from the owner's CharacterMain.myType. Player owners get HUD controls
	/// toggled during reload and have their round totals saved to cached game data.
	/// </summary>
	public CharacterType ownerType {
		get;
		protected set;
	}


	public string weaponName;

	/// <summary>
	/// Becomes Reloading for the duration of ReloadProcess. Shoot only fires while it is Normal, so
	/// it cannot fire mid-reload.
	/// </summary>
	public Weapon.State weaponState = Weapon.State.Normal;
	protected Weapon.Abilities weaponAbilities;
	/// <summary>
	/// Time.time of the last shot; IsWeaponReadyToShot allows a new shot only once 1 / shotSpeed
	/// seconds have passed since it.
	/// </summary>
	protected float lastFireTime = 0;

	protected AudioSource audioSource;
	protected GameObject owner;
	protected RootCharacterController ownerController;
	protected CharacterMain ownerMain;
	protected float lastActionPauseDecrementTimer = 0; 	// Check pause timer
	/// <summary>
	/// Receives (rounds in clip, reserve rounds) on Initialize, after every reload, after every
	/// shot's decrement and on AmmoShowCountRefresh. It may be null, so every call is guarded.
	/// </summary>
	protected Action<int, int> onRoundsChange;



	//Cached 
	protected GameObject cachedWeaponFirePoint;
	/// <summary>
	/// A copy of the fire point, made in Initialize at the scene root and moved onto the real fire
	/// point each late update, so effects parented to it follow the animated barrel. It is
	/// destroyed half a second after the weapon.
	/// </summary>
	protected GameObject lerpedFirePoint;


	//WeaponsNames - AmmoTypes dictionary
	static Dictionary<string, int> gs;


	void OnDisable()
	{
	}

	void OnDestroy()
	{
		// Detaches the late-update callback so the animation controller no longer moves this
		// weapon's fire point copy once the weapon is gone.
		owner.GetComponent<AnimationController>().OnLateUpdate -= OnAnimatorLateUpdate;
		Destroy(lerpedFirePoint, 0.5f);
	}

	/// <summary>
	/// Lowercases weaponName and maps it to a broad class. For example "AK47" becomes "ak47" and
	/// yields assaultRifle, "silencer" counts as Gun, and an unknown name logs an error and returns
	/// none.
	/// </summary>
	public WeaponClassType GetWeaponClassType()
	{
		WeaponClassType _weaponClassType = WeaponClassType.none;
		switch (weaponName.ToLower())
		{
			case "silencer":
			case "gun":
				_weaponClassType = WeaponClassType.Gun;
				break;
			case "rifle":
				_weaponClassType = WeaponClassType.Rifle;
				break;
			case "uzi":
			case "shotgun":
			case "tes9":
			case "ak47":
			case "m16":
				_weaponClassType = WeaponClassType.assaultRifle;
				break;
			case "throwweapon":
				_weaponClassType = WeaponClassType.Grenade;
				break;
			case "rocketlauncher":
				_weaponClassType = WeaponClassType.RocketLauncher;
				break;
			default:
				Debug.LogError("Invalid weaponName " + weaponName, false);
				break;
		}
		return _weaponClassType;
	}

	public virtual Weapon.State GetWeaponState()
	{
		return Weapon.State.Normal;
	}

	public virtual GameObject GetOwner()
	{
		return owner;
	}

	public virtual IEnumerator ReloadProcess()
	{
		// If the character is both aiming and hiding, aiming is cancelled and half a second passes
		// before the reload itself starts.
		RootCharacterController controller = ownerController;
		//если мы прячемся и целимся вместе - отменяем выцеливание перед перезарядкой
		if (controller.amIaiming && controller.amIHiding) {
			controller.ChangePlayerAimingState(false);
			yield return new WaitForSeconds (0.5f);
		}

		//вычисляем активный ли FireControl перед перезагрузкой (отключался ли в прошлый раз или нет )
		bool fireContolActiveFlag = MainController.instance.GetControlActive ("FireControl");

		// The FireControl state read just above is what gets restored later, so a control that was
		// already off before the reload stays off afterwards.
		weaponState = Weapon.State.Reloading;
		Weapon.WeaponResource weaponAmmo = ownerMain.characterWeaponsSet.GetAmmo(weaponName);
		// With a full clip (rounds >= clipVol) the coroutine ends at once with the state back at
		// Normal, before any controls are touched.
		if (weaponAmmo.rounds >= weaponAbilities.clipVol)
		{
			weaponState = Weapon.State.Normal;
			yield break;
		}

		// For the player, six controls are switched off during the reload. Each later exit path
		// switches them back on.
		if (ownerType == CharacterType.Player) {
			MainController.instance.SetControlActive ("Hide", false, outgame: true);
			MainController.instance.SetControlActive ("Aim", false, outgame: true);
			MainController.instance.SetControlActive ("Throw", false, outgame: true);
			MainController.instance.SetControlActive ("FireControl", false, outgame: true);
			MainController.instance.SetControlActive ("Reload", false, outgame: true);
			MainController.instance.SetControlActive ("ChangeWeapon", false, outgame: true);
		}

		//если перезариваемся мы, и у нас запаса патроонов нет - и выходим
		if (ownerMain.myType == CharacterType.Player && weaponAmmo.allHavingrounds < 1)
		{
			// The player has no reserve: controls are restored, Throw stays off while hiding, and
			// the Aim controller value is re-sent if the player is still aiming.
			weaponState = Weapon.State.Normal;
			MainController.instance.SetControlActive("Hide", true, outgame: true);
			MainController.instance.SetControlActive("Aim", true, outgame: true);
			if (!ownerController.amIHiding)
				MainController.instance.SetControlActive("Throw", true, outgame: true);
			MainController.instance.SetControlActive("FireControl", fireContolActiveFlag, outgame: true);
			MainController.instance.SetControlActive("Reload", true, outgame: true);
			MainController.instance.SetControlActive("ChangeWeapon", true, outgame: true);
			if (ownerController.amIaiming)
			{
				MainController.instance.ControllerValueChange(MainController.ControllerType.Aim, null);
			}
			yield break;
		}

		// The sound and reload animation start, then the ammo transfer waits a fixed one second.
		PlayReloadSound();
		ownerController.GetAnimationController().ReloadAnimation();
		yield return new WaitForSeconds(1);






		//Ammo transfer process
		int roundsToAdd = Mathf.Min(weaponAbilities.clipVol - weaponAmmo.rounds, weaponAmmo.allHavingrounds);
		// The transfer is the smaller of the clip's free space and the reserve. For example
		// clipVol 30, rounds 12 and reserve 10 give min(18, 10) = 10, leaving 22 in the clip and 0
		// in reserve.
		weaponAmmo.rounds += roundsToAdd;
		weaponAmmo.allHavingrounds -= roundsToAdd;

		if (ownerType == CharacterType.Player) { //если оружие игрока и это сцена обучения, то добевукемся патронов на всё кол-во патронов в обойме
			// In the first scene the player's reserve is topped back up to at least one full clip,
			// e.g. clipVol 30 with reserve 4 becomes 30, so reloading there never runs dry.
			if(Service.MiscMethodes.IsFirstScene()) {
				int clipvol = weaponAbilities.clipVol;
				if (weaponAmmo.allHavingrounds < clipvol) {
					weaponAmmo.allHavingrounds = clipvol;
				}
			}
		}

		if(onRoundsChange != null)
			onRoundsChange(weaponAmmo.rounds, weaponAmmo.allHavingrounds);

		if (ownerType == CharacterType.Player) {
			MainController.instance.SetControlActive ("Hide", true, outgame: true);
			MainController.instance.SetControlActive ("Aim", true, outgame: true);

			if( ! ownerController.amIHiding)			//если не прячемся  то активируем бросание
				MainController.instance.SetControlActive ("Throw", true, outgame: true);

			MainController.instance.SetControlActive ("FireControl", fireContolActiveFlag, outgame: true);
			MainController.instance.SetControlActive ("Reload", true, outgame: true);
			MainController.instance.SetControlActive ("ChangeWeapon", true, outgame: true);
		}

		
		// Normal returns only after the wait and transfer, so Shoot stays blocked for the whole
		// reload.
		weaponState = Weapon.State.Normal;
	}

	/// <summary>
	/// weaponName must already be set, because ammo lookups and the fire point copy's name use it.
	/// The callback gets the current ammo once so any display starts correct.
	/// </summary>
	public virtual void Initialize(GameObject _owner, Weapon.Abilities _abilities, Action<int, int> _onRoundsChange = null)
	{
		owner = _owner;
		ownerController = owner.GetComponent<RootCharacterController>();
		ownerMain = owner.GetComponent<CharacterMain>();
		ownerType = ownerMain.myType;

		weaponAbilities = _abilities;

		audioSource = _owner.GetComponent<AudioSource>();
		onRoundsChange = _onRoundsChange;
		if(_onRoundsChange != null)
		{
			_onRoundsChange(ownerMain.characterWeaponsSet.GetAmmo(weaponName).rounds, ownerMain.characterWeaponsSet.GetAmmo(weaponName).allHavingrounds);
		}

		//Get firepoint by iterating  
		if (weaponName != "throwweapon") {
			// Any exception while finding "firepoint" or copying it is caught and logged. This can
			// leave lerpedFirePoint null, which WeaponEffect checks for.
			try{
				cachedWeaponFirePoint = transform.SearchHierarchyForChild( "firepoint" , true ).gameObject;
				owner.GetComponent<AnimationController>().OnLateUpdate+=OnAnimatorLateUpdate;

				lerpedFirePoint = GameObject.Instantiate(cachedWeaponFirePoint, cachedWeaponFirePoint.transform.position, cachedWeaponFirePoint.transform.rotation);
				lerpedFirePoint.name = "LFP_" + weaponName + "_" + owner.name;
			}catch{
				Debug.LogError("Can't find firepoint in weapon " + weaponName, false);
			}
		}
	}

	private void OnAnimatorLateUpdate()
	{
		// Runs after animation so the detached copy matches the animated weapon's pose for that
		// frame.
		lerpedFirePoint.transform.position = cachedWeaponFirePoint.transform.position;
		lerpedFirePoint.transform.rotation = cachedWeaponFirePoint.transform.rotation;
	}

	public virtual void Shoot(RootCharacterController Shooter)
	{
		// All of these must hold: the fire-rate cooldown, Normal state, an active object, and at
		// least one round in the clip. The clip is read through the Shooter's CharacterMain.
		if (IsWeaponReadyToShot() &&
			weaponState == Weapon.State.Normal &&
			gameObject.activeSelf &&
			Shooter.gameObject.GetComponent<CharacterMain>().characterWeaponsSet.GetAmmo(weaponName).rounds > 0)
		{
			ShootProcess(Shooter);
		}
	}

	protected void PlayShootSound()
	{
		// The path comes from weaponName, e.g. "m16" plays "audio/weapons/m16_shot"; reload uses
		// the "_reload" suffix the same way.
		string resName = "audio/weapons/" + weaponName + "_shot";
		PlaySound(resName);
	}

	protected void PlayReloadSound()
	{
		string resName = "audio/weapons/" + weaponName + "_reload";
		PlaySound(resName);
	}

	protected void PlaySound(string resName, float pos = 0)
	{
		ownerController.PlaySound(resName, pos);
	}

	protected virtual void ShootProcess(RootCharacterController Shooter)
	{
		// Base firing plays the animation, sound and muzzle effect and notifies the shooter. Ray
		// casting and ammo removal happen in ShootRay and AmmoDecrement instead.
		Shooter.GetAnimationController().ShootAnimation();
		PlayShootSound();
		WeaponEffect();
		Shooter.OnShoot();
	}

	protected void WeaponEffect()
	{
		// For example "ak47" loads "prefabs/weapon_effects/ak47_effect".
		string resName = "prefabs/weapon_effects/" + weaponName + "_effect";
		GameObject prefab = (GameObject)(ResourceManager.instance.GetResourceItemAsObject(resName));

		// The effect is spawned through Extensions.WaitTime with 0.05 in game time. It is parented
		// to the fire point copy so it moves with the barrel, and it is destroyed after 2 seconds.
		// Nothing spawns if the copy is missing.
		StartCoroutine( 
			Extensions.WaitTime(this, 0.05f, () => {
			if (lerpedFirePoint != null) {
				var go = Instantiate(prefab, lerpedFirePoint.transform.position, lerpedFirePoint.transform.rotation);
				go.transform.parent = lerpedFirePoint.transform;
				Destroy(go, 2);
				}}, TimeType.GameTime )
		);
	}

	protected bool IsWeaponReadyToShot()
	{
		// With shotSpeed 4 the gap is 0.25 s, so after a shot at 10.0 the next is allowed only
		// once Time.time passes 10.25.
		if (lastFireTime + 1 / weaponAbilities.shotSpeed < Time.time)
		{
			return true;
		}
		return false;
	}

	protected bool NeedIDrawBullitTrail(RaycastHit _hitInfo) {
		// A trail is drawn only when the hit's root object has no CharacterMain.
		if (_hitInfo.collider.transform.root.GetComponent<CharacterMain>() != null) {
			return false;
		}
		return true;
		
	}

	public void ShootRay(RootCharacterController Shooter)
	{
		// The shooter's fire ray is spread by accuracy, then the nearest hit within 200 units that
		// is not on the owner's side is found. A hit with no collider means a miss and nothing
		// happens.
		Ray ray = ReturnFireRayWithAccuracy(Shooter.GetFireRay(), GetAccuracy());
		RaycastHit hitInfo = GetNearestHitInfoRaycast(ray, 200);
		if (hitInfo.collider == null)
		{
			return;
		}

		ShotResult shotResult = null;
		// The hit collider's TurnMyCollider supplies the ShotResult, with the root object and body
		// part. Without it no damage can be applied.
		TurnMyCollider tmc = hitInfo.collider.transform.GetComponent<TurnMyCollider>();
		if( tmc != null ){
			shotResult = tmc.GetShotResult();
		}

		//Bullet trail
		if (NeedIDrawBullitTrail(hitInfo)) { //если луч не попал в тело персонажа - создаём след от пули и выходим из метода
			// A trail prefab is loaded for each non-character hit. A failed load is logged and the
			// shot ends without a trail.
			ResourceManager.ItemResponse response = ResourceManager.instance.GetResource("prefabs/bullittrail");
			if (response.responseType != ResourceManager.ResponseType.Success){
				Debug.LogError(response.errMsg, true);
				return;
			}
			var bulletTrail = (GameObject)Instantiate(response.data.GetObject(), hitInfo.point, Quaternion.identity);
			Destroy(bulletTrail, 3);
			return;
		}

		//если объект можно получить урон (по сути можно понять, что попали во врага )
		I_ThisObjCanGetDamage hittedObject = (shotResult == null)?null: shotResult.rootGameObject.GetComponent<I_ThisObjCanGetDamage>();
		// Damage needs a damageable root that is not the shooter's own root.
		if (hittedObject != null && Shooter.transform.root.gameObject != shotResult.rootGameObject) {
			float bodyDamageCoef = 1f;

			//Hit
			if (shotResult.hitBodyPart.ToLower() == "headcollider")	//если мы попали в голову  
			{
				bodyDamageCoef = 3;					//то урон будет больше
			}
			hittedObject.GetDamage(weaponAbilities.damage * bodyDamageCoef, gameObject, bodyDamageCoef > 1 ? true : false);		//getdamage

		}
	}

	protected float GetAccuracy()
	{
		// Aimed or normal weapon accuracy is multiplied by the character's accuracy, e.g. 0.8 *
		// 0.5 = 0.4.
		float weaponAccuracy = (ownerController.amIaiming) ? weaponAbilities.accuracyAimed : weaponAbilities.accuracyNorm;
		float finalAccuracy = ownerMain.accuracy * weaponAccuracy;
		return finalAccuracy;
	}

	protected Ray ReturnFireRayWithAccuracy(Ray _ray, float _accuracy)
	{
		_accuracy = Mathf.Clamp01(_accuracy);

		// After clamping to 0..1, the maximum spread per axis is 15 * (1 - accuracy) degrees.
		// Accuracy 0.4 gives ±9 degrees, 1 gives none and 0 gives ±15.
		float maxSpreadAngle = 15 * (1 - _accuracy);
		Vector2 angles = new Vector2(UnityEngine.Random.Range(-maxSpreadAngle, maxSpreadAngle), UnityEngine.Random.Range(-maxSpreadAngle, maxSpreadAngle));
		Vector3 newFireRayDirection = _ray.direction.RotateByAngles(angles);
		Ray newRay = new Ray(_ray.origin, newFireRayDirection.normalized);
		return newRay;
	}

	protected void AmmoDecrement()
	{
		// One round leaves the clip and the new counts are reported. An empty clip schedules
		// Reload after 0.65 in game time. For the player, clip plus reserve is saved, e.g. 1 round
		// and 20 reserve saves 20 and triggers the reload.
		Weapon.WeaponResource weaponAmmo = ownerMain.characterWeaponsSet.GetAmmo(weaponName);
		weaponAmmo.rounds -= 1;

		if (onRoundsChange != null)
		{
			onRoundsChange(weaponAmmo.rounds, weaponAmmo.allHavingrounds);
		}

		if (weaponAmmo.rounds < 1)
		{
			StartCoroutine( 
				Extensions.WaitTime(this, 0.65f, () => {
				Reload();	
				}, TimeType.GameTime )
			);
		}

		if (ownerType == CharacterType.Player)
		{
			int rounds = weaponAmmo.rounds + weaponAmmo.allHavingrounds;
			IngameMoneyWeaponsData data = MainInGameLogic.GetInstance().cachedGameData;
			data.SetNewRoundsValue(this.weaponName, rounds);
		}
	}

	public Weapon.WeaponResource GetWeaponResource()
	{
		return ownerMain.characterWeaponsSet.GetAmmo(weaponName);
	}

	public virtual void AmmoShowCountRefresh()
	{
		Weapon.WeaponResource weaponAmmo = ownerMain.characterWeaponsSet.GetAmmo(weaponName);

		if (onRoundsChange != null) {
			onRoundsChange (weaponAmmo.rounds, weaponAmmo.allHavingrounds);
		}
	}

	protected RaycastHit GetNearestHitInfoRaycast(Ray _ray, float _distance)
	{
		// RaycastAll returns hits in no set order, so the loop keeps the closest one that is not
		// ignored. If none qualifies, a default RaycastHit with a null collider is returned, which
		// callers treat as a miss.
		RaycastHit[] hits = Physics.RaycastAll(_ray, _distance, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore);

		RaycastHit result = new RaycastHit();

		Vector3 origin = _ray.origin;

		float minDist = Mathf.Infinity;
		foreach (RaycastHit hit in hits)
		{
			if (IgnoreThisObject(hit.transform.root.gameObject))
			{
				continue;
			}

			if ((hit.point - origin).magnitude < minDist)
			{
				minDist = (hit.point - origin).magnitude;
				result = hit;
			}
		}

		return result;
	}

	private bool IgnoreThisObject(GameObject _go)
	{
		// Objects without a damage component are never ignored. Damageable ones are ignored when
		// their fraction equals the owner's, which also skips the owner.
		I_ThisObjCanGetDamage targetDamageComponent = _go.GetComponent<I_ThisObjCanGetDamage>();

		if (targetDamageComponent == null)
		{
			return false;
		}

		I_ThisObjCanGetDamage ownerDamageComponent = owner.GetComponent<I_ThisObjCanGetDamage>();

		if (ownerDamageComponent == null) {
			Debug.LogError ("Can't Find owner GetDamage component " + owner.name, true);
		}

		if (owner.GetComponent<I_ThisObjCanGetDamage>().GetMyFraction() == targetDamageComponent.GetMyFraction())
		{
			return true;
		}

		return false;
	}

	public virtual void Reload()
	{
		StartCoroutine(ReloadProcess());
	}

	#region Static
	/// <summary>
	/// gets the type by weapon name.
	/// </summary>
	/// <returns>The type by weapon name.</returns>
	/// <param name="menuWeaponName">Menu weapon name.</param>
	public static Weapon.weaponTypes GetTypeByWeaponName(string menuWeaponName)
	{

		// Menu names map to weapon types, e.g. "pistol" gives gun and "grenade" gives throwweapon.
		// A missing key throws inside the try and becomes none with an error log.
		Dictionary<string, Weapon.weaponTypes> weaponTypeByMenuName = new Dictionary<string, Weapon.weaponTypes>(){
			{"pistol", Weapon.weaponTypes.gun},
			{"silencer", Weapon.weaponTypes.silencer},
			{"tes9", Weapon.weaponTypes.tes9},
			{"uzi", Weapon.weaponTypes.uzi},
			{"m16", Weapon.weaponTypes.m16},
			{"ak47", Weapon.weaponTypes.ak47},
			{"rifle", Weapon.weaponTypes.rifle},
			{"shotgun", Weapon.weaponTypes.shotGun},
			{"grenade", Weapon.weaponTypes.throwweapon},
			{"rocket", Weapon.weaponTypes.rocketlauncher}
		};
		Weapon.weaponTypes weaponType = Weapon.weaponTypes.none;
		try{
			weaponType = weaponTypeByMenuName[menuWeaponName];
		} catch {
			weaponType = Weapon.weaponTypes.none;
		}
		if(weaponType == Weapon.weaponTypes.none){
			Debug.LogError("wrong weapon ammo type " + menuWeaponName, true);
		}
		return weaponType;
	}

	public static string GetNameByType(Weapon.weaponTypes _type)
	{
		string name = string.Empty;
		// The enum name is lowercased, e.g. shotGun gives "shotgun".
		name = _type.ToString().ToLower();
		return name.ToLower();
	}
	#endregion
}
