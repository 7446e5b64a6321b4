/*
 * Marks where the main hero spawns and spins its child "Label" object as a marker. BornMainHero
 * loads the hero prefab through ResourceManager and instantiates it at this point with no
 * rotation. On enable, a coroutine polls MainInGameLogic at each frame end.
 */
using UnityEngine;
using System.Collections;

public class HeroStartPoint : MonoBehaviour
{

    GameObject label;

    void OnEnable()
    {
        StartCoroutine(InitCoroutine());
    }

    System.Collections.IEnumerator InitCoroutine()
    {
        while (true)
        {
            // The loop keeps waiting frame by frame while an initialized MainInGameLogic exists,
            // and ends as soon as the instance is missing or not initialized.
            if (MainInGameLogic.GetInstance() == null || !MainInGameLogic.GetInstance().Initialized)
            {
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    void OnDisable()
    {
    }

    // Use this for initialization
    void Start()
    {
        label = transform.FindChild("Label").gameObject;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (label != null)
        {
            // Turns 200 degrees per second around the vertical axis. With a 0.02 s fixed step,
            // that is 4 degrees per call.
            label.transform.Rotate(Vector3.up * 200 * Time.fixedDeltaTime);
        }
    }

    public GameObject BornMainHero()
    {
        Object prefab = ResourceManager.instance.GetResourceItemAsObject("Prefabs/Character/MainHero");

        // The 'as' cast yields null if the loaded asset is not a GameObject.
        return GameObject.Instantiate(prefab, transform.position, Quaternion.identity) as GameObject;
    }

    public bool IsThisPointInFov(RootCharacterController _playerController)
    {
        return false;
    }
}
