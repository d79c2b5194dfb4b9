using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from a new install: the engine and PlayerPrefs are cleared; Start() then
/// launches the game as the example does (audio, the menu, one frame). Run() takes the example's
/// commands. A test fails if any script logged an exception or an error.
/// </summary>
public abstract class Game : IDisposable
{
    protected Game()
    {
        Engine.Reset();
    }

    protected void Start(string scene = "Menu")
    {
        Scenes.Start();
        if (scene != "Menu") Engine.LoadNow(scene);
        Engine.Frame();
    }

    protected static string Run(string line)
    {
        var result = Program.Run(line);
        Assert.DoesNotContain("error", result);
        return result;
    }

    protected static void Frames(int count) { Engine.Frames(count); }

    protected static T Get<T>(string name) { return Engine.Find(name).GetComponent<T>(); }

    protected static string Text(string name) { return Engine.Find(name).GetComponent<UnityEngine.UI.Text>().text; }

    public void Dispose()
    {
        Assert.Empty(Engine.errors);
    }
}
