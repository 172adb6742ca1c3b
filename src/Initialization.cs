/*
 * Keeps one persistent object that starts the app on the Menu scene and runs an optional up-front
 * download of content scenes. RetryDownload shows an All Now / As I Go alert, then polls
 * clickedThru every frame until TryInitialDownload sets it; TryInitialDownload is raised through
 * the Android alert button event. All Now with a connection sets the static beginDownload, so
 * RetryDownload then runs Initialize. In non-debug builds Initialize runs initialCache, which
 * streams every scene named in a Resources text asset through SceneLoader. Version-keyed
 * PlayerPrefs flags record that the prompts were handled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Initialization : MonoBehaviour
{
    /// <summary>
    /// Static so other code can read whether the user opted into the full download; Initialize only
    /// caches while it is true.
    /// </summary>
    public static bool beginDownload = false;
    private bool clickedThru;
    
    void Awake()
    {
        // Every Android alert button raises this, including the OK of the no-connection alerts, so
        // clickedThru is set by whichever alert is dismissed next.
        EtceteraAndroidManager.alertButtonClickedEvent += button => TryInitialDownload(button);
            
        // Persisting keeps this handler and any running coroutines alive after the Menu scene
        // replaces the current one.
        DontDestroyOnLoad(gameObject);
    }

    private IEnumerator Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        SceneLoader.loadScene("Menu");
        yield return null;
    }

    private void TryInitialDownload(string button)
    {
        if (button == "All Now")
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                string alertTitle = "Oops!";
                string alertMessage = "You need an Internet connection to proceed!";
                string alertButton = "OK";

                EtceteraAndroid.showAlert(alertTitle, alertMessage, alertButton);
            }
            else
            {
                beginDownload = true;
                SceneLoader.Instance.isInitialDownload = true;
                SceneLoader.Instance.UpdateSplashImage();
                Debug.Log(button+" button pressed");
            }
  
        }
        else
        {
            Debug.Log(button + " button pressed");
        }
        // Set for every button and even when offline, so RetryDownload's wait always ends; an
        // offline All Now leaves beginDownload false.
        clickedThru = true;
    }

    public IEnumerator RetryDownload(string scene)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("WHYYYYYYYYYY RETRYDOWNLOAD");
            string alertTitle = "Oops!";
            string alertMessage = "You need an Internet connection to proceed!";
            string alertButton = "OK";

            EtceteraAndroid.showAlert(alertTitle, alertMessage, alertButton);
        }
        else
        {
            PlayerPrefs.SetInt("PromptDownloadFromMenu_" + SceneLoader.Instance.version, 1);
            PlayerPrefs.Save();

            clickedThru = false;

            string okButton = "All Now";
            string cancelButton = "As I Go";
            string titleText = "Web-slinger";
            string downloadText = "There's 20MB of additional content to download. You will need an internet connection. Download all now or as you go?";
            EtceteraAndroid.showAlert(titleText, downloadText, okButton, cancelButton);
            while (!clickedThru)
            {
                Debug.Log("WAITING FOR CLICKTHRU");
                yield return null;
            }

            // As I Go, or an offline All Now, lands here and skips caching, but beginDownload is
            // left true afterwards.
            if (!beginDownload)
            {
                beginDownload = true;
            }
            else
            {
                Debug.Log("clicked download this time");
                yield return StartCoroutine(Initialize());
            }
            // Only these three scene names switch the splash to landscape, and the flag is set
            // before the load starts.
            if (scene == "Game" || scene == "Practice" || scene == "Unlock")
            {
                SceneLoader.useLandscapeSplash = true;
            }
            SceneLoader.loadScene(scene);
            SceneLoader.Instance.bgMusic.Stop();
        }   
        yield return null;
    }    

    public IEnumerator Initialize()
    {
        Debug.Log("Intializing");
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string alertTitle = "Oops!";
            string alertMessage = "You need an Internet connection to proceed!";
            string alertButton = "OK";

            EtceteraAndroid.showAlert(alertTitle, alertMessage, alertButton);
        }
        else if(!Debug.isDebugBuild && beginDownload)
        {
            Debug.Log("BEGIN CACHING");
            yield return StartCoroutine(initialCache());
        }
        yield return null;
    }

    public IEnumerator initialCache()
    {
        Debug.Log ("Beginning Cache");

        TextAsset sceneList = Resources.Load("Loading/scenes",typeof(TextAsset)) as TextAsset;

        if (sceneList == null)
        {
            Debug.Log("Could not load the scene list!");
        }
        else
        {
            // Empty pieces are skipped below, and the count is pieces minus one, so for text
            // ending in a comma, e.g. "A,B," splits into three pieces and gives 2.
            string[] scenesToCache = sceneList.text.Split(',');
            SceneLoader.Instance.numScenesToDownload = scenesToCache.Length - 1;
            foreach (string scene in scenesToCache)
            {
                Debug.Log("Scene in list: " + scene);
                if (scene != "")
                {
                    Debug.Log("Caching: " + scene);
                    // Scenes are streamed one at a time: each streamScene coroutine finishes
                    // before the next begins.
                    yield return StartCoroutine(SceneLoader.Instance.streamScene(scene, false, false));
                }
                
            }
        }
        // Reached even when the scene list is missing, so both prompt flags are recorded either
        // way.
        SceneLoader.Instance.isInitialDownload = false;
        SceneLoader.Instance.UpdateSplashImage();
        PlayerPrefs.SetInt("PromptDownloadFromLaunch_" + SceneLoader.Instance.version, 1);
        PlayerPrefs.SetInt("PromptDownloadFromMenu_" + SceneLoader.Instance.version, 1);
        yield return null;
    }
}
