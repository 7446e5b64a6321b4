/*
 * Steers a non-player character through RootCharacterController and CharacterMain. Nothing runs
 * until Initialize is called: it starts a coroutine that picks a mission every 0.5–0.8 s, and from
 * then on FixedUpdate turns the first mission in AIMissionManager's list into movement, turning,
 * eye direction and shooting. A detached navigation anchor follows moveTarget, and movement and
 * facing steer toward currentDestinationPosition. Firing depends on VisibilityChecker, which casts
 * one jittered ray per physics step, and on AIFireParam, which paces bursts using a shot count fed
 * back through the controller's OnShoot event. The controller's OnDie event destroys the anchor
 * and disables this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Debug = Service.Debug;

[RequireComponent(typeof(RootCharacterController))]
[RequireComponent(typeof(CharacterMain))]
public class MobAI : MonoBehaviour
{
    /// <summary>
    /// Used twice: as the per-axis dead zone when strafing, and as the per-step Lerp factor that
    /// smooths the move vector.
    /// </summary>
    private const float MOVE_THRESHHOLD = 0.1f;
    /// <summary>
    /// When the destination lies within this many degrees of local forward, the character walks
    /// straight ahead while it has no aim target in range; otherwise it stands still and turns.
    /// </summary>
    private const float MIN_ANGLE_THRESHHOLD = 7f;
    /// <summary>
    /// Handed to the navigation anchor's settings in Initialize and ReInitMoveTarget.
    /// </summary>
    private const float MAX_NAV_ANCHOR_DISTANCE = 3f;

    public float maxDistanceFromDefendTarget;
    public float minDistanceFromDefendTarget;

    public Transform aimTarget;
    public Transform moveTarget;
    public Transform globalDefendOrFollowTarget;
    Transform cachedTarget;

    /// <summary>
    /// Aiming and facing the target start inside this range, so with the defaults (20 vs 15) the
    /// character turns toward a target before it is close enough to fire.
    /// </summary>
    public float aimDistance = 20f; 

    public float minDistance = 1f; 

    public float FireDistance = 15f; 
    public float minDistanceToAchieveAimTarget = 4f; 

    public float senseDistance = 1200f; 
    public float HidingPlacesRadius = 25f; 
    public float AngryDistance = 25f; 


    [SerializeField]
    public List<AIMissionManager.MissionsTypeWeight> missionsTypeWeight = new List<AIMissionManager.MissionsTypeWeight>();

    Vector3 _currentDestinationPosition;
    /// <summary>
    /// The setter replaces the Y coordinate with this character's own height, so
    /// InverseTransformPoint and LookAt on the destination stay horizontal.
    /// </summary>
    public Vector3 currentDestinationPosition
    {
        get
        {
            return _currentDestinationPosition;
        }

        set
        {
            _currentDestinationPosition = ToFlat(value);
        }
    }

    private RootCharacterController controller;
    private CharacterMain characterMain;

    private NavigationAgentScript navigationAnchor;

    VisibilityChecker visibilityChecker;

    AIMissionManager aiMissionManager;


    /// <summary>
    /// The mission at index 0 counts as current throughout this class. Returns null when the list
    /// is empty, and also when reading it throws, for example before Initialize has created the
    /// manager.
    /// </summary>
    public AIMissionItem GetCurrentMission()
    {
        try
        {
            if (aiMissionManager.missions.Count > 0)
            {
                return aiMissionManager.missions[0];
            }
            else
            {
                return null;
            }
        }
        catch
        {
            return null;
        }
    }

 

    Vector2 lerpedMoveControllerVector = Vector2.zero;

    AIFireParam fireParams = new AIFireParam();

    /// <summary>
    /// Paces shots into bursts with random pauses between them; currentShotCount rises through
    /// MobAI.OnShoot and is reset here when a burst ends.
    /// </summary>
    public class AIFireParam
    {
        public int currentBurstCount; 

        public int currentShotCount; 

        float timer; 

        public int minRoundsToFire = 3; 

        public int maxRoundsToFire = 5; 
        public int maxBurstCount = 3; 
        public float delayBetweenBursts = 2; 
        public float delayafterBursts = 2; 

        /// <summary>
        /// Returns false during a pause and true otherwise. A burst ends once the count goes past a
        /// freshly rolled limit. With the defaults, int Random.Range(3, 5) yields 3 or 4: after 4
        /// shots a roll of 3 ends the burst and a roll of 4 lets it continue, and after 5 shots
        /// either roll ends it.
        /// </summary>
        public bool ShouldIShoot()
        {
            // The pause length is rerolled on every call, so the pause that ends is judged against
            // a new 1.5–2.5 s value each step.
            delayBetweenBursts = Random.Range(1.5f, 2.5f);
            if (timer + delayBetweenBursts > Time.time)
            {
                return false;
            }
           

            MinMax shotsCount = GetShotCount();

            int allowedShots = Random.Range((int)shotsCount.min, (int)shotsCount.max);

            if (currentShotCount > allowedShots)
            {
                currentShotCount = 0;
                // Marks the start of the pause; later calls return false until Time.time passes
                // this plus the delay.
                timer = Time.time;
                return false;
            }

            return true;
        }

        private MinMax GetShotCount()
        {
            MinMax res = new MinMax
            {
                min = minRoundsToFire,
                max = maxRoundsToFire
            };


            return res;
        }
    }

    protected virtual void Start()
    {
    }

    /// <summary>
    /// Runs until the component is destroyed. Exceptions from ChooseMission are swallowed so that
    /// one bad choice does not end the loop.
    /// </summary>
    IEnumerator Logic()
    {
        while (true)
        {
            float quant = Random.Range(0.5f,0.8f);
           
            try
            {
                aiMissionManager.ChooseMission();
            }
            catch
            {
            }

            yield return new WaitForSeconds(quant);
        }

    }

    /// <summary>
    /// A ray is thrown every call that has an aim target, even when the weapon is busy or the
    /// mission forbids firing, so that visibility stays current for movement decisions.
    /// </summary>
    private void ShootLogic()
    {
        if (aimTarget == null )
        {
            return;
        }

        visibilityChecker.ThrowRay(aimTarget);

        if (characterMain.currentWeapon.GetWeaponState() != Weapon.State.Normal)
        {
            return;
        }

        if (aiMissionManager.missions.Count < 1)
        {
            return;
        }

        // Only TargetShoot and MoveToTarget missions may fire.
        if (aiMissionManager.missions[0].GetMissionType() != AIMissionsType.TargetShoot && aiMissionManager.missions[0].GetMissionType() != AIMissionsType.MoveToTarget)
        {
            return;
        }

        if ((aimTarget.position - transform.position).magnitude > FireDistance)
        {
            return;
        }

        // VisibilityTargetCheck also passes the last clear ray to the controller as the fire ray
        // before the shot is requested.
        if (VisibilityTargetCheck() && fireParams.ShouldIShoot())
        {
            controller.ShootPressed();

          
        }

    }

    void SetupAimTarget()
    {
        visibilityChecker.SetupChecker(transform, aimTarget, FireDistance);
    }

    bool VisibilityTargetCheck()
    {
        bool result = visibilityChecker.IsInVisibility();

        if (result)
        {
      

            controller.SetFireRay(visibilityChecker.visibilityRay);
        }

        return result;
    }

 
    void Update()
    {
      
    }


    void SetupVisualization()
    {



    }

    /// <summary>
    /// Each step runs in this order: mission upkeep, which also runs for characters that are not
    /// alive; then navigation target sync, shooting, movement, yaw turning, eye direction, and
    /// finally dropping a dead aim target.
    /// </summary>
    void FixedUpdate()
    {
        if (controller == null)
        {
            return;
        }

        aiMissionManager.OneFrameOperation();

        if (controller.GetCurrentCharacterState() != CharacterStates.Alive)
        {
            return;
        }

        // Keeps the navigation anchor pointed at whatever moveTarget is now, after a mission has
        // changed it.
        if (!navigationAnchor.IsThisTarget(moveTarget))
        {
            navigationAnchor.SetNewTarget(moveTarget);
        }


        ShootLogic();

        // With no moveTarget the smoothed vector is neither updated nor sent, so the controller
        // keeps the last value it received.
        if (moveTarget != null)
        {
            Vector3 localizedDestination = transform.InverseTransformPoint(currentDestinationPosition);

            Vector2 moveVector = Vector2.zero;

            bool shouldIRun = false;

            if (aiMissionManager.missions.Count > 0)
            {
                // Running is allowed only for these mission types. The checks below can veto it:
                // being too close to a visible aim target, hiding, or standing nearer than
                // minDistanceFromDefendTarget to the defend target being followed.
                if (aiMissionManager.missions[0].GetMissionType() == AIMissionsType.MoveToTarget || aiMissionManager.missions[0].GetMissionType() == AIMissionsType.SearchForHide || aiMissionManager.missions[0].GetMissionType() == AIMissionsType.None)
                {
                    shouldIRun = true;
                }
            }

            bool canIseeFireTarget = visibilityChecker.IsInVisibility();

            if (IsMeTooCloseAimTarget() && canIseeFireTarget)
            {
                shouldIRun = false;
            }

            if (controller.amIHiding)
            {
                shouldIRun = false;
            }

            if (moveTarget == globalDefendOrFollowTarget)
            {
                if (Extensions.Distance(gameObject, globalDefendOrFollowTarget.gameObject) < minDistanceFromDefendTarget)
                {
                    shouldIRun = false;
                }
            }

            if (shouldIRun)
            {
                // With no aim target in range, the character only walks forward when it already
                // faces the destination; the rotation block below turns it to face the destination
                // first.
                if (IsTooFarFromFireTargetForAiming())
                {
                    float angle = Vector3.Angle(Vector3.forward, localizedDestination);

                    if (Mathf.Abs(angle) < MIN_ANGLE_THRESHHOLD)
                    {
                        moveVector = Vector2.up;
                    }
                    else
                    {
                        moveVector = Vector2.zero;
                    }
                }
                else
                {
                    // With a target in range, the character strafes with each local axis reduced
                    // to −1, 0 or 1. For example, local (0.05, 0, −3) gives (0, −1): x is inside
                    // the 0.1 dead zone, and z backs away.
                    float xDirection = 0;
                    float zDirection = 0;

                    if (Mathf.Abs(localizedDestination.x) > MOVE_THRESHHOLD)
                    {
                        xDirection = Mathf.Sign(localizedDestination.x);
                    }

                    if (Mathf.Abs(localizedDestination.z) > MOVE_THRESHHOLD)
                    {
                        zDirection = Mathf.Sign(localizedDestination.z);
                    }

                    moveVector = new Vector2(xDirection, zDirection);
                }

            }
            else
            {
                moveVector = Vector2.zero;
            }

            // Each step closes 10% of the gap, so a jump from 0 to 1 reads 0.1, 0.19, 0.271 and so
            // on over successive steps.
            lerpedMoveControllerVector = Vector2.Lerp(lerpedMoveControllerVector, moveVector, MOVE_THRESHHOLD);

            controller.SetMoveVector(lerpedMoveControllerVector);
        }


        // With no missions the character counts as Idle, which still permits turning.
        AIMissionsType checkMission = AIMissionsType.Idle;

        if (aiMissionManager.missions.Count > 0)
        {
            checkMission = aiMissionManager.missions[0].GetMissionType();
        }

        if (IsAICanToRotateInMission(checkMission))
        {
            if (IsTooFarFromFireTargetForAiming())
            {
                // Faces the destination when no aim target is in range and the aim target
                // otherwise. Only the yaw of the anchor is kept, so the body never pitches or
                // rolls.
                Transform rootCharacterAnchor = controller.GetAnchor();
                rootCharacterAnchor.LookAt(currentDestinationPosition);
                Vector3 angles = rootCharacterAnchor.rotation.eulerAngles;
                rootCharacterAnchor.rotation = Quaternion.Euler(0, angles.y, 0);
            }
            else
            {
                Transform rootCharacterAnchor = controller.GetAnchor();
                rootCharacterAnchor.LookAt(aimTarget);
                Vector3 angles = rootCharacterAnchor.rotation.eulerAngles;
                rootCharacterAnchor.rotation = Quaternion.Euler(0, angles.y, 0);
            }
        }

        //Aim logic

        SetEyeLookDirection();

        try
        {
            // Clears aimTarget once the registry reports that character as Dead. Any exception
            // from the lookup also clears it.
            if (aimTarget != null)
            {
                if ((MainInGameLogic.GetInstance().mainvariables.destroyableObjects[aimTarget.gameObject].GetCurrentCharacterState() == CharacterStates.Dead))
                {
                    aimTarget = null;
                }
            }
        }
        catch
        {
            aimTarget = null;
        }
    }

    /// <summary>
    /// Missions outside this list leave the anchor's rotation as it is.
    /// </summary>
    bool IsAICanToRotateInMission(AIMissionsType _mission)
    {
        switch (_mission)
        {
            case AIMissionsType.SearchForHide:
            case AIMissionsType.MoveToTarget:
            case AIMissionsType.TargetShoot:
            case AIMissionsType.AimFromHide:
            case AIMissionsType.Idle:
                return true;

            default:
                return false;
        }
    }

    private void SetEyeLookDirection()
    {
        // A zero ray is written when there is nothing in range to look at.
        if (IsTooFarFromFireTargetForAiming())
        {
            characterMain.cachedCharacterController.eyeLookDirection = new Ray(Vector3.zero, Vector3.zero);
        }
        else
        {
            // Looks from one unit above this character's feet to half of persHeight (0.9) above
            // the target's position.
            Vector3 hunterPosition = transform.position + Vector3.up;
            Vector3 eyeLookTarget = aimTarget.transform.position + Vector3.up * persHeight / 2;
            characterMain.cachedCharacterController.eyeLookDirection = new Ray(hunterPosition, eyeLookTarget - hunterPosition);
        }
    }

    private bool IsTooFarFromFireTargetForAiming()
    {
        if (aimTarget == null)
        {
            return true;
        }

        if ((aimTarget.transform.position - transform.position).magnitude > aimDistance)
        {
            return true;
        }

        return false;
    }

    const float persHeight = 1.8f;

    /// <summary>
    /// Must be called before the AI does anything, since Start is empty and FixedUpdate returns
    /// while controller is null.
    /// </summary>
    public void Initialize()
    {
        controller = GetComponent<RootCharacterController>();

        characterMain = GetComponent<CharacterMain>();


        // The Y component of moveSpeed is passed to the navigation anchor as its speed.
        float moveTargetSpeed = controller.moveSpeed.y;

        navigationAnchor = transform.FindChild("NavigationAnchor").GetComponent<NavigationAgentScript>();

        if (navigationAnchor == null)
        {
            Debug.LogError("No navigation anchor here", false);
        }

        navigationAnchor.settings = new NavigationAgentScript.NavAgentSettings(moveTarget, moveTargetSpeed, this, MAX_NAV_ANCHOR_DISTANCE);

        // Once detached, the anchor moves independently of this character, which is why DestroyAI
        // destroys it explicitly.
        navigationAnchor.transform.SetParent(null);

        visibilityChecker = new VisibilityChecker();

        SetupAimTarget();

       

        controller.OnShoot += OnShoot;

        aiMissionManager = new AIMissionManager(gameObject);
       
        StartCoroutine(Logic());

        controller.OnDie += DestroyAI;



    }

    /// <summary>
    /// Rebuilds the anchor settings with the current moveTarget and speed, the same way Initialize
    /// does.
    /// </summary>
    void ReInitMoveTarget()
    {
        float moveTargetSpeed = controller.moveSpeed.y;
        navigationAnchor.settings = new NavigationAgentScript.NavAgentSettings(moveTarget, moveTargetSpeed, this, MAX_NAV_ANCHOR_DISTANCE);
    }

	Vector3 GetDestination(Transform _target)
	{
        return ToFlat(_target.transform.position);
	}

    Vector3 ToFlat(Vector3 _in)
    {
       return new Vector3(_in.x, transform.position.y, _in.z);
    }

    private void OnDestroy()
    {
    }

    /// <summary>
    /// Subscribed to controller.OnShoot, so every shot the controller reports counts toward ending
    /// the current burst.
    /// </summary>
    public void OnShoot()
    {
        fireParams.currentShotCount++;
    }

    public bool IsCloseToFire()
    {
        if (aimTarget == null)
        {
            return false;
        }

        if ((aimTarget.transform.position - transform.position).magnitude > FireDistance)
        {
            return false;
        }
        return true;
    }

    public bool DoICanToSeeTheTarget()
    {
        return VisibilityTargetCheck();
    }

    public bool IsMeTooCloseAimTarget()
    {
        if (aimTarget == null)
        {
            return false;
        }

        return  Extensions.Distance(transform.gameObject, aimTarget.gameObject) < minDistanceToAchieveAimTarget;
    }

	/// <summary>
	/// Subscribed to controller.OnDie. Disabling the component stops FixedUpdate from running.
	/// </summary>
	public void DestroyAI()
	{
		Destroy(navigationAnchor.gameObject);
        enabled = false;
	}

    /// <summary>
    /// Tracks whether the target is visible, with some tolerance. After one clear ray, the target
    /// stays visible until MAXCOUNTER consecutive rays hit something else. Rays that hit nothing
    /// leave the state unchanged.
    /// </summary>
    private class VisibilityChecker
    {
        const int MAXCOUNTER = 10;
        public Ray visibilityRay { get; private set; }

        float maxDistance;
        Transform hunter;
        Transform target;

        /// <summary>
        /// Starting at MAXCOUNTER means nothing counts as visible until a ray actually reaches the
        /// target.
        /// </summary>
        int counter = MAXCOUNTER;

        public bool IsInVisibility()
        {
            // For example, after a clear ray, nine blocked rays still leave the target visible,
            // and the tenth makes it invisible.
            if (counter >= MAXCOUNTER)
            {
                return false;
            }

            return true;
        }

        public void SetupChecker(Transform _hunter,Transform _target,float _distance = 40)
        {
            counter = MAXCOUNTER;
            hunter = _hunter;
            target = _target;
            maxDistance = _distance;
        }

        public void ThrowRay(Transform _target,GameObject RayCaster = null)
        {

            // A new target resets the state to not visible, so visibility of the old target never
            // carries over.
            if (_target != target)
            {
                target = _target;
                counter = MAXCOUNTER;
            }


            if (hunter == null || target == null)
            {
                return;
            }

            // halfHeight is 0.85 up. The aim point is jittered by up to ±0.3 sideways and 0–0.6
            // upward around the target's mid-height. The origin sits about 1.45 above the hunter's
            // position, pushed one unit along the ray.
            Vector3 halfHeight = Vector3.up * 1.7f / 2f;
            Vector3 randomVector = new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(0.0f, 0.6f), Random.Range(-0.3f, 0.3f));
            Vector3 aimpoint = target.position + randomVector + halfHeight;

            Vector3 direction = (aimpoint - hunter.position) - halfHeight * 1.7f;

            Ray ray = new Ray(hunter.position + halfHeight * 1.7f + direction.normalized, direction);

            // Passing a RayCaster turns on debugging, which moves a scene object named "Marker" to
            // the aim point and draws the ray.
            if (RayCaster)
            {
                GameObject.Find("Marker").transform.position = aimpoint;
                UnityEngine.Debug.DrawRay(ray.origin, ray.direction * 20, Color.white, 0.1f);
            }

            RaycastHit currentHit;

            bool result = Physics.Raycast(ray, out currentHit, 50f);

            if (result)
            {
                // Only a hit on a collider whose root transform is the target itself counts as a
                // sighting.
                if (currentHit.transform.root == target)
                {
                    counter = 0;
                    visibilityRay = ray;
                }
                else
                {
                    counter++;
                }
            }

            
        }

        
    }
}
