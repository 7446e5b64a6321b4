using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// The mission's yes/no window; the question is given as a localization key.
/// </summary>
public class InGameGUIModalWindow : AbstractModalWindow
{
    public Text question;
    public Button yesButton;
    public Button noButton;

    private static InGameGUIModalWindow modalWindow;

    public static new InGameGUIModalWindow Instance()
    {
        return FindWindow(ref modalWindow);
    }

    public void choice2Buttons(string questionKey, UnityAction yesEvent, UnityAction noEvent)
    {
        question.text = Localization.value(questionKey, "");
        SetupButton(yesButton, yesEvent, true);
        SetupButton(noButton, noEvent, true);
        ShowPanel();
    }
}
