// Stand-in for the engine's scene files: one builder a scene, making the objects that the game's
// scripts look up, with their fields wired, clips and sounds as blank placeholders with lengths,
// and colliders on the layers the scripts use.
using System;
using System.IO;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>The scenes in build order; the index is the level that OnLevelWasLoaded gets.</summary>
    public static void Register()
    {
        Engine.Scenes.Clear();
        Add("Initialization", Initialization);
        Add("Menu", Menu);
        Add("WhatsNext", WhatsNext);
        Add("Practice", Practice);
        Add("Game", Game);
        Add("Unlock", Unlock);
        Add("MeetSpidey_Base", MeetSpideyBase);
        Add("MeetSpidey_Flyer", MeetSpideyFlyer);
    }

    static void Add(string name, Action build) => Engine.Scenes.Add(new System.Collections.Generic.KeyValuePair<string, Action>(name, build));

    /// <summary>The content server's stand-in: the placeholder bundles copied beside the program.</summary>
    public static string ContentURL => "file://" + Path.Combine(AppContext.BaseDirectory, "content") + "/";

    static void Initialization()
    {
        GameObject init = Obj("Initialization");
        init.AddComponent<global::Initialization>();
        Obj("MetricsController", init).AddComponent<FlurryMetricsController>();

        GameObject loader = Obj("SceneLoader");
        Add<SceneLoader>(loader,
            ("bgMusic", Sound(loader, "theme", 90f, true)),
            ("contentURL", ContentURL),
            ("portraitSplash", Blank("splash-portrait")),
            ("landscapeSplash", Blank("splash-landscape")),
            ("downloadSplash", Blank("splash-download")));
    }

    static readonly string[] MenuButtons = { "Button_Game_Off_G", "Button_PhotoShoot_Off_G", "Button_TruckTour_Off_G", "Button_Practice_off_G", "Button_WebSlinger_off_G", "Button_MoreApps_On_G" };
    static readonly string[] MenuOnFields = { "gameButtonOn", "photoButtonOn", "truckButtonOn", "practiceButtonOn", "shooterButtonOn", "moreAppsButtonOn" };
    static readonly string[] MenuFields = { "gameButton", "photoButton", "truckButton", "practiceButton", "shooterButton", "moreAppsButton" };

    static void Menu()
    {
        MainCamera("Main Camera", Vector3.zero);
        GameObject menu = Obj("Menu");
        global::Menu m = Add<global::Menu>(menu,
            ("swooshIn", Sound(menu, "swoosh-in", 0.5f)), ("swooshOut", Sound(menu, "swoosh-out", 0.5f)),
            ("topbar", Toolkit("topbar")), ("blankPopups", Toolkit("blankPopups")), ("moreApps", Toolkit("moreApps")),
            ("moreAppsBG", Toolkit("moreAppsBG")), ("ads", Toolkit("ads")));
        GameObject menu3d = Obj("Menu3D", new Vector3(0, 0, 500));
        Anim(menu3d, false, ("transition", 1f, WrapMode.Once));
        Set(m, "menu3d", menu3d.transform);
        for (int i = 0; i < MenuButtons.Length; i++)
        {
            GameObject b = Obj(MenuButtons[i], new Vector3(-200 + 200 * (i % 3), 60 - 130 * (i / 3), 500), menu3d);
            Box(b, new Vector3(160, 100, 20));
            Mesh(b);
            Set(m, MenuFields[i], b.transform);
            Set(m, MenuOnFields[i], Mesh(Obj(MenuButtons[i].Replace("_Off", "_On").Replace("_off", "_on") + "_Highlight", b)));
        }
    }

    static void WhatsNext()
    {
        Add<global::WhatsNext>(Obj("WhatsNext"), ("topbar", Toolkit("topbar")), ("whatsnext1", Toolkit("whatsnext1")));
    }
}
