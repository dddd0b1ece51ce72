// Scenes 1 (zombie mode) and 2 (fire range), and the offline player. PLACEHOLDER, filled later.
using offline.move;
using UnityEngine;
using static Build;

public static class ZombieScene
{
    public static GameObject Player()
    {
        var g = Obj("Player");
        g.AddComponent<MoveMent>();
        return g;
    }

    public static void Build(bool zombie)
    {
    }
}
