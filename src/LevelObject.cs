/*
 * Shows one level marker's state on the selection map by swapping its image sprite and lock icon.
 * It also records whether the marker can be picked and whether the level is finished.
 */
using UnityEngine;

public class LevelObject : MonoBehaviour {

    public Color levelColor;
    public Sprite levelEnabledSprite;
    public Sprite levelDisabledSprite;
    public Sprite levelFinishedSprite;
    public GameObject levelSelectedObject;
    public GameObject lockSprite;
    public int levelIndex;
    public bool isEnabled;
    public bool isFinished;

    public void setEnabled()
    {
        GetComponent<UnityEngine.UI.Image>().sprite = levelEnabledSprite;
        lockSprite.SetActive(false);//Hide Lock
        isEnabled = true;

    }

    public void setDisabled()
    {
        GetComponent<UnityEngine.UI.Image>().sprite = levelDisabledSprite;
        lockSprite.SetActive(true);//Show Lock
        isEnabled = false;
    }

    public void setFinished()
    {
        GetComponent<UnityEngine.UI.Image>().sprite = levelFinishedSprite;
        // The lock icon is left as it is, so callers set availability first, as RegionSelector
        // does; the finished sprite then replaces the enabled or disabled one.
        isEnabled = true;
    }

    public void setSelected()
    {
        levelSelectedObject.SetActive(true);
    }

    public void setUnselected()
    {
        levelSelectedObject.SetActive(false);
    }

    public void setAvailability(bool enabled)
    {
        if(enabled)
        {
            setEnabled();
        }
        else
        {
            setDisabled();
        }
    }

}
