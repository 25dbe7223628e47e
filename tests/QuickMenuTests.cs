/*
 * Covers the in-race pause menu and the developer Console. Pausing by button, Escape or focus loss
 * should stop time and show the menu. Menu settings should land in MenuModel, PlayerPrefs and the
 * running player's ship. Leaving the race goes through a Yes/No popup and the preloader back to
 * the garage, with career points paid for each place. The Console's menus should tune the camera,
 * ship speed and AI while the game is paused. Every test starts the track01 scene and waits six
 * seconds so the race is underway before the menu is opened.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The in-race pause menu (QuickMenu with its leave-race popup) and the developer Console.</summary>
[Collection("game")]
public class QuickMenuTests
{
    /// <summary>
    /// A path prefix for the pause menu's children in GameHost.Find and in click commands.
    /// </summary>
    private const string Q = "QuickMenu(Clone)/";

    private static IShip Player { get { return Race.Instance.Player; } }

    /// <summary>
    /// Paused means time is stopped and the menu root is shown; either one alone does not count.
    /// </summary>
    private static bool Paused() { return Time.timeScale == 0f && GameHost.Find(Q).active; }

    [Fact]
    public void OptionsButtonEscapeAndLostFocusPauseAndResumeGoesOn()
    {
        // On the 1280x800 screen, the touch at 1230,750 lands on the options button.
        Game.Run("track01", "seconds 6", "touch 1230 750 1");
        Assert.True(Paused());
        // Only the current scheme's button shows, and Resume only in the menu.
        Assert.Equal(new[] { "keyboard" }, Array.FindAll(Scenes.Controls, c => GameHost.Find(Q + c).active));
        Game.Then("click " + Q + "Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameHost.Find("HUD(Clone)").active);
        Assert.False(GameHost.Find(Q + "Resume").active);
        Game.Then("key Escape");
        Assert.True(Paused());
        // Losing focus right after resuming pauses again.
        Game.Then("click " + Q + "Resume", "focus 0");
        Assert.True(Paused());
    }

    [Fact]
    public void SettingsGoIntoTheModelThePrefsAndTheRunningRace()
    {
        // Clicking the current scheme's button (keyboard) steps CONTROLSINDEX to 1, and the other
        // clicks toggle music, the equalizer and vibration.
        Game.Run("track01", "seconds 6", "key Escape", "click " + Q + "keyboard", "slide " + Q + "Sensitivity 0.9",
            "click " + Q + "Music", "slide " + Q + "SoundVolume 0.3", "click " + Q + "Equalizer",
            "click " + Q + "Vibra");
        var props = MenuModel.Instance.properties;
        Assert.Equal(1, PlayerPrefs.GetInt("CONTROLSINDEX"));
        // The tilt control stores its sensitivity doubled.
        Assert.Equal((0.9f + props.minSensitivityValue) * props.controllerSensitivity() * 2f, Player.MoveAttr.Current.Sensitivity, 4);
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("accelerometrSENSITIVITY"), 4);
        Assert.True(MusicManager.Instance.MuteMusic);
        Assert.Equal(0.3f, MusicManager.Instance.SoundVolume, 4);
        Assert.Equal(0, PlayerPrefs.GetInt("EQUALIZER"));
        Assert.True(Player.UseVibra);
        Game.Then("click " + Q + "Resume");
        // The equalizer click writes EQUALIZER 0 at once, while the running equalizers are only
        // checked, as off, after Resume.
        Assert.All(IEqualizer.equalizers, e => Assert.False(e.UseEqualizer));
    }

    [Fact]
    public void BackToMenuAsksThenReturnsToTheGarageThroughThePreloader()
    {
        Game.Run("track01", "seconds 6", "key Escape", "click " + Q + "BackToMenu");
        Assert.True(GameHost.Find(Q + "Popup").active);
        Assert.Equal("ARE YOU SURE YOU WANT TO LEAVE THE RACE?", GameHost.Find(Q + "Popup/Text").GetComponent<UILabel>().text);
        // No closes the popup and keeps the race scene loaded.
        Game.Then("click " + Q + "Popup/No");
        Assert.Equal("track01", Engine.LoadedLevel);
        Game.Then("click " + Q + "BackToMenu", "click " + Q + "Popup/Yes");
        Assert.Equal("Preloader", Engine.LoadedLevel);
        // Two seconds in the preloader lead to garageHD with time running again; leaving a single
        // race pays no points.
        Game.Then("seconds 2");
        Assert.Equal("garageHD", Engine.LoadedLevel);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("PLAYERPOINTS"));
    }

    /// <summary>Leaving a career race pays every racer for its place; the player's points go to the player's profile even when it is not last in the queue.</summary>
    [Fact]
    public void WalkoverInCareerPaysThePlayerForItsOwnPlace()
    {
        // Starts the first race of the covox cup from the garage menu, then pauses it.
        Game.Run("Preloader", "frames 3", "click Garage/Popup/No", "click Garage/MainMenu/Career", "click Garage/CareerMode/Cups/covox",
            "frames 2", "click Garage/Start", "seconds 6", "key Escape");
        LapAttribute[] queue = Race.Instance.Queue;
        Array.Reverse(queue);
        // After the reversal, queue[0] takes place 1 and queue[3] place 4, and queue[0] must be
        // the player, so the player wins the walkover.
        for (int i = 0; i < queue.Length; i++) queue[i].setPlace(i + 1);
        Assert.Equal("Player", queue[0].ShipRef.name);
        Game.Then("click " + Q + "BackToMenu", "click " + Q + "Popup/Yes", "seconds 2");
        Assert.Equal("garageHD", Engine.LoadedLevel);
        // First place pays the player 10 points, and the fourth-placed rival gets 3 under its own
        // name's key; the cup moves on to race index 1.
        Assert.Equal(10, PlayerPrefs.GetInt("PLAYERPOINTS"));
        Assert.Equal(3, PlayerPrefs.GetInt(queue[3].ShipRef.name + "POINTS"));
        Assert.Equal(1, PlayerPrefs.GetInt("CUPRACEINDEX"));
    }

    [Fact]
    public void ConsolePausesAndItsMenusTuneTheRunningRace()
    {
        // Opening the Console stops time just like the pause menu.
        Game.Run("track01", "seconds 6", "gui Console");
        Assert.Equal(0f, Time.timeScale);
        // The starting values are saved; the static FOV is put back right after it is read, so the
        // tuning does not leak into later tests.
        float fov = AccelerationTrigger.FOV, speed = Player.maxSpeed;
        string shown = Game.Then("gui Camera", "gui + @ Camera Distance: ", "gui + @ Camera Height: ", "gui + @ Nitro FOV: ",
            "gui + @ SpeedUp FOV: ", "gui Player", "gui - @ Ship Speed: ", "gui Difficult", "gui + @ AI Increase Speed Multiplier: ", "show gui");
        float tuned = AccelerationTrigger.FOV;
        AccelerationTrigger.FOV = fov;
        WipeoutCamera cam = Player.shipViewer.GetComponent<WipeoutCamera>();
        // The + clicks on distance and height are expected to leave the camera at (0, 2.6, 4.5),
        // and the nitro FOV at 121.
        Assert.Equal(new Vector3(0f, 2.6f, 4.5f), cam.normalCam.relativePosition);
        Assert.Equal(121f, Player.NitroAttr.FOV);
        Assert.Equal(fov + 1f, tuned);
        Assert.Equal(speed - 1f, Player.maxSpeed);
        Assert.Contains("box: AI Increase Speed Multiplier: ", shown);
        foreach (IShip ship in Race.Instance.ShipsList)
            if (ship.AiAttr) Assert.Equal(0.015f, ship.AiAttr.increaseSpeedMultiplier, 4);
        // A second Console click closes it and time runs again.
        Game.Then("gui Console");
        Assert.Equal(1f, Time.timeScale);
    }
}
