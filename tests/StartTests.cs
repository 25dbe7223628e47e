/*
 * Runs the start scene, intro and Preloader against a temporary folder that each test gets as
 * OBB_FOLDER, with the static BundlesManager.bundles list emptied in the constructor. Dispose
 * clears the three environment variables the tests set and deletes the folder. Tests fill the
 * folder with a zipped main OBB and, in one case, loose .unity3d files, then check
 * Engine.LoadedLevel, output text and BundlesManager after a number of frames. Storing the
 * HowToPlayPush pref before the start scene moves on changes where it goes: Benchmark without it,
 * Preloader or intro with it.
 */
using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

/// <summary>The start scene (ObbBundleManager, BundlesManager), intro and Preloader.</summary>
[Collection("game")]
public class StartTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the Guid gives each test its own folder.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "game-obb-" + Guid.NewGuid().ToString("N"));

    public StartTests()
    {
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("OBB_FOLDER", folder);
        // The list is static and survives between tests, so the bundle counts below start from
        // zero.
        BundlesManager.bundles.Clear();
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("OBB_FOLDER", null);
        Environment.SetEnvironmentVariable("DATA_PATH", null);
        Environment.SetEnvironmentVariable("ONE_APK", null);
        Directory.Delete(folder, true);
    }

    /// <summary>A main OBB holding NAME.unity3d for every bundle of the start scene.</summary>
    private void WriteObb()
    {
        // Each zip entry is named after a bundle plus .unity3d and holds just that bundle name as
        // text.
        using (ZipArchive zip = ZipFile.Open(Path.Combine(folder, "main.1.game.obb"), ZipArchiveMode.Create))
            foreach (string name in Scenes.Bundles)
                using (var w = new StreamWriter(zip.CreateEntry(name + ".unity3d").Open())) w.Write(name);
    }

    [Fact]
    public void WithObbBundlesLoadAndFirstStartGoesToBenchmarkThenPreloader()
    {
        WriteObb();
        foreach (string name in Scenes.Bundles) File.WriteAllText(Path.Combine(folder, name + ".unity3d"), name);
        Environment.SetEnvironmentVariable("DATA_PATH", folder);
        int raised = 0;
        // The event is static, so the handler is removed in finally to keep it from counting in
        // other tests.
        BundlesManager.BundleLoadedHandler count = () => raised++;
        BundlesManager.bundleLoadedEvent += count;
        try
        {
            string first = Game.Run(Scenes.First, "frames 30");
            Assert.Contains("LOAD LEVEL END", first);
            Assert.DoesNotContain("wwww error", first);
            Assert.Equal("Benchmark", Engine.LoadedLevel);
            // The event fires once per start, not once per bundle.
            Assert.Equal(1, raised);
            Assert.Equal(Scenes.Bundles.Length, BundlesManager.bundles.Count);

            // A second start loads the same bundles again into the static list.
            Game.Run(Scenes.First);
            // Stored after Run but before the frames advance, so this start goes to Preloader
            // instead of Benchmark.
            PlayerPrefs.SetInt("HowToPlayPush", 1);
            Assert.Contains("PRELOADER", Game.Then("frames 30"));
            Assert.Equal(2, raised);
            // The list still holds one entry per bundle, so the second load adds no duplicates.
            Assert.Equal(Scenes.Bundles.Length, BundlesManager.bundles.Count);
        }
        finally { BundlesManager.bundleLoadedEvent -= count; }
    }

    [Fact]
    public void WithoutObbTheMessageShowsAndTheDownloadButtonStartsTheDownload()
    {
        // The folder is empty, so the start scene shows the download message.
        Game.Run(Scenes.First, "frames 2");
        GUIText info = GameHost.Find("Start/Info").guiText;
        Assert.StartsWith("The game needs to download", info.text);
        Assert.True(info.enabled);

        // Touches at half the width and 30% of the height, e.g. 640, 240 at the usual 1280x800.
        string pressed = Game.Then("touch " + Screen.width / 2 + " " + (int)(Screen.height * 0.3f) + " 2");
        Assert.Contains("START DOWNLOAD", pressed);
        Assert.Equal("Downloading...", info.text);
        // The OBB is written only after the download began; the next 30 frames find it and go on
        // to Benchmark.
        WriteObb();
        Game.Then("frames 30");
        Assert.Equal("Benchmark", Engine.LoadedLevel);
    }

    [Fact]
    public void OneApkGoesToIntroOnceHowToPlayIsStored()
    {
        Environment.SetEnvironmentVariable("ONE_APK", "1");
        Game.Run(Scenes.First);
        // With HowToPlayPush stored, one frame is enough to reach intro.
        PlayerPrefs.SetInt("HowToPlayPush", 1);
        Game.Then("frames 1");
        Assert.Equal("intro", Engine.LoadedLevel);
    }

    [Fact]
    public void IntroPlaysTheMovieAndLoadsPreloaderForTheMenu()
    {
        string output = Game.Run("intro", "frames 1");
        Assert.Contains("Playing movie: intro.mp4", output);
        Assert.Equal("Preloader", Engine.LoadedLevel);
        Assert.True(MenuModel.Instance.LoadMenu);
    }

    [Fact]
    public void PreloaderLoadsTheMenuByScreenWidthThenTheChosenTrack()
    {
        // At 800 wide Preloader picks garageSD; the size goes back to 1280x800 for later tests.
        Screen.SetSize(800, 480);
        try
        {
            Game.Run("Preloader", "frames 2");
            Assert.Equal("garageSD", Engine.LoadedLevel);
        }
        finally { Screen.SetSize(1280, 800); }

        // MenuMode 1 with a race name makes Preloader load that track instead of a garage.
        MenuModel.Instance.MenuMode = 1;
        MenuModel.Instance.single.CurrentRaceName = Scenes.Tracks[1];
        // Switches the still-open session to Preloader, which Game.Then then advances.
        Application.LoadLevel("Preloader");
        Game.Then("frames 2");
        Assert.Equal(Scenes.Tracks[1], Engine.LoadedLevel);
    }
}
