using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The mission's end and menus: the win panel and the dead panel prefabs, and on the mission canvas
/// the menu buttons' logic, the pause menu (pause button, menu screen, back), the settings panel,
/// the yes/no window and the restart control.
/// The settings sliders span x = 0..1000 of the screen (press at x = 250 sets a 0..1 slider to 0.25).
/// </summary>
public static class Panels
{
    public static void Register()
    {
        EngineHost.RegisterPrefab("gui/panels/LevelCompletePanel", LevelComplete);
        EngineHost.RegisterPrefab("gui/panels/deadpanel", DeadPanel);
    }

    /// <summary>
    /// InGameCanvas: InGameMenuElementsLogic on the canvas; "GameMenu" (GameMenuView) with
    /// pauseButton, backButton and gameMenuScreen (settingsButton, mainMenuButton, replayButton,
    /// toMapButton); "SettingsScrollView" (InGameSettings and its sliders), the pause menu's settings
    /// screen; "InGameModalWindow" with its panel "ModalPanel"; the "Restart" control.
    /// </summary>
    public static void Build(Transform canvas)
    {
        InGameMenuElementsLogic elements = canvas.gameObject.AddComponent<InGameMenuElementsLogic>();

        GameObject settings = Panel(canvas, "SettingsScrollView", false);
        InGameSettings inGameSettings = settings.AddComponent<InGameSettings>();
        Slider(settings.transform, "MusicToggleSlider", 1, true, inGameSettings.OnMusicTogle);
        Slider(settings.transform, "SoundToggleSliderNew", 1, true, inGameSettings.OnSoundToggle);
        Slider(settings.transform, "VolumeSlider", 1, false, inGameSettings.OnVolumeChange);
        Slider(settings.transform, "DifficultySlider", 2, true, inGameSettings.OnDifficultyChange);
        Slider(settings.transform, "SensitivitySlider", 1, false, inGameSettings.OnSensivityChange);

        GameObject menu = Panel(canvas, "GameMenu", true);
        GameMenuView view = menu.AddComponent<GameMenuView>();
        view.pauseButton = Button(menu.transform, "pauseButton", view.menuButtonPressed);
        view.backButton = Button(menu.transform, "backButton", view.backButtonPressed, elements.SettingsHide);
        view.gameMenuScreen = Panel(menu.transform, "gameMenuScreen", false);
        Transform screen = view.gameMenuScreen.transform;
        view.settingsButton = Button(screen, "settingsButton", view.settingsButtonPressed, elements.OnSettingsPressed);
        view.mainMenuButton = Button(screen, "mainMenuButton", view.toMainMenuPressed);
        Button(screen, "replayButton", elements.OnReplayPressed);
        Button(screen, "toMapButton", elements.OnToMapMenuButton);
        view.settingsScreen = settings;
        view.gameScreen = canvas.Find("Controlls").gameObject;
        view.gameScreen.AddComponent<Animator>();
        Wire.Fill(view);
        view.loading.SetActive(false);

        // The window's script stays active; its panel comes to the front over the other panels.
        InGameGUIModalWindow window = Wire.Child<InGameGUIModalWindow>(canvas, "InGameModalWindow");
        window.modalPanelObject = Panel(canvas, "ModalPanel", false);
        window.modalPanelObject.AddComponent<UIBringToFront>();
        Transform panel = window.modalPanelObject.transform;
        window.question = Wire.Child<Text>(panel, "question");
        window.yesButton = Wire.Child<Button>(panel, "yesButton");
        window.noButton = Wire.Child<Button>(panel, "noButton");

        RectTransform restart = (RectTransform)new GameObject("Restart", typeof(RectTransform), typeof(Image), typeof(RestartController)).transform;
        restart.SetParent(canvas, false);
        restart.anchorMin = restart.anchorMax = new Vector2(0.95f, 0.9f);
        restart.sizeDelta = new Vector2(100, 100);
        restart.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// The win panel: the level's three targets (label and mark), the reward and Continue.
    /// </summary>
    static GameObject LevelComplete()
    {
        GameObject root = Panel(null, "LevelCompletePanel", true);
        LevelCompletePanel panel = root.AddComponent<LevelCompletePanel>();
        Label(Wire.Child<Text>(root.transform, "header"), "missioncomplete");
        panel.objectiveLabels = new Text[3];
        panel.objectiveImages = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            panel.objectiveLabels[i] = Wire.Child<Text>(root.transform, "objective" + (i + 1));
            panel.objectiveImages[i] = Wire.Child<Image>(root.transform, "objective" + (i + 1) + "Image");
        }
        panel.continueButton = Button(root.transform, "continueButton", panel.Continue);
        Wire.Fill(panel);
        return root;
    }

    /// <summary>
    /// The dead panel: its window holds the header, the balances, the revive buttons (hard, soft,
    /// ad "ContinueBut"), replay and surrender.
    /// </summary>
    static GameObject DeadPanel()
    {
        GameObject root = Panel(null, "deadpanel", true);
        DeadModelPanel panel = root.AddComponent<DeadModelPanel>();
        Transform window = Panel(root.transform, "DeadModalWindow", true).transform;
        Wire.Child<Text>(window, "HeaderContent").gameObject.AddComponent<LocalizableText>();
        Wire.Child<Text>(window, "HardMoneyText");
        Wire.Child<Text>(window, "SoftMoneyText");
        Wire.Child<Text>(Button(window, "RevHardButton", panel.RevHardButPress).transform, "Text").text = Defaults.Prices.priceInHardForRevive.ToString();
        Wire.Child<Text>(Button(window, "RevSoftButton", panel.RevSoftButPress).transform, "Text").text = Defaults.Prices.priceInSoftForRevive.ToString();
        Wire.Child<Text>(Button(window, "ContinueBut", panel.AddHealthAndGo).transform, "Text");
        Button(window, "ReplayButton", panel.Replay);
        Button(window, "SurrenderButton", panel.Surrender);
        return root;
    }

    /// <summary>
    /// A stretched panel with the Animator that the scripts play on it.
    /// </summary>
    static GameObject Panel(Transform parent, string name, bool active)
    {
        GameObject go = new GameObject(name, typeof(RectTransform), typeof(Animator));
        RectTransform rect = (RectTransform)go.transform;
        rect.SetParent(parent, false);
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.sizeDelta = Vector2.zero;
        rect.anchoredPosition = Vector2.zero;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A Button child calling these handlers; with the Animator the view's fades play on.
    /// </summary>
    static Button Button(Transform parent, string name, params UnityAction[] handlers)
    {
        Button button = Wire.Child<Button>(parent, name);
        button.gameObject.AddComponent<Animator>();
        foreach (UnityAction handler in handlers) button.onClick.AddListener(handler);
        return button;
    }

    /// <summary>
    /// A horizontal slider from 0 to max, 1000 screen pixels wide from the left edge.
    /// </summary>
    static void Slider(Transform parent, string name, float max, bool wholeNumbers, UnityAction<float> changed)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        RectTransform rect = (RectTransform)go.transform;
        rect.SetParent(parent, false);
        rect.anchorMin = rect.anchorMax = Vector2.zero;
        rect.pivot = new Vector2(0, 0.5f);
        rect.sizeDelta = new Vector2(1000, 40);
        rect.anchoredPosition = Vector2.zero;
        Slider slider = go.AddComponent<Slider>();
        slider.maxValue = max;
        slider.wholeNumbers = wholeNumbers;
        slider.onValueChanged.AddListener(changed);
    }

    static void Label(Text text, string key)
    {
        text.gameObject.AddComponent<LocalizableText>().key = key;
    }
}
