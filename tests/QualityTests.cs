/*
 * Checks how a quality level is chosen and then applied. The Benchmark scene measures the frame
 * rate, or goes straight to low when memory is short, and stores QualityLevel in PlayerPrefs. A
 * stored level then decides the track scene's prefab sets, shaders, textures, LOD and cull
 * distances, while ShadersManager caps shader LODs. Screen size picks the HUD set, and the
 * equalizer glow and 3D cutscenes are checked too. Tests write a prefs file, set host environment
 * variables or the screen size, start a scene with Game.Run or RunWith, and keep it going with
 * Game.Then or GameHost.Frames. Overrides are undone in finally blocks.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The benchmark, the quality level in a race, screen sizes, equalizers and cutscenes.</summary>
[Collection("game")]
public class QualityTests
{
    /// <summary>
    /// Each line is tab-separated type, key and value, for example "int\tQualityLevel\t2\n"; the
    /// returned path goes to Game.RunWith.
    /// </summary>
    private static string Prefs(string lines)
    {
        string file = Game.NewPrefs();
        File.WriteAllText(file, lines);
        return file;
    }

    private static void Until(Func<bool> done, int maxFrames)
    {
        // done is checked before each frame, so a condition that is already true costs no frame;
        // on timeout it returns quietly and the following asserts report the failure.
        for (int i = 0; i < maxFrames && !done(); i++) GameHost.Frames(1);
    }

    /// <summary>
    /// renderer.material returns that renderer's own material instance, not the shared asset, so
    /// each object's glow values are read separately.
    /// </summary>
    private static Material Glow(string path) { return GameHost.Find(path).renderer.material; }

    [Fact]
    public void BenchmarkRacesAiShipsMeasuresTheFrameRateStoresTheLevelAndContinues()
    {
        // At 60 the benchmark reports 59.9 achieved, picks medium and stores level 1.
        Environment.SetEnvironmentVariable("FRAME_RATE", "60");
        try
        {
            string output = Game.Run("Benchmark", "seconds 21");
            Assert.Contains("ACHIEVED 59.9", output);
            // Three AI ships do the measuring race, and each must be moving and counting laps.
            Assert.Equal(3, UnityEngine.Object.FindObjectsOfType(typeof(Ship)).Length);
            foreach (Ship ship in UnityEngine.Object.FindObjectsOfType(typeof(Ship)))
                Assert.True(ship.getCurrentSpeed() > 0.5f && ship.LapAttr.isEnabled());
            Assert.Equal("quality set to medium", GameHost.Find("Benchmark/Text").guiText.text);
            Assert.Equal(1, PlayerPrefs.GetInt("QualityLevel"));
            // Once the result is shown, a touch at 640,400 continues on to the preloader.
            Assert.Contains("PRELOADER", Game.Then("touch 640 400 1"));
        }
        finally { Environment.SetEnvironmentVariable("FRAME_RATE", null); }
    }

    [Fact]
    public void BelowTheRamLimitBenchmarkSetsLowAtOnceWithoutShips()
    {
        // At 256 MB the memory check wins over the frame rate: low (0) is stored at once,
        // replacing the prefs' level 2, and no ships are spawned.
        Environment.SetEnvironmentVariable("SYSTEM_MEMORY_MB", "256");
        Environment.SetEnvironmentVariable("FRAME_RATE", "60"); // fast enough for medium, were it measured
        try
        {
            string output = Game.RunWith(Prefs("int\tQualityLevel\t2\n"), "Benchmark", "seconds 21");
            Assert.Contains("ONLY 256 RAM", output);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(Ship)));
            Assert.Equal("quality set to low", GameHost.Find("Benchmark/Text").guiText.text);
            Assert.Equal(0, PlayerPrefs.GetInt("QualityLevel"));
        }
        finally { Environment.SetEnvironmentVariable("SYSTEM_MEMORY_MB", null); Environment.SetEnvironmentVariable("FRAME_RATE", null); }
    }

    /// <summary>
    /// Each row gives the scenery's two expected shaders, the first shader's maximumLOD, the ground
    /// texture, LodManager's ship distance and the camera's cull distance on layer 10.
    /// </summary>
    [Theory]
    [InlineData(0, "Mobile/Unlit (Supports Lightmap)", "ReflectiveEmmisive", 200, "lq_ground_MainTex", 100, 90f)]
    [InlineData(2, "Mobile/Diffuse", "AngryBots/ReflectiveGeometry", 300, "hq_ground_MainTex", 150, 120f)]
    public void StoredLevelPicksPrefabSetsShadersTexturesDistancesAndEffects(int level, string shader0, string shader1, int lod, string texture, int shipDistance, float cull)
    {
        Game.RunWith(Prefs("int\tQualityLevel\t" + level + "\n"), "track01", "frames 3");
        bool high = level == 2;
        // The low set is expected at both levels; the high set, bloom and exhaust are expected
        // only at level 2.
        Assert.NotNull(GameHost.Find("LowQlSet(Clone)"));
        Assert.Equal(high, GameHost.Find("HighQlSet(Clone)") != null);
        Assert.Equal(high, GameHost.Find("Main Camera").GetComponent<MobileBloom>().enabled);
        Assert.Equal(cull, GameHost.Find("Main Camera").camera.layerCullDistances[10]);
        Assert.Equal(shipDistance, LodManager.Instance.ShipDistance);
        Assert.Equal(!high, LodManager.Instance.DisableExhaust);
        // Only the Quality object that matches the level is active, so Quality1 stays off in both
        // rows.
        Assert.True(GameHost.Find("Quality" + level).active);
        Assert.False(GameHost.Find("Quality1").active);
        Material[] m = GameHost.Find("Scenery").renderer.sharedMaterials;
        Assert.Equal(new[] { shader0, shader1 }, new[] { m[0].shader.name, m[1].shader.name });
        Assert.Equal(lod, m[0].shader.maximumLOD);
        Assert.Equal(texture, m[0].GetTexture("_MainTex").name);
    }

    /// <summary>
    /// The manager sets maximumLOD on a group shader that is not of its own detail level: at High,
    /// Test/Low gets 500; at Medium, Test/High gets 210.
    /// </summary>
    [Theory]
    [InlineData(QualityManager.Details.High, "Test/Low", 500)]
    [InlineData(QualityManager.Details.Medium, "Test/High", 210)]
    public void ShadersManagerCapsTheGroupsShadersOfTheOtherLevelsAtItsDetails(QualityManager.Details details, string shader, int lod)
    {
        // The track scene runs first so the components added below get frames to run in.
        Game.Run("track01", "frames 1");
        GameObject sign = new GameObject("Sign");
        sign.AddComponent<Renderer>().sharedMaterials = new[] { new Material(Shader.Find(shader)) };
        ShadersManager manager = sign.AddComponent<ShadersManager>();
        manager.details = details;
        manager.shaderGroups = new[] { new ShadersManager.ShaderGroup { lowQualityShaderName = "Test/Low", mediumQualityShaderName = "Test/Medium", highQualityShaderName = "Test/High" } };
        // One frame lets the manager act on the group set above before the shader's LOD is read.
        Game.Then("frames 1");
        Assert.Equal(lod, Shader.Find(shader).maximumLOD);
    }

    [Theory]
    [InlineData(800, 480, "SD")]
    [InlineData(1024, 600, "")]
    public void TheScreenGetsTheSetItFitsWithOneHudAndOneQuickMenu(int width, int height, string set)
    {
        // 800x480 should get the SD set (HUD_SD, QuickMenuSD, CameraAnimationSD) and 1024x600 the
        // default set; in both cases exactly one MainView and one QuickMenu must exist. The
        // finally block restores 1280x800 for later tests.
        Screen.SetSize(width, height);
        try
        {
            Game.Run("track01", "frames 1");
            Assert.NotNull(GameHost.Find("HUD" + (set == "" ? "" : "_SD") + "(Clone)"));
            Assert.NotNull(GameHost.Find("QuickMenu" + set + "(Clone)"));
            Assert.NotNull(GameHost.Find("ResolutionManager/CameraAnimation" + set + "(Clone)"));
            Assert.Single(Engine.AllComponents<MainView>());
            Assert.Single(Engine.AllComponents<QuickMenu>());
        }
        finally { Screen.SetSize(1280, 800); }
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void EqualizerGlowFollowsTheSpeedWhenOnAndStaysStillWhenOff(int on)
    {
        Game.RunWith(Prefs("int\tCONTROLSINDEX\t1\n"), "track01");
        // The model's Equalizer flag is changed directly in the running race, without going
        // through the menu.
        MenuModel.Instance.properties.Equalizer = on == 1;
        // After five seconds of full forward tilt, speed is above 30%; with the equalizer on, each
        // glow's _intensivity should equal that speed percent to one decimal, and with it off it
        // should stay 0.
        Game.Then("tilt 0 -1 -1", "seconds 5");
        float speed = Race.Instance.Player.HUD.getSpeedPercent();
        Assert.True(speed > 0.3f);
        foreach (string eq in new[] { "NeonSpeed", "NeonTunes" })
        {
            Assert.Equal(on * speed, Glow(eq).GetFloat("_intensivity"), 1);
            // On, the spectrum (silence from the audio stand-in) keeps the base colour (blue), never
            // the change colour (red); off, the material keeps its own white.
            Assert.Equal(on == 1, Glow(eq).color.r < 0.1f);
        }
    }

    [Fact]
    public void CutscenesPlayClipsAndCaptionsStartTheRaceEndAtTheFinishIn3D()
    {
        Game.RunWith(Prefs("int\tCONTROLSINDEX\t1\n"), "track01");
        // 3D mode gives the cutscene and main cameras left and right eyes; the finally block turns
        // it off so later tests run in 2D.
        MenuModel.Instance.properties.setMode3d(true);
        try
        {
            const string start = "ResolutionManager/CameraAnimation(Clone)/StartCamera";
            // One second in, the start cutscene is playing: the caption shows, the main camera is
            // off and the player's body is kinematic, so it cannot move.
            Game.Then("seconds 1");
            Assert.True(GameHost.Find(start + "/Caption").guiTexture.enabled);
            Assert.NotNull(GameHost.Find(start + "/Left Camera"));
            Assert.False(GameHost.Find("Main Camera").camera.enabled);
            Assert.True(Race.Instance.Player.rigidbody.isKinematic);
            // At 3.1 seconds the start camera has been destroyed, the player can move and the main
            // camera's right eye renders.
            Game.Then("seconds 2.1");
            Assert.Null(GameHost.Find(start));
            Assert.False(Race.Instance.Player.rigidbody.isKinematic);
            Assert.True(GameHost.Find("Main Camera/Right Camera").camera.enabled);

            Game.Then("tilt 0 -1 -1");
            // Full tilt for up to 900 frames until the player finishes; the end cutscene hangs
            // under the player's ship viewer.
            Until(() => Race.Instance.raceTimer.isPlayerEndedRace, 900);
            Game.Then("seconds 1");
            Transform end = Race.Instance.Player.shipViewer.Find("EndCamera");
            Assert.True(end.Find("Caption").guiTexture.enabled);
            Assert.True(end.Find("Left Camera").camera.enabled);
            Assert.False(GameHost.Find("Main Camera/Right Camera").camera.enabled);
        }
        finally { MenuModel.Instance.properties.setMode3d(false); }
    }
}
