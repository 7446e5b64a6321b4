using UnityEngine;

/// <summary>
/// The menu's loading screen: shows itself and loads the mission scene of a level index. Index 2
/// is the first (training) mission "1st"; 3..9 are missions 2..8, scenes "Level_2".."Level_8".
/// </summary>
public class LoadingScreen : MonoBehaviour {

    public void loadLevel(int levelIndex) {
        gameObject.SetActive(true);
        FindObjectOfType<BundleLoader>().LoadSceneAsync(GetSceneName(levelIndex));
    }

    string GetSceneName(int levelIndex) {
        if (levelIndex == 2) {
            return "1st";
        }
        return "Level_" + (levelIndex - 1);
    }
}
