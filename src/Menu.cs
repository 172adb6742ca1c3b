/*
 * Builds and drives the main menu. Start lays out the 2D UIToolkit top bar, a settings popup, a
 * more-apps popup sharing one overlay, an ad banner and a hidden back button, then hides both
 * popups. Update raycasts 3D menu buttons: a press lights the matching highlight renderer and
 * remembers the hit object's name, and a release acts only when it hits that same object, loading
 * a scene, opening the submenu animation or showing a popup. DisplayPopup and HidePopup toggle
 * isPopupVisible, which blocks all 3D input while a popup is up. Scene buttons first check a
 * per-version PlayerPrefs flag and retry a download instead of loading when it is unset.
 */
using System;
using UnityEngine;

public class Menu : MonoBehaviour
{
    //audio
    public AudioSource swooshIn;
    public AudioSource swooshOut;

    //2D
    public UIToolkit topbar;
    public UIToolkit blankPopups;
    public UIToolkit moreApps;
    public UIToolkit moreAppsBG;
    public UIToolkit ads;

    //popup elements: more apps
    UISprite apps;
    UISprite label;
    UIButton close;
    UISprite divisor;
    UIButton gameLoft;


    public UISprite topBarMainText;
    public UIButton settingsButton;
    public UIButton backButton;

    UISprite overlay;
    UISprite frame;
    UIButton closeButton;
    UIButton termsButton;
    UIButton supportButton;

    UIButton bannerAd;
    UISprite jalvaviaAd;
    /// <summary>
    /// True between DisplayPopup and HidePopup; Update ignores presses and releases while it is
    /// set, so 3D buttons behind the overlay cannot be triggered.
    /// </summary>
    bool isPopupVisible;

    //3D
    public Transform menu3d;
    public Transform gameButton;
    public Transform photoButton;
    public Transform truckButton;
    public Transform practiceButton;
    public Transform shooterButton;
    public Transform moreAppsButton;

    public MeshRenderer gameButtonOn;
    public MeshRenderer photoButtonOn;
    public MeshRenderer truckButtonOn;
    public MeshRenderer practiceButtonOn;
    public MeshRenderer shooterButtonOn;
    public MeshRenderer moreAppsButtonOn;

    /// <summary>
    /// Name of the object hit on the last press; a release triggers an action only when it hits an
    /// object with this same name, so sliding off a button cancels it.
    /// </summary>
    string highlightedButton;

    FlurryMetricsController flurry;

    /// <summary>
    /// Restarts the shared background music from the SceneLoader singleton when a scene loads; the
    /// isPlaying check keeps an already running track from restarting.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        if (!SceneLoader.Instance.bgMusic.isPlaying)
        {
            SceneLoader.Instance.bgMusic.Play();
        }
    }

    void Start()
    {
        // Needs an object named MetricsController carrying FlurryMetricsController; the banner tap
        // and several Update actions call through this reference.
        flurry = GameObject.Find("MetricsController").GetComponent<FlurryMetricsController>();

        // top bar black
        UISprite blackBar = topbar.addSprite("blank-bar-horizontal-slice.png");
        // Width spans the whole screen while height is the sprite's own height times
        // GUIScaleFactor, e.g. a 40 px slice with factor 2 becomes 80 px tall.
        blackBar.setSize(Screen.width, blackBar.height * SceneLoader.GUIScaleFactor);
        blackBar.positionFromTopLeft(0f, 0f);

        // moreApps
        apps = moreAppsBG.addSprite("popup-photo-low.png");
        // The more-apps background is scaled at twice the general GUI factor; the header, divisor,
        // store button and close button are parented to it.
        apps.scale = new Vector3(SceneLoader.GUIScaleFactor * 2f, SceneLoader.GUIScaleFactor * 2f, SceneLoader.GUIScaleFactor * 2f);

        label = moreApps.addSprite("popup-moreapps-header.png");
        label.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
        label.parentUIObject = apps;
        label.positionFromTop(0f);

        divisor = moreApps.addSprite("popup-moreapps-divisor.png");
        divisor.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
        divisor.parentUIObject = apps;
        divisor.positionFromTop(0.53f);

        gameLoft = UIButton.create(moreApps, "popup-moreapps-gameloft.png", "popup-moreapps-gameloft.png");
        gameLoft.parentUIObject = apps;
        gameLoft.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
        gameLoft.positionFromTopLeft(0.125f, 0.02f);
        gameLoft.onTouchDown += delegate(UIButton a)
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Gameloft#?t=W251bGwsbnVsbCxudWxsLDEsImNvbS5nYW1lbG9mdC5hbmRyb2lkLkFOTVAuR2xvZnRMVk1LIl0");
        };

        apps.positionCenter();

        close = UIButton.create(moreApps, "button-2x.png", "button-2x.png");
        close.scale = new Vector3(SceneLoader.GUIScaleFactor * 0.8f, SceneLoader.GUIScaleFactor * 0.8f, SceneLoader.GUIScaleFactor * 0.8f);
        close.parentUIObject = apps;
        close.positionFromTopRight(0f, 0.01f);
        // Enlarges the touch area around the small close icon by 10 on each edge; the settings and
        // back buttons get 30.
        close.normalTouchOffsets = new UIEdgeOffsets(10);
        close.onTouchDown += delegate(UIButton sender)
        {
            HidePopup();
        };

        // All more-apps elements start hidden; only DisplayPopup("MoreApps") reveals them and
        // HidePopup hides them again.
        apps.hidden = true;
        label.hidden = true;
        divisor.hidden = true;
        gameLoft.hidden = true;
        close.hidden = true;


        // Reassigns the public field, so any sprite set on it beforehand is replaced by this one.
        topBarMainText = topbar.addSprite("appicon-webslinger.png");
        topBarMainText.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
        topBarMainText.positionFromTop(0.009f);

        settingsButton = UIButton.create(topbar, "icon-gear.png", "icon-gear.png");
        settingsButton.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
        settingsButton.positionFromTopRight(0.009f, 0.03f);
        settingsButton.normalTouchOffsets = new UIEdgeOffsets(30);
        settingsButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        // Settings opens on touch down, while the terms and support buttons below act on touch up
        // inside.
        settingsButton.onTouchDown += delegate(UIButton sender) {
            DisplayPopup("Settings");
        };

        // One full-screen overlay serves both popups; DisplayPopup shows it for either and
        // HidePopup hides it.
        overlay = blankPopups.addSprite("BG_Overlay.png");
        overlay.setSize(Screen.width, Screen.height);

        frame = blankPopups.addSprite("popup-settings.png");
        frame.positionCenter();

        closeButton = UIButton.create(blankPopups, "button-2x.png", "button-2x.png");
        closeButton.parentUIObject = frame;
        closeButton.positionFromTopRight(0.01f, 0.02f);
        closeButton.onTouchDown += delegate(UIButton sender) {
            HidePopup();
        };
        closeButton.normalTouchOffsets = new UIEdgeOffsets(10);

        termsButton = UIButton.create(blankPopups, "popup-settings-terms.png", "popup-settings-terms-on.png");
        termsButton.parentUIObject = frame;
        termsButton.positionFromCenter(-0.15f, 0f);
        termsButton.onTouchUpInside += delegate(UIButton sender)
        {
            Application.OpenURL("http://www.vendor.example/app/legal/");
        };

        supportButton = UIButton.create(blankPopups, "popup-settings-support.png", "popup-settings-support-on.png");
        supportButton.parentUIObject = frame;
        supportButton.positionFromCenter(0.2f, 0f);
        supportButton.onTouchUpInside += delegate(UIButton sender)
        {
            EtceteraAndroid.showEmailComposer("support@vendor.example", "Web-slinger Canada Support", string.Empty, true);
        };

        // Screens narrower than 400 px get the settings popup at 1.5 times the GUI factor, e.g.
        // factor 1 gives scale 1.5; wider screens use the plain factor.
        if (Screen.width < 400)
        {
            frame.scale = new Vector3(SceneLoader.GUIScaleFactor * 1.5f, SceneLoader.GUIScaleFactor * 1.5f, SceneLoader.GUIScaleFactor * 1.5f);
            closeButton.scale = new Vector3(SceneLoader.GUIScaleFactor * 1.5f, SceneLoader.GUIScaleFactor * 1.5f, SceneLoader.GUIScaleFactor * 1.5f);
            termsButton.scale = new Vector3(SceneLoader.GUIScaleFactor * 1.5f, SceneLoader.GUIScaleFactor * 1.5f, SceneLoader.GUIScaleFactor * 1.5f);
            supportButton.scale = new Vector3(SceneLoader.GUIScaleFactor * 1.5f, SceneLoader.GUIScaleFactor * 1.5f, SceneLoader.GUIScaleFactor * 1.5f);
        } else
        {
            frame.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
            closeButton.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
            termsButton.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
            supportButton.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
        }

        bannerAd = UIButton.create(ads, "banner-ad-app.png", "banner-ad-app.png");
        bannerAd.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
        bannerAd.positionFromBottom(0.00f, 0.00f, UIyAnchor.BOTTOM, UIxAnchor.CENTER);
        bannerAd.onTouchUpInside += delegate(UIButton obj) {
            // The event is logged before OpenURL sends the user out of the app.
            flurry.ComicReaderRedirect();
            Application.OpenURL("http://www.client.example/ar");
        };

        jalvaviaAd = ads.addSprite("logo-jalvavia.png");
        jalvaviaAd.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
        jalvaviaAd.positionFromBottomRight(0.07f, 0.00f);


        backButton = UIButton.create(topbar, "icon-back.png", "icon-back.png");
        backButton.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
        backButton.positionFromTopLeft(0.009f, 0.03f);
        backButton.normalTouchOffsets = new UIEdgeOffsets(30);
        backButton.onTouchDown += delegate(UIButton sender) {
            HideSubmenu();
        };
        // Stays hidden until ShowSubmenu reveals it; HideSubmenu hides it again.
        backButton.hidden = true;

        // Hides the overlay and settings elements created visible above, and resets isPopupVisible
        // and the top-bar buttons to their enabled state.
        HidePopup();

        // Clears every highlight renderer so no 3D button starts lit.
        DisableAll3DOnClicks();

        // Raised to 8x multisampling only while the menu exists; OnDestroy sets it back to 0.
        QualitySettings.antiAliasing = 8;
        Debug.Log(QualitySettings.antiAliasing);

        SceneLoader.Instance.UpdateSplashImage();
        // Returns screen dimming to the device's own setting.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    void OnDestroy()
    {
        QualitySettings.antiAliasing = 0;
    }

    /// <summary>
    /// Any name other than the two handled shows nothing, yet still disables the top-bar buttons
    /// and blocks 3D input until HidePopup runs.
    /// </summary>
    void DisplayPopup(string popupName)
    {
        if (popupName.Equals("Settings"))
        {
            overlay.hidden = false;
            frame.hidden = false;
            closeButton.hidden = false;
            termsButton.hidden = false;
            supportButton.hidden = false;
        } else if (popupName.Equals("MoreApps"))
        {
            overlay.hidden = false;
            apps.hidden = false;
            label.hidden = false;
            divisor.hidden = false;
            gameLoft.hidden = false;
            close.hidden = false;
        }


        // Disabled so they cannot be tapped under the popup; HidePopup enables them again.
        settingsButton.disabled = true;
        backButton.disabled = true;
        isPopupVisible = true;
    }

    void HidePopup()
    {
        overlay.hidden = true;
        frame.hidden = true;
        closeButton.hidden = true;
        termsButton.hidden = true;
        supportButton.hidden = true;

        apps.hidden = true;
        label.hidden = true;
        divisor.hidden = true;
        gameLoft.hidden = true;
        close.hidden = true;

        settingsButton.disabled = false;
        backButton.disabled = false;
        isPopupVisible = false;
    }

    void Update(){

        // When the menu is running and a loading screen is flagged as heading here, both flags are
        // cleared so the loading screen stops drawing.
        if (SceneLoader.Instance.drawLoading && SceneLoader.Instance.toMenu)
        {
            Debug.LogWarning("DRAW FALSE");
            SceneLoader.Instance.drawLoading = false;
            SceneLoader.Instance.toMenu = false;
        }

        // Press phase: casts a ray from the main camera through the pointer and lights the
        // highlight renderer of whichever known button was hit.
        if (Input.GetButtonDown("Fire1") && !isPopupVisible) {
              RaycastHit hit = new RaycastHit();
              Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
              if (Physics.Raycast(ray, out hit)) {
                highlightedButton = hit.transform.name;
                // Cases must match the scene object names exactly, including the mixed
                // "Off"/"off"/"On" spelling.
                switch (highlightedButton) {
                  case "Button_Game_Off_G":
                    gameButtonOn.enabled = true;
                  break;
                  case "Button_PhotoShoot_Off_G":
                    photoButtonOn.enabled = true;
                    break;
                  case "Button_TruckTour_Off_G":
                    truckButtonOn.enabled = true;
                    break;
                  case "Button_Practice_off_G":
                    practiceButtonOn.enabled = true;
                    break;
                  case "Button_WebSlinger_off_G":
                    shooterButtonOn.enabled = true;
                    break;
                  case "Button_MoreApps_On_G":
                    moreAppsButtonOn.enabled = true;
                    break;
                }
               }
        }

        if (Input.GetButtonUp("Fire1") && !isPopupVisible) {
            RaycastHit hit = new RaycastHit();
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit)) {
              Debug.Log(hit.transform.name);
              print(hit.transform.name);
              // Acts only if the release hits the same object as the press.
              if (highlightedButton == hit.transform.name) {
                switch (hit.transform.name) {
                  case "Button_Game_Off_G":
                    ShowSubmenu();
                    swooshIn.Play();
                    break;
                  case "Button_Practice_off_G":
                      // GetInt returns 0 for a missing key, so the download retry runs unless the
                      // flag for the current SceneLoader version has been stored as nonzero.
                      if (PlayerPrefs.GetInt("PromptDownloadFromMenu_" + SceneLoader.Instance.version) == 0)
                      {
                          Initialization practiceInit = GameObject.Find("Initialization").GetComponent<Initialization>();
                          // Unity's bool conversion on the component is false when it is missing
                          // or destroyed, so no coroutine starts in that case.
                          if (practiceInit)
                          {
                              StartCoroutine(practiceInit.RetryDownload("Practice"));
                          }
                      }
                      else
                      {
                          // Practice and Game request the landscape splash before loading; the
                          // photo and WhatsNext scenes load without setting it.
                          SceneLoader.useLandscapeSplash = true;
                          SceneLoader.loadScene("Practice");
                      }
                    break;
                  case "Button_WebSlinger_off_G":
                      if (PlayerPrefs.GetInt("PromptDownloadFromMenu_" + SceneLoader.Instance.version) == 0)
                      {
                          Initialization gameInit = GameObject.Find("Initialization").GetComponent<Initialization>();
                          if (gameInit)
                          {
                              StartCoroutine(gameInit.RetryDownload("Game"));
                          }
                      }
                      else
                      {
                          SceneLoader.useLandscapeSplash = true;
                          SceneLoader.loadScene("Game");
                      }
                    break;
                  case "Button_TruckTour_Off_G":
                    // The truck tour logs a plain, untimed event and loads its scene with no
                    // download check.
                    flurry.flurryEvent("WhatsNext", false, false);
                    SceneLoader.loadScene("WhatsNext");
                    break;
                  case "Button_PhotoShoot_Off_G":
                      if (PlayerPrefs.GetInt("PromptDownloadFromMenu_" + SceneLoader.Instance.version) == 0)
                      {
                          Initialization photoInit = GameObject.Find("Initialization").GetComponent<Initialization>();
                          if (photoInit)
                          {
                              StartCoroutine(photoInit.RetryDownload("MeetSpidey_Base"));
                          }
                      }
                      else
                      {
                          flurry.PhotoLaunched();
                          SceneLoader.loadScene("MeetSpidey_Base");
                      }
                    break;
                  case "Button_MoreApps_On_G":
                    DisplayPopup("MoreApps");
                    break;
                }
              }
                // Highlights are cleared after every release, whether it hit the pressed button,
                // another object, or nothing.
                DisableAll3DOnClicks();
            } else {
                DisableAll3DOnClicks();
            }
        }
    }

    /// <summary>
    /// Plays the transition clip forward at triple speed and fades the back button in from alpha 0
    /// to 1 over 0.5.
    /// </summary>
    private void ShowSubmenu(){
        menu3d.animation["transition"].speed = 3;
        menu3d.animation.Play("transition");
        backButton.hidden = false;
          backButton.alphaFromTo(0.5f, 0f, 1f, Easing.Linear.easeIn);
    }

    private void HideSubmenu(){
      swooshOut.Play();
        // A negative speed plays the clip backward; time is set to its length so the reverse run
        // starts from the end rather than finishing at once from time 0.
        menu3d.animation["transition"].speed = -3f;
        menu3d.animation["transition"].time = menu3d.animation["transition"].length;
        menu3d.animation.Play("transition");
        backButton.hidden = true;
    }

    /// <summary>
    /// Turns off all six highlight renderers; called after each release and once from Start.
    /// </summary>
    private void DisableAll3DOnClicks() {
        gameButtonOn.enabled = false;
        photoButtonOn.enabled = false;
        truckButtonOn.enabled = false;
        practiceButtonOn.enabled = false;
        shooterButtonOn.enabled = false;
        moreAppsButtonOn.enabled = false;
    }
}
