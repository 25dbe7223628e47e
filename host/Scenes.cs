using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes, built in code from the game's own components: each builder creates the objects the
/// scripts look up and sets the inspector fields they read, with blank placeholders for art.
/// </summary>
public static partial class Scenes
{
    /// <summary>Unity's scene 0.</summary>
    public const string First = "start";

    private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

    public static bool Build(string name)
    {
        if (builders.Count == 0) RegisterBuilders();
        Action build;
        if (!builders.TryGetValue(name, out build)) return false;
        build();
        return true;
    }

    private static void RegisterBuilders()
    {
        builders[First] = () => new GameObject("Main Camera");
        builders["sterowanie"] = BuildNetwork;
    }

    /// <summary>The prefabs the game loads through Resources.Load.</summary>
    public static void RegisterResources()
    {
    }
}
