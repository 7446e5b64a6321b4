/*
 * Defines the presenter side of a pause menu and implements it as a small state machine. Each
 * press sets menuState and calls stateChanged, which pauses or resumes Time.timeScale and tells
 * the view what to show. Initialize must supply the view before any press. Back steps from
 * Settings to Paused to Game, and does nothing in the other states.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public interface IGameMenuPresenter
{
    void Initialize(IGameMenuView view);
    void settingsPressed(GameObject screen);
    void mainMenuPressed();
    void backPressed();
    void gameMenuPressed(GameObject screen);
}

public class GameMenuPresenter : MonoBehaviour, IGameMenuPresenter
{
    public IGameMenuView view;
    private MenuState menuState = MenuState.Game;
    private GameObject currentScreen;

    public enum MenuState { Settings, Loading, Paused, Game }
    public void Initialize(IGameMenuView view)
    {
        this.view = view;
    }

    /// <summary>
    /// Loading changes nothing. Settings leaves the time scale as it was, so opening settings from
    /// the pause menu keeps the game paused.
    /// </summary>
    private void stateChanged()
    {
        switch (menuState)
        {
            case MenuState.Settings:
                view.showSettings();
                break;
            case MenuState.Loading:
                break;
            case MenuState.Paused:
                Time.timeScale = 0;
                view.showMenu();
                break;
            case MenuState.Game:
                Time.timeScale = 1;
                view.showGame();
                break;
        }
    }

    public void settingsPressed(GameObject screen)
    {
        currentScreen = screen;
        menuState = MenuState.Settings;
        stateChanged();
    }


    public void mainMenuPressed()
    {
        // Loads build index 0; MainProcessLogic lets time run again when that scene loads.
        SceneManager.LoadSceneAsync(0);
    }

    public void backPressed()
    {
        switch (menuState)
        {
            case MenuState.Settings:
                menuState = MenuState.Paused;
                stateChanged();
                break;
            case MenuState.Paused:
                menuState = MenuState.Game;
                stateChanged();
                break;
        }
    }

    public void gameMenuPressed(GameObject screen)
    {
        menuState = MenuState.Paused;
        stateChanged();
    }



}
