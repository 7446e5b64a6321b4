/*
 * Places a map marker for one NPC. Each frame it sits just below the NPC. When the full map is
 * open and the NPC is farther than maxDistance from the hero, it is instead pinned at that
 * distance from the hero, pointing toward the NPC. SetupMe must be called first, and the NPC's
 * OnDie event unsubscribes and destroys the marker.
 */
using UnityEngine;

public class EnemyNPCMapMarker : MonoBehaviour
{

    private GameObject MyNPC;
    private GameObject MainHero;
    private Transform child;

    public float maxDistance = 14;

    // Use this for initialization
    void Start()
    {

    }

    public void SetupMe(GameObject npc)
    {
        MyNPC = npc;
        npc.GetComponent<RootCharacterController>().OnDie += OnPersDie;
    }


    // Update is called once per frame
    void Update()
    {
        // Frames are skipped until the player is found. Exceptions from the lookup are swallowed,
        // so the next frame retries.
        if (MainHero == null)
        {
            try
            {
                MainHero = MainProcessLogic.GetPlayer(false);
            }
            catch { }
            return;
        }

        var dist = (MainHero.transform.position - MyNPC.transform.position).magnitude;


        if (dist > maxDistance && IngameMap.mapstate == IngameMap.MapState.Full)
        {
            var heroNormal = (MyNPC.transform.position - MainHero.transform.position).normalized;
            // Example: with maxDistance 14 and the NPC 20 units away, the marker sits 14 units
            // from the hero along the line to the NPC.
            this.transform.position = MainHero.transform.position + heroNormal * maxDistance + Vector3.down * 0.3f;
            this.transform.rotation = Quaternion.LookRotation(heroNormal) * Quaternion.Euler(90, 0, 0);
        }
        else
        {
            this.transform.position = MyNPC.transform.position + Vector3.down * 0.3f;
            this.transform.rotation = MyNPC.transform.rotation * Quaternion.Euler(90, 0, 0);
        }
    }

    void OnPersDie()
    {
        MyNPC.GetComponent<RootCharacterController>().OnDie -= OnPersDie;
        Destroy(this.gameObject);

    }

}
