/*
 * Reload button. It loads its sprites from "gui/controls/reload", sends ReloadWeapon on each press
 * while enabled, shows the ammo count and swaps the weapon icon by weapon name. The press override
 * skips the base handler, so continiousPress and the held pointer do not apply here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Debug = Service.Debug;


public class ReloadController : Controller
{
	const string RESOURCEROOTNAME = "gui/controls/reload";
    const string ICON_RESOURCEROOTNAME = "gui/controls/weaponIcons/";
	void Start()
	{
		DebugLoadImage( RESOURCEROOTNAME);
	}

	void Update()
	{
	}
	public override void OnPointerDown(PointerEventData data)
	{
		if (enabledState)
			MainController.instance.ControllerValueChange(MainController.ControllerType.ReloadWeapon, null);
	}
	public void DisplayRounds(int _current, int _max)
	{
		// Example: 7 and 30 give "7/30". A child named "Text" must exist.
		transform.FindChild("Text").GetComponent<Text>().text = _current.ToString() +"/"+ _max.ToString();
    }
    public override void ChangeIconStyle(string _weaponName)
    {
        ResourceManager.ItemResponse response;
        // The icon path is the icon folder plus the weapon name; if the lookup fails, the icon
        // stays as it was and the error is logged.
        string resourceName = ICON_RESOURCEROOTNAME + _weaponName;
        response = ResourceManager.instance.GetResource(resourceName);
        if (response.responseType == ResourceManager.ItemResponse.ResponseType.success)
        {
            Image img = transform.FindChild("WeaponIcon").GetComponent<Image>();
            img.sprite = GetSpriteFromResourceResponse(response);
        }
        else
        {
            Debug.LogError(response.errMsg, true);
        }


    }
}
