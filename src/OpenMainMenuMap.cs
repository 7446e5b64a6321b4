using UnityEngine;

/// <summary>
/// Put on the persistent root on the way back from a mission: once the main menu is up it opens
/// the level map, then removes itself.
/// </summary>
public class OpenMainMenuMap : MonoBehaviour {

    void Update() {
        MainMenuView menuView = FindObjectOfType<MainMenuView>();
        if (menuView != null) {
            menuView.playButtonPressed();
            Destroy(this);
        }
    }
}
