// Stand-in for the engine's scene file "Practice".
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static void Practice()
    {
        Camera cam = MainCamera("SpideyCam", Vector3.zero);
        global::Practice practice = cam.gameObject.AddComponent<global::Practice>();
        GameObject[] parents = new GameObject[2], arms = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            string side = i == 0 ? "Left" : "Right";
            parents[i] = Obj(side + "ArmParent", new Vector3(i == 0 ? -60 : 60, -40, 40));
            arms[i] = Obj(side + "Arm", parents[i]);
            Mesh(arms[i]);
            Animation an = Anim(arms[i], true, ("idle", 2f, WrapMode.Loop), ("practice-projectile", 1.2f, WrapMode.Once));
            Event(an, "practice-projectile", 0.1f, "FireWeb");
            Event(an, "practice-projectile", 0.1f, "PlayWebAudio");
            Event(an, "practice-projectile", 0.2f, "FadeOutWeb");

            // The shot's web: its sling plays when the web is fired, and places a decal.
            GameObject web = Obj(side + "Web", arms[i]);
            Anim(web, false, ("web", 0.5f, WrapMode.Once));
            Renderer webRenderer = Mesh(web);
            GameObject sling = Obj(side + "Sling", web);
            Anim(sling, true, ("sling", 0.8f, WrapMode.Once));
            GameObject[] meshes = { Obj(side + "WebMeshA", sling), Obj(side + "WebMeshB", sling) };
            foreach (GameObject m in meshes) Mesh(m, false);
            Add<AnimationEvents>(sling, ("meshList", meshes), ("objList", new GameObject[0]), ("webPrefab", WebDecal()), ("parent", arms[i]));
            web.SetActiveRecursively(false);

            GameObject rig = Obj(side + "Rig", arms[i]);
            Mesh(rig);
            Add<SpideyShootingAnimationEvents>(arms[i], ("webAnimation", web.transform), ("webAudio", Clip("web-shot", 0.4f)),
                ("webRenderer", webRenderer), ("rigs", new[] { rig }));
        }
        Set(practice, "parent", parents);
        Set(practice, "arm", arms);

        GameObject wall = Obj("PracticeWall", new Vector3(0, 0, 1500));
        Box(wall, new Vector3(4000, 3000, 10));
        Mesh(wall);

        // The hero's intro cues: the objects and meshes that ShowSpidey and its pair show and hide.
        GameObject intro = Obj("SpideyIntro", new Vector3(0, -40, 60));
        Animation introAnim = Anim(intro, true, ("intro", 1.5f, WrapMode.Once));
        Event(introAnim, "intro", 0.2f, "ShowSpideyObjects");
        Event(introAnim, "intro", 0.3f, "ShowSpidey");
        Event(introAnim, "intro", 1.4f, "HideSpideyObjects");
        GameObject[] introObjects = { Obj("SpideyGloves", intro), Obj("SpideyShooters", intro) };
        GameObject[] introMeshes = { Obj("SpideyMeshA", intro), Obj("SpideyMeshB", intro), Obj("SpideyMeshC", intro), Obj("SpideyMeshD", intro) };
        foreach (GameObject m in introMeshes) Mesh(m, false);
        foreach (GameObject o in introObjects) { Mesh(o); o.SetActiveRecursively(false); }
        Add<AnimationEvents>(intro, ("meshList", introMeshes), ("objList", introObjects));

        Add<PracticeUI>(Obj("PracticeUI"), ("game_toolkit", Toolkit("game_toolkit")), ("bg", Toolkit("bg")));
    }

    static GameObject WebDecal() => Engine.Asset(() =>
    {
        GameObject decal = Obj("WebDecal");
        Mesh(Obj("WebDecalMesh", decal));
        return decal;
    });
}
