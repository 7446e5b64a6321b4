using Service;

/// <summary>
/// The menu's data access: the game data shared through MainProcessLogic, saved to the save file.
/// </summary>
public class MainMenuInteractor : IMainMenuInteractor {
    private IMainMenuPresenter presenter;

    public void Initialize(IMainMenuPresenter presenter) {
        this.presenter = presenter;
    }

    public GameData loadData() {
        return MainProcessLogic.instance.postBox.gameData;
    }

    public void saveData(GameData data) {
        new GameDataFileWork().SaveGameData(data);
    }
}
