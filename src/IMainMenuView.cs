/*
 * What the presenter asks of the menu screen: switching screens, loading a mission or free mode,
 * and showing settings values and currency offers.
 */
using UnityEngine;

public interface IMainMenuView {
    void clickSound();
    void backToMenu(GameObject screen);
    void hideBackButton();
    void showMarket();
    void marketFromBriefingPressed(WeaponObject weapon);
    void showSettings();
    void showMore();
    void showLevelSelection();
    void levelSelected(int index);
    void showBriefing();
    void loadGame(int levelIndex);
    void loadFreeMode();
    void hideLoading();
    void languageChanged(string value);
    void showLanguageChanged();
    /// <summary>
    /// Four currency packs, each pack's price paired with the amount it gives, in the same order.
    /// </summary>
    void showCurrency(float cost1, float cost2, float cost3, float cost4, int recieve1, int recieve2, int recieve3, int recieve4);
    void hideCurrency();
    void updateCurrency();
    void showQualityLevel(int value);
    void showResolutionLevel(int value);
    void showShadowsCheckbox(bool value);
    void showDifficultyLevel(int value);
    void showSensitivityLevel(float value);
    void showVolumeValue(float value);
    /// <summary>
    /// The sound and music states come as ints, not as bools like the shadows checkbox.
    /// </summary>
    void showMusicStateCheckbox(int value);
    void showSoundStateCheckBox(int value);
}
