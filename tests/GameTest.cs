/*
 * Base for the xunit test classes. The constructor seeds Random, switches the static music and sfx
 * flags on, resets the Engine, starts the named scene through Host and keeps the GameSettings
 * found in it. Tests then drive the scene with text commands through Run and inspect it with the
 * lookup helpers. Printed captures what those commands write to the console.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a scene of the start from a clean state of the engine stand-in and drives it with
/// the start's commands.
/// </summary>
public abstract class GameTest
{
    protected readonly GameSettings settings;

    protected GameTest(string scene = "Main")
    {
        // A fixed seed makes random placements repeat on every run.
        UnityEngine.Random.seed = 1;
        GameSettings.musicOn = GameSettings.sfxOn = true;
        Engine.Reset();
        Host.Start(scene);
        settings = UnityEngine.Object.FindObjectOfType<GameSettings>();
    }

    /// <summary>
    /// Returns only the status of the last command, or null when no command is given.
    /// </summary>
    protected static string Run(params string[] commands)
    {
        string status = null;
        foreach (string command in commands)
            status = Host.Run(command);
        return status;
    }

    protected static Transform Find(string name) => GameObject.Find(name).transform;

    protected static string[] Panels() => UnityEngine.Object.FindObjectsOfType<UIPanel>().Select(p => p.name).ToArray();

    /// <summary>
    /// Console.Out is shared by the whole process, so it is restored in finally even when a command
    /// throws.
    /// </summary>
    protected static string Printed(params string[] commands)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Run(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected FishController Fish => UnityEngine.Object.FindObjectOfType<FishController>();

    /// <summary>
    /// Single throws unless exactly one pool has this name.
    /// </summary>
    protected GameObject[] Pool(string name) => UnityEngine.Object.FindObjectsOfType<ObjectPool>().Single(p => p.name == name).GetObjectPool();

    protected void PlayNormal() => Run("click play", "click play", "wait 1");

    protected static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) =>
        Assert.True(Vector3.Distance(expected, actual) <= within, "expected " + expected + ", got " + actual);
}
