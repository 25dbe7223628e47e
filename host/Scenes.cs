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
        builders[First] = BuildStart;
        builders["intro"] = BuildIntro;
        builders["Benchmark"] = BuildBenchmark;
        builders["Preloader"] = BuildPreloader;
        builders["garageHD"] = BuildGarage;
        builders["garageSD"] = BuildGarage;
        builders["sterowanie"] = BuildNetwork;
        foreach (string track in Tracks) builders[track] = () => Track(track);
    }

    /// <summary>A new object under parent (at the root when parent is null).</summary>
    public static GameObject Node(Transform parent, string name)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    /// <summary>A new object under parent holding one component of type T.</summary>
    public static T Add<T>(Transform parent, string name) where T : Component
    {
        return Node(parent, name).AddComponent<T>();
    }

    /// <summary>An NGUI button as the menus hold it: MyButtonNGUI with its sprite and colours.</summary>
    public static MyButtonNGUI NguiButton(Transform parent, string name)
    {
        GameObject go = Node(parent, name);
        go.AddComponent<UISprite>();
        go.AddComponent<UIButton>();
        return go.AddComponent<MyButtonNGUI>();
    }

    public static UILabel NguiLabel(Transform parent, string name, string text = "")
    {
        UILabel label = Add<UILabel>(parent, name);
        label.text = text;
        return label;
    }

    /// <summary>Sends functionName to target when go is clicked (NGUI's UIButtonMessage).</summary>
    public static void OnClickSend(GameObject go, GameObject target, string functionName)
    {
        UIButtonMessage m = go.AddComponent<UIButtonMessage>();
        m.target = target;
        m.functionName = functionName;
    }

    /// <summary>The prefabs the game loads through Resources.Load.</summary>
    public static void RegisterResources()
    {
        RegisterQualityTextures();
        GameObject joystick = Engine.CreatePrefab("Joystick");
        // 200 wide, above the HUD's row of buttons (at most 200 high): a full turn from its centre
        // (160,300) reaches no button.
        Rect zone = new Rect(60f, 200f, 200f, 200f);
        joystick.AddComponent<GUITexture>().pixelInset = zone;
        // One prefab serves both joystick schemes ("keyboard", "virtualjoyleft"): on a PC (the
        // platforms QualityManager treats as one) the mouse-driven JoystickPC, else the fixed one.
        RuntimePlatform p = Application.platform;
        if (p == RuntimePlatform.OSXPlayer || p == RuntimePlatform.WindowsPlayer || p == RuntimePlatform.WindowsEditor)
            joystick.AddComponent<JoystickPC>();
        else
            joystick.AddComponent<FixedJoystick>().joystickFixedPosition = zone.center;
        Engine.RegisterResource("Joystick", joystick);
        Bullet shot = Engine.CreatePrefab("projectile_prefab").AddComponent<Bullet>();
        shot.energyDamage = 10;
        Engine.RegisterResource("projectile_prefab", shot);
        GameObject rocket = Engine.CreatePrefab("rocket_prefab");
        rocket.AddComponent<SphereCollider>();
        rocket.AddComponent<Rigidbody>().useGravity = false;
        AutoAimBullet bullet = rocket.AddComponent<AutoAimBullet>();
        bullet.speed = 80f;
        bullet.aiSpeed = 60f;
        bullet.lifeTime = 3f;
        bullet.energyDamage = 20;
        Engine.RegisterResource("rocket_prefab", rocket);
    }
}
