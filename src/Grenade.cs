/*
 * A timed grenade whose fuse counts down from timerToBoom each frame and calls Boom once it drops
 * below zero. StartMotion throws it at 15 units per second along the aim, adds the carrier's
 * velocity and gives it a random spin. Its collider is switched off for the first 0.1 s of game
 * time after Start.
 */
using UnityEngine;

public class Grenade : Explosive {
	
	private Collider myCollider;

    protected const float GRENADE_DISTANCE_TO_DAMAGE = 7;
    protected const float GRENADE_FORCE = 6;
    
    public float timerToBoom = TIMERTOBOOM;
    private const float TIMERTOBOOM = 4;
    
    // Use this for initialization
    override protected void Start () {
        base.Start();
        if (explosiveType == ExplosiveType.NotDefined)
            explosiveType = ExplosiveType.Grenade;
        explosion_force = GRENADE_FORCE;
        damageDistance  = GRENADE_DISTANCE_TO_DAMAGE;
        
        myCollider = GetComponent<Collider>();
        myCollider.enabled = false;
        
        // Re-enables the collider through the WaitTime helper once 0.1 s of GameTime has passed.
        StartCoroutine(this.WaitTime(0.1f, delegate()


        {
            myCollider.enabled = true;
        }, TimeType.GameTime));        
    }
	
    // Update is called once per frame
	void Update () {

		// The check comes before the decrement, so the grenade detonates on the first frame after
		// the timer has already gone negative.
		if (timerToBoom < 0)
            Boom();
        timerToBoom -= Time.deltaTime;

    }
	
	
	public override void StartMotion(Ray _direction, float _damage, Fraction _fraction, Vector3 carrierVelocity, CharacterType _ownerType, WeaponBase _launcher)
	{
	    base.StartMotion(_direction,  _damage, _fraction, carrierVelocity, _ownerType, _launcher);

	    var rigidbody = GetComponent<Rigidbody>();
	    rigidbody.velocity = _direction.direction.normalized*15;
		rigidbody.velocity += carrierVelocity;
	    // Integer Random.Range excludes its upper bound, so each axis spins at a value from -30 to
	    // 279.
	    rigidbody.angularVelocity = new Vector3(Random.Range(-30, 280),Random.Range(-30, 280),Random.Range(-30, 280));
	}
	
	public override void Boom()
	{
            // Setting the timer to infinity keeps Update from calling Boom again before the object
            // is actually destroyed.
            timerToBoom = Mathf.Infinity;
            base.Boom();
	}
}
