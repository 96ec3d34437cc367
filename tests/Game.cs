using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes for the tests, with PlayerPrefs kept in a folder of their own.</summary>
static class Game
{
    [ModuleInitializer]
    internal static void Init()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory().FullName);
        Program.Register(null);
    }

    public static void Load(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);
        Frame();
    }

    public static void Frame()
    {
        PlayerLoop.Frame(Program.FrameTime);
    }

    public static void Run(float seconds)
    {
        PlayerLoop.Run(seconds, Program.FrameTime);
    }

    public static T Find<T>(string name) where T : class
    {
        return Program.Find<T>(name);
    }

    public static bool Active(string name)
    {
        return GameObject.Find(name).activeSelf;
    }

    /// <summary>Puts the pointer over a point of the drawing plane, and runs a frame.</summary>
    public static void Point(float x, float y)
    {
        Program.PointAt(x, y);
        Frame();
    }

    public static string Text(string name)
    {
        return Find<UnityEngine.UI.Text>(name).text;
    }
}
