using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes on the stand-in, with a fixed seed, from input lines as the example reads them.
/// </summary>
static class Game
{
    /// <summary>
    /// The scenes built since the last Load, that one first.
    /// </summary>
    public static List<string> loaded = new List<string>();

    static Game()
    {
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.sceneLoaded = loaded.Add;
    }

    public static void Load(string scene, int seed = 1)
    {
        Random.InitState(seed);
        loaded.Clear();
        Engine.LoadScene(scene);
    }

    public static void Play(string line)
    {
        Program.Play(line);
    }

    public static GameObject[] All(string name)
    {
        return Engine.objects.Where(obj => obj.name == name).ToArray();
    }

    public static int State(GameObject obj)
    {
        return obj.GetComponent<Animator>().GetInteger("state");
    }

    /// <summary>
    /// Loads Main, lets every fan start, turns them all into plain walking fans and puts them at the
    /// far end of the arena, out of every idol's reach.
    /// </summary>
    public static GameObject[] ClearArena(int seed = 1)
    {
        Load("Main", seed);
        Play("2");
        GameObject[] fans = All("Fan(Clone)");
        for (int i = 0; i < fans.Length; i++)
        {
            fans[i].GetComponent<FanController>().fanType = "Normal";
            fans[i].transform.position = new Vector3(-15 + 2 * i, 0.5f, 13);
        }
        return fans;
    }

    /// <summary>
    /// Puts a fan on the floor this far along x from an idol.
    /// </summary>
    public static FanController PlaceBeside(GameObject fan, string idolName, float dx)
    {
        Vector3 idol = GameObject.Find(idolName).transform.position;
        fan.transform.position = new Vector3(idol.x + dx, 0.5f, idol.z);
        return fan.GetComponent<FanController>();
    }

    /// <summary>
    /// Clears the arena and gives Idol2, standing just right of Idol1, this many followers of its
    /// own, spawned far from both idols; returns them in the order they follow.
    /// </summary>
    public static List<Transform> GiveIdol2Followers(int count, int seed = 1)
    {
        ClearArena(seed);
        GameObject idol = GameObject.Find("Idol2");
        idol.transform.position = new Vector3(-3, 1, 0);
        List<Transform> followers = idol.GetComponent<IdolController>().fanFollowers;
        for (int i = 0; i < count; i++)
        {
            GameObject fan = Object.Instantiate(Resources.Load("Fan") as GameObject, new Vector3(-15 + 2 * i, 0.5f, -13), Quaternion.identity);
            fan.GetComponent<FanController>().fanFollowing = idol.transform;
            followers.Add(fan.transform);
        }
        return new List<Transform>(followers);
    }
}
