// Stand-in for the engine's scene files of the AR scenes: "Unlock" (the repair screen),
// "MeetSpidey_Base" (the photo booth) and "MeetSpidey_Flyer" (the flyer experience, streamed into it).
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static void ARCameraObject()
    {
        MainCamera("ARCamera", Vector3.zero).gameObject.AddComponent<ARCamera>();
    }

    static GameObject ImageTarget(string name, string trackableName, GameObject parent = null)
    {
        GameObject target = Obj(name, new Vector3(0, 0, 600), parent);
        Add<TrackableBehaviour>(target, ("TrackableName", trackableName));
        target.AddComponent<TrackableEventHandler>();
        return target;
    }

    static void Unlock()
    {
        ARCameraObject();
        UnlockUI ui = Add<UnlockUI>(Obj("UnlockUI"));
        foreach (string t in new[] { "uiBg", "uiBottomBar", "uiTopBar", "uiBackground", "uiButtons", "uiPopupApparel", "uiPopupGrocery", "uiPopupMobile", "uiPopupToys", "uiPopupIntro", "uiPopupPlay", "uiPopupComplete" })
            Set(ui, t, Toolkit(t));
        GameObject[] targets = new GameObject[4];
        string[] names = { "Grocery", "Mobile", "Toys", "Apparel" };
        for (int i = 0; i < 4; i++)
        {
            targets[i] = ImageTarget("ImageTarget_" + names[i], names[i] + "Flyer");
            Mesh(Obj(names[i] + "Part", targets[i]));
        }
        ui.imgTargets = targets;

        GameObject manager = Obj("UnlockManager");
        GameObject[] arms = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            arms[i] = Obj(i == 0 ? "LeftArm" : "RightArm", new Vector3(i == 0 ? -60 : 60, -40, 40));
            Mesh(arms[i]);
            Anim(arms[i], false, ("idle", 2f, WrapMode.Loop), ("damaged_idle_full", 2f, WrapMode.Loop), ("repair-left", 1.5f, WrapMode.Once), ("repair-right", 1.5f, WrapMode.Once));
        }
        Add<UnlockManager>(manager, ("leftArm", arms[0]), ("rightArm", arms[1]), ("ui", ui),
            ("damaged", Sound(manager, "damaged", 3f, true)), ("repair", Sound(manager, "repair", 1.5f)));
    }

    static void MeetSpideyBase()
    {
        ARCameraObject();
        GameObject photo = Obj("PhotoUI");
        PhotoUI ui = Add<PhotoUI>(photo, ("shutter", Sound(photo, "shutter", 0.3f)),
            ("cm", Obj("CameraManager").AddComponent<CameraManager>()), ("photoBooth", Obj("PhotoBooth").AddComponent<PhotoBooth>()));
        foreach (string t in new[] { "uiPhoto", "uiBackground", "uiPhotoBottomMenu", "uiPhotoBottomMenuArrows", "uiPhotoIntroPopup", "uiPhotoFlyerPopup", "uiPhotoUpsideDownPopup", "topBanner" })
            Set(ui, t, Toolkit(t));
        Obj("SocialNetworking").AddComponent<SocialNetworking>();
    }

    static void MeetSpideyFlyer()
    {
        GameObject sceneParent = Obj("SceneParent");
        GameObject target = ImageTarget("ImageTarget_Flyer", "Flyer", sceneParent);
        GameObject hero = Obj("SpideyFlyerContent", target);
        Mesh(hero);
        Animation experience = Anim(hero, false, ("flyer", 2f, WrapMode.Once));
        Event(experience, "flyer", 0f, "HideWall");
        Event(experience, "flyer", 1f, "ShowWall");
        Add<WallShowHideEvents>(hero, ("wallRenderer", Mesh(Obj("Wall", hero))), ("wallShadowRenderer", Mesh(Obj("WallShadow", hero))));
        Add<MeetSpideySceneController>(sceneParent, ("trackable", target.GetComponent<TrackableBehaviour>()), ("experience", experience));
    }
}
