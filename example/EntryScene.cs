using UnityEngine;

/// <summary>
/// Scene 0: the persistent root of the application, which then opens the main menu.
/// </summary>
public static class EntryScene
{
    public static void Build()
    {
        GameObject root = new GameObject("MainProcess");
        root.AddComponent<MainProcessLogic>();
        root.AddComponent<ResourceManager>();
        root.AddComponent<Monetization>();
        root.AddComponent<BundleLoader>();
        new GameObject("Messenger").AddComponent<Messenger>();
    }
}
