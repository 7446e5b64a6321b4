/*
 * Keeps a language dropdown and the menu in step: index 0 means "RU" and index 1 means "EN", and
 * each change is passed to the menu view as a language code.
 */
using UnityEngine;

public class LanguageDropdownListener : MonoBehaviour {

    IMainMenuView view;
    public MainMenuView menuView;
    public UnityEngine.UI.Dropdown dropdown;
    public UnityEngine.UI.Text label;

	void Start () {

        view = menuView;
        // The listener is attached before the value is set below, so setting the initial value can
        // already notify the view when it changes the index.
        dropdown.onValueChanged.AddListener(delegate {
            myDropdownValueChangedHandler(dropdown);
        });
             

        if (Localization.language == "RU") {
            dropdown.value = 0;
            label.text = "Русский";
        }
        else
        {
            dropdown.value = 1;
            label.text = "English";
        }
    }

    void OnDestroy()
    {
        dropdown.onValueChanged.RemoveAllListeners();
    }

    private void myDropdownValueChangedHandler(UnityEngine.UI.Dropdown target)
    {
        // Any index other than 0 or 1 sends an empty string to the view.
        string changedLanguageValue = string.Empty;

        if (target.value == 0)
        {
            changedLanguageValue = "RU";
        }
        if (target.value == 1)
        {
            changedLanguageValue = "EN";
        }

        view.languageChanged(changedLanguageValue);

        Debug.Log("selected: "+target.value);
    }

    public void SetDropdownIndex(int index)
    {
        dropdown.value = index;
    }
}
