/*
 * Runs the main menu as a small state machine. Each button handler stores the screen object it
 * came from in currentScreen, sets menuState and calls stateChanged, which tells the view, market
 * or briefing component what to show. Initialize must run first: it builds the interactor and
 * loads the GameData that most other methods read and write, then hands that data to the market
 * view. Settings handlers write into the shared GameData; some save at once, and others wait for
 * backPressed to save. Currency purchases and rewarded video callbacks change the stored money and
 * then refresh the displays.
 */
using UnityEngine;
using UnityEngine.UI;
using Service;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using Debug = Service.Debug;

/// <summary>
/// Implements IRewardedVideoAdListener so that Appodeal can call the onRewardedVideo methods below
/// once currencyBuyPressed registers this object.
/// </summary>
public class MainMenuPresenter : MonoBehaviour, IRewardedVideoAdListener, IMainMenuPresenter {
    private bool canBack = true;
    public IMainMenuView view;
    public IMainMenuInteractor interactor;

    private MarketView marketView;
    private BriefingManager briefingView;
	private MenuTutorialView tutorialView;

    public GameData gameData;

    private Resolution initialResolution;
    private Resolution midResolution;
    private Resolution lowResolution;
    private Resolution newResolution;

    private MenuState menuState;

    /// <summary>
    /// Holds one of the literal strings "Level Selection", "Main Screen" or "Briefing Screen", set
    /// when the market opens, so backPressed can return to the screen the market came from; the
    /// strings here and in backPressed must match exactly.
    /// </summary>
    private string previousScreen;

    /// <summary>
    /// The screen object most recently passed to a handler; stateChanged hands it to
    /// view.backToMenu when returning to the main screen.
    /// </summary>
    private GameObject currentScreen;
    /// <summary>
    /// True while the currency overlay is open; the next backPressed then only closes the overlay
    /// and leaves menuState unchanged.
    /// </summary>
    private bool isCurrencyScreen;

    /// <summary>
    /// Prices for tiers 2 to 4, passed to the view by currencyScreenPressed; tier 1 is paid for by
    /// watching a rewarded video (index 0 in currencyBuyPressed).
    /// </summary>
    private float currencyCostSoft2 = 4.99f;
    private float currencyCostSoft3 = 14.99f;
    private float currencyCostSoft4 = 49.99f;

    private float currencyCostHard2 = 4.99f;
    private float currencyCostHard3 = 14.99f;
    private float currencyCostHard4 = 49.99f;

    /// <summary>
    /// Amounts for tiers 1 to 4; tier 1 is used by onRewardedVideoFinished, and tiers 2 to 4 by
    /// currencyBuyPressed with indices 1 to 3.
    /// </summary>
    private int currencyRecieveAmountSoft1 = 1500;
    private int currencyRecieveAmountSoft2 = 100000;
    private int currencyRecieveAmountSoft3 = 500000;
    private int currencyRecieveAmountSoft4 = 2000000;

    private int currencyRecieveAmountHard1 = 1;
    private int currencyRecieveAmountHard2 = 50;
    private int currencyRecieveAmountHard3 = 200;
    private int currencyRecieveAmountHard4 = 1000;

    private float currencyCostSoft1;
    private float currencyCostHard1;
    /// <summary>
    /// Either "soft" or "hard", set when the currency screen opens, and read by both
    /// currencyBuyPressed and onRewardedVideoFinished to pick the wallet; any other value makes
    /// both change nothing.
    /// </summary>
    private string currencyBuyType;

    private float gameVolume;
    /// <summary>
    /// 1 means on and 0 means off, copied from the GameData booleans so the view checkbox calls and
    /// buttonClicked can work with ints.
    /// </summary>
    private int musicState;
    private int soundState;


    public enum MenuState {
        MainScreen,
        Market,
        WeaponDetails,
        Settings,
        Loading,
        FreeMode,
        LevelSelection,
        Briefing,
		More
    }

    /// <summary>
    /// The order matters: gameData must be loaded before marketView.initialize, Localization,
    /// setupResolutions and checkSettingsValues, because each of them reads it.
    /// </summary>
    public void Initialize(IMainMenuView view, MarketView marketView, BriefingManager briefingView, MenuTutorialView tutorial) {
        this.view = view;
        this.marketView = marketView;
        this.briefingView = briefingView;
		this.tutorialView = tutorial;

        interactor = new MainMenuInteractor();
        interactor.Initialize(this);

        gameData = interactor.loadData();

        marketView.initialize(view, this, gameData);
        briefingView.initialize(view, this);

        
        setupAppodeal();

        Localization.language = gameData.getLanguage();

        setupResolutions();
        checkSettingsValues();
    }

    /// <summary>
    /// Confirms SKIPPABLE_VIDEO, then initializes four ad types in one bitwise-OR mask, so the
    /// later Appodeal.show calls for BANNER and REWARDED_VIDEO use types set up here.
    /// </summary>
    private void setupAppodeal() {
        string appKey = "YOUR_APPODEAL_APP_KEY";
        Appodeal.disableLocationPermissionCheck();
        Appodeal.confirm(Appodeal.SKIPPABLE_VIDEO);

        Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.SKIPPABLE_VIDEO | Appodeal.BANNER | Appodeal.REWARDED_VIDEO);
    }


    private void checkMusicAndSoundStates() {
        bool music = gameData.getMusicState();
        bool sound = gameData.getSoundState();

        if (sound) {
            soundState = 1;
        } else {
            soundState = 0;
        }

        if (music) {
            musicState = 1;
        } else {
            musicState = 0;
        }
    }

    /// <summary>
    /// Pushes every stored setting to the view so the controls start in their saved state; quality
    /// is also applied here, and resolution has just been applied by setupResolutions in
    /// Initialize.
    /// </summary>
    private void checkSettingsValues() {
        Debug.Log("checkSettingsValues");
        checkMusicAndSoundStates();

        view.showQualityLevel(gameData.getQualityLevel());
        qualityApply(gameData.getQualityLevel());

        view.showResolutionLevel(gameData.getResolutionLevel());

        view.showShadowsCheckbox(gameData.getShadowsValue());

        view.showDifficultyLevel(gameData.getDifficultyLevel());

        view.showSensitivityLevel(gameData.getSensitivityLevel());

        view.showVolumeValue(gameData.getVolumeData());
        view.showMusicStateCheckbox(musicState);
        view.showSoundStateCheckBox(soundState);
    }

    private void saveCurrentData() {
        Debug.Log("saved");
        interactor.saveData(this.gameData);
    }

    /// <summary>
    /// Plays the click only while soundState is 1.
    /// </summary>
    public void buttonClicked() {
        if (soundState == 1) {
            view.clickSound();
        }
    }

    /// <summary>
    /// Acts only on the new state, so callers must set menuState first, plus currentScreen or
    /// previousScreen where needed.
    /// </summary>
    private void stateChanged() {
        view.hideLoading();

        switch (this.menuState) {
            case MenuState.MainScreen:
                view.backToMenu(currentScreen);
                view.hideBackButton();
                break;
            case MenuState.Market:
                view.showMarket();
                AppMetrica.Instance.ReportEvent("store_page_open");
                break;           
            case MenuState.WeaponDetails:
                marketView.showDetailsScreen();
                break;
            case MenuState.Settings:
                view.showSettings();
                AppMetrica.Instance.ReportEvent("settings_page_open");
                break;
            // Shows the banner ad, reapplies the stored resolution and loads the level whose index
            // is stored in gameData.
            case MenuState.Loading:
                // Ad
                Appodeal.show(Appodeal.BANNER);
                setupResolutions();
                view.loadGame(gameData.getLevelIndex());

                Service.GameDataFileWork fileWork = new Service.GameDataFileWork();
                var fileData = fileWork.LoadGameData();
                break;
            case MenuState.FreeMode:
                view.loadFreeMode();
                break;
				
			case MenuState.More:
                view.showMore();
                break;
			
            case MenuState.LevelSelection:
				// Trace of the two ifs: with level1 not completed and the menu tutorial not done,
				// the first block stores index 2, selects the pistol, saves so the loaded level
				// reads that data, loads level 2, and the else below also shows level selection;
				// with level1 completed and the tutorial not done, the tutorial starts; otherwise
				// only level selection is shown.
				if (gameData.levels["level1"].objectives[MainInGameLogic.WhatToDoAchievement.CompleteLevel] == false && gameData.menuTutorialCompleted == false){
						gameData.setLevelIndex(2);
						
						gameData.getNewAchievements();
						gameData.selectedWeapons.Add("pistol");
						new GameDataFileWork().SaveGameData(gameData);
						setupResolutions();
						view.loadGame(2);
				}
				
				if (gameData.levels["level1"].objectives[MainInGameLogic.WhatToDoAchievement.CompleteLevel] == true && gameData.menuTutorialCompleted == false) {
					tutorialView.tutorialStart();
					view.showLevelSelection();
				}
				else {
					view.showLevelSelection();
				}
                break;
            // Refreshes the briefing view before saving its selected weapons.
            case MenuState.Briefing:
                view.showBriefing();
                briefingView.updateView();
                briefingView.saveSelectedWeapons();
                break;


        }

    }
    /// <summary>
    /// Records where the market was opened from; from any state other than these three,
    /// previousScreen keeps its old value.
    /// </summary>
    public void marketPressed(GameObject screen) {
        if (menuState == MenuState.LevelSelection) {
            previousScreen = "Level Selection";
        }
        if (this.menuState == MenuState.MainScreen) {
            previousScreen = "Main Screen";
        }
        if (this.menuState == MenuState.Briefing) {
            previousScreen = "Briefing Screen";
        }
        currentScreen = screen;
        this.menuState = MenuState.Market;
        stateChanged();
    }

    /// <summary>
    /// Leaves currentScreen unchanged; the weapon details are requested only after stateChanged has
    /// shown the market.
    /// </summary>
    public void marketFromBriefingPressed(WeaponObject weapon) {
        previousScreen = "Briefing Screen";
        this.menuState = MenuState.Market;
        stateChanged();
        marketView.showDetailsFromBriefing(weapon);
    }

    public void weaponDetailsScreenPressed(GameObject screen) {
        currentScreen = screen;
        this.menuState = MenuState.WeaponDetails;
        stateChanged();
    }

    public void settingsPressed(GameObject screen) {
        currentScreen = screen;
        this.menuState = MenuState.Settings;
        stateChanged();
    }

    /// <summary>
    /// Sets Localization and fires onLanguageChange so visible text updates, then stores and saves
    /// the choice through saveGameData.
    /// </summary>
    public void languageChanged(string value) {

        Localization.language = value;
        Localization.onLanguageChange();

        gameData.setLanguage(value);

        saveGameData(gameData);

        view.showLanguageChanged();

    }

    /// <summary>
    /// A type other than "soft" or "hard" shows nothing, but isCurrencyScreen is still set to true.
    /// </summary>
    public void currencyScreenPressed(string type) {
        currencyBuyType = type;
        if (currencyBuyType == "soft") {
            view.showCurrency(currencyCostSoft1, currencyCostSoft2, currencyCostSoft3, currencyCostSoft4, currencyRecieveAmountSoft1, currencyRecieveAmountSoft2, currencyRecieveAmountSoft3, currencyRecieveAmountSoft4);
        }
        if (currencyBuyType == "hard") {
            view.showCurrency(currencyCostHard1, currencyCostHard2, currencyCostHard3, currencyCostHard4, currencyRecieveAmountHard1, currencyRecieveAmountHard2, currencyRecieveAmountHard3, currencyRecieveAmountHard4);
        }
        isCurrencyScreen = true;
        
    }

    /// <summary>
    /// amount is a tier index from 0 to 3, not a quantity. Index 0 registers this object for
    /// rewarded video callbacks and shows the ad, and the reward arrives later in
    /// onRewardedVideoFinished. Indices 1 to 3 pass the negated tier 2 to 4 amount to the chosen
    /// wallet; for example, index 2 with "soft" passes -500000.
    /// </summary>
    public void currencyBuyPressed(int amount) {
        if (amount == 0) {
            // Ad;
            Appodeal.setRewardedVideoCallbacks(this);
            
            if (Appodeal.show(Appodeal.REWARDED_VIDEO)) {
            }
            

        }
        if (amount == 1) {
            if (currencyBuyType == "soft") {
                gameData.changeSoftMoneyValue(-currencyRecieveAmountSoft2);
            }
            if (currencyBuyType == "hard") {
                gameData.changeHardMoneyValue(-currencyRecieveAmountHard2);
            }
        }
        if (amount == 2) {
            if (currencyBuyType == "soft") {
                gameData.changeSoftMoneyValue(-currencyRecieveAmountSoft3);
            }
            if (currencyBuyType == "hard") {
                gameData.changeHardMoneyValue(-currencyRecieveAmountHard3);
            }
        }
        if (amount == 3) {
            if (currencyBuyType == "soft") {
                gameData.changeSoftMoneyValue(-currencyRecieveAmountSoft4);
            }
            if (currencyBuyType == "hard") {
                gameData.changeHardMoneyValue(-currencyRecieveAmountHard4);
            }
        }
        // Runs for every index, including 0, so saving and closing the overlay happen before the
        // ad finishes.
        curencyBuyFinished();
        backPressed();
    }

    /// <summary>
    /// Saves, then refreshes the currency shown by both the menu view and the market view.
    /// </summary>
    private void curencyBuyFinished() {
        saveCurrentData();
        view.updateCurrency();
        marketView.getMoneyValues();
    }

    public void playPressed(GameObject screen) {
        currentScreen = screen;
        this.menuState = MenuState.LevelSelection;
        stateChanged();
    }

    public void briefingPressed(GameObject screen) {
        currentScreen = screen;
        this.menuState = MenuState.Briefing;
        stateChanged();
    }

    /// <summary>
    /// During the tutorial, marks the menu tutorial completed and saves before loading, so the
    /// LevelSelection case afterwards takes only its plain branch.
    /// </summary>
    public void startGame() {
        int gameLevel  = gameData.getLevelIndex();
        if (tutorialView.isTutorial) {
            gameData.menuTutorialCompleted = true;
            saveCurrentData();
        }

        this.menuState = MenuState.Loading;
        stateChanged();
    }

    public void freeModePressed() {
        this.menuState = MenuState.FreeMode;
        stateChanged();
    }
	
	public void morePressed(GameObject screen) {
        currentScreen = screen;
        this.menuState = MenuState.More;
        stateChanged();
    }
	
    /// <summary>
    /// With the overlay open, only closes it. Otherwise it picks the state to return to; for
    /// example, a market opened from Level Selection goes back there and resets previousScreen to
    /// "Main Screen", so the next back goes to the main screen. It then saves and reapplies
    /// quality, which is where qualityChanged takes effect.
    /// </summary>
    public void backPressed() {
        if (isCurrencyScreen) {
            view.hideCurrency();
            isCurrencyScreen = false;
        } else {
            if (menuState == MenuState.WeaponDetails) {
                this.menuState = MenuState.Market;
            } else if (menuState == MenuState.Briefing) {
                this.menuState = MenuState.LevelSelection;
            } else if (menuState == MenuState.More) {
                this.menuState = MenuState.MainScreen;
			} else if (previousScreen == "Level Selection") {
                this.menuState = MenuState.LevelSelection;
                previousScreen = "Main Screen";
            } else if (previousScreen == "Briefing Screen") {
                this.menuState = MenuState.Briefing;
                previousScreen = "Main Screen";
            } else {
                this.menuState = MenuState.MainScreen;
            }

            stateChanged();
            saveCurrentData();
            qualityApply(gameData.getQualityLevel());
        }
    }

    /// <summary>
    /// Passes fixed negated amounts (-1000 soft, -50 hard), saves through the interactor, and
    /// leaves the overlay open.
    /// </summary>
    public void buyCurrency(string type) {
        if (type == "soft") {
            gameData.changeSoftMoneyValue(-1000);
        }
        if (type == "hard") {
            gameData.changeHardMoneyValue(-50);
        }

        interactor.saveData(this.gameData);
        view.updateCurrency();

        
    }

    /// <summary>
    /// Stored but not saved here; the next save, for example in backPressed, writes it.
    /// </summary>
    public void volumeChanged(float value) {
        gameVolume = value;
        gameData.setVolumeData(gameVolume);
        view.showVolumeValue(gameVolume);
        
    }

    /// <summary>
    /// Saves immediately, unlike volume, and keeps the int and boolean forms in step.
    /// </summary>
    public void soundStateChanged(int value) {
        soundState = value;
        view.showSoundStateCheckBox(soundState);

        if (soundState == 1) {
            gameData.setSoundState(true);
        } else {
            gameData.setSoundState(false);
        }
        interactor.saveData(gameData);
    }

    public void musicStateChanged(int value) {
        musicState = value;
        view.showMusicStateCheckbox(musicState);

        if (musicState == 1) {
            gameData.setMusicState(true);
        } else {
            gameData.setMusicState(false);
        }
        interactor.saveData(gameData);
    }

    /// <summary>
    /// Saved at once so that briefing and loading read the new index.
    /// </summary>
    public void levelSelected(int index) {
        gameData.setLevelIndex(index);
        gameData.getNewAchievements();
        interactor.saveData(gameData);
    }

    /// <summary>
    /// Only stored; backPressed applies it with qualityApply.
    /// </summary>
    public void qualityChanged(int value) {
        gameData.setQualityLevel(value);
    }

    /// <summary>
    /// Applied immediately, relying on setupResolutions having filled the resolution fields first.
    /// </summary>
    public void resolutionChanged(int value) {
        gameData.setResolutionLevel(value);
        resolutionApply(value);
    }

    /// <summary>
    /// Derives the lower resolutions in integer arithmetic, multiplying before dividing: 1920x1080
    /// gives mid 1440x810 and low 960x540, and a width of 1366 gives 1366*3/4 = 4098/4 = 1024,
    /// truncated.
    /// </summary>
    private void setupResolutions() {
        initialResolution.width = gameData.initialResolutionWidth;
        initialResolution.height = gameData.initialResolutionHeight;

        Debug.Log(initialResolution.width.ToString());
        Debug.Log(initialResolution.height.ToString());

        midResolution.height = initialResolution.height * 3/4;
        midResolution.width = initialResolution.width * 3/4;

        lowResolution.height = initialResolution.height / 2;
        lowResolution.width = initialResolution.width / 2;
        resolutionApply(gameData.getResolutionLevel());
    }

    /// <summary>
    /// 0 picks low, 1 picks mid and 2 picks the initial resolution; any other value keeps the
    /// default-constructed Resolution. The last argument always requests fullscreen.
    /// </summary>
    void resolutionApply(int value) {
        Resolution resolution;
        resolution = new Resolution();

        if (value == 0) {
            resolution = lowResolution;
        }
        if (value == 1) {
            resolution = midResolution;
        }
        if (value == 2) {
            resolution = initialResolution;
        }
        Screen.SetResolution(resolution.width, resolution.height, true);
    }

    /// <summary>
    /// Maps settings 0, 1 and 2 to entries 0, 3 and 5 of the project's Unity quality list, and any
    /// other value to 0; true lets Unity apply expensive changes too.
    /// </summary>
    void qualityApply(int value) {
        int levelIndex = 0;
        if (value == 0) {
            levelIndex = 0;
        }
        if (value == 1) {
            levelIndex = 3;
        }
        if (value == 2) {
            levelIndex = 5;
        }

        QualitySettings.SetQualityLevel(levelIndex, true);
    }

    public void shadowsChanged() {
        gameData.setShadowsValue();
    }

    public void difficultyChanged(int value) {
        gameData.setDifficultyLevel(value);
    }

    public void sensitivityChanged(float value) {
        gameData.setSensitivityLevel(value);

    }

    public GameData getGameData() {
        return gameData;
    }

    #region Interface
    /// <summary>
    /// Replaces the held reference before saving, so later handlers work on the object passed in.
    /// </summary>
    public void saveGameData(GameData data) {
        gameData = data;
        saveCurrentData();
    }
    #endregion Interface

    #region Advers
    public void onRewardedVideoLoaded() {
    }

    public void onRewardedVideoFailedToLoad() {
    }

    public void onRewardedVideoShown() {
    }

    /// <summary>
    /// Appodeal supplies amount; only 0 grants the negated tier 1 amount to the wallet in
    /// currencyBuyType, which still holds the type chosen before the ad. Saving and refreshing
    /// happen for any amount.
    /// </summary>
    public void onRewardedVideoFinished(int amount, string name) {
        if (amount == 0) {
            if (currencyBuyType == "soft") {
                gameData.changeSoftMoneyValue(-currencyRecieveAmountSoft1);
            }
            if (currencyBuyType == "hard") {
                gameData.changeHardMoneyValue(-currencyRecieveAmountHard1);
            }
        }
        curencyBuyFinished();
    }

    
    public void onRewardedVideoClosed() {
    }

    #endregion Advers
}
