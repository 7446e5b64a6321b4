using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// A modal panel with choice buttons. The script sits on an active object; modalPanelObject is the
/// panel it shows and hides. Each button runs its action, then closes the panel.
/// </summary>
public abstract class AbstractModalWindow : MonoBehaviour
{
    public GameObject modalPanelObject;

    private static AbstractModalWindow modalWindow;

    public static AbstractModalWindow Instance()
    {
        return FindWindow(ref modalWindow);
    }

    protected static T FindWindow<T>(ref T window) where T : AbstractModalWindow
    {
        if (window == null)
        {
            window = FindObjectOfType<T>();
            if (window == null)
                Debug.LogError("There needs to be one active " + typeof(T).Name + " script on a GameObject in your scene.");
        }
        return window;
    }

    /// <summary>
    /// A button the player can't afford is shown but not interactable.
    /// </summary>
    protected void SetupButton(Button button, UnityAction action, bool interactable)
    {
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(action);
        button.onClick.AddListener(ClosePanel);
        button.interactable = interactable;
    }

    protected void ShowPanel()
    {
        modalPanelObject.SetActive(true);
    }

    public void ClosePanel()
    {
        modalPanelObject.SetActive(false);
    }
}
