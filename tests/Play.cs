// Drives the host as a player would: its scenes, its commands, one save folder per run.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
    public readonly string folder;

    /// <summary>A run of the host; the same folder again is the next run on that machine.</summary>
    public Play(string folder = null, string scene = null)
    {
        this.folder = folder ?? Path.Combine(Path.GetTempPath(), "mining-tests", Guid.NewGuid().ToString());
        Application.persistentDataPath = this.folder;
        Time.timeScale = 1;
        Program.Start(scene);
    }

    /// <summary>NewGame, then the loading screen and the opening fade: the cart stands on the ground.</summary>
    public static Play NewGame()
    {
        var play = new Play();
        play.Do("click NewGame", "wait 6", "click CloseChat");
        return play;
    }

    public string Do(params string[] lines)
    {
        var output = new StringWriter();
        foreach (var line in lines) Program.Execute(line, output);
        return output.ToString();
    }

    /// <summary>The text that show gives for the first object of that name, or null.</summary>
    public string Show(string name) => Do("show").Split('\n').Select(l => l.TrimEnd('\r'))
        .Where(l => l.StartsWith(name + ": ")).Select(l => l.Substring(name.Length + 2)).FirstOrDefault();

    public PlayerController Player => PlayerController.Instance;
    public PlayerData Data => PlayerController.Instance.data;
    public string SaveFile(string name) => Path.Combine(folder, "JsonData1", "Json_" + name + ".json");

    /// <summary>Puts the cart at x, y, at rest.</summary>
    public void Put(float x, float y)
    {
        Player.transform.position = new Vector3(x, y);
        Player.rBody.velocity = Vector2.zero;
    }
}
