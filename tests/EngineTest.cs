using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>Captures what the stand-ins print and gives each test its own PlayerPrefs file and platform.</summary>
public abstract class EngineTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();

    protected EngineTest()
    {
        Console.SetOut(output);
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        Application.platform = RuntimePlatform.LinuxPlayer;
        Debug.isDebugBuild = false;
        Screen.SetResolution(1024, 768, false);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.path);
    }

    /// <summary>What was printed since the last call.</summary>
    protected string Printed()
    {
        var printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    private static FieldInfo Field(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    /// <summary>Sets a serialized field, private ones included, as the inspector does.</summary>
    protected static void Set(object target, string name, object value) => Field(target, name).SetValue(target, value);

    protected static object Get(object target, string name) => Field(target, name).GetValue(target);

    /// <summary>Runs an empty scene that the test fills.</summary>
    protected static void OpenEmptyScene()
    {
        EngineHost.RegisterScene(9, () => { });
        EngineHost.Start(9);
    }
}

/// <summary>Drives the start's own scenes through its steps, as a player at the console would.</summary>
public abstract class GameTest : EngineTest
{
    protected static readonly int[] ButtonX = { 205, 512, 819 };

    protected void Open()
    {
        Scenes.Register();
        EngineHost.Start(0);
        Step();
    }

    protected static void Step(string line = "", int times = 1)
    {
        for (int i = 0; i < times; i++)
            Program.Step(line);
    }

    protected static string ScreenText => Program.ScreenText();

    /// <summary>Clicks the level's button in the menu and waits for the first tick.</summary>
    protected static void PlayLevel(int number)
    {
        Step("click " + ButtonX[number - 1] + " 384");
        Step();
    }

    /// <summary>Opens the menu and plays a level made of the given rows.</summary>
    protected void PlayRows(params string[] rows)
    {
        Open();
        var xml = "<levels><level id=\"food\" title=\"Test\">\r\n" + string.Join("\r\n", rows) + "\r\n</level></levels>";
        EngineHost.RegisterScene(1, () =>
        {
            Scenes.BuildGame();
            UnityEngine.Object.FindObjectOfType<TileManager>().levelsAsset = new TextAsset(xml);
        });
        PlayLevel(1);
    }

    protected static string Board(params string[] rows) => string.Join("\n", rows) + "\n";
}
