using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One weapon tile in the market; it holds its stats, prices and sprites, and MarketView copies
/// ownership and ammo into it.
/// </summary>
public class WeaponObject : MonoBehaviour
{
    // bought status
    public bool bought = false;

    // Name of the weapon in the dictionary
    public string weaponName;

    // Human readable name
    public string weaponDisplayName;

    // Because of the image doesnt store any properties
    public GameObject childView;


    public Sprite normalTexture, highlightedTexture, detailTexture, briefingTexture;

    public GameObject boughtSprite;

    Sprite boughtTexture;


    public int ammoCostAmount;
    public int weaponCostSoft, weaponCostHard;

    public int ammoIncreaseAmount;

    public int damage, accuracy, charges, ammo;

    /// <summary>
    /// Swaps the sprite on childView, since that child's Image is what shows the tile.
    /// </summary>
    public void weaponSelected()
    {
        childView.GetComponent<Image>().sprite = highlightedTexture;
    }

    public void weaponUnselected()
    {
        childView.GetComponent<Image>().sprite = normalTexture;
    }
}
