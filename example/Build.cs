using UnityEngine;

/// <summary>
/// The build settings: the scenes by index and name, and the prefabs the scripts load by path.
/// </summary>
public static class Build
{
    public static void Register()
    {
        EngineHost.RegisterScene(0, "EntryPoint", EntryScene.Build);
        EngineHost.RegisterScene(10, "loadingscene", () => { });
    }
}
