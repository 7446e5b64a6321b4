/*
 * Base behaviour for thrown or fired explosives that damage and push nearby registered objects. A
 * launcher calls StartMotion to store damage, fraction and owner, and a subclass fills
 * damageDistance and explosion_force in its Start. Boom then picks every object in the shared
 * destroyableObjects registry within damageDistance, sets its velocity and applies damage. After
 * that it destroys itself and spawns the explosion effect carrying explosiveType, which the effect
 * uses to choose its sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class Explosive : MonoBehaviour {
	protected AudioSource audioSource;
	public enum ExplosiveType
	{
	  NotDefined,
	  Grenade,
	  Rocket
	};

	/// <summary>
	/// damage comes from StartMotion, while damageDistance and explosion_force stay zero until a
	/// subclass Start sets them.
	/// </summary>
	protected float damage;
	protected float damageDistance;
	protected float explosion_force;
	protected Fraction fraction;
	public CharacterType ownerType = CharacterType.NotDefined;
	public WeaponBase launcher;
	[HideInInspector]
	public int bodyCount;
	public ExplosiveType explosiveType = ExplosiveType.NotDefined;

	
	// Use this for initialization
	protected virtual void Start () {
	}

	protected void SetUpAudioSource()
	{
	    audioSource = GetComponent<AudioSource>();
	    if (audioSource == null)
	    {
	        audioSource = gameObject.AddComponent<AudioSource>();
	    }
	}
	
	// Update is called once per frame
	void Update () {
		Fly();
	}
	
	public virtual void Fly()
	{
	}
        /// <summary>
        /// The base stores only the shared combat data; overrides use direction and carrierVelocity
        /// to set the actual motion.
        /// </summary>
        public virtual void StartMotion(Ray direction ,float _damage, Fraction _fraction, Vector3 carrierVelocity, CharacterType _ownerType, WeaponBase _launcher)
	{
	    fraction = _fraction;
	    damage = _damage;
	    ownerType = _ownerType;
	    launcher = _launcher;
	}
	
	public virtual void Boom()
	{
	    var objectsToDestroy = GetDamagedObjects();
	    
	    foreach(GameObject go in objectsToDestroy.Keys)
	    {
		AddForceToObj(objectsToDestroy[go]);
		AddDamageToObj(objectsToDestroy[go]);
	    }
	    
	    
	    // Destroy takes effect at the end of the frame, so transform.position is still valid for
	    // placing the effect below.
	    Destroy(gameObject);
	    
	    var explosionPrefab = ResourceManager.instance.GetResource("prefabs/explosion1").data.GetObject();
	    var explosion = (GameObject)Instantiate(explosionPrefab, transform.position, Quaternion.identity);
	    // Copying the type lets Explosion choose between the grenade and rocket sound.
	    explosion.GetComponent<Explosion>().explosiveType = explosiveType;
	}
	
	protected Dictionary<GameObject, I_ThisObjCanGetDamage> GetDamagedObjects()
	{
	    var returndict = new Dictionary<GameObject, I_ThisObjCanGetDamage>();
	    
	    var destObjects = MainInGameLogic.GetInstance().mainvariables.destroyableObjects;
	    
	    foreach(GameObject go in destObjects.Keys)
	    {
		// Distance is measured between transform positions, not centres of mass; an object exactly
		// at damageDistance is still included.
		if ((transform.position - go.transform.position).magnitude > damageDistance)
		    continue;
		
		returndict.Add(go, destObjects[go]);
	    }
	    
	    return returndict;
	    
	}
	
	protected void AddForceToObj(I_ThisObjCanGetDamage _obj)
	{
	    Vector3 objCenterOfMass = _obj.GetCenterOfMass();
	    Rigidbody rigid = _obj.GetRigidBody();
	    var direction = (objCenterOfMass - transform.position).normalized;
	    
	    // Example with damageDistance 7: at distance 1 the factor is 7 / 1 * 0.25 = 1.75; at
	    // distance 7 it is 0.25 and clamps up to 0.5; at distance 0.4 it is 4.375 and clamps down
	    // to 4.
	    float forceFactor = damageDistance / (objCenterOfMass - transform.position).magnitude * 0.25f;
	    forceFactor = Mathf.Clamp(forceFactor, 0.5f, 4);
	    // Velocity is replaced outright, not added, so any motion the object had is discarded.
	    rigid.velocity = direction*explosion_force* forceFactor;
	}
	protected void AddDamageToObj(I_ThisObjCanGetDamage _obj)
	{
	    _obj.GetDamage(damage, this.gameObject);
	}
}
