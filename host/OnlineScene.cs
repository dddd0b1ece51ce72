// Scenes 3 (鬥技場) and 4 (戰鬥小屋), the online player prefab and the second client's avatar.
using System.Collections.Generic;
using System.Linq;
using mp.hp;
using mp.move;
using mp.weapon;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class OnlineScene
{
    public static GameObject Player()
    {
        var g = Obj("PlayerOnline");
        g.AddComponent<PhotonView>();
        var rb = g.AddComponent<Rigidbody>();
        g.AddComponent<AudioSource>();
        Box(g, new Vector3(1, 2, 1));
        var move = g.AddComponent<MoveMentOnline>();
        var control = g.AddComponent<playerControl>();
        var slide = g.AddComponent<SlideOnline>();
        var weapon = g.AddComponent<WeaponControllerOnline>();
        var main = g.AddComponent<MainPanelOnline>();

        var horizontal = Obj("HorzionRotation", g.transform).transform;
        var body = Add<Animator>("anim", horizontal);
        var vertical = Obj("VerticalRotation", horizontal, new Vector3(0, 0.6f, 0)).transform;
        body.gameObject.AddComponent<IKController>().Set("PlayerContorller", body).Set("ReferenceAxis", vertical);
        var camera = Obj("camera", vertical);
        var look = camera.AddComponent<MouseLookOnline>();
        look.playerbody = horizontal; look.camera = camera;
        var shootpointRoot = Obj("shootpointRoot", camera.transform).transform;
        var gun = Add<Animator>("anim", camera.transform);

        move.orientation = horizontal; move.rb = rb; move.PlayerHight = 2; move.WhatIsGround = 1; move.groundDrag = 5;
        move.walkspeed = 7; move.runspeed = 12; move.crouchSpeed = 3; move.SlideSpeed = 15; move.jumpForce = 6;
        move.jumpCooldown = 0.25f; move.airMultiplayer = 0.4f; move.readyTojump = true; move.gravity = 10; move.MaxSlopeAngle = 40;
        move.GunAimSpeed = 0.5f; move.walksound = Clip("walksound"); move.jumpsound = Clip("jumpsound"); move.runsound = Clip("runsound");
        move.camera = camera; move.GameCam = Obj("GameCam", camera.transform); move.slide = slide; move.weapon = weapon;
        move.mainpanel = main; move.Control = control;
        move.Set("HorzionRotation", horizontal).Set("VerticalRotation", vertical).Set("anim", body);
        control.Set("player", move);
        control.MouseSens = 15; control.ADSSens = 7;
        slide.orinetation = horizontal; slide.PlayerObj = g.transform; slide.MaxSlideTime = 0.75f; slide.SlideForce = 200;
        slide.Set("anim", body);

        var canvas = Obj("canvas", g.transform).transform;
        weapon.canvas = canvas.gameObject;
        weapon.shootpointRoot = shootpointRoot; weapon.shootpoint = Obj("shootpoint", shootpointRoot).transform;
        weapon.GunCam = Obj("GunCam", camera.transform); weapon.move = move; weapon.main = main;
        weapon.audioSource = Add<AudioSource>("audioSource", camera.transform);
        weapon.audioSource2 = Add<AudioSource>("audioSource2", camera.transform);
        weapon.weaponsound = Clip("weaponsound"); weapon.reload = Clip("reload"); weapon.reloadempty = Clip("reloadempty");
        weapon.hitmark = Clip("hitmark"); weapon.deadSound = Clip("deadSound");
        weapon.crossHairUI = Add<Image>("crossHairUI", canvas); weapon.AmmoTextUI = Text("AmmoTextUI", canvas);
        weapon.ShootModeText = Text("ShootModeText", canvas); weapon.Showdamage = Text("Showdamage", canvas);
        weapon.bulletmag = 30; weapon.MaxMag = 4; weapon.ShootRate = 0.1f; weapon.TripelShootRate = 0.08f; weapon.FireTime = 3;
        weapon.CurrectReloadTime = 2; weapon.currectdamage = 25; weapon.isRifle = true;
        weapon.Set("anim", gun).Set("anim2", Add<Animator>("anim2", camera.transform))
            .Set("槍口特效位置", Obj("槍口特效位置", gun.transform, new Vector3(0, 0, 1)).transform)
            .Set("火花", Engine.MakePrefab(Obj("火花"))).Set("bullet", Engine.MakePrefab(Obj("bullet")));

        move.helthbar = Add<healthBarOnline>("helthbar", canvas);
        move.helthbar.slider = move.helthbar.gameObject.AddComponent<Slider>();
        main.LeftTop = Obj("LeftTop", canvas);
        main.Score = Text("Score", main.LeftTop.transform);
        main.ping = Text("ping", canvas); main.PlayerName = Text("PlayerName", canvas);
        main.weapon = Add<Image>("weapon", canvas); main.CrolMenu = Obj("CrolMenu", canvas);
        main.leaderBoard = Obj("leaderBoard", canvas);
        for (int i = 1; i <= 8; i++) main.Set("Player" + i, Text("Player" + i, main.leaderBoard.transform));
        var bg = Obj("PauseMenuBG", canvas).transform;
        var pause = Obj("PauseMenu", bg).transform;
        Button("SettingButton", pause, main.SettingButton);
        Button("MainMenuCheck", pause, main.MainMenuCheck);
        Button("checkmenu", pause, main.checkmenu);
        var setting = Obj("SettingMenu", bg).transform;
        main.sens = Add<SenstivtyOnline>("SenstivtyOnline", setting);
        MenuScene.Sensitivity(main.sens, setting, control);
        var exit = Obj("ExitWindow", bg).transform;
        Button("ExitGameButton", exit, main.ExitGameButton);
        Button("no", exit, main.no);
        var mainMenu = Obj("MainMenuWindow", bg).transform;
        Button("MainMenu", mainMenu, main.MainMenu);
        Button("no", mainMenu, main.no);
        main.WinBoard = Obj("WinBoard", canvas);
        main.WinText = Text("WinText", main.WinBoard.transform);
        main.PauseMenuBG = bg.gameObject; main.PauseMenu = pause.gameObject; main.SettingMenu = setting.gameObject;
        main.ExitWindow = exit.gameObject; main.MainMenuWindow = mainMenu.gameObject;
        main.weaponcontroller = weapon; main.player = move; main.control = control;
        return g;
    }

    /// <summary>A floor and eight spawn points on a ring, each facing the middle, so each has another straight ahead.</summary>
    public static void Build(int map)
    {
        Box(Obj(map == 3 ? "鬥技場" : "戰鬥小屋"), new Vector3(200, 1, 200), new Vector3(0, -0.5f, 0));
        var gm = Obj("GameManger").AddComponent<GameManger>();
        var list = Obj("FRABornList").transform;
        var points = new List<Transform>();
        for (int i = 0; i < 8; i++)
        {
            var turn = Quaternion.Euler(0, i * 45, 0);
            points.Add(Obj("FRAbornpoint", list, turn * new Vector3(0, 0, -5) + Vector3.up).transform);
            points[i].localRotation = turn;
        }
        gm.deathcamera = Obj("deathcamera", active: false);
        gm.deathText = Text("deathText", Obj("Canvas").transform);
        gm.Set("FRAbornpoint", points).Set("FRABornList", list.gameObject).Set("player", Scenes.OnlinePlayer);
    }

    /// <summary>The avatar of the player `join` added, at the spawn point most straight ahead of this player.</summary>
    public static void RemoteSpawn()
    {
        var me = GameManger.instance.move.orientation;
        var point = ((List<Transform>)GameManger.instance.Get("FRAbornpoint"))
            .OrderByDescending(p => Vector3.Dot((p.position - me.position).normalized, me.forward)).First();
        PhotonServer.Spawn(PhotonNetwork.PlayerListOthers[0], Scenes.OnlinePlayer.name, point.position, point.rotation);
    }

    /// <summary>The other player's shot: 本尊扣血 sent to this player's owner.</summary>
    public static void RemoteHit(float damage)
    {
        var view = GameManger.instance.move.photonView;
        view.RPC("本尊扣血", view.Owner, damage);
    }
}
