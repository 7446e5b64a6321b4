/*
 * Scrolls the Image material's main texture horizontally each frame, using unscaled time so it
 * keeps moving while Time.timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class TexturePanning : MonoBehaviour
{

    float offset;
    float rotate;
    float scrollSpeed = 0.5f;
    Renderer renderer;
    Vector2 offsetVector;

    // Use this for initialization
    void Awake ()
    {
        renderer = GetComponent <Renderer> ();
    }


    //just a basic texture moving
    void Update ()
    {
        // With scrollSpeed 0.5 the offset grows by 0.05 per second.
        offset += Time.unscaledDeltaTime * scrollSpeed / 10;
        offsetVector = new Vector2 (offset, 0);

        GetComponent<Image> ().material.SetTextureOffset ("_MainTex", offsetVector);
    }
}
