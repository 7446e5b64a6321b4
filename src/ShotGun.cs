using UnityEngine;

public class ShotGun : WeaponBase {
	protected override void ShootProcess(RootCharacterController Shooter)
	{
		base.ShootProcess(Shooter);
		float stopper = 1/weaponAbilities.shotSpeed;
		lastActionPauseDecrementTimer = stopper;
		
		Debug.Log("s at " + Mathf.Round(Time.time));
		lastFireTime = Time.time;
		// One sound per shot, not per pellet.
		var pewpew = ResourceManager.instance.GetResource("audio/weapons/shotgun_shot");
                 if (pewpew.responseType != ResourceManager.ResponseType.Success)
                 {
		    Debug.LogError(pewpew.errMsg);
                 }
                 audioSource.PlaySound(pewpew.data.GetObject() as AudioClip);
		
		
		// Seven rays with a single AmmoDecrement, so each shot costs one round.
		for (int i =0; i<7; i++)
			ShootRay(Shooter);
		AmmoDecrement();
	}
}
