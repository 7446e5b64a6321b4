/*
 * Keeps this companion following the player: about every 0.5 to 1.5 seconds, if MobAI has no
 * follow target, it takes the player's transform.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MobAI))]
public class CompanionAI : MonoBehaviour {

    MobAI mobAI;

    void Start () {
        mobAI = GetComponent<MobAI>();
        StartCoroutine(SearchForMainHero());
    }

    IEnumerator SearchForMainHero()
    {
        while (true)
        {
            if (mobAI.globalDefendOrFollowTarget == null)
            {
                // Failures while the player is not yet available are ignored and retried on the
                // next pass.
                try
                {
                    mobAI.globalDefendOrFollowTarget = MainController.instance.GetPlayer().transform;
                }
                catch { }
            }
            yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
        }
    }
}
