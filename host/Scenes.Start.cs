using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The bundles the start scene reads: NAME.unity3d in the main OBB and under Application.dataPath.</summary>
    public static readonly string[] Bundles = { "menu", "tracks" };

    /// <summary>Unity's scene 0: the expansion file check (ObbBundleManager) and the bundle loader.
    /// ONE_APK=1 sets oneApk, the build without an expansion file.</summary>
    private static void BuildStart()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();

        var start = new GameObject("Start");
        ObbBundleManager obb = start.AddComponent<ObbBundleManager>();
        obb.oneApk = Engine.Setting("ONE_APK", "0") == "1";
        obb.projectBundles = new List<ObbBundleManager.ProjectBundle>();
        foreach (string name in Bundles) obb.projectBundles.Add(new ObbBundleManager.ProjectBundle { bundleName = name });

        GameObject info = Node(start.transform, "Info");
        info.transform.position = new Vector3(0.5f, 0.6f, 0f);
        obb.info = info.AddComponent<GUIText>();
        obb.info.anchor = TextAnchor.MiddleCenter;

        // A GUITexture button: a touch on its rectangle (centre at 0.5, 0.3 of the screen) calls obb.start().
        GameObject download = Node(start.transform, "Download");
        download.transform.position = new Vector3(0.5f, 0.3f, 0f);
        download.AddComponent<GUITexture>().pixelInset = new Rect(-100f, -40f, 200f, 80f);
        obb.downloadButton = download.AddComponent<Button>();

        new GameObject("Bundles").AddComponent<BundlesManager>().assetNames = Bundles;
    }
}
