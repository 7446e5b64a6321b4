/*
 * Drives the weapon shop screen. initialize copies the money balances and each weapon's bought
 * flag and ammo from GameData into the scene's WeaponObject list. Selecting a weapon highlights it
 * and enables the details button. The details screen shows its stats and enables each buy button
 * only if the cached balance covers the cost. A buy click records "soft" or "hard" and opens a
 * two-button modal. Confirming charges GameData, marks the weapon bought, writes all weapons back
 * and hands GameData to the presenter to save. initialize must run before any other method,
 * because every later step reads gameData, presenter or modalWindow.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;

public class MarketView : MonoBehaviour
{
    /// <summary>
    /// The inspector values are only defaults; getMoneyValues overwrites both from GameData.
    /// </summary>
    public int softMoneyAmount = 50000;
    public int hardMoneyAmount = 500;

    IMainMenuView view;
    IMainMenuPresenter presenter;

    GameData gameData;

    public Color notEnoughMoneyColor, enoughMoneyColor, softCostColor, hardCostColor;

    public ScrollRect scrollRect;

    public GameObject detailsButton;

    public GameObject marketScreen;

    public GameObject detailsScreen;

    public WeaponObject[] weaponObjects;

    public GameObject boughtButton, buySoftButton, buyHardButton;

    public Text buySoftCostLabel, buyHardCostLabel;

    public Text weaponName;

    /// <summary>
    /// Set by weaponSelected or showDetailsFromBriefing. The details methods read it, so one of
    /// those must run before the details screen opens.
    /// </summary>
    WeaponObject selectedWeapon;

    public Image weaponDetailsImage;

    public Text damageLabel, accuracyLabel, chargesLabel, ammoLabel;

    public Text softMoneyLabel, hardMoneyLabel;

    MainMenuModalWindow modalWindow;

    UnityAction yesPurchaseAction, noPurchaseAction;

    /// <summary>
    /// Either "soft" or "hard", set by the buy-click handlers. purchaseYes reads it to decide which
    /// balance to charge.
    /// </summary>
    string purchaseType;
    
    /// <summary>
    /// Initializes the market view.
    /// </summary>
    /// <param name="view">View.</param>
    /// <param name="presenter">Presenter.</param>
    public void initialize(IMainMenuView view, IMainMenuPresenter presenter, GameData data)
    {
        this.view = view;
        this.presenter = presenter;
        gameData = data;

        getMoneyValues();

        // Stays disabled until weaponSelected runs, so the details screen cannot open without a
        // selected weapon.
        detailsButton.GetComponent<Button>().interactable = false;

        checkAllWeaponBoughtStatus();
        checkAllWeaponAmmo();

        modalWindow = MainMenuModalWindow.Instance ();
    }

    public void showDetailsButtonPressed()
    {
        this.presenter.weaponDetailsScreenPressed(marketScreen);
    }

    public void showDetailsScreen()
    {
        detailsScreen.SetActive(true);

        // Decides which of the bought and buy buttons are visible for the selected weapon before
        // the screen animates in.
        checkBuyButtons();

        UIAnimations.weaponListFadeOut(marketScreen);
        UIAnimations.weaponDetailsMarketFadeIn(detailsScreen);

        hideDetailsButton();

        detailsScreen.SetActive(true);

        // Runs after checkBuyButtons, so the cost label colours written here are the last ones
        // applied.
        setDetailsValues();
    }

    private void hideDetailsButton()
    {
        detailsButton.SetActive(false);        
    }

    public void hideDetailsScreen()
    {
        detailsScreen.SetActive(false);

        // Refreshes the bought badges so that a purchase made on the details screen shows in the
        // list.
        checkAllWeaponBoughtStatus();

        UIAnimations.weaponListFadeIn(marketScreen);
        UIAnimations.weaponDetailsMarketFadeOut(detailsScreen);

        detailsButton.SetActive(true);

        marketScreen.SetActive(true);
    }

    void setDetailsValues()
    {
        damageLabel.text = selectedWeapon.damage.ToString();
        accuracyLabel.text = selectedWeapon.accuracy.ToString();
        chargesLabel.text = selectedWeapon.charges.ToString();
        ammoLabel.text = selectedWeapon.ammo.ToString();

        weaponName.text = selectedWeapon.weaponDisplayName.ToString();

        buySoftCostLabel.text = selectedWeapon.weaponCostSoft.ToString();
        buyHardCostLabel.text = selectedWeapon.weaponCostHard.ToString();

        buySoftCostLabel.color = softCostColor;
        buyHardCostLabel.color = hardCostColor;

        weaponDetailsImage.sprite = selectedWeapon.detailTexture;        
    }

    /// <summary>
    /// Called when user was referred from a briefing window.
    /// </summary>
    /// <param name="weapon">Weapon.</param>
    public void showDetailsFromBriefing(WeaponObject weapon)
    {
        // Sets the weapon without calling weaponSelected, so the list highlight is left as it was.
        this.selectedWeapon = weapon;
        this.presenter.weaponDetailsScreenPressed(marketScreen);

        Debug.Log("details");
    }

    public void weaponSelected(WeaponObject selectedWeapon)
    {
        this.selectedWeapon = selectedWeapon;

        // Every weapon is reset to its normal sprite before the chosen one is highlighted, so at
        // most one stays highlighted.
        foreach(WeaponObject weapon in weaponObjects)
        {
            weapon.weaponUnselected();
        }

        this.selectedWeapon.weaponSelected();

        detailsButton.GetComponent<Button>().interactable = true;
    }

    public void getMoneyValues()
    {
        // checkBuyButtons compares costs against these cached values, so they must be reread after
        // any balance change, as weaponBought does.
        softMoneyAmount = gameData.getSoftMoneyAmount();
        hardMoneyAmount = gameData.getHardMoneyAmount();

        // The labels are optional; the cached amounts are updated even when either label is unset.
        if(softMoneyLabel != null && hardMoneyLabel != null)
        {
            softMoneyLabel.text = softMoneyAmount.ToString();
            hardMoneyLabel.text = hardMoneyAmount.ToString();            
        }
    }

    private void checkBuyButtons()
    {
        if(!selectedWeapon.bought)
        {
            boughtButton.gameObject.SetActive(false);

            // If we dont have enough soft money or not then block buy soft button or not.

            if(softMoneyAmount < selectedWeapon.weaponCostSoft)
            {
                setWeaponBuyButtonUninteractable(buySoftButton.GetComponent<Button>());
            }
            else
            {
                setWeaponBuyButtonInteractable(buySoftButton.GetComponent<Button>());
            }

            // If we dont have enough hard money or not then block buy hard button or not.

            if(hardMoneyAmount < selectedWeapon.weaponCostHard)
            {
                setWeaponBuyButtonUninteractable(buyHardButton.GetComponent<Button>());
            }
            else
            {
                setWeaponBuyButtonInteractable(buyHardButton.GetComponent<Button>());
            }
        }
        else
        {
            // Once a weapon is owned, both buy buttons are hidden and only the bought marker
            // shows.
            buySoftButton.gameObject.SetActive(false);
            buyHardButton.gameObject.SetActive(false);

            boughtButton.gameObject.SetActive(true);
        }
    }

    public void disableWeapons()
    {
        // Stops the list from scrolling and every weapon tile from receiving clicks. Each
        // WeaponObject needs an Image component.
        scrollRect.enabled = false;
        for(int i = 0; i < weaponObjects.Length; i ++)
        {
            weaponObjects[i].GetComponent<Image>().raycastTarget = false;
        }
    }

    public void enableWeapons()
    {
        scrollRect.enabled = true; 
        for(int i = 0; i < weaponObjects.Length; i ++)
        {
            weaponObjects[i].GetComponent<Image>().raycastTarget = true;
        }
    }

    private void modalWindowActivate()
    {
        // New delegates are built on every open. purchaseNo does nothing, so declining leaves all
        // state as it was.
        yesPurchaseAction = new UnityAction(purchaseYes);
        noPurchaseAction = new UnityAction(purchaseNo);

        modalWindow.choice2Buttons(yesPurchaseAction, noPurchaseAction);
    }

    private void purchaseYes()
    {
        // Only the matching cost is passed to GameData; how the balance changes is up to GameData.
        if(purchaseType == "soft")
        {
            gameData.changeSoftMoneyValue(selectedWeapon.weaponCostSoft);
        }
        if(purchaseType == "hard")
        {
            gameData.changeHardMoneyValue(selectedWeapon.weaponCostHard);
        }

        weaponBought();

        // The analytics event is reported only after the purchase is applied.
        AppMetrica.Instance.ReportEvent("weapon_purchase");
    }

    private void purchaseNo()
    {

    }

    public void buyButtonClickedSoft()
    {
        purchaseType = "soft";

        modalWindowActivate();        
    }

    public void buyButtonHardClicked()
    {
        purchaseType = "hard";

        modalWindowActivate();
    }

    private void weaponBought()
    {
        // Order matters: mark the weapon, copy every weapon into gameData, reread the balances so
        // labels and cache match, redraw the buttons (now showing bought), then let the presenter
        // save.
        selectedWeapon.bought = true;
        saveGameData();
        getMoneyValues();
        checkBuyButtons();

        this.presenter.saveGameData(gameData);
    }

    private void setWeaponBoughtView(WeaponObject weapon)
    {
        weapon.boughtSprite.gameObject.SetActive(true);
    }

    private void setWeaponNotBoughtView(WeaponObject weapon)
    {
        weapon.boughtSprite.gameObject.SetActive(false);
    }

    private void checkAllWeaponBoughtStatus()
    {
        // Indices 0 to 8 map to fixed weapon keys. The inspector order of weaponObjects must
        // follow this mapping, and the array needs at least nine entries.
        weaponObjects[0].bought = gameData.weapons["pistol"].isBought;
        weaponObjects[1].bought = gameData.weapons["silencer"].isBought;
        weaponObjects[2].bought = gameData.weapons["uzi"].isBought;
        weaponObjects[3].bought = gameData.weapons["tes9"].isBought;
        weaponObjects[4].bought = gameData.weapons["m16"].isBought;
        weaponObjects[5].bought = gameData.weapons["ak47"].isBought;
        weaponObjects[6].bought = gameData.weapons["rifle"].isBought;
        weaponObjects[7].bought = gameData.weapons["shotgun"].isBought;
        weaponObjects[8].bought = gameData.weapons["rocket"].isBought;

        // Shows or hides each tile's bought badge to match the flag just read.
        for(int i = 0; i < weaponObjects.Length; i++)
        {
            if(weaponObjects[i].bought)
            {
                setWeaponBoughtView(weaponObjects[i]);
            }
            else
            {
                setWeaponNotBoughtView(weaponObjects[i]);
            }
        }
    }

    private void checkAllWeaponAmmo()
    {
        // Ammo is copied only during initialize, using the same index-to-key mapping.
        weaponObjects[0].ammo = gameData.weapons["pistol"].ammo;
        weaponObjects[1].ammo = gameData.weapons["silencer"].ammo;
        weaponObjects[2].ammo = gameData.weapons["uzi"].ammo;
        weaponObjects[3].ammo = gameData.weapons["tes9"].ammo;
        weaponObjects[4].ammo = gameData.weapons["m16"].ammo;
        weaponObjects[5].ammo = gameData.weapons["ak47"].ammo;
        weaponObjects[6].ammo = gameData.weapons["rifle"].ammo;
        weaponObjects[7].ammo = gameData.weapons["shotgun"].ammo;
        weaponObjects[8].ammo = gameData.weapons["rocket"].ammo;
    }
    
    private void saveGameData()
    {
        // Writes both bought flags and ammo back for all nine weapons, mirroring the two loaders
        // above.
        gameData.weapons["pistol"].isBought = weaponObjects[0].bought;
        gameData.weapons["silencer"].isBought = weaponObjects[1].bought;
        gameData.weapons["uzi"].isBought = weaponObjects[2].bought;
        gameData.weapons["tes9"].isBought = weaponObjects[3].bought;
        gameData.weapons["m16"].isBought = weaponObjects[4].bought;
        gameData.weapons["ak47"].isBought = weaponObjects[5].bought;
        gameData.weapons["rifle"].isBought = weaponObjects[6].bought;
        gameData.weapons["shotgun"].isBought = weaponObjects[7].bought;
        gameData.weapons["rocket"].isBought = weaponObjects[8].bought;

        gameData.weapons["pistol"].ammo = weaponObjects[0].ammo;
        gameData.weapons["silencer"].ammo = weaponObjects[1].ammo;
        gameData.weapons["uzi"].ammo = weaponObjects[2].ammo;
        gameData.weapons["tes9"].ammo = weaponObjects[3].ammo;
        gameData.weapons["m16"].ammo = weaponObjects[4].ammo;
        gameData.weapons["ak47"].ammo = weaponObjects[5].ammo;
        gameData.weapons["rifle"].ammo = weaponObjects[6].ammo;
        gameData.weapons["shotgun"].ammo = weaponObjects[7].ammo;
        gameData.weapons["rocket"].ammo = weaponObjects[8].ammo;
    }

    private void setWeaponBuyButtonInteractable(Button button)
    {
        button.gameObject.SetActive(true);
        button.interactable = true;

        // GetComponentsInChildren also returns components on the button's own object, so the
        // button's own Image is tinted too.
        Text[] buttonLabels = button.GetComponentsInChildren<Text>();
        Image[] buttonImages = button.GetComponentsInChildren<Image>();


        for(int i = 0; i < buttonLabels.Length; i++)
        {
            buttonLabels[i].color = enoughMoneyColor;
        }

        for(int i = 0; i < buttonImages.Length; i++)
        {
            buttonImages[i].color = enoughMoneyColor;
        }
    }

    private void setWeaponBuyButtonUninteractable(Button button)
    {
        button.gameObject.SetActive(true);
        // Mirrors the interactable version but blocks clicks and uses notEnoughMoneyColor. The
        // button stays visible.
        button.interactable = false;

        Text[] buttonLabels = button.GetComponentsInChildren<Text>();
        Image[] buttonImages = button.GetComponentsInChildren<Image>();


        for(int i = 0; i < buttonLabels.Length; i++)
        {
            buttonLabels[i].color = notEnoughMoneyColor;
        }

        for(int i = 0; i < buttonImages.Length; i++)
        {
            buttonImages[i].color = notEnoughMoneyColor;
        }
    }
}
