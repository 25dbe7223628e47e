/*
 * Tests the garage's option panels, reached through the Preloader. Each test opens the garage on a
 * fresh prefs file and clicks through panels by object path. Some set PlayerPrefs, model values or
 * transforms between steps. The tests then read labels, sprites, active flags and model values
 * back. SettingsSurviveARestart reuses one prefs file for two runs. Tests that change static or
 * environment settings put them back, so later tests start the same way.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The garage's menu panels: single race, time trial, ship garage, rivals, settings, playlist and helpers.</summary>
[Collection("game")]
public class MenuPanelTests
{
    /// <summary>The garage reached through the Preloader (as after the intro), the how-to-play question answered No.</summary>
    private static string Garage(params string[] commands)
    {
        // Run makes a new prefs file, so each test starts with nothing saved.
        Game.Run("Preloader", "frames 3", "click Garage/Popup/No");
        return Game.Then(commands);
    }

    private static bool Active(string path) { return GameHost.Find(path).active; }

    private static string Text(string path) { return GameHost.Find(path).GetComponent<UILabel>().text; }

    [Fact]
    public void SingleRaceStoresLapsAndDifficultyAndStartsTheFirstUnlockedTrack()
    {
        Garage();
        // This is set before the single race panel opens, so the track list reads it when the
        // panel is shown.
        PlayerPrefs.SetInt("track01STARS", 1);
        // track02 is clicked but does not become selected. One click on Laps shows 4.
        Game.Then("click Garage/MainMenu/Single", "click Garage/SingleRace/Tracks/track02", "click Garage/SingleRace/Laps",
            "click Garage/SingleRace/Difficulty0");
        Assert.True(Active("Garage/SingleRace/Tracks/track01/Star3"));
        Assert.False(Active("Garage/SingleRace/Tracks/track02/Selected"));
        Assert.Equal("4", Text("Garage/SingleRace/Laps"));
        Assert.True(Active("Garage/SingleRace/Difficulty1"));
        Assert.Equal(1, MenuModel.Instance.difficultModel.DifficultLevelIndex);
        // Start loads the first unlocked track, track01, not the clicked track02, and the race
        // keeps the 4 laps.
        Game.Then("click Garage/Start", "frames 3");
        Assert.Equal("track01", Engine.LoadedLevel);
        Assert.Equal(4, MenuModel.Instance.single.laps);
    }

    [Fact]
    public void TimeTrialShowsTheRecordsAndStartsTheTrack()
    {
        Garage();
        PlayerPrefs.SetFloat("track01TIME", 65.5f);
        Game.Then("click Garage/MainMenu/Time");
        // 65.5 seconds shows as 01:05:50: one minute, 5 seconds and 50 hundredths.
        Assert.Equal("01:05:50", Text("Garage/TimeTrial/BestTime"));
        // With no lap record saved, the best lap reads all zeros.
        Assert.Equal("00:00:00", Text("Garage/TimeTrial/BestLap"));
        Assert.Equal("3", Text("Garage/TimeTrial/Laps"));
        Game.Then("click Garage/Start", "frames 3");
        Assert.Equal("track01", Engine.LoadedLevel);
        // A time trial start sets MenuMode to 2.
        Assert.Equal(2, MenuModel.Instance.MenuMode);
    }

    [Fact]
    public void ShipGarageBuysSelectsAndUpgradesAShip()
    {
        // Right moves to VIPER, which is not yet bought.
        Garage("click Garage/MainMenu/Single", "click Garage/GarageButton", "click Garage/ShipGarage/Right");
        // 22000 pays for the ship and its nitro upgrade exactly, as the 0 left at the end shows.
        MenuModel.Instance.career.Money = 22000;
        Game.Then("click Garage/ShipGarage/Buy", "frames 4");
        Assert.Equal("ARE YOU SURE YOU WANT TO BUY THIS SHIP?", Text("Garage/Popup/Text"));
        // Buying goes through the confirm popup and then the acquired notice. The nitro upgrade is
        // also bought through a Yes popup.
        Game.Then("click Garage/Popup/Yes", "frames 4");
        Assert.Equal("NEW SHIP ACQUIRED", Text("Garage/Notice/Text"));
        Game.Then("click Garage/Notice/Yes", "click Garage/ShipGarage/Upgrades/Nitro", "frames 4", "click Garage/Popup/Yes");
        Assert.Equal("VIPER", MenuModel.Instance.profiles.player.ShipName);
        Assert.Equal(1, PlayerPrefs.GetInt("VIPERNitroBOUGHT"));
        Assert.True(Active("Garage/ShipGarage/Upgrades/Nitro/Owned"));
        Assert.Equal(0, MenuModel.Instance.career.Money);
        // Four seconds after Start, the race runs with VIPER's nitro enabled.
        Game.Then("click Garage/ShipGarage/Back", "click Garage/Start", "seconds 4");
        Assert.True(Race.Instance.Player.NitroAttr.isEnabled());
        Assert.Equal(4, Race.Instance.ShipsList.Count); // no rival chosen: FALCON, HORNET and RAPTOR race VIPER
    }

    [Fact]
    public void ShipGarageWithoutMoneyLeadsToTheShop()
    {
        // These are the same buy steps as above, but with no money set, so the funds question
        // appears instead of the purchase.
        Garage("click Garage/MainMenu/Single", "click Garage/GarageButton", "click Garage/ShipGarage/Right",
            "click Garage/ShipGarage/Buy", "frames 4", "click Garage/Popup/Yes", "frames 4");
        Assert.Equal("YOU DON'T HAVE ENOUGH FUNDS. DO YOU WANT TO BUY MORE?", Text("Garage/Popup/Text"));
        Game.Then("click Garage/Popup/Yes", "frames 2");
        Assert.True(Active("Garage/Shop"));
        // Going to the shop leaves VIPER unbought.
        Assert.False(MenuModel.Instance.ships.getShipByName("VIPER").Bought);
    }

    [Fact]
    public void RivalsChosenHoldWhenBackOnTheSingleRacePanel()
    {
        // Clicking VIPER and then FALCON on the rivals panel marks both as unused, while HORNET
        // stays used.
        Garage("click Garage/MainMenu/Single", "click Garage/SingleRace/Rivals", "click Garage/Rivals/Ships/VIPER",
            "click Garage/Rivals/Ships/FALCON", "click Garage/Rivals/Back");
        Assert.True(Active("Garage/SingleRace"));
        Assert.False(MenuModel.Instance.ships.getShipByName("VIPER").IsUsed);
        Assert.False(MenuModel.Instance.ships.getShipByName("FALCON").IsUsed);
        Assert.True(MenuModel.Instance.ships.getShipByName("HORNET").IsUsed);
        // A new SingleRace, initialised from the models, counts 3 rivals.
        var race = new SingleRace();
        race.init();
        Assert.Equal(3, race.RivalsCount);
        // Turning off the other two ships leaves no ship used.
        Game.Then("click Garage/SingleRace/Rivals", "click Garage/Rivals/Ships/HORNET", "click Garage/Rivals/Ships/RAPTOR", "click Garage/Rivals/Back");
        Assert.DoesNotContain(MenuModel.Instance.ships.ships, s => s.IsUsed); // an empty choice holds too
    }

    [Fact]
    public void SettingsSurviveARestart()
    {
        // The same prefs path serves both runs, so the second run reads what the first one stored.
        string prefs = Game.NewPrefs();
        // The final quit stores the changed options.
        Game.RunWith(prefs, "Preloader", "frames 3", "click Garage/Popup/No", "click Garage/MainMenu/Options",
            "slide Garage/Options/MusicVolume 0.25", "slide Garage/Options/Sensitivity 0.8", "click Garage/Options/MusicOn",
            "click Garage/Options/Mode3D", "click Garage/Options/Controls_keyboard", "click Garage/Options/Quality0", "click Garage/Options/UnlockAll", "quit");
        // MusicOn was clicked off, so after the quit the music volume is 0.
        Assert.Equal(0f, MusicManager.Instance.getMusicSource().volume);
        CameraControl.mode = CameraMode.Default; // as in a new process
        // The second run starts on the same prefs and opens the options panel.
        Game.RunWith(prefs, "Preloader", "frames 3", "click Garage/MainMenu/Options");
        Assert.Equal(CameraMode.SBS3D_VP, CameraControl.mode); // the race will use the eye camera pair
        PropertiesModel p = MenuModel.Instance.properties;
        Assert.Equal(0.25f, p.MusicVolume);
        Assert.False(p.IsMusicOn);
        Assert.True(p.isMode3d());
        Assert.Equal(1, p.ControlsIndex);
        Assert.Equal(1, p.QualityLevel);
        // UnlockAll is kept across the restart: track02 is still unlocked.
        Assert.True(MenuModel.Instance.races.getRaceByName("track02").Unlocked);
        Assert.Equal(0.8f, p.controls[0].Sensitivity);
        Assert.True(Active("Garage/Options/Controls_accelerometr"));
        // The music button shows its off sprite, matching the saved setting.
        Assert.Equal("_gs_OFF", GameHost.Find("Garage/Options/MusicOn").GetComponent<UISprite>().spriteName);
        Game.Then("click Garage/Options/Mode3D"); // CameraControl.mode is static: back to 2D for the next tests
    }

    [Fact]
    public void PlaylistListsEnabledSongsAndPlaysTheCheckedOne()
    {
        // MediaItem(Clone)#3 is the third item in the list.
        Garage("click Garage/MainMenu/Single", "click Garage/PlaylistButton", "click Garage/Playlist/List/MediaItem(Clone)#3");
        Assert.Equal(3, GameHost.Find("Garage/Playlist/List").transform.childCount);
        Assert.Equal("SONG THREE", Text("Garage/Playlist/List/MediaItem(Clone)#3/Label"));
        AudioSource music = MusicManager.Instance.getMusicSource();
        // The checked item's song plays at the saved music volume, and its zero-based index 2 is
        // stored.
        Assert.Equal("SONG THREE", music.clip.name);
        Assert.True(music.isPlaying);
        Assert.Equal(MenuModel.Instance.properties.MusicVolume, music.volume);
        Assert.Equal(2, PlayerPrefs.GetInt("PLAYLISTINDEX"));
    }

    [Fact]
    public void HowToPlayShowsThePageOfTheControlScheme()
    {
        // Answering Yes to the how-to-play question opens the page for the keyboard scheme.
        Game.Run("Preloader", "frames 3", "click Garage/Popup/Yes", "frames 1");
        Assert.True(Active("Garage/HowToPlay/keyboard"));
        Assert.False(Active("Garage/HowToPlay/accelerometr"));
        // Once that page is showing, the model's popup is the Notice dialog.
        Assert.Same(GameHost.Find("Garage/Notice").GetComponent<PopupDialog>(), MenuModel.Instance.Popup);
        Game.Then("click Garage/MainMenu/Options", "click Garage/Options/Credits", "frames 2");
        Assert.Equal(new Vector3(2f, 2f, 1f), GameHost.Find("Garage/Options/Credits").transform.localScale);
        Assert.True(Active("Garage/Options/Vibrations"));
    }

    [Fact]
    public void VibrationButtonHidesWhereTheDeviceCannotVibrate()
    {
        // PLATFORM is set only around the startup and cleared in finally, so later tests see no
        // platform set.
        Environment.SetEnvironmentVariable("PLATFORM", "WindowsPlayer");
        try { Garage("click Garage/MainMenu/Options", "frames 2"); }
        finally { Environment.SetEnvironmentVariable("PLATFORM", null); }
        // On this platform the vibrations button is hidden.
        Assert.False(Active("Garage/Options/Vibrations"));
    }

    [Fact]
    public void PlaylistClipFollowsItsSizeElementAndShipModelsSway()
    {
        Garage("frames 5");
        // The background's x scale is set to 300 before the playlist opens, and the list panel's
        // clip range width (its z) follows it.
        GameHost.Find("Garage/Playlist/Background").transform.localScale = new Vector3(300f, 1f, 1f);
        // FALCON's model position is captured now, to show that it moves during the ten frames.
        Vector3 before = GameHost.Find("Ships/FALCON").transform.localPosition;
        Game.Then("click Garage/MainMenu/Single", "click Garage/PlaylistButton", "frames 10");
        Assert.Equal(300f, GameHost.Find("Garage/Playlist/List").GetComponent<UIPanel>().clipRange.z);
        Assert.NotEqual(before, GameHost.Find("Ships/FALCON").transform.localPosition);
    }
}
