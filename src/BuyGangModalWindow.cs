using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// The briefing's window to buy helpers (gang) for soft or hard money, or close.
/// </summary>
public class BuyGangModalWindow : AbstractModalWindow
{
    public Button softButton;
    public Button hardButton;
    public Button closeButton;

    public void choice3ButtonsCheck(UnityAction softEvent, UnityAction hardEvent, UnityAction closeEvent, bool haveSoft, bool haveHard)
    {
        SetupButton(softButton, softEvent, haveSoft);
        SetupButton(hardButton, hardEvent, haveHard);
        SetupButton(closeButton, closeEvent, true);
        ShowPanel();
    }
}
