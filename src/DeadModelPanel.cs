/*
 * Drives the death dialog. Enabling it pauses game time, shows the progress percent and both
 * balances, enables only the revive buttons the player can afford, and shows an ad. The player
 * then replays, surrenders to the map, revives through a rewarded ad, or revives by spending hard
 * or soft currency. Each revive sets Time.timeScale back to 1, starts the player controller's
 * InactiveAction with a health amount, and closes the panel with FadeOut(true).
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Debug = Service.Debug;

public class DeadModelPanel : MonoBehaviour
{
    private Transform mainInGameCanvas;
    private CharacterMain playerCharacterMain;
    private RootCharacterController playerCharacterConroller;

    /// <summary>
    /// Field initializers run when the component is created, so both fields hold whatever
    /// MainInGameLogic.GetInstance() returns at that moment. The currency reads and deductions
    /// below all act on that cached data object.
    /// </summary>
    IngameMoneyWeaponsData cachedGameData = MainInGameLogic.GetInstance().cachedGameData;
    MainInGameLogic inGameLogic = MainInGameLogic.GetInstance();
    public int progressPercent = 50;

    /// <summary>
    /// reviveUsedCount is incremented before this check, so the first two presses get an ad revive
    /// and the third goes to Replay. Traced: 0 becomes 1 and 1 becomes 2, both under 3; 2 becomes
    /// 3, which is not.
    /// </summary>
    const int MAX_REVIVE_COUNT = 3;
    // Use this for initialization
    void Start()
    {
        this.GetComponent<RectTransform>().localScale = Vector3.one;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        FadeIn();
        VariableElementsChange();
        mainInGameCanvas = MainProcessLogic.GetMainInGameCanvas();

        // Replaces the default of 50 with the live value, e.g. 73 gives a header starting with
        // "73% " followed by the localized text.
        progressPercent = MainInGameLogic.GetInstance().mainvariables.progressPercent;

        var msg = progressPercent + "% " + Localization.value("завершено.\nНе сдавайся сейчас.", string.Empty);
        Extensions.SearchHierarchyForChild(this.transform, "HeaderContent", true).GetComponent<LocalizableText>().nonlocalizabletext = msg;


        GameData gameData = MainProcessLogic.instance.postBox.gameData;

        // From here game time is frozen, so the panel's later delays count real time in order to
        // still finish.
        Time.timeScale = 0f;

        playerCharacterMain = MainController.instance.GetPlayer().GetComponent<CharacterMain>();
        playerCharacterConroller = MainController.instance.GetPlayer().GetComponent<RootCharacterController>();

        Monetization.instance.ShowAd(1, () => { });
    }

    public void FadeOut()
    {
        FadeOut(false);
    }

    public void FadeOut(bool isReplay)
    {
        float scaleTime = 0.50f;
        Animator winAnimator = Extensions.SearchHierarchyForChild(this.transform, "DeadModalWindow").GetComponent<Animator>();
        winAnimator.Play("ZoominPanelOut");
        // After 0.5 s of real time the panel destroys itself through MainProcessLogic's
        // ExecuteThread. The optional controls-on step runs as a coroutine on this component after
        // the same delay.
        MainProcessLogic.instance.ExecuteThread(this.WaitTime(scaleTime, DestroyMe, TimeType.RealTime));
        if (isReplay)
        {
            this.StartCoroutine(Extensions.WaitTime(MainProcessLogic.instance, scaleTime, () =>
            {
                var controls = new Service.InGameControls();
                controls.TurnGameControlls(true);
            }, TimeType.RealTime));
        }
    }

    void DestroyMe()
    {
        Destroy(this.gameObject);
    }

    public void FadeIn()
    {
        Animator winAnimator = Extensions.SearchHierarchyForChild(this.transform, "DeadModalWindow").GetComponent<Animator>();
        winAnimator.Play("ZoominPanelIn");
    }

    public void Replay()
    {
        mainInGameCanvas.GetComponent<InGameMenuElementsLogic>().OnReplayPressed(FadeOut);
    }

    public void Surrender()
    {
        AppMetrica.Instance.ReportEvent("level_leave_" + Extensions.GetLevelName());
        mainInGameCanvas.GetComponent<InGameMenuElementsLogic>().OnToMapMenuButton(
                new InGameMenuElementsLogic.ToMapParamsContainer(FadeOut, true, false));
    }

    public void AddHealthAndGo()
    {
        AppMetrica.Instance.ReportEvent("reborn_" + Extensions.GetLevelName() + "_ad");
        // The count rises before the ad is shown, so it counts presses rather than completed
        // rewards.
        inGameLogic.reviveUsedCount++;
        if (inGameLogic.reviveUsedCount < MAX_REVIVE_COUNT)
        {
            System.Action itemForReward = () =>
            {
                Time.timeScale = 1f;
                // Restores a quarter of maximum health, e.g. a maximum of 200 gives 50. This, the
                // time-scale reset and the close happen only inside the callback handed to ShowAd.
                MainProcessLogic.instance.ExecuteThread(playerCharacterConroller.InactiveAction(0,
                    playerCharacterMain.MaxCharacterHealth * 0.25f));
                FadeOut(true);

            };
            Monetization.instance.ShowAd(129, itemForReward);
        }
        else
        {
            Replay();
        }
    }

    private void VariableElementsChange()
    {
        GameObject hardRevButton = Extensions.SearchHierarchyForChild(this.transform, "RevHardButton", false).gameObject;
        GameObject softRevButton = Extensions.SearchHierarchyForChild(this.transform, "RevSoftButton", false).gameObject;
        GameObject continueButton = Extensions.SearchHierarchyForChild(this.transform, "ContinueBut", false).gameObject;

        // A button is enabled once the balance reaches its price, e.g. a balance of 10 against a
        // price of 10 enables it. hardMoneyFlag is reused below for the soft check.
        bool hardMoneyFlag =
            cachedGameData.hardMoneyAmount >= Defaults.Prices.priceInHardForRevive ? true : false;
        hardRevButton.GetComponent<Button>().interactable = hardMoneyFlag;

        hardMoneyFlag = cachedGameData.softMoneyAmount >= Defaults.Prices.priceInSoftForRevive ? true : false;
        softRevButton.GetComponent<Button>().interactable = hardMoneyFlag;

        // The label follows AddHealthAndGo: counts 0 and 1 still lead to an ad revive, and count 2
        // leads to Replay.
        if (MainInGameLogic.GetInstance().reviveUsedCount < 2)
        {
            GetButtonText(continueButton).text = "ПРОДОЛЖИТЬ";
        }
        else
        {
            GetButtonText(continueButton).text ="переиграть";
        }


        Extensions.SearchHierarchyForChild(this.transform, "HardMoneyText", false).GetComponent<Text>().text =
            cachedGameData.hardMoneyAmount.ToString();
        Extensions.SearchHierarchyForChild(this.transform, "SoftMoneyText", false).GetComponent<Text>().text =
            cachedGameData.softMoneyAmount.ToString();
    }

    /// <summary>
    /// Takes the Text on the button's first child. If the lookup throws, for example when there is
    /// no child, it logs an error and returns null.
    /// </summary>
    private Text GetButtonText(GameObject button)
    {
        Text txtField;
        try
        {
            txtField = button.transform.GetChild(0).GetComponent<Text>();
        }
        catch
        {
            txtField = null;
            Debug.LogError("Can't find txt comp in " + button.name, true);
        }
        return txtField;
    }

    public void RevHardButPress()
    {
        AppMetrica.Instance.ReportEvent("reborn_" + Extensions.GetLevelName() + "_hard");
        Time.timeScale = 1f;
        // The balance was checked in VariableElementsChange, which left this button disabled below
        // the price. Disabling it again here limits each panel to one hard revive.
        cachedGameData.hardMoneyAmount -= Defaults.Prices.priceInHardForRevive;
        Extensions.SearchHierarchyForChild(this.transform, "RevHardButton", false).GetComponent<Button>().interactable = false;

        Weapon.WeaponResourceSet playerWeaponsSet = playerCharacterMain.characterWeaponsSet;
        MainVariables.WeaponsAbilitiesSet weaponsAbilities = inGameLogic.mainvariables.weaponAbilitiesSet;

        foreach (var weaponResource in playerWeaponsSet.weaponResources)
        {
            if (!weaponResource.IsWeaponCanBeUsed())
            {
                continue;
            }
            int clipForRounds = weaponsAbilities.GetAbilities(weaponResource.inGameWeaponName).clipVol;
            // Adds five clips per usable weapon, e.g. clipVol 12 adds 60 rounds.
            weaponResource.allHavingrounds += clipForRounds * 5;
        }

        MainController.instance.RenewRoundsDiplaying();

        // A hard revive restores full maximum health, unlike the quarter from the ad revive.
        MainProcessLogic.instance.ExecuteThread(playerCharacterConroller.InactiveAction(0,
            playerCharacterMain.MaxCharacterHealth));

        FadeOut(true);
    }

    public void RevSoftButPress()
    {
        AppMetrica.Instance.ReportEvent("reborn_" + Extensions.GetLevelName() + "_soft");
        Time.timeScale = 1f;
        cachedGameData.softMoneyAmount -= Defaults.Prices.priceInSoftForRevive;
        Extensions.SearchHierarchyForChild(this.transform, "RevSoftButton", false).GetComponent<Button>().interactable = false;

        Weapon.WeaponResourceSet playerWeaponsSet = playerCharacterMain.characterWeaponsSet;
        MainVariables.WeaponsAbilitiesSet weaponsAbilities = inGameLogic.mainvariables.weaponAbilitiesSet;

        foreach (var weaponResource in playerWeaponsSet.weaponResources)
        {
            if (!weaponResource.IsWeaponCanBeUsed())
            {
                continue;
            }

            // A soft revive skips Special weapons and adds only two clips, e.g. clipVol 12 adds
            // 24.
            if (weaponsAbilities.GetAbilities(weaponResource.inGameWeaponName).weaponType == Weapon.WeaponSpecType.Special)
                continue;

            int clipForRounds = weaponsAbilities.GetAbilities(weaponResource.inGameWeaponName).clipVol;
            weaponResource.allHavingrounds += clipForRounds * 2;
        }

        MainController.instance.RenewRoundsDiplaying();

        MainProcessLogic.instance.ExecuteThread(playerCharacterConroller.InactiveAction(0,
            playerCharacterMain.MaxCharacterHealth));

        FadeOut(true);
    }
}
