using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the Unity player's part: loads "Title", then reads standard input a line at a time,
/// "&lt;frames&gt; [AXIS=value]... [BUTTON]...", holds that input for that many frames, runs
/// them, and prints what the screen shows.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.sceneLoaded = name => Console.WriteLine("== scene " + name + " ==");
        Engine.LoadScene("Title");
        for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
        {
            if (line.Trim().Length == 0) continue;
            Play(line);
            Console.Write(Picture());
        }
    }

    /// <summary>
    /// Axes not named are 0 and buttons not named are up.
    /// </summary>
    public static void Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var axes = new Dictionary<string, float>();
        var buttons = new HashSet<string>();
        for (int i = 1; i < words.Length; i++)
        {
            string[] axis = words[i].Split('=');
            if (axis.Length == 2) axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
            else buttons.Add(words[i]);
        }
        Input.Hold(axes, buttons);
        for (int frame = int.Parse(words[0]); frame > 0; frame--) Engine.Frame();
    }

    /// <summary>
    /// The time, the scene, then each object with its text, position, sprite, flipX and animator
    /// state; copies are counted by name and state.
    /// </summary>
    public static string Picture()
    {
        var picture = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "[{0:F2} s] {1}\n", Time.time, Engine.sceneName));
        var copies = new SortedDictionary<string, int>();
        foreach (GameObject obj in Engine.objects)
        {
            Animator animator = obj.GetComponent<Animator>();
            string state = animator == null ? "" : " state " + animator.GetInteger("state");
            if (obj.name.EndsWith("(Clone)"))
            {
                copies[obj.name + state] = copies.GetValueOrDefault(obj.name + state) + 1;
                continue;
            }
            picture.Append("  " + obj.name);
            Text text = obj.GetComponent<Text>();
            if (text != null) picture.Append(" \"" + text.text + "\"");
            picture.Append(" at " + obj.transform.position);
            SpriteRenderer renderer = obj.GetComponent<SpriteRenderer>();
            if (renderer != null) picture.Append(" sprite " + (renderer.sprite == null ? "none" : renderer.sprite.name) + " flipX " + renderer.flipX);
            picture.Append(state + "\n");
        }
        foreach (KeyValuePair<string, int> copy in copies)
            picture.Append("  " + copy.Value + " x " + copy.Key + "\n");
        return picture.ToString();
    }
}
