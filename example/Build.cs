using UnityEngine;

/// <summary>
/// The build settings: the scenes by index and name, and the prefabs the scripts load by path.
/// </summary>
public static class Build
{
    public static void Register()
    {
        EngineHost.RegisterScene(0, "EntryPoint", EntryScene.Build);
        EngineHost.RegisterScene(1, "MainMenu", MainMenuScene.Build);
        EngineHost.RegisterScene(10, "loadingscene", () => { });
        EngineHost.RegisterScene(2, "1st", MissionScene.Build);
        for (int level = 2; level <= 8; level++) EngineHost.RegisterScene(level + 1, "Level_" + level, MissionScene.Build);
        Prefabs.Register();
        CombatContent.Register();
        Panels.Register();
    }
}
