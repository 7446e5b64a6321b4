/*
 * Drives one comic page by showing localized dialog lines one at a time and switching its animated
 * layers on and off. A page controller calls notifyPageAppear when the page becomes current, which
 * rewinds to the first line. It then calls animate or disable each frame. Clicks go through
 * pageClicked, which first reveals the click-only layers and then advances the dialog. The
 * language is read once in Start and reused for every line.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComicsPage : MonoBehaviour {

    private string language;

    public GameObject[] animatedLayers;

    public string[] keys;
    public UnityEngine.UI.Text dialogLabel;
    private int currentLine;

    private bool bClickLayersPressed;
    public bool bResetClickLayersOnAppear;
    public GameObject[] clickAnimatedObjects;

    public void notifyPageAppear()
    {
        showFirstLine();
    }

	public void Start() {
        language = Localization.language;
    }

    public void animate() {

        

        for (int i = 0; i < animatedLayers.Length; i++)
        {

            if (!contains(clickAnimatedObjects, animatedLayers[i])) animatedLayers[i].SetActive(true);
            else if (!bResetClickLayersOnAppear)
            {
                animatedLayers[i].SetActive(true);
            }


            //если были списаны клики то показать всегда
            if (bClickLayersPressed) animatedLayers[i].SetActive(true);


            

        }

    }

    public void disable() {
        for (int i = 0; i < animatedLayers.Length; i++) {
           animatedLayers[i].SetActive(false);
        }
    }


    public void pageClicked() {

        // The flag is private and nothing in this class clears it, so the click layers are
        // revealed only on the first click.
        if (!bClickLayersPressed)
        {


            for (int i = 0; i < clickAnimatedObjects.Length; i++)
            {
                clickAnimatedObjects[i].SetActive(true);
            }

            bClickLayersPressed = true;

        }


        if (!showNextLine())
        {
            return;
        }

    }

    public void showCurrentLine() {
        setLabelText(currentLine);
    }
    public void showFirstLine()
    {
        currentLine = 0;
        setLabelText(0);
    }


    public bool showNextLine()
    {
        // Advances only when a next key exists: with three keys and currentLine 2, the test 3 <= 2
        // fails, so the page stays on its last line and returns false.
        if (currentLine + 1 <= keys.Length - 1)
        {
            currentLine += 1;

            setLabelText(currentLine);
            showCurrentLine();

            return true;
        }
        return false;
    }

    private void clearLabelText() {
        dialogLabel.text = string.Empty;
    }

    private void setLabelText(int index)
    {
    
        // An out-of-range index, such as 0 with an empty keys array, leaves the text unchanged.
        if (index >= 0 && index <= keys.Length - 1)
        dialogLabel.text = Localization.value(keys[index], language);

        //!!! stupid fix for label refresh

        dialogLabel.gameObject.SetActive(false);
        dialogLabel.gameObject.SetActive(true);
    }

    private bool contains(GameObject[] array, GameObject containedObject)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == containedObject)
            {
                return true;
            }
        }
        return false;
    }
}
