/*
 * Builds the main menu scene in code. A stretched canvas carries MainMenuView, its top-level
 * screens and the settings and currency screens. Then the market, briefing and level map are built
 * in that order, because the briefing takes the market's weapon objects and the level map writes
 * into the briefing screen. The tutorial is created first and handed to those builders, but its
 * own fields are set last, from objects the builders made. Helpers create children and add click
 * listeners in order. Move re-parents named objects into their panels and runs after Wire.Fill in
 * each builder, because no explicit code before it creates those names. Extras.Menu closes the
 * build by finding several of these objects by name.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene 1 "MainMenu": the menu canvas with its main buttons, settings, market, currency packs,
/// level map, briefing, menu tutorial and modal windows, wired as the inspector would.
/// Sliders span x = 0..1000 of the screen (press at x = 250 sets a 0..1 slider to 0.25); the map
/// fills the screen and its levels sit at LevelPlaces.
/// </summary>
public static class MainMenuScene
{
    /// <summary>
    /// The index order matters: WeaponDisplayNames[i] and row i of WeaponStats describe the same
    /// weapon. BuildBriefing slices by index: 0–3 are secondary, 4–7 main and 8 special.
    /// </summary>
    static readonly string[] WeaponNames = { "pistol", "silencer", "uzi", "tes9", "m16", "ak47", "rifle", "shotgun", "rocket" };
    static readonly string[] WeaponDisplayNames = { "Pistol", "Silenced pistol", "Uzi", "TES-9", "M16", "AK-47", "Sniper rifle", "Shotgun", "Rocket launcher" };
    // Soft cost, hard cost, damage, accuracy, charges, ammo cost, ammo per purchase.
    static readonly int[,] WeaponStats = {
        { 500, 5, 25, 95, 12, 100, 36 }, { 1200, 10, 30, 97, 12, 150, 36 }, { 2000, 15, 15, 80, 30, 200, 120 },
        { 2500, 20, 18, 85, 20, 200, 100 }, { 5000, 35, 25, 92, 30, 300, 90 }, { 6000, 40, 30, 90, 30, 300, 90 },
        { 9000, 60, 90, 100, 5, 400, 20 }, { 7000, 50, 15, 50, 8, 300, 24 }, { 15000, 100, 200, 95, 1, 800, 3 } };

    // Screen pixels (1920x1080) of level1..level8; the map has 60-pixel texels, each level a 3x3 block of its colour.
    public static readonly Vector2[] LevelPlaces = {
        new Vector2(300, 300), new Vector2(600, 480), new Vector2(900, 300), new Vector2(1200, 480),
        new Vector2(1500, 300), new Vector2(1680, 720), new Vector2(1320, 840), new Vector2(780, 840) };
    /// <summary>
    /// LevelColors[i] belongs to level i+1. It serves both as that LevelObject's levelColor and as
    /// the colour of its 3x3 block on the map texture.
    /// </summary>
    static readonly Color32[] LevelColors = {
        new Color32(255, 0, 0, 255), new Color32(0, 255, 0, 255), new Color32(0, 0, 255, 255), new Color32(255, 255, 0, 255),
        new Color32(255, 0, 255, 255), new Color32(0, 255, 255, 255), new Color32(255, 128, 0, 255), new Color32(128, 0, 255, 255) };

    public static void Build()
    {
        GameObject root = new GameObject("MainMenu", typeof(RectTransform), typeof(Canvas));
        RectTransform canvas = (RectTransform)root.transform;
        // The canvas fills the screen: anchors span 0..1, sizeDelta is zero and the pivot is
        // bottom-left.
        canvas.anchorMin = canvas.pivot = Vector2.zero;
        canvas.anchorMax = Vector2.one;
        canvas.sizeDelta = Vector2.zero;
        Transform t = root.transform;
        MainMenuView view = root.AddComponent<MainMenuView>();
        view.mainCanvas = root.GetComponent<Canvas>();
        // Created first because BuildBriefing, BuildLevelSelection and several buttons take it as
        // an argument before its own references are filled at the end.
        MenuTutorialView tutorial = view.tutorial = Wire.Child<MenuTutorialView>(t, "tutorial");

        // Main screen, top bar, more screen.
        view.scrollView = Panel(t, "scrollView", true);
        // Listeners run in the order added, so view.buttonPressed runs before each button's own
        // handler.
        Label(Button(view.scrollView.transform, "playButton", view.buttonPressed, view.playButtonPressed), "play");
        Label(Button(view.scrollView.transform, "settingsButton", view.buttonPressed, view.settingsButtonPressed), "settings");
        Label(Button(view.scrollView.transform, "moreButton", view.buttonPressed, view.moreButtonPressed), "more");
        view.marketButton = Button(t, "marketButton", view.buttonPressed, view.marketButtonPressed);
        Label(view.marketButton, "market");
        view.topBar = Panel(t, "topBar", true);
        // Kept in a local because the tutorial later stores its GameObject.
        UIButtonSingleClick back = Wire.Child<UIButtonSingleClick>(view.topBar.transform, "backButton");
        back.onClick.AddListener(view.buttonPressed);
        back.onClick.AddListener(view.backButtonPressed);
        Button(view.topBar.transform, "softCurrencyButton", view.buttonPressed, () => view.currencyButtonPressed("soft"));
        Button(view.topBar.transform, "hardCurrencyButton", view.buttonPressed, () => view.currencyButtonPressed("hard"));
        // Extras.Menu later finds "background2" by name to add panning to it.
        view.background2 = Panel(t, "background2", true).AddComponent<Image>();
        view.backgroundBlur = Panel(t, "backgroundBlur", false);
        view.moreScreen = Panel(t, "moreScreen", false);

        // Settings.
        view.settingsScreen = Panel(t, "settingsScreen", false);
        Transform s = view.settingsScreen.transform;
        Label(Wire.Child<Text>(s, "title"), "settings");
        // With max 2 and whole numbers the slider takes only 0, 1 or 2.
        view.qualitySlider = Slider(s, "qualitySlider", 2, true, view.setQualityLevel);
        view.resolutionSlider = Slider(s, "resolutionSlider", 2, true, view.changeResolutionPressed);
        // Has no value listener. Instead, a Button on the slider's own object calls
        // setShadowsPressed.
        view.shadowsToggle = Slider(s, "shadowsToggle", 1, true);
        Button(view.shadowsToggle.transform, null, view.setShadowsPressed);
        view.difficultySlider = Slider(s, "difficultySlider", 2, true, view.setDifficultyPressed);
        // Not whole-numbered, so sensitivity and volume move continuously from 0 to 1.
        view.sensitivitySlider = Slider(s, "sensitivitySlider", 1, false, view.setSensitivityPressed);
        view.volumeSlider = Slider(s, "volumeSlider", 1, false, view.volumeChanged);
        view.soundToggle = Slider(s, "soundToggle", 1, true, view.toggleSoundState);
        view.musicToggle = Slider(s, "musicToggle", 1, true, view.toggleMusicState);
        view.qualityLevelLabel = Wire.Child<Text>(s, "qualityLevelLabel");
        view.difficultyLabel = Wire.Child<Text>(s, "difficultyLabel");
        LanguageDropdownListener language = Wire.Child<LanguageDropdownListener>(s, "languageDropdown");
        language.menuView = view;
        // The same Dropdown is stored on both the view and the listener. Option 0 is Russian and
        // option 1 is English, matching the indices the RU and EN buttons set.
        view.dropdown = language.dropdown = language.gameObject.AddComponent<Dropdown>();
        language.dropdown.options.Add(new Dropdown.OptionData("Русский"));
        language.dropdown.options.Add(new Dropdown.OptionData("English"));
        // One Text serves as both the listener's label and the dropdown's caption.
        language.label = language.dropdown.captionText = Wire.Child<Text>(language.transform, "label");
        Button(language.transform, "RU", () => language.SetDropdownIndex(0));
        Button(language.transform, "EN", () => language.SetDropdownIndex(1));

        // Currency packs: pack0 is the rewarded video.
        view.currencyScreen = Panel(t, "currencyScreen", false);
        for (int i = 0; i < 4; i++)
        {
            // Copied per iteration so that each lambda keeps its own value: pack0..pack3 call
            // currencyBuyPressed(0..3). Capturing the shared loop variable would give 4 to all of
            // them.
            int pack = i;
            Button(view.currencyScreen.transform, "pack" + pack, view.buttonPressed, () => view.currencyBuyPressed(pack));
        }
        Button(view.currencyScreen.transform, "closeButton", view.buttonPressed, view.backButtonPressed);

        // The order is required. The briefing reads market.weaponObjects, and the level selection
        // writes labels into view.briefingScreen, which BuildBriefing sets.
        MarketView market = BuildMarket(view, t);
        BriefingManager briefing = BuildBriefing(view, market, tutorial, t);
        LevelObject[] levels = BuildLevelSelection(view, tutorial, t);

        view.loadingView = Wire.Child<LoadingScreen>(t, "loadingView");
        view.loading = view.loadingView.gameObject;
        view.loading.SetActive(false);
        MainMenuModalWindow modal = Window<MainMenuModalWindow>(t, "modalWindow");
        modal.noButton.gameObject.AddComponent<OnlyBackFunction>();
        Wire.Fill(view);
        view.languagePopup.SetActive(false);
        // Each "…N" trio goes into pack N−1: currencyImage1, currencyCostLabel1 and
        // currencyRecieveLabel1 go into pack0.
        for (int i = 1; i <= 4; i++)
            Move(t, view.currencyScreen.transform.Find("pack" + (i - 1)), "currencyImage" + i, "currencyCostLabel" + i, "currencyRecieveLabel" + i);

        // Tutorial: its overlays start hidden; the rest are the briefing's and the map's objects.
        tutorial.level1 = levels[0];
        // levels[0] and levels[1] are "level1" and "level2", with levelIndex 2 and 3.
        tutorial.level2 = levels[1];
        tutorial.lockSprite = levels[1].lockSprite;
        // The added Animator starts disabled.
        tutorial.lockSprite.AddComponent<Animator>().enabled = false;
        tutorial.levelsParent = levels[0].transform.parent.gameObject;
        tutorial.rightPanelParent = view.levelSelectionView.rightPanel;
        tutorial.topBarBackButton = back.gameObject;
        tutorial.pistolParent = briefing.secondaryWaeaponSlot.gameObject;
        // "prev" and "next" exist only because Slot created them under the secondary slot inside
        // BuildBriefing.
        tutorial.pistolButtonPrev = briefing.secondaryWaeaponSlot.transform.Find("prev").GetComponent<Button>();
        tutorial.pistolButtonNext = briefing.secondaryWaeaponSlot.transform.Find("next").GetComponent<Button>();
        tutorial.pistolGetMore = briefing.getMoreSecondaryWeaponAmmo;
        // "gangSlot" is the briefing's gang Button created in BuildBriefing.
        tutorial.gangParent = briefing.transform.Find("gangSlot").gameObject;
        tutorial.gangButtonPrev = briefing.gangMinus;
        tutorial.gangButtonNext = briefing.gangPlus;
        tutorial.gangMore = briefing.getMoreGang;
        tutorial.playButton = briefing.playButton;
        tutorial.levelSelectionTutorialPanel = Button(tutorial.transform, "levelSelectionTutorialPanel", tutorial.tutorialClicked).gameObject;
        tutorial.levelSelectionTutorialPanel.AddComponent<Image>();
        tutorial.briefingTutorialPanel = Button(tutorial.transform, "briefingTutorialPanel", tutorial.tutorialClicked).gameObject;
        Wire.Fill(tutorial);
        // Runs after Wire.Fill(tutorial), so every child present by then is hidden, including the
        // two panels made just above.
        for (int i = 0; i < tutorial.transform.childCount; i++) tutorial.transform.GetChild(i).gameObject.SetActive(false);
        // Must come last: it finds "MainMenu", "background2", "modalWindow" and "moreScreen" by
        // name.
        Extras.Menu();
    }

    static MarketView BuildMarket(MainMenuView view, Transform t)
    {
        // The chained assignment stores the panel in both view.marketScreen and the local.
        GameObject screen = view.marketScreen = Panel(t, "marketScreen", false);
        screen.AddComponent<Image>();
        MarketView market = view.marketView = screen.AddComponent<MarketView>();
        market.marketScreen = screen;
        market.notEnoughMoneyColor = new Color(0.5f, 0.5f, 0.5f);
        market.enoughMoneyColor = Color.white;
        market.softCostColor = Color.green;
        market.hardCostColor = Color.yellow;
        market.scrollRect = Wire.Child<ScrollRect>(screen.transform, "scrollRect");
        // The size follows WeaponNames, so WeaponStats needs at least that many rows.
        market.weaponObjects = new WeaponObject[WeaponNames.Length];
        for (int i = 0; i < WeaponNames.Length; i++)
        {
            WeaponObject weapon = market.weaponObjects[i] = Wire.Child<WeaponObject>(market.scrollRect.transform, WeaponNames[i]);
            weapon.gameObject.AddComponent<Image>();
            // The Button sits on the weapon object itself. `weapon` is declared inside the loop,
            // so each button selects its own weapon.
            Button(weapon.transform, null, view.buttonPressed, () => market.weaponSelected(weapon));
            weapon.weaponName = WeaponNames[i];
            weapon.weaponDisplayName = WeaponDisplayNames[i];
            // The columns follow the order noted on WeaponStats. For the pistol (row 0): soft 500,
            // hard 5, damage 25, accuracy 95, charges 12, ammo cost 100, ammo per purchase 36.
            weapon.weaponCostSoft = WeaponStats[i, 0];
            weapon.weaponCostHard = WeaponStats[i, 1];
            weapon.damage = WeaponStats[i, 2];
            weapon.accuracy = WeaponStats[i, 3];
            weapon.charges = WeaponStats[i, 4];
            weapon.ammoCostAmount = WeaponStats[i, 5];
            weapon.ammoIncreaseAmount = WeaponStats[i, 6];
            weapon.childView = Wire.Child<Image>(weapon.transform, "childView").gameObject;
            Wire.Fill(weapon);
            // Reads normalTexture, detailTexture and briefingTexture after Wire.Fill(weapon). The
            // last two are named after the weapon key.
            weapon.childView.GetComponent<Image>().sprite = weapon.normalTexture;
            weapon.detailTexture.name = weapon.briefingTexture.name = WeaponNames[i];
        }
        market.detailsButton = Button(screen.transform, "detailsButton", view.buttonPressed, market.showDetailsButtonPressed).gameObject;
        market.detailsScreen = Panel(screen.transform, "detailsScreen", false);
        Transform details = market.detailsScreen.transform;
        market.buySoftButton = Button(details, "buySoftButton", view.buttonPressed, market.buyButtonClickedSoft).gameObject;
        market.buyHardButton = Button(details, "buyHardButton", view.buttonPressed, market.buyButtonHardClicked).gameObject;
        market.boughtButton = Wire.Child<Button>(details, "boughtButton").gameObject;
        Wire.Fill(market);
        // These names are looked up under the market screen and moved into the details panel. Any
        // name missing there makes Find return null.
        Move(screen.transform, details, "weaponName", "weaponDetailsImage", "damageLabel", "accuracyLabel", "chargesLabel", "ammoLabel");
        Move(screen.transform, market.buySoftButton.transform, "buySoftCostLabel");
        Move(screen.transform, market.buyHardButton.transform, "buyHardCostLabel");
        return market;
    }

    static BriefingManager BuildBriefing(MainMenuView view, MarketView market, MenuTutorialView tutorial, Transform t)
    {
        GameObject screen = view.briefingScreen = Panel(t, "briefingScreen", false);
        Transform s = screen.transform;
        BriefingManager briefing = view.briefingView = screen.AddComponent<BriefingManager>();
        briefing.market = market;
        briefing.tutorial = tutorial;
        WeaponObject[] w = market.weaponObjects;
        // Slices the market's weapons by index: pistol, silencer, uzi and tes9 are secondary; m16,
        // ak47, rifle and shotgun are main; the rocket launcher is special.
        briefing.secondaryWeaponArray = new[] { w[0], w[1], w[2], w[3] };
        briefing.mainWeaponArray = new[] { w[4], w[5], w[6], w[7] };
        briefing.specialWeaponArray = new[] { w[8] };
        briefing.weaponAvailableColor = new Color32(255, 255, 255, 255);
        briefing.weaponUnavailiableColor = new Color32(120, 120, 120, 255);
        briefing.gangIncreaseAmount = 1;
        briefing.gangCostSoft = 500;
        briefing.gangCostHard = 2;
        briefing.grenadeIncreaseAmount = 3;
        briefing.grenadeCostSoft = 300;
        briefing.grenadeCostHard = 1;
        briefing.gangBuyAmount = 1;
        briefing.grenadesBuyAmount = 1;
        briefing.ammoBuyAmount = 1;
        // The briefing's play button starts the mission through view.startGame, after
        // view.buttonPressed.
        briefing.playButton = Button(s, "playButton", view.buttonPressed, view.startGame).gameObject;
        Label(briefing.playButton.GetComponent<Button>(), "play");
        briefing.gangBuyModalWindow = Window<BuyGangModalWindow>(s, "gangBuyModalWindow");
        briefing.grenadesBuyModalWindow = Window<BuyGrenadesModalWindow>(s, "grenadesBuyModalWindow");
        briefing.ammoModalWindow = Window<BuyAmmoModalWindow>(s, "ammoModalWindow");
        // Each close button also gets OnlyBackFunction.
        briefing.gangBuyModalWindow.closeButton.gameObject.AddComponent<OnlyBackFunction>();
        briefing.grenadesBuyModalWindow.closeButton.gameObject.AddComponent<OnlyBackFunction>();
        briefing.ammoModalWindow.closeButton.gameObject.AddComponent<OnlyBackFunction>();
        Wire.Fill(briefing);
        // Each amount or cost label moves into its window's hidden panel.
        Move(s, briefing.gangBuyModalWindow.modalPanelObject.transform, "gangBuyAmountLabel");
        Move(s, briefing.grenadesBuyModalWindow.modalPanelObject.transform, "grenadeBuyAmountLabel");
        Move(s, briefing.ammoModalWindow.modalPanelObject.transform, "ammoAmountModalWindow", "ammoCostModalWindow");

        // The weapon slots: a tap on the slot buys ammo (owned) or opens the market (not owned);
        // "getMore" is the ad for ammo; prev/next cycle the slot's weapons.
        Slot(briefing, briefing.secondaryWaeaponSlot, briefing.getMoreSecondaryWeaponAmmo, "secondary", briefing.secondaryWeaponSlotPressed, "secondaryWeaponLock", "secondaryWeaponAmmoWindow", "secondaryWeaponAmmo");
        Slot(briefing, briefing.mainWaeaponSlot, briefing.getMoreMainWeaponAmmo, "main", briefing.mainWeaponSlotPressed, "mainWeaponLock", "mainWeaponAmmoWindow", "mainWeaponAmmo");
        Slot(briefing, briefing.specialWaeaponSlot, briefing.getMoreSpecialWeaponAmmo, "special", briefing.specialWeaponSlotPressed, "specialWeaponLock", "specialWeaponAmmoWindow", "specialWeaponAmmo");
        // GetComponent finds the Button that Slot added to the slot object itself. The tutorial
        // listener runs after Slot's showWeaponDetails listener.
        briefing.secondaryWaeaponSlot.GetComponent<Button>().onClick.AddListener(tutorial.tutorialClickedAmmo);

        // Helpers and grenades: a tap on the slot opens the buy window, "getMore" is the ad, +/- select.
        Button gang = Button(s, "gangSlot", view.buttonPressed, briefing.buyGangPressed, tutorial.tutorialClickedGang);
        Move(s, gang.transform, "gangAmountLabel", "gangMinus", "gangPlus", "getMoreGang");
        briefing.getMoreGang.onClick.AddListener(briefing.purchaseGang);
        // The direction is passed as the strings "minus" and "plus".
        briefing.gangMinus.onClick.AddListener(() => briefing.gangAmountChanged("minus"));
        briefing.gangPlus.onClick.AddListener(() => briefing.gangAmountChanged("plus"));
        Button grenade = Button(s, "grenadeSlot", view.buttonPressed, briefing.buyGrenadePressed);
        Move(s, grenade.transform, "grenadesAmountLabel", "grenadeMinus", "grenadePlus", "getMoreGrenades");
        briefing.getMoreGrenades.onClick.AddListener(briefing.purchaseGrenades);
        briefing.grenadeMinus.onClick.AddListener(() => briefing.grenadeAmountChanged("minus"));
        briefing.grenadePlus.onClick.AddListener(() => briefing.grenadeAmountChanged("plus"));
        return briefing;
    }

    static LevelObject[] BuildLevelSelection(MainMenuView view, MenuTutorialView tutorial, Transform t)
    {
        GameObject screen = view.levelSelectionScreen = Panel(t, "levelSelectionScreen", false);
        Transform s = screen.transform;
        LevelSelectionView selection = view.levelSelectionView = screen.AddComponent<LevelSelectionView>();
        selection.tutorial = tutorial;
        // Unity's serializer gives a serializable class field an instance, never null.
        selection.gameData = new GameData();
        RegionSelector map = Wire.Child<RegionSelector>(s, "map");
        map.levelSelectionView = selection;
        map.view = view;
        map.tutorial = tutorial;
        // A 32×18 texture at 60 pixels per texel covers 1920×1080: 32·60 = 1920 and 18·60 = 1080.
        Texture2D texture = new Texture2D(32, 18);
        // Paints every texel the ground colour first; the level blocks overwrite it.
        for (int x = 0; x < texture.width; x++)
            for (int y = 0; y < texture.height; y++)
                texture.SetPixel(x, y, new Color32(90, 110, 70, 255));
        Transform levelsParent = new GameObject("levels").transform;
        levelsParent.SetParent(s, false);
        map.levels = new LevelObject[8];
        for (int i = 0; i < 8; i++)
        {
            LevelObject level = map.levels[i] = Wire.Child<LevelObject>(levelsParent, "level" + (i + 1));
            level.gameObject.AddComponent<Image>();
            // Level i+1 opens build index i+2: level1 → 2 ("1st") and level8 → 9 ("Level_8") in
            // Build.Register.
            level.levelIndex = i + 2;
            level.levelColor = LevelColors[i];
            level.transform.localPosition = LevelPlaces[i];
            Wire.Fill(level);
            // The selection marker starts hidden.
            level.levelSelectedObject.SetActive(false);
            // The block is centred on the level's texel. Level1 at (300,300) maps to texel (5,5)
            // and paints x and y from 4 to 6. The farthest right, level6 at (1680,720), paints x
            // 27–29, still inside the 32 columns.
            for (int x = -1; x <= 1; x++)
                for (int y = -1; y <= 1; y++)
                    texture.SetPixel((int)LevelPlaces[i].x / 60 + x, (int)LevelPlaces[i].y / 60 + y, LevelColors[i]);
        }
        // The sprite uses the whole texture, pivots at the centre and has 100 pixels per unit.
        map.gameObject.AddComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f);
        // Named so that "show" prints sprite=map for it.
        map.GetComponent<Image>().sprite.name = "map";

        selection.rightPanel = Panel(s, "rightPanel", true);
        Transform panel = selection.rightPanel.transform;
        // A click runs buttonPressed, briefingButtonPressed and tutorialClicked, in that order.
        selection.briefingButton = Button(panel, "briefingButton", view.buttonPressed, view.briefingButtonPressed, tutorial.tutorialClicked);
        Label(selection.briefingButton, "briefing");
        selection.objectivesImages = new System.Collections.Generic.List<Image>();
        // The right panel holds objective1Image..objective3Image, in that order.
        for (int i = 1; i <= 3; i++) selection.objectivesImages.Add(Wire.Child<Image>(panel, "objective" + i + "Image"));
        // Reads the briefing screen set by BuildBriefing, which therefore must run first.
        Transform briefing = view.briefingScreen.transform;
        selection.briefingMissionLabel = Wire.Child<Text>(briefing, "briefingMissionLabel");
        selection.briefingObjective1 = Wire.Child<Text>(briefing, "briefingObjective1");
        selection.briefingObjective2 = Wire.Child<Text>(briefing, "briefingObjective2");
        selection.briefingObjective3 = Wire.Child<Text>(briefing, "briefingObjective3");
        Wire.Fill(selection);
        // Moves the mission labels from the selection screen into the right panel.
        Move(s, panel, "missionLabel", "missionObjective1", "missionObjective2", "missionObjective3");
        return map.levels;
    }

    static void Slot(BriefingManager briefing, Image slot, Button getMore, string type, UnityAction<string> pressed, params string[] parts)
    {
        // The null name puts this Button on the slot object itself.
        Button(slot.transform, null, () => briefing.showWeaponDetails(type));
        Button(slot.transform, "prev", () => pressed("prev"));
        Button(slot.transform, "next", () => pressed("next"));
        getMore.onClick.AddListener(() => briefing.purchaseAmmoAds(type));
        // The "getMore" button is found by its own name under the briefing screen and moved into
        // the slot.
        Move(briefing.transform, slot.transform, getMore.name);
        Move(briefing.transform, slot.transform, parts);
    }

    /// <summary>
    /// A modal window: the script on an active object, its buttons inside the hidden panel.
    /// </summary>
    static T Window<T>(Transform parent, string name) where T : AbstractModalWindow
    {
        // The window's own object stays active; only its modal panel is hidden.
        T window = Wire.Child<T>(parent, name);
        Wire.Fill(window);
        // includeInactive is true, so every Button under the window is moved into the modal panel,
        // hidden ones included.
        foreach (Button button in window.GetComponentsInChildren<Button>(true))
            button.transform.SetParent(window.modalPanelObject.transform, false);
        window.modalPanelObject.SetActive(false);
        return window;
    }

    /// <summary>
    /// A screen or panel with the Animator that UIAnimations plays on it.
    /// </summary>
    static GameObject Panel(Transform parent, string name, bool active)
    {
        // Every screen gets an Animator alongside its RectTransform.
        GameObject screen = new GameObject(name, typeof(RectTransform), typeof(Animator));
        screen.transform.SetParent(parent, false);
        screen.SetActive(active);
        return screen;
    }

    /// <summary>
    /// A Button child (or, with no name, a Button on the parent itself) calling these handlers.
    /// </summary>
    static Button Button(Transform parent, string name, params UnityAction[] handlers)
    {
        // With no name the Button is added to the parent's own object. The parent must not already
        // have one, since AddComponent does not allow a duplicate Button there.
        Button button = name == null ? parent.gameObject.AddComponent<Button>() : Wire.Child<Button>(parent, name);
        // Listeners are added, and therefore run, in argument order.
        foreach (UnityAction handler in handlers) button.onClick.AddListener(handler);
        return button;
    }

    /// <summary>
    /// A horizontal slider from 0 to max, 1000 screen pixels wide from the left edge.
    /// </summary>
    static Slider Slider(Transform parent, string name, float max, bool wholeNumbers, UnityAction<float> changed = null)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        RectTransform rect = (RectTransform)go.transform;
        // Anchored at the parent's bottom-left and pivoted at its left middle, so the 1000×40 bar
        // starts at the left edge.
        rect.anchorMin = rect.anchorMax = Vector2.zero;
        rect.pivot = new Vector2(0, 0.5f);
        rect.sizeDelta = new Vector2(1000, 40);
        Slider slider = go.AddComponent<Slider>();
        slider.maxValue = max;
        slider.wholeNumbers = wholeNumbers;
        if (changed != null) slider.onValueChanged.AddListener(changed);
        return slider;
    }

    /// <summary>
    /// A localized label: a "label" child of a button, or the Text itself.
    /// </summary>
    static void Label(Component owner, string key)
    {
        // Uses the owner directly when it is a Text; otherwise it uses the owner's "label" child.
        Text text = owner as Text ?? Wire.Child<Text>(owner.transform, "label");
        text.gameObject.AddComponent<LocalizableText>().key = key;
    }

    static void Move(Transform from, Transform to, params string[] names)
    {
        // Each name must be a child of `from`. Otherwise Find returns null and SetParent throws.
        foreach (string name in names) from.Find(name).SetParent(to, false);
    }
}
