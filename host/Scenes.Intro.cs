/*
 * Builds the intro scene: a MenuModel, a main-tagged camera, and an IntroMovie set to play
 * intro.mp4.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The intro movie, then the Preloader.</summary>
    private static void BuildIntro()
    {
        MenuModel();
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        new GameObject("Intro").AddComponent<IntroMovie>().filename = "intro.mp4";
    }
}
