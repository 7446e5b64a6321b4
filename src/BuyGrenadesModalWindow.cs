/// <summary>
/// The briefing's window to buy grenades for soft or hard money, or close: the same three buttons
/// as the helpers' window.
/// </summary>
public class BuyGrenadesModalWindow : BuyGangModalWindow
{
}
