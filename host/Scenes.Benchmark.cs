using UnityEngine;

public static partial class Scenes
{
    /// <summary>The benchmark: AI ships on the track's circle of waypoints while Benchmark measures
    /// the frame rate (or only checks SYSTEM_MEMORY_MB); its caption and, once the level is stored,
    /// the Continue button (a GUITexture centred on the screen) that loads the Preloader.</summary>
    private static void BuildBenchmark()
    {
        MenuModel();
        var music = new GameObject("MusicManager").AddComponent<MusicManager>();
        for (int i = 0; i < 20; i++) music.soundPool.Add(Clip("sound" + i, 1f));
        RaceCamera().transform.position = new Vector3(0f, 60f, 0f);
        Ground();
        // The circle of waypoints starts at its west point, where the ships (spawned facing +z) head.
        GameObject waypoints = new GameObject("AI_main_waypoints");
        for (int i = 0; i < TrackWaypoints; i++)
        {
            GameObject w = Child(waypoints, "WP" + i);
            w.layer = 2;
            w.transform.position = OnCircle(270f + 360f * i / TrackWaypoints, 1.5f);
            w.AddComponent<WaypointTrigger>();
        }

        GameObject go = new GameObject("Benchmark");
        Benchmark bench = go.AddComponent<Benchmark>();
        GameObject text = Child(go, "Text");
        text.transform.position = new Vector3(0.5f, 0.6f, 0f);
        bench.text = text.AddComponent<GUIText>();
        GameObject next = Child(go, "Continue");
        next.transform.position = new Vector3(0.5f, 0.5f, 0f);
        next.AddComponent<GUITexture>().pixelInset = new Rect(-100f, -40f, 200f, 80f);
        bench.continueButton = next.AddComponent<Button>();
        bench.starts = new Transform[3];
        for (int i = 0; i < bench.starts.Length; i++)
        {
            bench.starts[i] = Child(go, "Start" + i).transform;
            bench.starts[i].position = new Vector3(-TrackRadius, 1.5f, -6f - 8f * i);
        }
        bench.shipPrefab = ShipPrefab(Ships[1]);
    }
}

/// <summary>The quality, equalizer and 3D parts of a track scene (called by Track after the race
/// objects, so the equalizers start after Race has its player; TextureManager is made there
/// before QualityManager, which hands it the level in Awake).</summary>
public static partial class Scenes
{
    public static readonly string[] TextureLevels = { "lq_", "mq_", "hq_" };

    /// <summary>The textures TextureManager loads: textures/lq_ground_MainTex and the like.</summary>
    private static void RegisterQualityTextures()
    {
        foreach (string q in TextureLevels)
            Engine.RegisterResource("textures/" + q + "ground_MainTex", new Texture2D(1, 1) { name = q + "ground_MainTex" });
    }

    private static void RaceQuality(QualityManager quality, GameObject cam)
    {
        // Auto: the level is the stored QualityLevel (0 low, 1 medium, 2 high).
        quality.details = QualityManager.Details.Auto;
        quality.lowQlPrefabs = new[] { Engine.CreatePrefab("LowQlSet") };
        quality.highQlPrefabs = new[] { Engine.CreatePrefab("HighQlSet") };
        quality.cameraBloom = cam.AddComponent<MobileBloom>();
        cam.AddComponent<Occlussion>();
        cam.GetComponent<CameraControl>().cameraPrefab = Engine.CreatePrefab("EyeCamera").AddComponent<Camera>();
        new GameObject("ShaderSwitcher").AddComponent<ShaderSwitcher>();
        new GameObject("ObjectManager").AddComponent<ObjectManager>();
        new GameObject("HIGH_QL");
        for (int i = 0; i < 3; i++) new GameObject("Quality" + i).AddComponent<QualityHelper>().qualityIndex = i;

        var ground = new Material(Shader.Find("Mobile/Diffuse"));
        ground.SetTexture("_MainTex", new Texture2D(1, 1) { name = "hq_ground_MainTex" });
        new GameObject("Scenery").AddComponent<Renderer>().sharedMaterials = new[] { ground, new Material(Shader.Find("ReflectiveEmmisive")) };

        GameObject scratch = Engine.CreatePrefab("Scratch");
        scratch.AddComponent<ParticleEmitter>();
        scratch.AddComponent<EmitterSwitcher>();
        GameObject.Find("ParticlesManager").GetComponent<ParticlesManager>().scratchParticle = scratch;

        Equalizer<RmsEqualizer>("NeonSpeed");
        Equalizer<TunesEqualizer>("NeonTunes");
        Renderer pulse = new GameObject("Pulse").AddComponent<Renderer>();
        pulse.material = new Material(Shader.Find("Emmisive"));
        pulse.gameObject.AddComponent<EmmisiveRange>();
    }

    private static void Equalizer<T>(string name) where T : IEqualizer
    {
        GameObject go = new GameObject(name);
        go.AddComponent<Renderer>().material = new Material(Shader.Find("Emmisive"));
        T eq = go.AddComponent<T>();
        eq.shaders = new[] { "Emmisive" };
        eq.colors = new[] { new IEqualizer.ColorLerp { baseColor = new Color32(0, 0, 255, 255), changeColor = new Color32(255, 0, 0, 255), deltaTime = 1f } };
    }

    /// <summary>The screen-size sets, ResolutionManager's groups: 800x480 (the SD HUD, cutscenes
    /// and quick menu) and 1280x800; a screen of another size gets the first set it fits in.</summary>
    private static void ResolutionSets(ResolutionManager resolution)
    {
        MainView hudSD = MainViewPrefab();
        hudSD.name = "HUD_SD";
        CameraAnimation cutsSD = CameraAnimationPrefab();
        cutsSD.name = "CameraAnimationSD";
        resolution.quickMenuLowPrefab = QuickMenuPrefab().GetComponent<QuickMenu>();
        resolution.quickMenuLowPrefab.name = "QuickMenuSD";
        resolution.quickMenuHighPrefab = QuickMenuPrefab().GetComponent<QuickMenu>();
        // TestHUD: the fallback a group without a MainView would use.
        TestHUD test = Engine.CreatePrefab("TestHUD").AddComponent<TestHUD>();
        resolution.groups = new[] {
            new ResolutionManager.ResolutionGroup { resolution = new Vector2(800f, 480f), hudName = hudSD, hudTest = test, cameraAnimationName = cutsSD },
            new ResolutionManager.ResolutionGroup { resolution = new Vector2(1280f, 800f), hudName = MainViewPrefab(), hudTest = test, cameraAnimationName = CameraAnimationPrefab() } };
    }
}
