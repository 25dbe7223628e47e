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
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0f, 60f, 0f);
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        Child(cam, "Audio1").AddComponent<AudioSource>();
        Child(cam, "Audio2").AddComponent<AudioSource>();
        cam.AddComponent<CameraControl>();

        GameObject ground = new GameObject("Ground") { tag = "Ground", layer = 10 };
        var box = ground.AddComponent<BoxCollider>();
        box.size = new Vector3(1000f, 2f, 1000f);
        box.center = new Vector3(0f, -1f, 0f);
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
