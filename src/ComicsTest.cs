/*
 * Pauses game time while a comics canvas is shown; comicsFinished hides the canvas and sets the
 * time scale back to 1 so play resumes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComicsTest : MonoBehaviour {

    public Canvas comicsCanvas;
    private Text textComponent;
    private string key;
    // Use this for initialization
    void Awake () {
    }

    private void stop() {
        Time.timeScale = 0f;
    }

    public void comicsFinished() {
        comicsCanvas.gameObject.SetActive(false);
        Time.timeScale = 1f;
    }

    private void getLocalizationFile() {
        textComponent.text = Localization.value(key, "RU");
    }
	
}
