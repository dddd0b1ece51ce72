// Scene 0: the menu (menu, SenstivtyOnline, ModeChange, GM) and the MenuPlayer prefab.
using mp.move;
using offline.move;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class MenuScene
{
    public static GameObject MenuPlayer()
    {
        var g = Obj("MenuPlayer");
        g.AddComponent<PhotonView>();
        g.AddComponent<MenuPlayer>();
        return g;
    }

    public static void Build()
    {
        var canvas = Obj("Canvas").transform;
        // The settings panel comes before menu, so its Start feeds the saved values before menu.Start hides it.
        var setting = Obj("SettingMenu", canvas).transform;
        var sens = Add<SenstivtyOnline>("SenstivtyOnline", setting);
        Sensitivity(sens, setting);
        var m = Obj("menu").AddComponent<menu>();
        m.Set("anim", Add<Animator>("MenuAnimator", canvas));

        var main = Obj("MainMenu", canvas).transform;
        Button("SettingButton", main, m.SettingButton);
        Button("MultiPlayerBotton", main, m.MultiPlayerBotton);
        Button("ZombieModeButton", main, m.ZombieModeButton);
        Button("FireRangeButton", main, m.FireRangeButton);
        Button("SeverBotton", main, m.SeverBotton);
        Button("Exit", main, m.Exit);
        var rename = Button("CreatName", canvas, m.CreatName);
        Text("ReName", rename.transform);

        var multi = Obj("MulitplayerMenu", canvas).transform;
        m.Set("multiMenu", multi.gameObject.AddComponent<Animator>());
        Button("MatchBotton", multi, m.MatchBotton);
        Button("TDMMatchBotton", multi, m.TDMMatchBotton);
        m.InputCount = Add<TMP_InputField>("InputCount", multi);
        m.InputScore = Add<TMP_InputField>("InputScore", multi);
        Button("SaveCount", multi, m.SaveCount);
        var mode = Add<ModeChange>("ModeChange", multi);
        mode.ModeSlider = m.ModeNum = Slider("ModeSlider", multi, 0, 2);
        mode.ModeSlider.onValueChanged.AddListener(mode.ModeVaule);
        mode.menu = m;

        var match = Obj("MatchMenu", canvas).transform;
        var cancel = Obj("CancelButton", match);
        Button("取消配對", cancel.transform, m.取消配對);

        var sever = Obj("SeverMenu", canvas).transform;
        Button("asia", sever, m.asia);
        Button("jp", sever, m.jp);
        Button("Kr", sever, m.Kr);
        Button("hk", sever, m.hk);
        Button("au", sever, m.au);

        var exit = Obj("ExitMenu", canvas).transform;
        Button("ExitGameButton", exit, m.ExitGameButton);
        Button("no", exit, m.no);

        var name = Obj("NameMenu", canvas).transform;
        Button("SaveName", name, m.SaveName);
        Button("no", name, m.no);

        m.Set("MainMenu", main.gameObject).Set("SettingMenu", setting.gameObject).Set("MatchMenu", match.gameObject)
            .Set("SeverMenu", sever.gameObject).Set("LodingMenu", Obj("LodingMenu", canvas)).Set("ExitMenu", exit.gameObject)
            .Set("NameMenu", name.gameObject).Set("MulitplayerMenu", multi.gameObject).Set("CancelButton", cancel)
            .Set("ReName", rename).Set("InputName", Add<InputField>("InputName", name))
            .Set("MatchText", Text("MatchText", match)).Set("MapText", Text("MapText", match))
            .Set("SeverText", Text("SeverText", canvas)).Set("menuPlayer", PhotonServer.Prefabs["MenuPlayer"]);
        m.sens = sens;
        m.player = Scenes.OnlinePlayer.GetComponentInChildren<playerControl>();
        Obj("GM").AddComponent<GM>();
    }

    /// <summary>A settings panel's SenstivtyOnline, fed to the two players' prefabs as in the menu.</summary>
    public static void Sensitivity(SenstivtyOnline sens, Transform panel, playerControl online = null, MoveMent offline = null)
    {
        sens.SensSlider = Slider("SensSlider", panel, 1, 100);
        sens.ADSSensSlider = Slider("ADSSensSlider", panel, 1, 100);
        sens.SensSlider.onValueChanged.AddListener(sens.SenstivityVaule);
        sens.ADSSensSlider.onValueChanged.AddListener(sens.ADSSenstivityVaule);
        sens.Set("SensVaule", Text("SensVaule", panel)).Set("ADSSensVaule", Text("ADSSensVaule", panel))
            .Set("Player", online ?? Scenes.OnlinePlayer.GetComponentsInChildren<playerControl>()[0])
            .Set("player", offline ?? Scenes.OfflinePlayer.GetComponentsInChildren<MoveMent>()[0]);
    }
}
