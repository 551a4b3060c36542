using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the host's scenes with typed input, PlayerPrefs in a file of the test's own.</summary>
static class Play
{
    /// <summary>Loads the scene after setting the saved values given as key and value; returns what it printed.</summary>
    public static string Open(int scene, params (string key, int value)[] saved)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.GetTempFileName());
        Environment.SetEnvironmentVariable("AD_RESULT", null);
        foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
        Program.Register();
        Program.quit = false;
        return Printed(() => SceneManager.Load(scene));
    }

    public static string Run(params string[] lines) => Printed(() => Array.ForEach(lines, Program.Do));

    static string Printed(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { action(); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static string Label(string name) => Get<Text>(name).text;
    public static int Money => gMissions.Instance.player.money;
    public static int Xp => gMissions.Instance.player.xp;

    static readonly string[][] missions =
    {
        new[] { "tap Missions SelectTracktor", "tap Missions SelectTransporter", "tap Missions SelectCombine", "wait 0.1" },
        new[] { "enter M2_trigger Tractor", "tap Missions M2_T1", "wait 0.1" },
        Enumerable.Range(0, 105).Select(i => "enter Plow Field" + i).Append("wait 0.6").ToArray(),
        new[] { "wait 70" },
        new[] { "enter m5_startFrom CAR", "enter m5_finish CAR", "wait 0.2" },
    };

    /// <summary>Opens the game scene and plays the missions before this one.</summary>
    public static void Reach(int mission)
    {
        Open(2);
        for (int i = 1; i < mission; i++) Run(missions[i - 1]);
        Assert.Equal("MISSION " + mission, gMissions.Instance.mm_text1.text);
    }
}
