/*
 * Keeps its GameObject alive across a scene change, then removes it on the next scene load. Start
 * marks the object to survive loading and subscribes OnSceneLoaded to SceneManager.sceneLoaded.
 * That handler logs the component and object name, unsubscribes itself and destroys the object, so
 * it acts once per subscription.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Cube : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnSceneLoadedBad(Scene _scene, LoadSceneMode _mode)
    {
        Debug.Log("=================>");
        Debug.Log(string.Format("this pointer {0}\n This GO {1}", base.ToString(), this.gameObject.name));
        Destroy(this.gameObject);
    }     

    void OnSceneLoaded(Scene _scene, LoadSceneMode _mode)
    {
        Debug.Log("=================>");
       var cube = this.GetComponent<Cube>();
        Debug.Log(string.Format("this pointer {0}\n This GO {1}", cube, this.gameObject.name));
        SceneManager.sceneLoaded -= OnSceneLoaded;
        if(this.gameObject != null)
            Destroy(this.gameObject);
    }      
}
