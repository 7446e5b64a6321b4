/*
 * Fires one hit-scan ray per shot, sets the shot pause to one over shotSpeed and takes one round.
 */
using UnityEngine;

public class Rifle : WeaponBase
{
    protected override void ShootProcess(RootCharacterController Shooter)
    {
        base.ShootProcess(Shooter);
        lastActionPauseDecrementTimer = 1 / weaponAbilities.shotSpeed;
        lastFireTime = Time.time;
        ShootRay(Shooter);
        AmmoDecrement();
    }
}
