// Scenes 3 (鬥技場) and 4 (戰鬥小屋), the online player prefab and the second client's avatar. PLACEHOLDER.
using mp.move;
using Photon.Pun;
using UnityEngine;
using static Build;

public static class OnlineScene
{
    public static GameObject Player()
    {
        var g = Obj("PlayerOnline");
        g.AddComponent<PhotonView>();
        g.AddComponent<playerControl>();
        return g;
    }

    public static void Build(int map)
    {
    }

    public static void RemoteSpawn() { }

    public static void RemoteHit(float damage) { }
}
