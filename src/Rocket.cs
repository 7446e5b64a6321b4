/*
 * A rocket that moves itself along its forward axis at 12 units per second in FixedUpdate instead
 * of by physics. After each step it probes one unit ahead and explodes on anything that cannot
 * take damage or belongs to another fraction. StartMotion turns it to face the fire ray, and Boom
 * stops the flight.
 */
using UnityEngine;

public class Rocket : Explosive {
    protected const float ROCKET_DISTANCE_TO_DAMAGE = 7;
    protected const float ROCKET_FORCE = 6;
    protected const float ROCKET_SPEED = 12;
    
    /// <summary>
    /// When this runs out the rocket is destroyed silently, with no Boom and no damage.
    /// </summary>
    private float LifeTime = 10; // seconds
    private bool amIFlying = true;

    // Use this for initialization
    protected override void Start () {
        
        base.Start();
        explosion_force = ROCKET_FORCE;
        damageDistance  = ROCKET_DISTANCE_TO_DAMAGE;
        if (explosiveType == ExplosiveType.NotDefined)
            explosiveType = ExplosiveType.Rocket;
    }
    
    // Update is called once per frame
    void Update () {
        if (LifeTime < 0)
            Destroy(gameObject);
        
        LifeTime -= Time.deltaTime;
    }

	void FixedUpdate()
	{
	    if (!amIFlying)
	        return;
	    
	    // With a 0.02 s fixed step the rocket advances 12 * 0.02 = 0.24 units per step.
	    transform.position += transform.forward*ROCKET_SPEED*Time.fixedDeltaTime;
	    if (CheckForwardRay())
	    {
		Boom();
	    }
	}
	
	private bool CheckForwardRay()
	{
            var forwardRay = new Ray(transform.position, transform.forward);
	    
	    // Ray normalizes its direction, so the cast length is 1 and only hits within one unit
	    // ahead count.
	    var hits = Physics.RaycastAll(forwardRay, forwardRay.direction.magnitude);
	    var destroyableObjects  = MainInGameLogic.GetInstance().mainvariables.destroyableObjects;
	    foreach(var hit in hits)
	    {
		var hitObject = hit.collider.gameObject;
		// Any collider without the damage interface, such as a wall, triggers detonation.
		if (hitObject.GetComponent<I_ThisObjCanGetDamage>() == null) 
		    return true;
		Fraction receiverFraction = destroyableObjects[hitObject].GetMyFraction();
		// Hits on the rocket's own fraction are passed over, so it flies through allies.
		if (fraction!= receiverFraction)
		    return true;
	    }
	    
	    return false;
	}
	
	
	public override void StartMotion(Ray _direction, float _damage, Fraction _fraction, Vector3 carrierVelocity, CharacterType _ownerType, WeaponBase _launcher)
	{
	    base.StartMotion(_direction, _damage, _fraction, carrierVelocity, _ownerType, _launcher);
	    transform.rotation = Quaternion.LookRotation(_direction.direction);
	}
	
	public override void Boom()
	{
	    // Clearing the flag stops FixedUpdate from moving or probing again before destruction.
	    amIFlying = false;
            base.Boom();
	}
}
