/*
 * Builds the loading scene: a MenuModel, a main camera, and a Preloader showing one placeholder
 * loading texture through its GUITexture, with garageHD as its scene.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The loading screen between the menu and the races.</summary>
    private static void BuildPreloader()
    {
        MenuModel();
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        var go = new GameObject("Preloader");
        Preloader preloader = go.AddComponent<Preloader>();
        preloader.image = go.AddComponent<GUITexture>();
        preloader.textures = new Texture[] { new Texture { name = "loading" } };
        preloader.sceneName = "garageHD";
    }
}
