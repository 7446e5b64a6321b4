/*
 * Spawns a rocket prefab at the shooter's accuracy-adjusted fire ray and hands it the weapon
 * damage, the owner's fraction and velocity, and this launcher through StartMotion. The shot pause
 * is one over shotSpeed, and each shot uses one round.
 */
using UnityEngine;

public class RocketLauncher : WeaponBase {
    protected override void ShootProcess(RootCharacterController Shooter)
	{
		base.ShootProcess(Shooter);
		lastActionPauseDecrementTimer = 1/weaponAbilities.shotSpeed;
		
		lastFireTime = Time.time;
		var fireRay = ReturnFireRayWithAccuracy(Shooter.GetFireRay(), GetAccuracy());
		UnityEngine.Debug.DrawRay(fireRay.origin, fireRay.direction.normalized*5, Color.white, 3);
		object prefab = ResourceManager.instance.GetResource("weaponprefabs/rocket").data.GetObject();
		// The rocket spawns with no rotation; Rocket.StartMotion then turns it to face the ray.
		var rocket = Instantiate (prefab as GameObject, fireRay.origin, Quaternion.identity);
		
		var explosive = rocket.GetComponent<Explosive>();
		
		// The carrier velocity is passed along, but Rocket's override does not use it.
		explosive.StartMotion(fireRay, weaponAbilities.damage, ownerMain.GetMyFraction(), ownerMain.GetComponent<RootCharacterController>().GetCalulatedVelocity(), ownerType, this);
		AmmoDecrement();
	}


	// Use this for initialization
	void Start () {
		
	}
}
