// Stand-in for the engine's scene file "Game": the timed round.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static void Game()
    {
        Camera cam = MainCamera("SpideyCam", Vector3.zero);
        GameObject spideyCam = cam.gameObject;
        Sound(spideyCam, null, 0);
        AudioSource alt = Sound(Obj("AltAudioSource"), null, 0);
        Obj("SpideyArms", new Vector3(0, -40, 60));

        SpideyArmsController arms = Add<SpideyArmsController>(spideyCam, ("altAudioSource", alt),
            ("spideyImpactAudio1", Clip("impact-1", 0.6f)), ("spideyImpactAudio2", Clip("impact-2", 0.6f)),
            ("spideyEnterAnimationName", "enter"), ("spideyDamagedEnterAnimationName", "damaged_enter"),
            ("spideyInjuryAnimationName", "injury"), ("spideyDeviceDestroyedAnimationName", "device_destroyed"),
            ("spideyIdleAnimationName", "idle"), ("spideyDamagedIdleAnimationName", "damaged_idle"));
        GameObject web = GameWeb();
        foreach (string side in new[] { "left", "right" })
        {
            GameObject parent = Obj(side + "Parent", new Vector3(side == "left" ? -60 : 60, -40, 40));
            GameObject arm = Obj(side + "Arm", parent);
            Mesh(arm);
            Animation an = Anim(arm, false, ("idle", 2f, WrapMode.Loop), ("enter", 1.5f, WrapMode.Once), ("damaged_enter", 1.5f, WrapMode.Once),
                ("injury", 0.8f, WrapMode.Once), ("device_destroyed", 1f, WrapMode.Once), ("damaged_idle", 2f, WrapMode.Loop), ("projectile", 0.5f, WrapMode.Once));
            Add<WebShooter>(arm, ("WebModel", web), ("parent", parent), ("theArm", an), ("webshooterPosition", Obj(side + "Muzzle", new Vector3(parent.transform.position.x, -30, 70), arm).transform));
            Set(arms, side + "Parent", parent);
            Set(arms, side + "Arm", arm);
        }

        GameObject hitZone = Obj("SpideyHitZone", new Vector3(0, -40, 40));
        Box(hitZone, new Vector3(2400, 1400, 80), false, 12);

        GameObject spawner = Obj("Spawner", new Vector3(0, 0, 500));
        SpawnObject spawn = Add<SpawnObject>(spawner, ("Chair", LabObject("Chair")), ("Vial", LabObject("Vial")), ("Microscope", LabObject("Microscope")),
            ("TestTube", LabObject("TestTube")), ("Flask", LabObject("Flask")), ("MediKit", Medkit()));

        GameObject lizardParent = Obj("LizardParent", new Vector3(0, -30, 700));
        GameObject lizard = Obj("Lizard", lizardParent);
        Mesh(lizard);
        Anim(lizard, false, ("lizard_entrance", 2f, WrapMode.Once), ("lizard_destroy", 2f, WrapMode.Once), ("lizard_win", 2f, WrapMode.Once), ("lizard_taunt", 2f, WrapMode.Once));
        GameObject splash = Obj("DamageSplash", lizardParent);
        Anim(splash, false, ("damage_splash", 0.5f, WrapMode.Once));

        GameUI ui = Add<GameUI>(spideyCam, ("endGame", Toolkit("endGame")), ("uiFonts", Toolkit("uiFonts")), ("armsController", arms),
            ("uiBg", Toolkit("uiBg")), ("uiOverlay", Toolkit("uiOverlay")), ("uiBottomBar", Toolkit("uiBottomBar")), ("uiTopBar", Toolkit("uiTopBar")), ("uiQuit", Toolkit("uiQuit")));
        GameManager manager = Add<GameManager>(spideyCam, ("armsController", arms), ("spawner", spawn), ("uiTool", ui),
            ("lizardParent", lizardParent), ("lizardModel", lizard.transform), ("lizardDamageSplash", splash.transform), ("altAudioSource", alt),
            ("medkitAudio", Clip("medkit", 1f)), ("spideyEntranceResponse1", Clip("spidey-entrance-1", 2f)), ("spideyEntranceResponse2", Clip("spidey-entrance-2", 2f)),
            ("spideyEntranceAfterUnlock", Clip("spidey-after-unlock", 2f)), ("spideyHurtAudio", Clip("spidey-hurt", 1f)), ("spideyDiesAudio", Clip("spidey-dies", 2f)),
            ("spideyRepairAudio", Clip("spidey-repair", 1.5f)), ("lizardEntranceTauntAudio", Clip("lizard-entrance-taunt", 2f)),
            ("lizardBreaksWebshooterAudio", Clip("lizard-breaks-webshooter", 2f)), ("lizardTauntAudio", Clip("lizard-taunt", 2f)),
            ("lizardWinAudio", Clip("lizard-win", 2f)), ("gameOverAudio", Clip("game-over", 2f)),
            ("lizardEntranceAnimationName", "lizard_entrance"), ("lizardDestroyWebshooterAnimationName", "lizard_destroy"),
            ("lizardWinAnimationName", "lizard_win"), ("lizardTauntAnimationName", "lizard_taunt"), ("damageSplashAnimationName", "damage_splash"));
        Set(ui, "gameManager", manager);
    }

    /// <summary>The web a WebShooter fires: a trigger that flies forward and opens on a hit.</summary>
    static GameObject GameWeb() => Engine.Asset(() =>
    {
        GameObject web = Obj("Web");
        Mesh(web);
        Box(web, new Vector3(80, 80, 120), true);
        Add<WebController>(web, ("webAnim", Anim(web, false, ("close", 0.3f, WrapMode.Once), ("open", 0.3f, WrapMode.Once))));
        return web;
    });

    /// <summary>A lab object: a trigger that flies at the hero, with a layer-14 collider to aim at.</summary>
    static GameObject LabObject(string name) => Engine.Asset(() =>
    {
        GameObject o = Obj(name);
        o.tag = "WebObject";
        Mesh(o);
        Box(o, new Vector3(150, 150, 150), true);
        o.AddComponent<Rigidbody>().mass = 5f;
        Sound(o, null, 0);
        Animation an = Anim(o, false, ("idle", 1f, WrapMode.Loop), ("hitLeft", 0.5f, WrapMode.Once));
        Add<WebObject>(o, ("animMe", an), ("ChairSound", Clip("chair", 0.5f)), ("VialySound", Clip("vial", 0.5f)), ("MicroSound", Clip("microscope", 0.5f)),
            ("FlaskSound", Clip("flask", 0.5f)), ("TestySound", Clip("test-tube", 0.5f)));
        Box(Obj(name + "Target", o), new Vector3(150, 150, 150), false, 14);
        return o;
    });

    static GameObject Medkit() => Engine.Asset(() =>
    {
        GameObject m = Obj("MediKit");
        m.tag = "SlingObject";
        Mesh(m);
        Box(m, new Vector3(150, 150, 150), true);
        Sound(m, null, 0);
        Add<MediKit>(m, ("animMe", Anim(m, false, ("idle", 1f, WrapMode.Loop))), ("medkitAudio", Clip("medkit", 1f)));
        Box(Obj("MediKitTarget", m), new Vector3(150, 150, 150), false, 14);
        return m;
    });
}
