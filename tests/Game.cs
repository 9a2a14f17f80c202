// Test helper: starts the game through the host in this process, as a fresh program start would
// find it (engine reset, the game's statics at their initial values, its own PlayerPrefs file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Random = UnityEngine.Random;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    public static StringWriter Output;
    public static HostScript Host;

    /// <summary>A new folder for one player's saved progress (PlayerPrefs, level records).</summary>
    public static string NewSave()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>A save in which levels up to passLevel are unlocked.</summary>
    public static string SaveWithPassLevel(int passLevel)
    {
        string save = NewSave();
        Reset(save);
        PlayerPrefs.SetInt("PassLevel", passLevel);
        return save;
    }

    /// <summary>Resets the engine and the game's statics; saved progress lives in saveDir.</summary>
    public static void Reset(string saveDir = null)
    {
        EngineLoop.Reset();
        saveDir = saveDir ?? NewSave();
        PlayerPrefs.FilePath = Path.Combine(saveDir, "PlayerPrefs.json");
        Application.dataPath = saveDir;
        Output = new StringWriter();
        Debug.Output = Output;
        Random.InitState(1);
        foreach (var initial in InitialStatics)
        {
            object value = initial.Value;
            if (value is Array array)
                value = array.Clone();
            else if (value != null && !(value is string) && !value.GetType().IsValueType)
                value = Activator.CreateInstance(value.GetType());
            initial.Key.SetValue(null, value);
        }
    }

    /// <summary>The game's static fields as the program starts with them (taken before any game code runs).</summary>
    static readonly Dictionary<FieldInfo, object> InitialStatics = new Dictionary<FieldInfo, object>();

    [ModuleInitializer]
    internal static void TakeInitialStatics()
    {
        Assembly game = typeof(GlobalVariable).Assembly;
        var types = game.GetTypes().Where(t => !t.IsGenericTypeDefinition)
            .Concat(game.GetTypes().Select(t => t.BaseType).Where(t => t != null && t.IsGenericType && t.Assembly == game));
        foreach (Type type in types.Distinct())
        {
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly)
                    InitialStatics[field] = field.GetValue(null) is Array array ? array.Clone() : field.GetValue(null);
        }
    }

    /// <summary>Starts the game from the host (main menu scene) and runs the script lines.</summary>
    public static HostScript Start(string saveDir = null, params string[] lines)
    {
        Reset(saveDir);
        Host = new HostScript(Output);
        Host.Start();
        Host.Run(lines);
        return Host;
    }

    public static void Run(params string[] lines)
    {
        Host.Run(lines);
    }

    /// <summary>What the host prints now (the player's view).</summary>
    public static string Print()
    {
        var before = Output.ToString().Length;
        Host.Print();
        return Output.ToString().Substring(before);
    }

    public static GameObject Find(string name)
    {
        return HostScript.Find(name);
    }

    /// <summary>A main camera (with an AudioListener) at the origin looking along +Z, and a gaze input module.</summary>
    public static GameObject Head()
    {
        var head = new GameObject("Head");
        head.tag = "MainCamera";
        head.AddComponent<Camera>();
        head.AddComponent<AudioListener>();
        new GameObject("EventSystem").AddComponent<GazeInputModule>();
        return head;
    }

    public static void NoScriptErrors()
    {
        Assert.True(EngineLoop.Exceptions.Count == 0, string.Join("\n", EngineLoop.Exceptions.Select(e => e.ToString())));
    }
}
