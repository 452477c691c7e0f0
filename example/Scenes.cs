using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the Unity project holds as engine files, made in code for the stand-in: the scenes, with
/// just the objects that src/ looks up by name or tag, the prefabs, and blank placeholder art.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        for (int i = 1; i <= 4; i++)
        {
            foreach (string kind in new[] { "Idol", "Normal", "Tsun", "Agressive" })
                Resources.Register("Sprites/" + kind + i + "Controller", new RuntimeAnimatorController { name = kind + i + "Controller" });
            foreach (string kind in new[] { "Idol", "Normal", "Tsundere", "Agressive" })
                Resources.Register("Sprites/" + kind + "-Character-" + i, new Sprite { name = kind + "-Character-" + i });
        }
        // The sheet, then its highlighted frames 1 to 4 and its plain frames 5 to 8.
        Resources.Register("Sprites/SelectionIdol", new Sprite { name = "SelectionIdol" });
        for (int i = 1; i <= 8; i++)
            Resources.Register("Sprites/SelectionIdol", new Sprite { name = "SelectionIdol_" + i + (i <= 4 ? " highlighted" : " plain") });

        GameObject fan = Make("Fan", 0, 0, 0, typeof(Rigidbody), typeof(BoxCollider), typeof(SpriteRenderer), typeof(Animator), typeof(FanController));
        fan.tag = "Fan";
        Resources.Register("Fan", fan);
        Resources.Register("FanResult", Make("FanResult", 0, 0, 0, typeof(SpriteRenderer), typeof(Animator), typeof(FanRiot)));
        Resources.Register("FanExplosive", Make("FanExplosive", 0, 0, 0, typeof(Rigidbody), typeof(SpriteRenderer), typeof(Animator), typeof(ExplosiveFanController)));

        Engine.RegisterScene("Title", BuildTitle);
        Engine.RegisterScene("Main", BuildMain);
        Engine.RegisterScene("ResultScreen", BuildResultScreen);
    }

    static void BuildTitle()
    {
        Make("Fader", 0, 0, 0, typeof(GUITexture), typeof(MenuScene)).GetComponent<GUITexture>().color = new Color(0, 0, 0, 0);
        for (int i = 0; i < 4; i++)
            Make("SelectionIdol_" + i, -6 + 4 * i, 0, 0, typeof(SpriteRenderer));
        Make("P1Sign", -6, 3, 0);
        Make("P2Sign", -6, -3, 0);
    }

    /// <summary>
    /// Fans spawn over x -18.95..18.95 and z -15.02..15.02, on a floor whose top is at y 0.
    /// </summary>
    static void BuildMain()
    {
        Make("GameManager", 0, 0, 0, typeof(GameManager));
        Make("TimerText", 0, 0, 0, typeof(Text));
        Make("ShadowText", 0, 0, 0, typeof(Text));
        Make("FanSpawner", 0, 0, 0, typeof(SpawnFans));
        MakeIdol("Idol1", -5, 1);
        MakeIdol("Idol2", 5, 2);
        MakeWall("Floor", "Ground", 0, -0.5f, 0, 41, 1, 33);
        MakeWall("WallLeft", "WallH", -20, 5, 0, 1, 10, 33);
        MakeWall("WallRight", "WallH", 20, 5, 0, 1, 10, 33);
        MakeWall("WallNear", "WallV", 0, 5, -16.1f, 41, 10, 1);
        MakeWall("WallFar", "WallV", 0, 5, 16.1f, 41, 10, 1);
    }

    /// <summary>
    /// Player 1's squad gathers at Cube1, left of the centre Cube3, player 2's at Cube2 on its right;
    /// Cube4 stands at Idol2 and Cube5 at Idol1, where the winner's wave goes.
    /// </summary>
    static void BuildResultScreen()
    {
        Make("Main Camera", -15, 0, -38.3f, typeof(Result));
        Make("Idol1", -30, 0, -5, typeof(SpriteRenderer), typeof(Animator));
        Make("Idol2", 30, 0, -5, typeof(SpriteRenderer), typeof(Animator));
        Make("P1Wins", 30, 10, -5);
        Make("P2Wins", -30, 10, -5);
        Make("Fighting-smoke_0", 0, 0, 5);
        Make("Cube1", -15, 0, 0);
        Make("Cube2", 15, 0, 0);
        Make("Cube3", 0, 0, 0);
        Make("Cube4", 30, 0, -5);
        Make("Cube5", -30, 0, -5);
    }

    static GameObject Make(string name, float x, float y, float z, params Type[] parts)
    {
        GameObject obj = new GameObject(name);
        obj.transform.position = new Vector3(x, y, z);
        foreach (Type part in parts) obj.AddComponent(part);
        return obj;
    }

    static void MakeIdol(string name, float x, float control)
    {
        GameObject idol = Make(name, x, 1, 0, typeof(Rigidbody), typeof(BoxCollider), typeof(SpriteRenderer), typeof(Animator), typeof(IdolController));
        idol.tag = "Idol";
        idol.GetComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        idol.GetComponent<IdolController>().currentControl = control;
    }

    static void MakeWall(string name, string tag, float x, float y, float z, float width, float height, float depth)
    {
        GameObject wall = Make(name, x, y, z, typeof(BoxCollider));
        wall.tag = tag;
        wall.GetComponent<BoxCollider>().size = new Vector3(width, height, depth);
    }
}
