/*
 * Acts as the main-menu view: Unity UI events on its public handlers are forwarded to a
 * MainMenuPresenter, and the presenter calls back the show/hide and display methods to change the
 * screen. The presenter is created and wired in Awake, so every handler depends on Awake having
 * run first. Screen changes combine UIAnimations calls with SetActive, and hiding usually
 * deactivates the object half a second later through a name-based Invoke. Settings values arrive
 * from sliders as floats, go to the presenter, and come back through the show methods to set the
 * sliders, labels and audio.
 */
using Service;
using UnityEngine;
using UnityEngine.UI;
using Debug = Service.Debug;

public class MainMenuView : MonoBehaviour, IMainMenuView {
    /// <summary>
    /// Assigned in Awake, so any value set in the Inspector is replaced.
    /// </summary>
    public IMainMenuPresenter presenter;

    public MarketView marketView;
    public BriefingManager briefingView;
    public LoadingScreen loadingView;
    public Dropdown dropdown;
    public Canvas mainCanvas;
    public Image background;
    public Image background2;

    public Button marketButton;

    public GameObject topBar;
    public GameObject loading;
    public GameObject backgroundBlur;
    public GameObject languagePopup;
    public GameObject marketScreen;
    public GameObject briefingScreen;
    public GameObject settingsScreen;
	public GameObject moreScreen;
    public GameObject scrollView;
    public GameObject levelSelectionScreen;
    public GameObject currencyScreen;

    public LevelSelectionView levelSelectionView;

    public Text qualityLevelLabel;
    public Text difficultyLabel;

    public Slider shadowsToggle;
    public Slider difficultySlider;
    public Slider sensitivitySlider;
    public Slider qualitySlider;
    public Slider resolutionSlider;
    public Slider volumeSlider;
    public Slider soundToggle;
    public Slider musicToggle;

    public AudioSource clickAudio;
    public AudioSource musicAudio;

	public MenuTutorialView tutorial;

    // Currency;
    public Text currencyCostLabel1;
    public Text currencyCostLabel2;
    public Text currencyCostLabel3;
    public Text currencyCostLabel4;

    public Sprite currencySpriteSoft1;
    public Sprite currencySpriteSoft2;
    public Sprite currencySpriteSoft3;

    public Sprite currencySpriteHard1;
    public Sprite currencySpriteHard2;
    public Sprite currencySpriteHard3;

    public Image currencyImage1;
    public Image currencyImage2;
    public Image currencyImage3;
    public Image currencyImage4;

    public Text currencyRecieveLabel1;
    public Text currencyRecieveLabel2;
    public Text currencyRecieveLabel3;
    public Text currencyRecieveLabel4;


    void Awake() {
		
        // The presenter is added as a component on this same GameObject and must be initialized
        // before any button handler runs, because every handler forwards to it.
        presenter = gameObject.AddComponent<MainMenuPresenter>();
        presenter.Initialize(this, marketView, briefingView, tutorial);
    }

    void Update(){
        // Escape acts as the back button, except while the menu tutorial reports it is active.
        if (Input.GetKeyDown(KeyCode.Escape) && !tutorial.isTutorial) {
            backButtonPressed();
        }
    }

    public void buttonPressed() {
        presenter.buttonClicked();
    }

    public void languageChanged(string value) {
        presenter.languageChanged(value);
    }

    public void showLanguageChanged () {
    }

    /// <summary>
    /// Deactivation is deferred 2 seconds after the unload animation starts, through Invoke by
    /// method name.
    /// </summary>
    private void hideLanguagePopup() {
        UIAnimations.unloadScreen(languagePopup);
        Invoke("hidePopup", 2.0f);
    }

    private void hidePopup() {
        languagePopup.SetActive(false);
    }

    public void clickSound() {
        clickAudio.Play();
    }

    public void backButtonPressed() {
        presenter.backPressed();
    }

    public void freeModeButtonPressed() {
        presenter.freeModePressed();
    }

    public void marketButtonPressed() {
        // The presenter receives the screen object along with the event, so it can decide which
        // screen to show.
        presenter.marketPressed(this.marketScreen);
    }
    public void marketFromBriefingPressed(WeaponObject weapon) {
        presenter.marketFromBriefingPressed(weapon);
    }
	
	public void moreButtonPressed() {
        presenter.morePressed(this.moreScreen);
    }

    public void briefingButtonPressed() {
        presenter.briefingPressed(this.briefingScreen);
    }

    public void playButtonPressed() {
        presenter.playPressed(this.levelSelectionScreen);
    }

    public void settingsButtonPressed() {
        presenter.settingsPressed(this.settingsScreen);
    }

    /// <summary>
    /// Returns to the main screen by hiding every sub-screen and restoring the market button; the
    /// screen argument is not read here.
    /// </summary>
    public void backToMenu(GameObject screen) {
        showMainScreen();
        marketButton.gameObject.SetActive(true);
        hideBackButton();
        backgroundBlur.SetActive(false);
        hideMarketScreen();
        hideLevelSelectionScreen();
        hideSettingsScreen();
		hideMoreScreen();
    }

    /// <summary>
    /// Hides the screens the market can be opened from, so only the market remains over the hidden
    /// main screen.
    /// </summary>
    public void showMarket() {
        showMarketScreen();
        hideBriefingScreen();
        hideLevelSelectionScreen();
        hideMainScreen();
    }
	public void showMore() {
        showMoreScreen();
        hideMainScreen();
	}
    public void showBriefing() {
        showBriefingScreen();
    }

    public void showSettings() {
        showSettingsScreen();
        marketButton.gameObject.SetActive(false);
        hideMainScreen();
    }

    /// <summary>
    /// Flips the object's active state: active objects are deactivated and inactive ones activated.
    /// </summary>
    public void testModalVindow(GameObject go) {
        if (go.active == true) {
            go.SetActive(false);
        }else {
            go.SetActive(true);
        }
    }

    public void showLevelSelection() {
        hideBriefingScreen();
        showLevelSelectionScreen();
        hideMarketScreen();
        hideMainScreen();
    }

    // Currency;
    public void currencyButtonPressed(string type) {

        // Appmetrica;
        AppMetrica.Instance.ReportEvent("currencies_opened");

        // Slot 4 reuses the third sprite of the chosen currency; any type other than "soft" or
        // "hard" leaves the sprites unchanged but is still passed to the presenter.
        if (type == "soft") {
            currencyImage1.sprite = currencySpriteSoft1;
            currencyImage2.sprite = currencySpriteSoft2;
            currencyImage3.sprite = currencySpriteSoft3;
            currencyImage4.sprite = currencySpriteSoft3;
        }
        if (type == "hard") {
            currencyImage1.sprite = currencySpriteHard1;
            currencyImage2.sprite = currencySpriteHard2;
            currencyImage3.sprite = currencySpriteHard3;
            currencyImage4.sprite = currencySpriteHard3;
        }

        presenter.currencyScreenPressed(type);
    }

    /// <summary>
    /// Fills the receive labels and the cost labels 2 to 4, then opens the popup and disables the
    /// market's weapons until hideCurrency enables them again.
    /// </summary>
    public void showCurrency(float cost1, float cost2, float cost3, float cost4, int recieve1, int recieve2, int recieve3, int recieve4) {
        currencyCostLabel2.text = cost2.ToString();
        currencyCostLabel3.text = cost3.ToString();
        currencyCostLabel4.text = cost4.ToString();

        currencyRecieveLabel1.text = recieve1.ToString();
        currencyRecieveLabel2.text = recieve2.ToString();
        currencyRecieveLabel3.text = recieve3.ToString();
        currencyRecieveLabel4.text = recieve4.ToString();

        showCurrencyScreen();
        marketView.disableWeapons();
        
    }

    public void currencyBuyPressed(int amount) {
        presenter.currencyBuyPressed(amount);
    }

    public void hideCurrency() {
        hideCurrencyScreen();
        marketView.enableWeapons();
    }

    public void buyCurrencyPressed(string type) {
        presenter.buyCurrency(type);
    }

    /// <summary>
    /// Money is shown both in the market and on the level selection screen, so both views are
    /// refreshed together.
    /// </summary>
    public void updateCurrency() {
        marketView.getMoneyValues();
        levelSelectionView.setMoneyAmounts();
    }

    public void loadFreeMode() {
    }

    /// <summary>
    /// Hides the menu UI before handing the level index to the loading screen, which performs the
    /// load.
    /// </summary>
    public void loadGame(int levelIndex) {
        hideBackButton();
        hideMainScreen();
        showLoading();
        loadingView.loadLevel(levelIndex);
    }

    public void hideLoading() {
        loading.SetActive(false);
    }

    public void showLoading() {

        hideBriefingScreen();

        hideBackButton();
    }

    public void toggleSoundState(float value) {
        // The float from the slider is truncated to int, so 0.9 becomes 0 and 1.0 becomes 1.
        presenter.soundStateChanged((int)value);
    }
    public void toggleMusicState(float value) {
        presenter.musicStateChanged((int)value);
    }

    public void levelSelected(int index) {
        presenter.levelSelected(index);
    }

    public void startGame() {
        presenter.startGame();
    }

    #region Settings
    public void volumeChanged(float value) {
        presenter.volumeChanged(value);
        
    }

    public void showVolumeValue(float value) {
        
        // normalizedValue maps 0 to 1 onto the slider's own range, and the same value sets the
        // global listener volume, so it affects all audio in the scene.
        volumeSlider.normalizedValue = value;
        AudioListener.volume = value;
        
    }

    public void setQualityLevel(float value) {
        // The cast truncates toward zero, e.g. 2.7 becomes quality 2; whole-number sliders give
        // exact values.
        presenter.qualityChanged((int)value);
    }

    public void changeResolutionPressed(float value) {
        presenter.resolutionChanged((int)value);
    }

    public void setShadowsPressed() {
        Debug.Log("Shadows changed");
        presenter.shadowsChanged();
    }

    public void setDifficultyPressed(float value) {
        presenter.difficultyChanged((int)value);
    }
    public void setSensitivityPressed(float value) {
        presenter.sensitivityChanged(value);
    }

    public void showResolutionLevel(int value) {
        resolutionSlider.value = value;
        
    }

    public void showQualityLevel(int value) {
        // The slider is set first; values 0, 1 and 2 each get a fixed label text, and any other
        // value leaves the previous label text.
        qualitySlider.value = value;
        
        if (value == 0) {
            qualityLevelLabel.text = "Низкое";
        }
        if (value == 1) {
            qualityLevelLabel.text = "Среднее";
        }
        if (value == 2) {
            qualityLevelLabel.text = "Высокое";
        }

    }
    public void showShadowsCheckbox(bool value) {
        // The slider is inverted: shadows on shows 0 and shadows off shows 1.
        if (value == true) {
            shadowsToggle.value = 0;
        }
        if (value == false) {
            shadowsToggle.value = 1;
        }
    }

    public void showDifficultyLevel(int value) {
        // Like the quality label, only 0, 1 and 2 change the text; other values keep whatever was
        // shown.
        difficultySlider.value = value;
        
        if (value == 0) {
            difficultyLabel.text = "Низкая";
        }
        if (value == 1) {
            difficultyLabel.text = "Средняя";
        }
        if (value == 2) {
            difficultyLabel.text = "Сложная";
        }

    }
    public void showSensitivityLevel(float value) {
        sensitivitySlider.value = value;
        
    }

    public void showSoundStateCheckBox(int value) {
        // Only 1 means on; any other value mutes the click sound by zeroing its volume and sets
        // the toggle to 0.
        if (value == 1) {
            clickAudio.volume = 1.0f;
            soundToggle.value = 1.0f;
        } else {
            clickAudio.volume = 0f;
            soundToggle.value = 0f;
        }
    }

    public void showMusicStateCheckbox(int value) {
        if (value == 1) {
            musicToggle.value = 1.0f;
            // Enabling or disabling the AudioSource component starts or stops the music rather
            // than changing its volume.
            musicAudio.enabled = true;
        } else {
            musicToggle.value = 0f;
            musicAudio.enabled = false;
        }
    }

    #endregion Settings

    #region Animation

    
    private void showBackButton() {
        // The top bar holds the back button, so sliding it in or out shows or hides back
        // navigation.
        UIAnimations.topBarSlideIn(topBar.gameObject);
    }

    public void hideBackButton() {
        UIAnimations.topBarSlideOut(topBar.gameObject);
    }

    private void showSettingsScreen() {
        // The language popup is closed first so it does not stay over the settings screen.
        languagePopup.SetActive(false);
        backgroundBlur.SetActive(true);
        showBackButton();
        UIAnimations.loadScreen2(settingsScreen);

    }

    private void hideSettingsScreen() {
        backgroundBlur.SetActive(false);
        hideBackButton();
        UIAnimations.unloadScreen2(settingsScreen);
    }

    private void showMainScreen() {
        marketScreen.gameObject.SetActive(false);
        // Reverses hideMainScreen: the second background fades in, the dark blur fades out and the
        // scroll view slides back.
        UIAnimations.objectFadeInAlpha(background2.gameObject);
        UIAnimations.backgroundBlackFadeOut(backgroundBlur.gameObject);

        UIAnimations.objectSlideLeft(scrollView.gameObject);
        hideBackButton();
    }

    private void hideMainScreen() {
        UIAnimations.objectFadeOutAlpha(background2.gameObject);
        UIAnimations.backgroundBlackFadeIn(backgroundBlur.gameObject);
        UIAnimations.objectSlideRight(scrollView.gameObject);

        showBackButton();

        // Invoke finds the method by its name string, so renaming mainScreenGameObjectDisable
        // without updating this string silently stops the deactivation.
        Invoke("mainScreenGameObjectDisable", 0.5f);
    }

    private void mainScreenGameObjectDisable() {
        scrollView.SetActive(false);
    }

    private void showMarketScreen() {
        // Fades the market background to white over 2 seconds, using alpha and honoring time
        // scale.
        marketScreen.GetComponent<Image>().CrossFadeColor(Color.white, 2.0f, false, true);
        hideLevelSelectionScreen();
        showBackButton();
        marketView.hideDetailsScreen();
        UIAnimations.objectFadeIn(marketScreen);
        // The market button is hidden while the market is open and shown again by
        // hideMarketScreen.
        marketButton.gameObject.SetActive(false);

    }

    private void hideMarketScreen() {
        UIAnimations.objectFadeOut(marketScreen);
        marketButton.gameObject.SetActive(true);
        // The market object stays active for 0.5 seconds after the fade-out starts, then is
        // deactivated by name through Invoke.
        Invoke("marketGameObjectDisable", 0.5f);
    }

    private void marketGameObjectDisable() {
        marketScreen.SetActive(false);
    }

    private void showMoreScreen() {
        showBackButton();
        UIAnimations.objectFadeIn(moreScreen);
    }

    private void disableMoreScreen() {
        moreScreen.SetActive(false);
    }

    private void hideMoreScreen() {
        hideBackButton();
        UIAnimations.objectFadeOut(moreScreen);
        Invoke("disableMoreScreen", 0.5f);
    }

    private void showLevelSelectionScreen() {
        // The screen is activated before its load animation and then re-initialized with the
        // presenter's game data on every opening, so it always reflects current data.
        levelSelectionScreen.SetActive(true);
        UIAnimations.loadScreen(levelSelectionScreen);
        showBackButton();
        levelSelectionView.initialize(presenter.getGameData(), this);

    }

    private void levelSelectionGameObjectDisable() {
        levelSelectionScreen.SetActive(false);
    }

    private void hideLevelSelectionScreen() {
        UIAnimations.unloadScreen(levelSelectionScreen);

        // Called from several show paths even when the screen is already hidden; the delayed call
        // then deactivates it again, which has no further effect.
        Invoke("levelSelectionGameObjectDisable", 0.5f);
    }

    public void showBriefingScreen() {
        // The market and level selection screens are hidden first, so the briefing screen is the
        // only sub-screen left open.
        hideMarketScreen();
        hideLevelSelectionScreen();
        UIAnimations.loadScreen(briefingScreen);
        briefingScreen.SetActive(true);

    }

    private void briefingScreenGameObjectDisable() {
        briefingScreen.SetActive(false);
    }

    public void hideBriefingScreen() {
        UIAnimations.unloadScreen(briefingScreen);
        Invoke("briefingScreenGameObjectDisable", 0.5f);
    }

    private void showCurrencyScreen() {
        // The currency popup is shown and hidden without animation, toggling the blur, the popup
        // and the market button together.
        backgroundBlur.SetActive(true);
        currencyScreen.SetActive(true);
        marketButton.gameObject.SetActive(false);
    }

    private void hideCurrencyScreen() {
        backgroundBlur.SetActive(false);
        currencyScreen.SetActive(false);
        marketButton.gameObject.SetActive(true);
    }
    #endregion Animation

	// For tutorial
	
	public void ToPlayMenu() {
        // Goes through the same path as the play button, so the tutorial gets exactly the behavior
        // a player's tap would produce.
        playButtonPressed();
    }
}
