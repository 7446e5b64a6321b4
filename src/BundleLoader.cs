/*
 * Loads game scenes, either directly from the build or, on Android, from an asset bundle that is
 * downloaded or taken from Unity's cache. The object survives scene changes, and every scene load
 * starts a background download that fills the cache once. LoadSceneAsync returns a wrapper at once
 * and, for bundle scenes, fills in its AsyncOperation only after the bundle is ready. Both
 * download paths first wait for LoadVersionNumber and coordinate through isLoading and
 * isCacheLoading.
 */
using Service;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = Service.Debug;

public class BundleLoader : MonoBehaviour
{
    private String BundleURL = "http://assets.example/asset/android/content.dat";
    public bool needToCleanCache = false;
    /// <summary>
    /// Version passed to LoadFromCacheOrDownload; a different number makes Unity fetch the bundle
    /// again instead of using the cached copy. It is valid only once versionTaken is true.
    /// </summary>
    private int bundleVersionNumber;
    private bool versionTaken = false;

    private bool isDebug = false;

    private bool isAndroid = false;

    private bool isFirstTimeLoaded = false;

    /// <summary>
    /// True while the background cache download runs; isCacheLoading marks that download as the
    /// cache fill, which a scene download waits out instead of giving up.
    /// </summary>
    private bool isLoading = false;
    private bool isCacheLoading = false;

    public GUIStyle style;
    private Text text;

    /// <summary>
    /// The getters catch the exception thrown while op is still unassigned and report not done and
    /// zero progress, so callers can poll from the moment LoadSceneAsync returns.
    /// </summary>
    public class MyasyncOp
    {
        public AsyncOperation op;

        public bool _isDone
        {
            get
            {
                bool res = false;
                try
                {
                    res =  op.isDone;
                }
                catch
                {
                    return false;
                }
                return res;
            }
        }

        public float _progress
        {
            get
            {
                float res = 0;
                try
                {
                    res = op.progress;
                }
                catch
                {
                    return 0;
                }
                return res;
            }
        }
        
    }

    public class AsyncOpWrapper
    {
        public MyasyncOp ao = new MyasyncOp();

        public AsyncOpWrapper()
        {
            ao = new MyasyncOp();
        }

    }

    private AssetBundle bundle;
    private AsyncOpWrapper asyncOpWrapper;
    private float progress;

    void Start()
    {

        // Keeps this object and its sceneLoaded handler alive across scene loads.
        DontDestroyOnLoad(gameObject);
            
        if (needToCleanCache)
        {
            CleanCache();
        }

        SceneManager.sceneLoaded += OnSceneLoaded;

        if (Application.platform == RuntimePlatform.Android)
        {
            isAndroid = true;
        }

        text = GetComponent<Text>();

        // The progress text is shown only in debug mode.
        if (!isDebug && text != null)
        {
            text.enabled = false;
        }

    }

    void Update()
    {

    }

    /// <summary>
    /// Fills the cache with the bundle once per run, on Android only. The guards return at once
    /// when a download is running or has already finished, so repeated scene loads start at most
    /// one real download.
    /// </summary>
    private IEnumerator FirstTimeDownloadProcess()
    {
        if (!isAndroid)
        {
            yield break;
        }

        if (isLoading)//dont use while because scene will not loaded
        {
            yield break;
        }
        if (isFirstTimeLoaded)
        {
            yield break;
        }
        if (!DownloadInThisScene())
        {
            yield break;
        }

        Debug.Log("Take version", true);
        if(!versionTaken)
        {
            StartCoroutine(LoadVersionNumber());
        }
        
        while(!versionTaken)
        {
            yield return new WaitForSecondsRealtime(0.1f);
        }

        while (!Caching.ready)
        {
            yield return null;
        }

        Debug.Log("First Time DownloadStart", true);

        // On an error the flags are reset and isFirstTimeLoaded stays false, so the next scene
        // load tries again.
        using (WWW www = WWW.LoadFromCacheOrDownload(BundleURL, bundleVersionNumber))
        {
            isLoading = true;
            isCacheLoading = true;
            do
            {
                yield return new WaitForSecondsRealtime(0.1f);
                progress = www.progress;
                if (www.error != null)
                {
                    Error("download from bundle error " + BundleURL + "\n" + www.error);
                    isLoading = false;
                    isCacheLoading = false;
                    yield break;
                }
            }
            while (!www.isDone);
            isFirstTimeLoaded = true;
            isLoading = false;
            isCacheLoading = false;
        }

        Service.Debug.Log("First Time DownloadEnd", true);

    }

    private bool DownloadInThisScene()
    {
        return true;
    }

    //скачивает игру или подгружает её из кэша
    public AsyncOpWrapper LoadSceneAsync(string sceneName)
    {
        asyncOpWrapper = new AsyncOpWrapper();

        List<string> scenesInBuild = new List<string>() { "EntryPoint","1st", "MainMenu" };

        // Listed scenes, and every scene on platforms other than Android, come from the build; the
        // wrapper already holds a live operation when it is returned.
        if (scenesInBuild.Contains(sceneName) || !isAndroid)
        {
            AsyncOperation ao = SceneManager.LoadSceneAsync(sceneName);
            Service.Debug.Log("Loading from build " + sceneName, true);
            asyncOpWrapper.ao.op = ao;
            ao.allowSceneActivation = true;
            return asyncOpWrapper;
        }
        else
        {
            Service.Debug.Log("download scene " + sceneName, true);
            // On the bundle path, the returned wrapper has no operation until the coroutine
            // assigns one.
            StartCoroutine(DownloadSceneProcess(sceneName));
        }
        return asyncOpWrapper;
    }

    public IEnumerator DownloadSceneProcess(string sceneName)
    {
        if (!versionTaken)
        {
            StartCoroutine(LoadVersionNumber());
        }

        while(!versionTaken)
        {
            yield return new WaitForSecondsRealtime(0.1f);
        }

        // While the background cache fill runs, this waits for it. If loading is flagged for any
        // other reason, it stops without assigning an operation, so the wrapper never reports
        // done.
        if (isLoading)//dont use while because scene will not loaded
        {
            if(isCacheLoading)
            {
                while(isLoading)
                {
                    yield return new WaitForSecondsRealtime(0.1f);
                }
            }
            else
            {
                yield break;
            }
        }

        Service.Debug.Log("Download proc..", true);

        while (!Caching.ready)
        {
            yield return null;
        }

        Service.Debug.Log("Cache is Ok", true);
        Service.Debug.Log(String.Format("Download from {0} bundle ver {1}", BundleURL, bundleVersionNumber), true);

        using (WWW www = WWW.LoadFromCacheOrDownload(BundleURL, bundleVersionNumber))
        {

            do
            {
                yield return new WaitForSecondsRealtime(0.1f);
                progress = www.progress;
                if (www.error != null)
                {
                    Debug.LogError("download from bundle error " + BundleURL, true);
                    // The exception ends this coroutine and leaves the wrapper unassigned.
                    throw new Exception("WWW download had an error:" + www.error);
                }
            }
            while (!www.isDone);

            Service.Debug.Log("bundle download Complete", true);
            // The bundle stays loaded so its scenes can be opened by name; OnSceneLoaded unloads
            // it once a scene has arrived.
            bundle = www.assetBundle;
            string[] scenePaths = bundle.GetAllScenePaths();
            for (int i = 0;i< scenePaths.Length;i++)
            {
                // Scene paths are matched by file name without extension; if none matches, no
                // operation is assigned.
                if(Path.GetFileNameWithoutExtension(scenePaths[i]) == sceneName)
                {
                    Service.Debug.Log("Found" + sceneName);
                    AsyncOperation ao = SceneManager.LoadSceneAsync(sceneName);
                    asyncOpWrapper.ao.op = ao;
                    ao.allowSceneActivation = true;
                    break;
                }
            }

        }

    }

    public void CleanCache()
    {
        Service.Debug.Log("Cache Cleaned " + Caching.CleanCache(), true);
    }

    /// <summary>
    /// Runs on every scene load. Unload(false) frees the bundle while keeping the objects already
    /// loaded from it, such as the scene just opened.
    /// </summary>
    public void OnSceneLoaded(Scene _scene, LoadSceneMode _mode)
    {
        StartCoroutine(FirstTimeDownloadProcess());
        Service.Debug.Log("Loaded");
        if (bundle != null)
        {
            bundle.Unload(false);
        }
        
    }


    /// <summary>
    /// A version is fetched only on Android; elsewhere versionTaken is never set here, and the
    /// callers shown start this only on Android.
    /// </summary>
    private IEnumerator LoadVersionNumber()
    {

        Debug.Log("Load ver Number", true);

        if (isAndroid)
        {
            GameData gd = new GameDataFileWork().LoadGameData();
            using (WWW www = new WWW("http://assets.example/asset/android/version"))
            {
                do
                {
                    yield return new WaitForSecondsRealtime(0.1f);

                    // A failed request falls back to the version saved in game data, so loading
                    // can still go ahead with the last known version.
                    if (www.error != null)
                    {
                        Debug.LogError("Error Loading bundleVersion.\n" + www.error + "\nload from gdata", true);
                        bundleVersionNumber = gd.bundleVersionNumber;
                        versionTaken = true;
                        yield break;
                    }
                }
                while (!www.isDone);
                int ver = Convert.ToInt32(www.text);
                Debug.Log("Version number is " + ver, true);

                // The server version is written to game data only when it differs from the stored
                // one.
                if (gd.bundleVersionNumber != ver)
                {
                    Debug.Log(String.Format("Prev ver {0}\nSave To Gamedata", gd.bundleVersionNumber), true);
                    gd.bundleVersionNumber = ver;
                    new GameDataFileWork().SaveGameData(gd);
                }

                bundleVersionNumber = ver;
                versionTaken = true;
            }
        }

    }

    private void Error(string s)
    {
        Debug.LogError(s, true);
    }
}
