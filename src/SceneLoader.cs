using UnityEngine;
using System.Collections;

/// <summary>
/// Lives on the persistent "SceneLoader" object of the first scene. Loads scenes, streaming the
/// ones listed in Resources "Loading/scenes" from the content server first, and draws the splash
/// while a scene loads or the initial download runs.
/// </summary>
public class SceneLoader : MonoBehaviour
{
    public static SceneLoader Instance;
    /// <summary>Scales the UI art to the screen; 1 on a 320 px tall screen.</summary>
    public static float GUIScaleFactor = 1f;
    public static bool useLandscapeSplash;

    public AudioSource bgMusic;
    /// <summary>The content version, in the prompt keys and the download cache.</summary>
    public int version = 1;
    /// <summary>Where the streamed scene bundles are fetched from.</summary>
    public string contentURL;
    public Texture2D portraitSplash, landscapeSplash, downloadSplash;

    public bool isInitialDownload;
    public int numScenesToDownload;
    public bool drawLoading;
    public bool toMenu;

    private Texture2D splash;
    private int numScenesDownloaded;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        GUIScaleFactor = Screen.height / 320f;
        UpdateSplashImage();
    }

    public static void loadScene(string scene)
    {
        Instance.drawLoading = true;
        Instance.toMenu = scene == "Menu";
        Instance.UpdateSplashImage();
        Instance.StartCoroutine(Instance.streamScene(scene, true, false));
    }

    public void UpdateSplashImage()
    {
        if (isInitialDownload)
            splash = downloadSplash;
        else
            splash = useLandscapeSplash ? landscapeSplash : portraitSplash;
    }

    /// <summary>
    /// A listed scene is fetched (or taken from the cache for this version) before it loads; with
    /// load false it is only cached.
    /// </summary>
    public IEnumerator streamScene(string scene, bool load = true, bool additive = true)
    {
        TextAsset sceneList = Resources.Load("Loading/scenes", typeof(TextAsset)) as TextAsset;
        if (sceneList != null && System.Array.IndexOf(sceneList.text.Split(','), scene) >= 0)
        {
            WWW www = WWW.LoadFromCacheOrDownload(contentURL + scene + ".unity3d", version);
            yield return www;
            if (www.error != null)
            {
                Debug.LogError("Could not fetch " + scene + ": " + www.error);
                drawLoading = false;
                yield break;
            }
            AssetBundle bundle = www.assetBundle;
            if (isInitialDownload)
                numScenesDownloaded++;
        }
        if (load)
        {
            if (additive)
                Application.LoadLevelAdditive(scene);
            else
                Application.LoadLevel(scene);
        }
    }

    void OnLevelWasLoaded(int level)
    {
        // The menu clears the flag itself once it runs.
        if (!toMenu)
            drawLoading = false;
    }

    void OnGUI()
    {
        if (drawLoading || isInitialDownload)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), splash);
            if (isInitialDownload)
                GUI.Label(new Rect(0, Screen.height * 0.9f, Screen.width, Screen.height * 0.1f), numScenesDownloaded + " / " + numScenesToDownload);
        }
    }
}
