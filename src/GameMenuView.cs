/*
 * Forms the view half of the pause menu. Its pressed methods forward to a GameMenuPresenter, and
 * the presenter calls the show methods back to switch screens through UIAnimations. Awake creates
 * the presenter on the same GameObject and passes itself in, so the presenter exists before any
 * press. The back button starts faded out and inactive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public interface IGameMenuView
{
    void showMenu();
    void showSettings();
    void hideLoading();
    void showLoading();
    void showGame();
}

public class GameMenuView : MonoBehaviour, IGameMenuView
{
    public Image background;
    public Button backButton;
    public Button pauseButton;
    public Button mainMenuButton;
    public Button settingsButton;
    public GameObject loading;
    public GameObject settingsScreen;
    public GameObject gameMenuScreen;
    public GameObject gameScreen;
    public IGameMenuPresenter presenter;
    public float screenLoadTime = 1.0f;
    // Use this for initialization
    void Awake()
    {
        presenter = gameObject.AddComponent<GameMenuPresenter>();
        presenter.Initialize(this);
        UIAnimations.objectFadeOut(backButton.gameObject);
        backButton.gameObject.SetActive(false);
    }

    public void toMainMenuPressed()
    {
        presenter.mainMenuPressed();
    }

    public void backButtonPressed()
    {
        presenter.backPressed();
    }

    public void settingsButtonPressed()
    {
        presenter.settingsPressed(settingsScreen);
    }

    /// <summary>
    /// Shares backPressed with the back button, so from Settings this returns to the pause menu
    /// rather than straight to the game.
    /// </summary>
    public void backToGame()
    {
        presenter.backPressed();
    }

    public void menuButtonPressed()
    {
        presenter.gameMenuPressed(gameMenuScreen);
    }

    public void showMenu()
    {
        UIAnimations.objectFadeIn(backButton.gameObject);
        // Both screens are unloaded first, so the menu screen is loaded afresh whichever screen
        // was showing.
        UIAnimations.unloadScreen(gameMenuScreen);
        UIAnimations.unloadScreen(settingsScreen);
        UIAnimations.loadScreen(gameMenuScreen);
        UIAnimations.objectFadeIn(settingsButton.gameObject);
        UIAnimations.objectFadeIn(mainMenuButton.gameObject);


    }

    public void showSettings()
    {
        UIAnimations.objectFadeIn(backButton.gameObject);
        UIAnimations.unloadScreen(gameMenuScreen);
        UIAnimations.loadScreen(settingsScreen);
        Debug.Log("Showing Settings");
        UIAnimations.objectFadeOut(settingsButton.gameObject);
        UIAnimations.objectFadeOut(mainMenuButton.gameObject);



    }

    public void hideLoading()
    {
        loading.SetActive(false);
    }

    public void showLoading()
    {
        loading.SetActive(true);
    }


    public void showGame()
    {

        UIAnimations.objectFadeIn(pauseButton.gameObject);
        UIAnimations.objectFadeOut(backButton.gameObject);
        // settingsScreen is not unloaded here. The presenter reaches Game only from Paused, where
        // showMenu has already unloaded it.
        UIAnimations.unloadScreen(gameMenuScreen.gameObject);
        UIAnimations.loadScreen(gameScreen.gameObject);
        UIAnimations.objectFadeOut(settingsButton.gameObject);
        UIAnimations.objectFadeOut(mainMenuButton.gameObject);


    }
}
