using UnityEngine;

/// <summary>
/// Holds child colliders only: their renderers are stripped at start so they stay invisible.
/// </summary>
public class CollidersRoot : MonoBehaviour {

    // Use this for initialization
    void Start ()
    {
        TurnOffAllRenderesInChildren();

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void TurnOffAllRenderesInChildren()
    {
        // Only direct children are checked; deeper descendants keep their renderers.
        for(int i = 0, n = transform.childCount; i < n; i++)
        {
            Renderer rend = transform.GetChild(i).GetComponent<Renderer>();
            if(rend!= null)
            {
                Destroy(rend);
            }
        }
    }
}
