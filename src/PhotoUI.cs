/*
 * Runs the photo screen of the scene: Start builds the UIToolkit interface, a top banner with a
 * home button, a camera button, a refresh button, a hidden share bar and a call-to-action banner,
 * then the experience popups and a bottom slide-up menu of experience toggles. Picking a toggle
 * shows the popup at the same index, and its launch button runs ConfirmPopup, which removes the
 * current scene and streams the chosen experience. Update polls the scene controller each frame to
 * show or hide refresh, camera and call to action, using slideMenuIsUp and shareMenuIsUp as shared
 * blockers. The camera button starts a capture and opens the share bar, whose buttons pass the
 * screenshot path to photoBooth and close the preview. SetUpPopUps must run before
 * SetUpSlideInMenu, because hiding the menu walks popUpLayouts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PhotoUI : MonoBehaviour
{
    public enum MeetSpideyScene
    {
        IN_STORE,
        FLYER,
        NONE
    }

    /// <summary>
    /// Stays NONE until the flyer experience is confirmed in ConfirmPopup, which is the only place
    /// it changes.
    /// </summary>
    private MeetSpideyScene mMeetSpideyScene = MeetSpideyScene.NONE;

    public MeetSpideyScene CurrentMeetSpideyScene
    {
        get { return mMeetSpideyScene; }
    }

    public AudioSource shutter;
    public UIToolkit uiPhoto;
    public UIToolkit uiBackground;
    public UIToolkit uiPhotoBottomMenu;
    public UIToolkit uiPhotoBottomMenuArrows;
    public UIToolkit uiPhotoIntroPopup; // Intro
    public UIToolkit uiPhotoFlyerPopup; // The flyer
    public UIToolkit uiPhotoUpsideDownPopup; // Upside down world scene thing
    public UIToolkit topBanner;
    
    private UIButton homeButton;
    private UIButton settingsButton;
    private UIButton cameraButton;
    private UIButton refreshButton;
    private UIButton saveButton;
    private UIButton fbButton;
    private UIButton emailButton;

    private UIButton leftArrowButton;
    private UIButton rightArrowButton;
    private UIToggleButton upDownButton;

    private UISprite udBG;

    public CameraManager cm;

    public PhotoBooth photoBooth;

    private UISprite previewBG;
    private UISprite overlay;

    private UIButton btnCallToAction;
    private Vector3 callToActionShow = Vector3.zero;
    private Vector3 callToActionHide;
    private bool callToActionIsShowing;
    private bool callToActionDismissed;

    private UIHorizontalLayout shareButtonsLayout;
    public bool shareMenuIsUp = false;

    private Vector2 layoutShow = Vector2.zero;
    private Vector2 layoutHide;
    
    private Vector2 upDownBtnHide;
    private Vector2 upDownBtnShow = Vector2.zero;

    private Vector3 leftArrowBtnHide;
    private Vector3 leftArrowBtnShow = Vector2.zero;

    private Vector3 rightArrowBtnHide;
    private Vector3 rightArrowBtnShow = Vector2.zero;

    // All of the popups
    private UIAbsoluteLayout[] popUpLayouts;
    
    private FlurryMetricsController flurry;
    private string photoExperience;
    /// <summary>
    /// Index of the popup shown last, which ConfirmPopup reads to decide what to launch; showing no
    /// popup (-1) leaves it unchanged.
    /// </summary>
    private int globalIndex = 0;
    public MeetSpideySceneController sceneController;
    /// <summary>
    /// Copied from the scene controller in Update and read by ShowSlideUpMenu when it restores the
    /// camera button.
    /// </summary>
    private bool canTakePhotos = false;

    public GameObject sceneParent;
    public bool slideMenuIsUp = false;
    public int confirmed = -1;	// Flag to indicate which experience is confirmed, -1 if none
    /// <summary>
    /// Shared by every slide tween and by the wait in ConfirmPopup, so the scene swap begins only
    /// after the menu has slid away.
    /// </summary>
    private float slideMenuTime = 0.2f;

    void Awake()
    {
        // Runs before Start, so the loader's background music is silent before any of this screen
        // is built.
        SceneLoader.Instance.bgMusic.Stop();
    }

    // Use this for initialization
    void Start ()
    {
        // Overlay
        overlay = uiBackground.addSprite("BG_Overlay.png");
        overlay.setSize(Screen.width, Screen.height);
        overlay.hidden = true;

        // Preview BG
        previewBG = uiBackground.addSprite("popup-photo-low.png");
        previewBG.hidden = true;

        flurry = GameObject.Find("MetricsController").GetComponent<FlurryMetricsController>();

        UISprite topBannerBackground = topBanner.addSprite("blank-bar-horizontal-slice.png");
        // The bar is stretched to 1.1 times the screen width so it covers the whole top edge; its
        // height follows the GUI scale.
        topBannerBackground.setSize(Screen.width * 1.1f, topBannerBackground.height * SceneLoader.GUIScaleFactor);
        topBannerBackground.positionFromTopLeft(0f, 0f);

        UISprite appIcon = topBanner.addSprite("appicon-webslinger.png");
        appIcon.parentUIObject = topBannerBackground;
        appIcon.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
        appIcon.positionFromTop(0.2f, -0.05f);

        // --------------------------------------------------
        // TOP COMPONENTS
        // --------------------------------------------------
        homeButton = UIButton.create(topBanner, "icon-home.png",
                                            "icon-home.png");
        homeButton.parentUIObject = topBannerBackground;
        homeButton.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
        homeButton.positionFromTopLeft(0.15f, 0.025f);
        homeButton.normalTouchOffsets = new UIEdgeOffsets(15);

        // --------------------------------------------------
        // BOTTOM COMPONENTS
        // --------------------------------------------------
        cameraButton = UIButton.create(uiPhoto, "button-camera.png",
                                                        "button-camera-on.png");
        cameraButton.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
        cameraButton.positionFromBottom(0.005f);

        refreshButton = UIButton.create(uiPhoto, "button-refresh.png",
                                                        "button-refresh-on.png");
        refreshButton.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
        refreshButton.positionFromBottomRight(0.005f, 0.005f);
        refreshButton.hidden = true;

        // Buttons in the share bar are spaced 40 units apart, scaled like the rest of the GUI.
        shareButtonsLayout = new UIHorizontalLayout((int)(40 * SceneLoader.GUIScaleFactor));

        emailButton = UIButton.create(uiPhoto, "button-mail.png", "button-mail-on.png", 0, 10);


        saveButton = UIButton.create(uiPhoto, "button-save.png", "button-save-on.png");

        fbButton = UIButton.create(uiPhoto, "button-fb.png", "button-fb-on.png");

        shareButtonsLayout.addChild(fbButton);
        shareButtonsLayout.addChild(emailButton);
        shareButtonsLayout.addChild(saveButton);
        shareButtonsLayout.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
        shareButtonsLayout.positionFromBottom(0.1f, -0.255f);
        shareButtonsLayout.hidden = true;

        // Call To Action button
        btnCallToAction = UIButton.create(uiPhoto, "call-to-action-pop.png", "call-to-action-pop.png");
        btnCallToAction.scale = new Vector3(SceneLoader.GUIScaleFactor * 1.6f, SceneLoader.GUIScaleFactor * 1.6f, SceneLoader.GUIScaleFactor * 1.6f);
        // Dividing the banner height by the screen height gives the fraction that places the
        // button just under the banner, for example 80 / 800 = 0.1.
        btnCallToAction.positionFromTop(topBannerBackground.height / Screen.height);

        // Both targets keep z at -7; the hidden one is offset in y by the button's own height, and
        // the 0.001-second tween below snaps it there at start.
        callToActionShow = new Vector3(btnCallToAction.position.x, btnCallToAction.position.y, -7);
        callToActionHide = new Vector3(btnCallToAction.position.x, btnCallToAction.position.y + btnCallToAction.height, -7);
        btnCallToAction.positionTo(.001f, callToActionHide, Easing.Linear.easeOut);

        // --------------------------------------------------
        // LISTENERS
        // --------------------------------------------------
        homeButton.onTouchDown += delegate(UIButton sender) {
            // photoExperience is null until an experience is confirmed, so the tracker is only
            // disabled once one has been enabled.
            if (photoExperience != null)
                flurry.DisableTracker(photoExperience);
            SceneLoader.loadScene("Menu");
        };
        
        
        // CAMERA
        cameraButton.onTouchUpInside += delegate(UIButton sender) {
            CaptureScreen();
        };
        
        // Refresh
        refreshButton.onTouchUpInside += delegate(UIButton sender) {
            Debug.Log("Refresh button pressed.");
            RefreshScene();
        };
        
        // Save
        saveButton.onTouchUpInside += delegate(UIButton sender)
        {
            SaveScreenCapture();
        };

        // Email
        emailButton.onTouchUpInside += delegate(UIButton sender)
        {
            EmailScreenCapture();
        };

        // Facebook
        fbButton.onTouchUpInside += delegate(UIButton sender)
        {
            FacebookScreenCapture();
        };

        // Call To Action
        btnCallToAction.onTouchUpInside += delegate(UIButton sender)
        {
            // The dismissal flag is what keeps Update from sliding the banner back in on the next
            // frame.
            callToActionDismissed = true;
            ShowCallToAction(false);
        };
        
        SetUpPopUps();
        
        SetUpSlideInMenu();
        
        ShowSlideUpMenu(true);
        
        // The intro is the last layout; showing it hides every other popup and sets globalIndex
        // to its index.
        ShowPopUp(popUpLayouts.Length - 1);
    }
    
    void Update()
    {
        if (sceneController)
        {
            // Refresh and call to action stay hidden while either the slide menu or the share menu
            // is open, re-evaluated every frame; a tapped call to action stays away until the scene
            // controller stops asking for it.
            refreshButton.hidden = !sceneController.CanRefreshScene() || slideMenuIsUp || shareMenuIsUp;
            bool callToActionAsked = sceneController.ShouldShowCallToAction();
            callToActionDismissed &= callToActionAsked;
            ShowCallToAction(callToActionAsked && !callToActionDismissed && !slideMenuIsUp && !shareMenuIsUp);
            
            // Camera button may hide because of certain cases
            canTakePhotos = sceneController.CanTakePhotos();
            // The hide branch ignores the menus, while the show branch waits until neither the
            // slide menu nor the share bar is up.
            if (!canTakePhotos && !cameraButton.hidden)
            {
                cameraButton.hidden = true;
            }
            else if (canTakePhotos && cameraButton.hidden && !slideMenuIsUp && !shareMenuIsUp)
            {
                cameraButton.hidden = false;
            }
        }
    }
    
    /// <summary>
    /// Tweens only when the requested state differs from callToActionIsShowing, so calling it every
    /// frame from Update starts no new tween while the state holds.
    /// </summary>
    private void ShowCallToAction(bool show)
    {
        if (show && !callToActionIsShowing)
        {
            btnCallToAction.positionTo(0.2f, callToActionShow, Easing.Linear.easeIn);
            callToActionIsShowing = true;
        }
        else if (!show && callToActionIsShowing)
        {
            btnCallToAction.positionTo(0.2f, callToActionHide, Easing.Linear.easeOut);
            callToActionIsShowing = false;
        }
    }

    /// <summary>
    /// Hands the work to the scene controller's coroutine; callers must only use it while
    /// sceneController is set, which Update checks before showing the button.
    /// </summary>
    private void RefreshScene()
    {
        StartCoroutine(sceneController.RefreshScene());
    }

    /// <summary>
    /// Index 0 is the flyer and index 1 the intro, so popUpLayouts.Length - 1 always points at the
    /// intro.
    /// </summary>
    void SetUpPopUps()
    {
        // Releases the popups of an earlier set-up, so a rebuild replaces them
        if (popUpLayouts != null)
            foreach (UIAbsoluteLayout old in popUpLayouts)
                old.removeAllChild(true);

        // Has to match UIToggle Buttons list in terms of index, with the intro last
        popUpLayouts = new UIAbsoluteLayout[2];

        for (int lytIdx = 0; lytIdx < popUpLayouts.Length; lytIdx++)
        {
            popUpLayouts[lytIdx] = new UIAbsoluteLayout();
        }
        
        // The flyer layout sits at index 0 to match the flyer toggle at index 0 of toggleButtons.
        SetUpPopUp(popUpLayouts[0], uiPhotoFlyerPopup, "canada-popup-photo-flyer.png");
        SetUpPopUp(popUpLayouts[1], uiPhotoIntroPopup, "popup-photo-intro.png");
    }

    void SetUpPopUp(UIAbsoluteLayout lyt, UIToolkit toolkit, string imageName)
    {
        // Each popup gets a new backing sprite on uiBackground, drawn at twice the GUI scale.
        UIButton bg = UIButton.create(uiBackground, "popup-photo-low.png", "popup-photo-low.png");
        bg.scale = new Vector3(2 * SceneLoader.GUIScaleFactor, 2 * SceneLoader.GUIScaleFactor, 2 * SceneLoader.GUIScaleFactor);
        bg.disabled = true;

        UISprite img = toolkit.addSprite(imageName);
        img.parentUIObject = bg;
        img.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
        img.positionCenter();

        lyt.addChild(bg);
        lyt.addChild(img);

        // Skip if intro has no confirm buttons
        if (imageName == "popup-photo-intro.png")
        { }
        else
        {
            UIButton confirmBtn;
            // All three branches currently build the same launch button images.
            if (imageName == "popup-photo-dvd.png")
            {
                confirmBtn = UIButton.create(uiPhotoBottomMenu, "btn-launch.png", "btn-launch-on.png");
            }
            else if (imageName == "canada-popup-photo-flyer.png")
            {
                confirmBtn = UIButton.create(uiPhotoBottomMenu, "btn-launch.png", "btn-launch-on.png");
            }
            else
            {
                confirmBtn = UIButton.create(uiPhotoBottomMenu, "btn-launch.png", "btn-launch-on.png");
            }

            lyt.addChild(confirmBtn);
            confirmBtn.parentUIObject = img;
            confirmBtn.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
            confirmBtn.positionFromBottomLeft(0.03f, 0.325f);

            // Launching fires on touch down, not on release, and runs as a coroutine because
            // ConfirmPopup waits for the slide-out.
            confirmBtn.onTouchDown += delegate(UIButton sender)
            {
                StartCoroutine(ConfirmPopup());
            };

            confirmBtn.zIndex = -10;

        }

        // The horizontal fraction centres the popup: a 600-pixel background on a 1000-pixel screen
        // gives 0.5 × (1 − 0.6) = 0.2, leaving 200 pixels on each side.
        lyt.positionFromTopLeft(0.1f, 0.5f*(1f - bg.width / Screen.width));
        lyt.hidden = true;
    }

    void SetUpSlideInMenu()
    {
        upDownButton = UIToggleButton.create(uiPhotoBottomMenu,
                                             "photo-banner-tab-down.png",
                                             "photo-banner-tab-up.png",
                                             "photo-banner-tab-up-on.png");
        upDownButton.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
        
        // Starts at the same spot as upDownBtnHide, at the bottom edge with only the tab's height
        // showing.
        upDownButton.position = new Vector2((float)(Screen.width * 0.01), -Screen.height + upDownButton.height);

        // Background
        bottomMenuControl = uiBackground.addSprite("gameplay-banner-background.png");
        // The menu bar is 16.3% of the screen height; on a 1000-pixel screen that is 163 pixels.
        bottomMenuControl.setSize(Screen.width, Screen.height*0.163f);
        bottomMenuControl.positionFromBottomLeft();

        // The experiences
        toggleButtons = new List<UIToggleButton>();

        // Has to match index of popupLayout array
        toggleButtons.Add(UIToggleButton.create(uiPhotoBottomMenu, "photo-slider-flyer.png", "photo-slider-flyer-on.png", "photo-slider-flyer-on.png"));

        // Scale all buttons
        foreach (UIToggleButton button in toggleButtons)
        {
            button.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
        }

        // With a 1000-pixel screen and a 163-pixel bar, show is y = -837 and hide is y = -1000, a
        // 163-pixel slide.
        layoutHide = new Vector2(0, -Screen.height);
        layoutShow = new Vector2(0, -Screen.height + bottomMenuControl.height);

        upDownBtnHide = new Vector2((float)(Screen.width * 0.01), -Screen.height + upDownButton.height);
        // The tab's shown position is lifted by the bar height so that it rides on top of the bar.
        upDownBtnShow = new Vector2((float)(Screen.width * 0.01), -Screen.height + bottomMenuControl.height + upDownButton.height);

        // Slider for moving between experiences
        MyScrollableHorizontalLayout layout = new MyScrollableHorizontalLayout();
        layout.parentUIObject = bottomMenuControl;
        layout.setSize(Screen.width, toggleButtons[0].height);
        // Centres the slider vertically in the bar: half of the height left over, as a fraction of
        // the bar height.
        layout.positionFromTopLeft(0.5f*(1f - layout.height / bottomMenuControl.height));

        layout.addChild(toggleButtons.ToArray());

        // Arrow buttons for scrolling
        leftArrowButton = UIButton.create(uiPhotoBottomMenuArrows, "slider-arrow-left.png", "slider-arrow-left.png");
        rightArrowButton = UIButton.create(uiPhotoBottomMenuArrows, "slider-arrow-right.png", "slider-arrow-right.png");

        // Each arrow keeps its width but is stretched to the full bar height.
        leftArrowButton.setSize(leftArrowButton.width, bottomMenuControl.height);
        rightArrowButton.setSize(rightArrowButton.width, bottomMenuControl.height);

        leftArrowButton.positionFromBottomLeft();
        rightArrowButton.positionFromBottomRight();

        // Toggle
        upDownButton.onToggle += delegate(UIToggleButton sender, bool selected)
        {
            // The tab's selected state means the menu is down, so it is inverted before it is
            // passed on.
            ShowSlideUpMenu(!selected);
        };
        
        // Hidden arrows keep their x, with the left arrow at 0, and drop to y = -Screen.height;
        // both arrows use z = -7.
        leftArrowBtnHide = new Vector3(0, -Screen.height, -7);
        leftArrowBtnShow = new Vector3(leftArrowButton.position.x, leftArrowButton.position.y, -7);
        
        rightArrowBtnHide = new Vector3(rightArrowButton.position.x, -Screen.height, -7);
        rightArrowBtnShow = new Vector3(rightArrowButton.position.x, rightArrowButton.position.y, -7);
        
        foreach (UIToggleButton button in toggleButtons)
        {
            button.onToggle += delegate(UIToggleButton sender, bool selected)
            {
                if (selected)
                {
                    // The toggle's position in toggleButtons picks the popup, which is why the two
                    // lists must keep matching indices.
                    ShowPopUp(toggleButtons.IndexOf(sender));

                    // Deselecting every other toggle keeps a single experience picked at a time.
                    foreach (UIToggleButton b in toggleButtons)
                    {
                        if (b != sender)
                        {
                            b.selected = false;
                        }
                    }
                }
                else
                {
                    // Passing -1 hides every popup, the intro included, and leaves globalIndex as
                    // it was.
                    ShowPopUp(-1);
                }
            };
        }

        // Make buttons invisible at the beginning
        ShowSlideUpMenu(false);
    }

    /// <summary>
    /// Records globalIndex in confirmed, removes the running experience by destroying sceneParent,
    /// hides the menu, waits for the slide, then streams the chosen scene. Clearing sceneController
    /// makes Update do nothing until a controller is assigned again.
    /// </summary>
    private IEnumerator ConfirmPopup()
    {
        // Puts the tab in its selected state, which matches the menu being down.
        upDownButton.selected = true;

        if (photoExperience != null)
            flurry.DisableTracker(photoExperience);

        confirmed = globalIndex;

        if (sceneController)
        {
            sceneController = null;
            // If the field was never assigned, the scene parent is looked up by name before it is
            // destroyed.
            if (null == sceneParent)
            {
                sceneParent = GameObject.Find("SceneParent");
            }
            Destroy(sceneParent);
        }

        ShowSlideUpMenu(false);

        yield return new WaitForSeconds(slideMenuTime);

        // Global index is equal to buttons index in experiences list
        switch (globalIndex)
        {
            case 0:	// Flyer
                {
                    mMeetSpideyScene = MeetSpideyScene.FLYER;
                    // Tracking and photoExperience are set only after the scene has finished
                    // streaming.
                    yield return StartCoroutine(SceneLoader.Instance.streamScene("MeetSpidey_Flyer"));
                    photoExperience = "Flyer";
                    flurry.EnableTracker(photoExperience);
                    // Rebuilds all popup layouts after the new scene has streamed in, replacing the
                    // layouts, sprites and confirm buttons each time an experience is confirmed.
                    SetUpPopUps();
                }
                break;
            default:
                break;
        }

        Debug.Log("PhotoUI: Current scene: " + mMeetSpideyScene);
    }

    /// <summary>
    /// Hides all popups before showing one, so at most one is visible; index must be -1 or below
    /// popUpLayouts.Length.
    /// </summary>
    void ShowPopUp(int index)
    {
        for(int i = 0; i < popUpLayouts.Length; i++)
        {
            popUpLayouts[i].hidden = true;
        }

        if(index >= 0)
        {
            popUpLayouts[index].hidden = false;
            globalIndex = index;
        }
    }

    void ShowSlideUpMenu(bool show)
    {
        // Set first, so Update sees the new state on the next frame even while the tweens are
        // still running.
        slideMenuIsUp = show;

        if (show)
        {
            upDownButton.positionTo(slideMenuTime, upDownBtnShow, Easing.Linear.easeIn);
            leftArrowButton.positionTo(slideMenuTime, leftArrowBtnShow, Easing.Linear.easeIn);
            rightArrowButton.positionTo(slideMenuTime, rightArrowBtnShow, Easing.Linear.easeIn);
            bottomMenuControl.positionTo(slideMenuTime, layoutShow, Easing.Linear.easeIn);
            // Refresh and camera are hidden at once here; Update keeps them hidden while
            // slideMenuIsUp is true.
            refreshButton.hidden = true;
            cameraButton.hidden = true;
        }
        else
        {
            // Deselects every experience toggle so none stays picked while the menu is down.
            foreach (UIToggleButton t in toggleButtons)
            {
                t.selected = false;
            }

            upDownButton.positionTo(slideMenuTime, upDownBtnHide, Easing.Linear.easeOut);
            leftArrowButton.positionTo(slideMenuTime, leftArrowBtnHide, Easing.Linear.easeOut);
            rightArrowButton.positionTo(slideMenuTime, rightArrowBtnHide, Easing.Linear.easeOut);
            bottomMenuControl.positionTo(slideMenuTime, layoutHide, Easing.Linear.easeOut);

            // Stops before the last layout, so the intro popup stays as it is while every
            // experience popup is hidden.
            for (int i = 0; i < (popUpLayouts.Length - 1); i++)
            {
                popUpLayouts[i].hidden = true;
            }

            // Uses the value cached by the last Update, so the camera only comes back when the
            // controller last allowed photos.
            if (canTakePhotos)
            {
                cameraButton.hidden = false;
            }
        }
    }

    /// <summary>
    /// Posts only when the Facebook session is valid; otherwise it starts a login and leaves the
    /// preview open so the user can tap again afterwards.
    /// </summary>
    void FacebookScreenCapture()
    {
        if (FacebookAndroid.isSessionValid())
        {
            Debug.Log("Yes, we are logged in. Post the image...");
            flurry.PhotoPostedToFacebook();
            StartCoroutine(photoBooth.FacebookShare(cm.ScreenshotPath, cm.Screenshot));
            // Closes the preview right after starting the share coroutine, without waiting for it
            // to finish.
            CloseScreenCapture();
        }
        else
        {
            Debug.Log("Not logged in!");
            SocialNetworking.Instance.FacebookLogin();
        }
    }

    void SaveScreenCapture()
    {
        flurry.PhotoSaved();
        // The save coroutine gets only the path, and the preview closes at once without waiting
        // for it.
        StartCoroutine(photoBooth.SavePhoto(cm.ScreenshotPath));
        CloseScreenCapture();
    }

    void EmailScreenCapture()
    {
        flurry.PhotoEmailed();
        // Closing right away matches the other share actions; the email coroutine runs on by
        // itself.
        StartCoroutine(photoBooth.Email(cm.ScreenshotPath));
        CloseScreenCapture();
    }

    /// <summary>
    /// Plays the shutter, dims the screen, frames the preview and swaps the normal controls for the
    /// share bar before the photo coroutine starts.
    /// </summary>
    void CaptureScreen()
    {
        shutter.Play();
        overlay.hidden = false;
        // The frame is 5% wider and 4% taller than the preview: an 800 × 600 preview gets an 840 ×
        // 624 frame.
        previewBG.setSize(cm.previewRect.width * 1.05f, cm.previewRect.height * 1.04f);
        previewBG.positionCenter();
        previewBG.hidden = false;

        flurry.PhotoTaken();
        refreshButton.hidden = true;
        cameraButton.hidden = true;
        upDownButton.hidden = true;

        shareButtonsLayout.hidden = false;
        // Update reads this flag to keep refresh, camera and call to action hidden while the share
        // bar is open.
        shareMenuIsUp = true;

        
        StartCoroutine(cm.TakePhoto());

        // Tells photoBooth that this new capture has not been saved yet.
        photoBooth.ScreenCaptureWasJustSaved(false);
    }

    /// <summary>
    /// Public, so code outside this class can also close the preview. It shows the camera button
    /// whether or not photos are allowed; while a scene controller is set, Update hides it again on
    /// the next frame if they are not.
    /// </summary>
    public void CloseScreenCapture()
    {
        overlay.hidden = true;
        previewBG.hidden = true;
        cameraButton.hidden = false;
        upDownButton.hidden = false;
        shareButtonsLayout.hidden = true;
        shareMenuIsUp = false;

        cm.ClosePreview();
    }

    /// <summary>
    /// Built in SetUpSlideInMenu; the tweens in ShowSlideUpMenu need both this and toggleButtons to
    /// exist.
    /// </summary>
    private UISprite bottomMenuControl;
    private List<UIToggleButton> toggleButtons;
}
