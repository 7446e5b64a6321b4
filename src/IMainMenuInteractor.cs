/// <summary>
/// Menu data access that loads and saves the GameData the presenter uses.
/// </summary>
public interface IMainMenuInteractor {
    void Initialize(IMainMenuPresenter presenter);
    GameData loadData();
    void saveData(GameData data);
}
