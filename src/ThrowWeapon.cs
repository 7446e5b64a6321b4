/*
 * A throwing weapon that fires only when it is ready, in Normal state and carrying rounds. Each
 * throw plays the sound, spawns a grenade prefab from this weapon's position along a tilted aim
 * ray, starts its motion and triggers the shooter's throw animation. Reload moves one round from
 * the reserve into the hand.
 */
using UnityEngine;
using State = Weapon.State;

public class ThrowWeapon : WeaponBase {
    GameObject throwObject;
    void Awake()
    {
        
    }
	// Use this for initialization
	void Start () {
	}
    public override void Shoot(RootCharacterController Shooter)
	{
		// The round check reads the character's own ammo record for weaponName rather than
		// anything held on this weapon.
		if (IsWeaponReadyToShot() && weaponState == State.Normal 
		&& Shooter.gameObject.GetComponent<CharacterMain>().characterWeaponsSet.GetAmmo(weaponName).rounds>0)
		    ShootProcess(Shooter);
	}
	/// <summary>
	/// Unlike the other weapons, this does not call base.ShootProcess; it resets the state to
	/// Normal itself.
	/// </summary>
	protected override void ShootProcess(RootCharacterController Shooter)
	{
		    PlayShootSound();
		    Throw(Shooter);
		    weaponState = State.Normal;
		    Shooter.GetComponent<AnimationController>().Throw();
	}
	
	protected void Throw(RootCharacterController Shooter)
	{
        lastActionPauseDecrementTimer = 1 / weaponAbilities.shotSpeed;

        lastFireTime = Time.time;
        var fireRay = ReturnFireRayWithAccuracy(Shooter.GetFireRay(), GetAccuracy());
        // The throw starts at the weapon, not at the fire ray origin, and its direction is the aim
        // turned by RotateByAngles with (-30, 0).
        var throwRay = new Ray(gameObject.transform.position, fireRay.direction.RotateByAngles(new Vector2(-30f, 0)));
        UnityEngine.Debug.DrawRay(gameObject.transform.position, throwRay.direction.normalized*5, Color.white, 3);
        var prefab = ResourceManager.instance.GetResource("weaponprefabs/grenade").data.GetObject();
        var grenade = Instantiate (prefab as GameObject, throwRay.origin, Quaternion.identity);
        
        var explosive = grenade.GetComponent<Explosive>();
        
        explosive.StartMotion(throwRay, weaponAbilities.damage, ownerMain.GetMyFraction(), ownerMain.GetComponent<RootCharacterController>().GetCalulatedVelocity(), ownerType, this);
        AmmoDecrement();
	}
	
	
	public override void Reload()
	{
	    Weapon.WeaponResource ammo = ownerMain.characterWeaponsSet.GetAmmo(weaponName);
	    if (ammo.allHavingrounds > 0)
	    {
		// Reload loads only one round: with 3 in reserve, rounds becomes 1 and the reserve drops
		// to 2.
		ammo.rounds = 1;
		ammo.allHavingrounds --;
	    }
	}
}
