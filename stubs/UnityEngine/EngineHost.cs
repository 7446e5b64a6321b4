// Stand-in driver for the Unity player loop (not Unity API): the console host and the tests register scenes and prefabs and step frames.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly SortedDictionary<int, KeyValuePair<string, Action>> scenes = new SortedDictionary<int, KeyValuePair<string, Action>>();
        static readonly Dictionary<string, Func<GameObject>> s_PrefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static float FrameTime = 1f / 30;

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            s_PrefabBuilders[path] = build;
            s_Prefabs.Remove(path);
        }

        // The prefab's template: built once, outside every scene, never awake.
        internal static GameObject GetPrefab(string path)
        {
            GameObject prefab;
            if (s_Prefabs.TryGetValue(path, out prefab)) return prefab;
            Func<GameObject> build;
            if (!s_PrefabBuilders.TryGetValue(path, out build)) return null;
            bool template = Engine.buildingTemplate;
            Engine.buildingTemplate = true;
            Engine.deferDepth++;
            try { prefab = build(); }
            finally { Engine.buildingTemplate = template; Engine.deferDepth--; }
            return s_Prefabs[path] = prefab;
        }

        public static void Step() { Engine.Step(FrameTime); }

        public static void Run(float seconds)
        {
            for (double t = 0; t < seconds - FrameTime * 1e-3; t += FrameTime) Step();
        }

        public static void PressKey(KeyCode key) { Input.Press(key); }

        public static void Reset()
        {
            Engine.Reset();
            scenes.Clear(); s_PrefabBuilders.Clear(); s_Prefabs.Clear();
            SceneManager.Reset(); Application.Reset(); Time.Reset(); Input.Reset(); Resources.Reset();
            Screen.Reset(); QualitySettings.Reset(); AudioListener.Reset(); Physics.Reset();
            AppodealAds.Unity.Api.Appodeal.Reset(); AppMetrica.Instance.Events.Clear();
        }
    }
}
