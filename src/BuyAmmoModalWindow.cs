using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// The briefing's window to buy ammo for soft money, or close.
/// </summary>
public class BuyAmmoModalWindow : AbstractModalWindow
{
    public Button softButton;
    public Button closeButton;

    public void choice2ButtonsCheck(UnityAction softEvent, UnityAction closeEvent, bool haveSoft)
    {
        SetupButton(softButton, softEvent, haveSoft);
        SetupButton(closeButton, closeEvent, true);
        ShowPanel();
    }
}
