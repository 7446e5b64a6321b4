/*
 * Plays the shotgun sound from ResourceManager and fires seven separate ShootRay calls per trigger
 * pull, costing a single round, with a pause of one over shotSpeed.
 */
using UnityEngine;

public class ShotGun : WeaponBase {
	protected override void ShootProcess(RootCharacterController Shooter)
	{
		base.ShootProcess(Shooter);
		lastActionPauseDecrementTimer = 1/weaponAbilities.shotSpeed;
		
		Debug.Log("s at " + Mathf.Round(Time.time));
		lastFireTime = Time.time;
		var shotSound = ResourceManager.instance.GetResource("audio/weapons/shotgun_shot");
                 if (shotSound.responseType != ResourceManager.ResponseType.Success)
                 {
		    Debug.LogError(shotSound.errMsg);
                 }
                 audioSource.PlaySound(shotSound.data.GetObject() as AudioClip);
		
		
		// Seven pellets share one AmmoDecrement below.
		for (int i =0; i<7; i++)
			ShootRay(Shooter);
		AmmoDecrement();
	}
}
