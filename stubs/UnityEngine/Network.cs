// Stand-in for Unity's WWW, Caching and AssetBundle: no network, every download fails at once, plain, for the console host.
using System;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        readonly string url;
        public WWW(string url) { this.url = url; }
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get { return "Downloads are not available in the Unity stand-in (" + url + ")"; } }
        public string text { get { return ""; } }
        public AssetBundle assetBundle { get { return null; } }
        // Nothing was downloaded, so nothing is released.
        public void Dispose() { }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
        public static bool CleanCache() { return true; }
    }

    public class AssetBundle : Object
    {
        readonly string[] m_ScenePaths = new string[0];
        public string[] GetAllScenePaths() { return (string[])m_ScenePaths.Clone(); }
        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
    }
}
