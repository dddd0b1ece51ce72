// Scenes 1 (zombie mode) and 2 (fire range), the offline player and the enemy prefab.
using IxtaRio.LowPolyShooterPack.Interface;
using mp.move;
using offline.hp;
using offline.menu;
using offline.move;
using offline.weapon;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Build;

public static class ZombieScene
{
    /// <summary>The ground's layer (MoveMent.WhatIsGround) and the layer the weapon's mask hits.</summary>
    public const int GroundLayer = 8, PartLayer = 9;

    public static GameObject Player()
    {
        var g = Obj("Player", null, new Vector3(0, 1, 0));
        g.tag = "Player";
        var move = g.AddComponent<MoveMent>();
        var slide = g.AddComponent<Slide>();
        g.AddComponent<Rigidbody>();
        g.AddComponent<AudioSource>();
        Box(g, new Vector3(1, 2, 1));
        var body = Obj("playerbody", g.transform).transform;
        var x = Obj("xRotation", body, new Vector3(0, 0.6f, 0)).transform;
        var anim = Add<Animator>("anim", body);
        var ui = Obj("PlayerUI", g.transform).transform;
        move.helthbar = Slider("helthbar", ui, 0, 100).gameObject.AddComponent<helthbar>();
        move.helthbar.slider = move.helthbar.GetComponent<Slider>();

        var w = Add<weaponcontroller>("weapon", x);
        var root = Obj("shootpointRoot", x, new Vector3(0, -0.1f, 0.5f)).transform;
        w.shootpointRoot = root;
        w.shootpoint = Obj("shootpoint", root).transform;
        w.audioSource = Add<AudioSource>("audioSource", w.transform);
        w.audioSource2 = Add<AudioSource>("audioSource2", w.transform);
        w.weaponsound = Clip("weaponsound"); w.headshoot = Clip("headshoot"); w.reloadempty = Clip("reloadempty");
        w.hitmark = Clip("hitmark"); w.deadSound = Clip("deadSound");
        w.crossHairUI = Add<Image>("crossHairUI", ui);
        w.AmmoTextUI = Text("AmmoTextUI", ui);
        w.ShootModeText = Text("ShootModeText", ui);
        w.Showdamage = Text("Showdamage", ui);
        w.GunCam = Obj("GunCam", x);
        w.anim = w.gameObject.AddComponent<Animator>();
        w.anim2 = Add<Animator>("anim2", w.transform);
        w.anim2.gameObject.AddComponent<reload>().anim = w.anim2;
        w.anim2.gameObject.AddComponent<IKController>().Set("PlayerContorller", w.anim2).Set("ReferenceAxis", x);
        var spark = Add<ImpactScript>("火花");
        spark.audioSource = spark.gameObject.AddComponent<AudioSource>();
        spark.impactSounds = new[] { Clip("impact1"), Clip("impact2") };
        spark.despawnTimer = 2;
        w.Set("槍口特效位置", Obj("槍口特效位置", root).transform).Set("火花", Engine.MakePrefab(spark.gameObject))
            .Set("bullet", Engine.MakePrefab(Obj("bullet")));
        w.mask = 1 << PartLayer;
        w.move = move;
        w.damage = w.Currectdamage = 20;
        w.bulletmag = 30; w.MaxMag = 4; w.ShootRate = 0.1f; w.TripelShootRate = 0.1f; w.FireTime = 3;
        w.CurrectReloadTime = 1.5f; w.isRifle = true;

        move.orientation = Obj("orientation", body).transform;
        move.playerbody = body; move.xRotation = x; move.GameCam = Obj("GameCam", x);
        var look = move.GameCam.AddComponent<mouselook>();
        look.playerbody = body; look.xRotation = x;
        move.weapon = w; move.slide = slide; move.Set("anim", anim);
        move.walksound = Clip("walksound"); move.runsound = Clip("runsound"); move.jumpsound = Clip("jumpsound");
        move.WhatIsGround = 1 << GroundLayer;
        move.walkspeed = 6; move.runspeed = 12; move.crouchSpeed = 3; move.SlideSpeed = 15; move.GunAimSpeed = 0.5f;
        move.jumpForce = 8; move.jumpCooldown = 0.3f; move.airMultiplayer = 0.4f; move.gravity = 10;
        move.PlayerHight = 2; move.groundDrag = 5; move.MaxSlopeAngle = 40;
        slide.orinetation = move.orientation; slide.PlayerObj = body; slide.weapon = w; slide.Set("anim", anim);
        slide.MaxSlideTime = 0.75f; slide.SlideForce = 200; slide.SlideYScale = 0.5f;
        return g;
    }

    public static void Build(bool zombie)
    {
        Box(Obj("Ground", null, new Vector3(0, -0.5f, 0)), new Vector3(400, 1, 400), layer: GroundLayer);
        var move = Player().GetComponent<MoveMent>();
        var main = Panel(move);
        if (zombie) Born(main, move);
        else Range();
    }

    /// <summary>MainPanel with the score line, the pause layers, the death window and the tips panel.</summary>
    static MainPanel Panel(MoveMent move)
    {
        var canvas = Obj("Canvas").transform;
        var left = Obj("LeftTop", canvas).transform;
        var bg = Obj("PauseMenuBG", canvas).transform;
        var pause = Obj("PauseMenu", bg).transform;
        var setting = Obj("SettingMenu", bg).transform;
        var sens = Add<SenstivtyOnline>("SenstivtyOnline", setting);
        MenuScene.Sensitivity(sens, setting, online: Scenes.OnlinePlayer.GetComponentsInChildren<playerControl>()[0], offline: move);
        var exit = Obj("ExitWindow", bg).transform;
        var mainMenu = Obj("MainMenuWindow", bg).transform;
        var middle = Obj("MiddleWindow", canvas).transform;
        // Created after the settings panel, so SenstivtyOnline starts before MainPanel hides it.
        var m = Add<MainPanel>("MainPanel", canvas);
        m.tag = "main";
        Button("SettingButton", pause, m.SettingButton);
        Button("MainMenuCheck", pause, m.MainMenuCheck);
        Button("checkmenu", pause, m.checkmenu);
        Button("ClickReStartGame", pause, m.ClickReStartGame);
        Button("ExitGameButton", exit, m.ExitGameButton);
        Button("no", exit, m.no);
        Button("MainMenu", mainMenu, m.MainMenu);
        Button("no", mainMenu, m.no);
        Button("ClickReStartGame", middle, m.ClickReStartGame);
        Button("MainMenu", middle, m.MainMenu);
        m.LeftTop = left.gameObject; m.PauseMenuBG = bg.gameObject; m.PauseMenu = pause.gameObject;
        m.SettingMenu = setting.gameObject; m.ExitWindow = exit.gameObject; m.MainMenuWindow = mainMenu.gameObject;
        m.MiddleWindow = middle.gameObject; m.CrolMenu = Obj("CrolMenu", canvas, active: false);
        m.playerNameText = Text("playerNameText", left); m.Score = Text("Score", left); m.LevelText = Text("LevelText", left);
        m.MaxScore = Text("MaxScore", middle); m.end = Text("end", middle);
        m.exp = Slider("exp", left, 0, 100).gameObject.AddComponent<expBar>();
        m.exp.slider = m.exp.GetComponent<Slider>();
        m.weaponcontroller = move.weapon; m.player = move; m.sens = sens;
        m.LevelUpExp = 100; m.LevelUpExpEarn = 50; m.killExp = 25;
        return m;
    }

    /// <summary>targetborn with two spawn points straight ahead, each with its waypoint group, and the enemy prefab.</summary>
    static void Born(MainPanel main, MoveMent move)
    {
        var born = Add<targetborn>("targetborn");
        born.tag = "born";
        var points = new GameObject[2];
        for (int i = 0; i < points.Length; i++)
        {
            var spawn = new Vector3(0, 0, 30 + 10 * i);
            points[i] = Obj("bornpoint" + i, null, spawn);
            var group = Obj("point " + i, null, spawn);
            group.tag = "point " + i;
            Obj("waypoint", group.transform, new Vector3(0, 0, 20));
            Obj("waypoint", group.transform, new Vector3(0, 0, 40));
        }
        var prefab = Enemy();
        var left = main.LeftTop.transform;
        born.nextround = Text("nextround", left); born.leftEnemy = Text("leftEnemy", left); born.end = main.end;
        born.Set("ShowNextBornTime", Text("ShowNextBornTime", left)).Set("bornpoint", points)
            .Set("target", new[] { prefab }).Set("bornAdd", 2);
        born.main = main; born.player = move; born.weapon = move.weapon; born.enemy = prefab.GetComponent<enemy>();
        main.targetborn = born;
    }

    /// <summary>An enemy whose trigger reaches 11 units (the agent stops at 10), with its search trigger, parts and hand.</summary>
    static GameObject Enemy()
    {
        var g = Obj("enemy");
        var e = g.AddComponent<enemy>();
        e.agent = g.AddComponent<NavMeshAgent>();
        e.agent.speed = 4;
        e.anim = g.AddComponent<Animator>();
        e.audioSource = g.AddComponent<AudioSource>();
        e.walksound = Clip("zombiewalk");
        Box(g, new Vector3(22, 2, 22), new Vector3(0, 1, 0), trigger: true);
        Box(Add<Searchenemy>("Searchenemy", g.transform).Set("enemy", e).gameObject, new Vector3(30, 2, 30), new Vector3(0, 1, 0), trigger: true);
        Box(Add<leg>("leg", g.transform).Set("enemy", e).gameObject, new Vector3(1.2f, 0.9f, 1), new Vector3(0, 0.45f, 0), layer: PartLayer);
        Box(Add<body>("body", g.transform).Set("enemy", e).gameObject, new Vector3(1.2f, 0.4f, 1), new Vector3(0, 1.1f, 0), layer: PartLayer);
        Box(Add<upperbody>("upperbody", g.transform).Set("enemy", e).gameObject, new Vector3(1.2f, 0.4f, 1), new Vector3(0, 1.5f, 0), layer: PartLayer);
        Box(Add<head>("head", g.transform).Set("enemy", e).gameObject, new Vector3(0.6f, 0.4f, 0.6f), new Vector3(0, 1.9f, 0), layer: PartLayer);
        Box(Add<arm>("arm", g.transform).Set("enemy", e).gameObject, new Vector3(0.4f, 0.8f, 0.4f), new Vector3(0.8f, 1.3f, 0), layer: PartLayer);
        Box(Add<hand>("hand", g.transform).Set("enemy", e).gameObject, new Vector3(0.4f, 0.3f, 1), new Vector3(0.8f, 0.8f, 0.6f), trigger: true);
        return Engine.MakePrefab(g);
    }

    /// <summary>Practice targets in front of the player and the HUD CanvasSpawner spawns.</summary>
    static void Range()
    {
        for (int i = 0; i < 3; i++)
            Box(Add<traintarget>("traintarget" + i, null, new Vector3(6 * i - 6, 1.5f, 15 + 5 * i)).gameObject, new Vector3(2, 2, 0.3f), layer: PartLayer);
        var hud = Obj("canvasPrefab").transform;
        var cross = Add<Crosshair>("Crosshair", hud);
        foreach (var n in new[] { "CrosshairTop", "CrosshairBottom", "CrosshairLeft", "CrosshairRight" }) Add<Image>(n, cross.transform);
        Hud<TextAmmunitionCurrent>("TextAmmunitionCurrent", hud);
        Hud<TextAmmunitionTotal>("TextAmmunitionTotal", hud);
        Hud<TextMouseLock>("TextMouseLock", hud);
        Hud<TextTimescale>("TextTimescale", hud);
        var tutorial = Hud<TextTutorial>("TextTutorial", hud);
        var prompt = Add<TextMeshProUGUI>("prompt", tutorial.transform);
        prompt.text = "Alt: tutorial";
        var text = Add<TextMeshProUGUI>("tutorial", tutorial.transform);
        text.text = "WASD move, Shift run, Space jump, Mouse0 fire, Mouse1 aim, R reload, B fire mode";
        tutorial.Set("prompt", prompt).Set("tutorial", text);
        Add<CanvasSpawner>("CanvasSpawner").Set("canvasPrefab", Engine.MakePrefab(hud.gameObject));
    }

    static T Hud<T>(string name, Transform parent) where T : Component
    {
        var g = Obj(name, parent);
        g.AddComponent<TextMeshProUGUI>();
        return g.AddComponent<T>();
    }
}
