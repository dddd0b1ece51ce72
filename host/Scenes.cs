// The scenes by build index and the prefabs, registered once at the host's start.
using Photon.Pun;
using UnityEngine;

public static class Scenes
{
    /// <summary>The offline player and the online player GameManger spawns, kept as prefabs.</summary>
    public static GameObject OfflinePlayer, OnlinePlayer;

    public static void Register()
    {
        Engine.Scenes[0] = MenuScene.Build;
        Engine.Scenes[1] = () => ZombieScene.Build(true);
        Engine.Scenes[2] = () => ZombieScene.Build(false);
        Engine.Scenes[3] = () => OnlineScene.Build(3);
        Engine.Scenes[4] = () => OnlineScene.Build(4);
        OfflinePlayer = Engine.MakePrefab(ZombieScene.Player());
        OnlinePlayer = Engine.MakePrefab(OnlineScene.Player());
        PhotonServer.Prefabs[OnlinePlayer.name] = OnlinePlayer;
        var menuPlayer = Engine.MakePrefab(MenuScene.MenuPlayer());
        PhotonServer.Prefabs[menuPlayer.name] = menuPlayer;
    }
}
