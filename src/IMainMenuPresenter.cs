/*
 * Menu logic between the views and the data: screen buttons, settings and purchases come in as
 * calls, and the presenter answers through the views it is given in Initialize.
 */
using UnityEngine;

public interface IMainMenuPresenter {
    /// <summary>
    /// Hands over the menu, market, briefing and tutorial views that the presenter answers through.
    /// </summary>
    void Initialize(IMainMenuView view, MarketView marketView, BriefingManager briefingView, MenuTutorialView tutorial);
    void buttonClicked();
    void backPressed();
    void marketPressed(GameObject screen);
    /// <summary>
    /// Opens the market on the weapon chosen in the briefing.
    /// </summary>
    void marketFromBriefingPressed(WeaponObject weapon);
    void weaponDetailsScreenPressed(GameObject screen);
    void settingsPressed(GameObject screen);
    void playPressed(GameObject screen);
    void briefingPressed(GameObject screen);
    void morePressed(GameObject screen);
    void freeModePressed();
    void startGame();
    void languageChanged(string value);
    void currencyScreenPressed(string type);
    void currencyBuyPressed(int amount);
    void buyCurrency(string type);
    void volumeChanged(float value);
    void soundStateChanged(int value);
    void musicStateChanged(int value);
    void levelSelected(int index);
    void qualityChanged(int value);
    void resolutionChanged(int value);
    void shadowsChanged();
    void difficultyChanged(int value);
    void sensitivityChanged(float value);
    GameData getGameData();
    void saveGameData(GameData data);
}
