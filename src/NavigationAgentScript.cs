/*
 * Steers a NavMeshAgent toward a target while a MobAI hunter follows it, writing the agent's
 * position into the hunter's currentDestinationPosition each frame. When the agent gets more than
 * maxDistance from the hunter, it keeps moving only while its path passes back by the hunter.
 * Otherwise it stops, and after MAX_WARP_TIMER seconds it warps to the hunter's position. Nothing
 * happens until settings, its target and its hunter are set.
 */
using UnityEngine;

[RequireComponent(typeof(NavMeshAgent))]
public class NavigationAgentScript : MonoBehaviour
{
    private const float MAX_WARP_TIMER = 1.5f;
    public GameObject OWNER_FOR_DEBUG;
    public NavAgentSettings settings;
    /// <summary>
    /// Holds the Time.time at which a stall began; zero or -1 means no stall is being timed.
    /// </summary>
    private float warpTimer = 0;
    private NavMeshAgent agent;//Nav Mesh Agent on Player

    public class NavAgentSettings
    {
        public Transform target;//Target to Lock on
        public float speed;//Movement speed of the agent
        public MobAI hunter;//AI that owns this
        public float maxDistance;
        public NavAgentSettings(Transform _target, float _speed, MobAI _hunter, float _maxDistance)
        {
            target = _target;
            speed = _speed;
            hunter = _hunter;
            maxDistance = _maxDistance;
        }
    }

    // Use this for initialization
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        if (settings == null)
            return;

        if (settings.target == null || settings.hunter == null)
            return;

        OWNER_FOR_DEBUG = settings.hunter.gameObject;

        Vector3 npcPosition = settings.hunter.transform.position;
        if (agent.isOnNavMesh == true)
            agent.SetDestination(settings.target.position);

        // For example, with maxDistance 5 and the hunter 7 units away, the direction check decides
        // between moving and stopping.
        if ((npcPosition - this.transform.position).magnitude > settings.maxDistance)//Only set speed if close enough, otherwise npc speed up zooms to catch up to player
        {
            if (!this.ValidateAgentMoveDirection())
            {
                agent.speed = 0;
                // After a stall starts, the agent waits more than 1.5 seconds before the warp, and
                // the warp resets the timer.
                if (warpTimer > 0)
                {
                    if (Time.time - warpTimer > MAX_WARP_TIMER)
                    {
                        warpTimer = -1;
                        agent.Warp(settings.hunter.transform.position);
                    }
                }
                else
                {
                    warpTimer = Time.time;
                }
            }
            else
            {
                agent.speed = settings.speed;
                warpTimer = -1;
            }
        }
        else
        {
            agent.speed = settings.speed;
            warpTimer = -1;
        }

        // The hunter is sent to this agent's position, not to the target itself.
        settings.hunter.currentDestinationPosition = this.transform.position;
    }

    public bool IsThisTarget(Transform _target)
    {
        if (settings == null)
            return false;

        return settings.target == _target;
    }

    public void SetNewTarget(Transform _target)
    {
        if (settings == null)
            return;

        settings.target = _target;
        agent.SetDestination(settings.target.position);
    }

    bool ValidateAgentMoveDirection()
    {
        NavMeshPath path = agent.path;

        if (path.status == NavMeshPathStatus.PathComplete) // If you have a complete path..
        {
            if (path.corners.Length > 1) // If there are 2 or more corners to the path..
            {
                Vector3 dirA = path.corners[0] - settings.hunter.transform.position;
                Vector3 dirB = path.corners[1] - settings.hunter.transform.position;
                // If corners are (0,0,0) and (10,0,0) and the hunter is at (5,0,1), the angle is
                // about 157 degrees, so the path passes the hunter and this returns true.
                float angle = Vector3.Angle(dirA, dirB);

                if (angle > 90)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
