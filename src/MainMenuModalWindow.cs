/*
 * The main menu's yes/no window: choice2Buttons binds one action to each button, with both
 * enabled, then shows the panel.
 */
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// The main menu's yes/no window (market purchase).
/// </summary>
public class MainMenuModalWindow : AbstractModalWindow
{
    public Button yesButton;
    public Button noButton;

    /// <summary>
    /// Passed by ref to FindWindow, which can set it for later Instance calls.
    /// </summary>
    private static MainMenuModalWindow modalWindow;

    public static new MainMenuModalWindow Instance()
    {
        return FindWindow(ref modalWindow);
    }

    public void choice2Buttons(UnityAction yesEvent, UnityAction noEvent)
    {
        SetupButton(yesButton, yesEvent, true);
        SetupButton(noButton, noEvent, true);
        ShowPanel();
    }
}
