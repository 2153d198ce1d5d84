// Builds the small scenes the tests play, the way the game's scenes hold them.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Scene
{
    protected readonly StringWriter log = new StringWriter();

    protected Scene()
    {
        Host.Reset();
        Console.SetOut(log);
    }

    protected static GameObject Make(string name, Vector3 position = default, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.localPosition = position;
        return g;
    }

    // A level's managers: the GameManager kept from the menu, and easy with its player and car.
    protected static easy Level(GameObject player = null, GameObject car = null)
    {
        GameManager gm = Make("GameManager").AddComponent<GameManager>();
        gm.lvl = new int[3];
        gm.lvl_star = new int[3];
        easy level = Make("Level").AddComponent<easy>();
        level.player = player;
        level.iam = player;
        level.car = car;
        level.inpot = new[] { new easy.Inpot(), new easy.Inpot(), new easy.Inpot() };
        return level;
    }
}
