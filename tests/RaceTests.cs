/*
 * Drives races on track01 through scripted input and checks what they produce: place ordering,
 * waypoint lap counting and stored records, steering under each control scheme, hovering, walls,
 * braking, the HUD, result screens, the track sign, lock markers and the PC mouse joystick. A test
 * builds a prefs file with a control scheme, loads track01 directly or goes through the menu for a
 * two-lap single race, and waits in Started until the start cutscene hands over control. From
 * there it feeds touch, tilt or key commands through Game.Then, or steps frames with
 * GameHost.Frames, and polls with Until. The track is treated as a circle around the origin, so
 * Radius measures how far across the track the ship is.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Races on the track scene: laps and places, driving, the HUD and the results.</summary>
[Collection("game")]
public class RaceTests
{
    private const string Hud = "HUD(Clone)";

    /// <summary>A fresh prefs file with the control scheme chosen.</summary>
    private static string Prefs(int controls)
    {
        string file = Game.NewPrefs();
        File.WriteAllText(file, "int\tCONTROLSINDEX\t" + controls + "\n");
        return file;
    }

    /// <summary>From the menu: a single race of two laps on track01 with the three rivals.</summary>
    private static string SingleRace(string prefs)
    {
        // Four clicks on Laps leave the race at two laps, the count the HUD test expects to see as
        // 1/2.
        return Game.RunWith(prefs, "Preloader", "frames 10", "click Garage/MainMenu/Single", "click Garage/SingleRace/Tracks/track01",
            "click Garage/SingleRace/Laps", "click Garage/SingleRace/Laps", "click Garage/SingleRace/Laps", "click Garage/SingleRace/Laps",
            "click Garage/Start", "frames 10");
    }

    private static IShip Player { get { return Race.Instance.Player; } }

    private static void Until(Func<bool> done, int maxFrames)
    {
        for (int i = 0; i < maxFrames && !done(); i++) GameHost.Frames(1);
    }

    /// <summary>Runs until the start cutscene has started the race, then half a second more.</summary>
    private static void Started()
    {
        // Unity's bool conversion is false while Race.Instance or Player is missing or destroyed,
        // so LapAttr is read only once both exist; after 600 frames it gives up quietly.
        Until(() => Race.Instance && Player && Player.LapAttr.isEnabled(), 600);
        Game.Then("seconds 0.5");
    }

    private static string Text(string path) { return GameHost.Find(path).guiText.text; }

    /// <summary>The player's distance from the circuit's centre.</summary>
    private static float Radius()
    {
        Vector3 p = ((Component)Player).transform.position;
        // Only x and z count, so hover height does not change the radius.
        return new Vector2(p.x, p.z).magnitude;
    }

    [Fact]
    public void RaceTimeCheckerOrdersFinishersByTotalThenLapThenDistance()
    {
        SingleRace(Prefs(1));
        Started();
        // The clone keeps the indices below fixed while checkPlace reorders Race.Instance.Queue.
        LapAttribute[] q = (LapAttribute[])Race.Instance.Queue.Clone();
        // All four lap counters are turned off before the values below are set, and checkPlace is
        // then called by hand.
        foreach (LapAttribute l in q) l.setEnabled(false);
        q[0].currentLap = 1; q[0].DistanceFromStart = 50f;
        q[1].currentLap = 2; q[1].DistanceFromStart = 10f;
        q[2].MetaAchieved = true; q[2].LapTimes.AddRange(new[] { 10f, 12f });
        q[3].MetaAchieved = true; q[3].LapTimes.AddRange(new[] { 10f, 11f });
        Race.Instance.raceTimer.checkPlace();
        // Finishers rank first by total time: q3 (10+11=21) beats q2 (22). Among unfinished
        // racers, q1 on lap 2 beats q0 on lap 1 despite covering 10 against 50, so the places are
        // 4, 3, 2, 1 and q3 heads the queue.
        Assert.Equal(new[] { 4, 3, 2, 1 }, new[] { q[0].getPlace(), q[1].getPlace(), q[2].getPlace(), q[3].getPlace() });
        Assert.Same(q[3], Race.Instance.Queue[0]);
    }

    [Fact]
    public void TimeTrialLapIsCountedByTheWaypointsAndStored()
    {
        string prefs = Prefs(1);
        Game.RunWith(prefs, "track01");
        Started();
        // A waypoint out of order does not count.
        GameHost.Find("AI_main_waypoints/WP5").SendMessage("OnTriggerEnter", Player.collider);
        Assert.Equal(0, Player.LapAttr.CurrentWaypoint);
        Game.Then("tilt 0 -1 -1");
        // Full tilt for up to 900 frames until the one time-trial lap is done.
        Until(() => Player.LapAttr.MetaAchieved, 900);

        LapAttribute lap = Player.LapAttr;
        Assert.True(Race.Instance.raceTimer.isPlayerEndedRace);
        Assert.Single(lap.LapTimes);
        Assert.Equal(Scenes.OnCircle(0f, 1.5f), Player.getRespawnPoint());
        // Two frames allow the record to reach PlayerPrefs.
        Game.Then("frames 2");
        // With a single lap, the total time and the best lap are the same value, so both records
        // are set to it.
        Assert.Equal(lap.LapTimes[0], PlayerPrefs.GetFloat("track01TIME"), 3);
        Assert.Equal(lap.LapTimes[0], PlayerPrefs.GetFloat("track01LAPTIME"), 3);
        string shown = Game.Then("show TimeStats(Clone)");
        Assert.Contains("NEW TOTAL TIME RECORD", shown);
        Assert.Contains("Lap1/Label active text=\"[b5d6fb]LAP 1\"", shown);
        Game.Then("click TimeStats(Clone)/Continue", "frames 10");
        Assert.Equal("garageHD", Engine.LoadedLevel);
        TimeSpan best = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("track01LAPTIME"));
        // The garage shows the best lap as minutes, seconds and hundredths, each two digits: for
        // example, 65.432 s gives 01:05:43.
        Assert.Contains(string.Format("BestLap active text=\"{0:D2}:{1:D2}:{2:D2}\"", best.Minutes, best.Seconds, best.Milliseconds / 10),
            Game.Then("click Garage/MainMenu/Time", "click Garage/TimeTrial/Tracks/track01", "show Garage/TimeTrial"));
    }

    /// <summary>
    /// Judging by the SetTouch call in the joystick test, a touch command gives a screen position,
    /// a hold in frames and, optionally, the point the finger moves to; schemes 3 to 5 are held at
    /// points near the top of the screen instead.
    /// </summary>
    [Theory]
    [InlineData(0, "touch 160 300 90 260 300")]
    [InlineData(1, "tilt 0 -1 -1")]
    [InlineData(2, "touch 160 300 90 260 300")]
    [InlineData(3, "touch 1180 100 90")]
    [InlineData(4, "touch 1180 100 90")]
    [InlineData(5, "touch 740 100 90")]
    public void EachControlSchemeSteersTheShipAlongTheCircuit(int controls, string input)
    {
        Game.RunWith(Prefs(controls), "track01");
        Started();
        Game.Then(input);
        // The held input presses no button under it: the brake would have slowed the ship down.
        Assert.True(Player.rigidbody.velocity.magnitude > Player.minBreakSpeed + 5f, "speed " + Player.rigidbody.velocity.magnitude);
        float nearest = Radius();
        // Over 60 frames the smallest radius is kept, so one pass near the inner wall is enough.
        for (int i = 0; i < 60; i++)
        {
            GameHost.Frames(1);
            nearest = Math.Min(nearest, Radius());
        }
        // Left alone, the ship keeps to the outer wall; steered right, it reaches the inner one.
        Assert.True(nearest < Scenes.TrackRadius - 5f, "radius " + nearest);
    }

    [Fact]
    public void FixedJoystickTakesTouchesInItsOwnZoneTurnsBySensitivityAndLetsGoOnRelease()
    {
        // The plain joystick's zone would be the whole bottom-left quarter of the screen.
        Game.RunWith(Prefs(0), "track01");
        Started();
        // The drag starts at 500,300, outside the fixed stick's zone, so the ship is not steered
        // and stays beyond TrackRadius.
        Game.Then("touch 500 300 90 600 300", "seconds 1");
        Assert.True(Radius() > Scenes.TrackRadius, "radius " + Radius());

        Game.Then("key Escape", "slide QuickMenu(Clone)/Sensitivity 1", "click QuickMenu(Clone)/Resume");
        Joystick joystick = Player.MoveAttr.joystick;
        Input.SetTouch(160f, 300f, 10, new Vector2(260f, 300f)); // a full right turn, released after 10 frames
        GameHost.Frames(5);
        Assert.Equal(1.2f, Player.MoveAttr.getHorizontal(), 3); // sensitivity 1 plus the minimum 0.2
        // Twelve frames after the touch began, the 10-frame touch has been released.
        GameHost.Frames(7);
        Assert.Equal(Vector2.zero, joystick.getInput());
        Assert.False(joystick.guiTexture.enabled);
    }

    [Fact]
    public void ShipHoversAndTheWallsTurnItBackOntoTheCircuit()
    {
        Game.RunWith(Prefs(0), "track01");
        Started();
        // Four more seconds of unsteered driving must carry the ship past waypoint 5 while it
        // hovers.
        Game.Then("seconds 4");
        // Lying on the ground its centre would be at 0.5; unsteered, the outer wall's auto-correct
        // and bounces keep it going round.
        Assert.True(((Component)Player).transform.position.y > 1f);
        Assert.InRange(Radius(), Scenes.TrackRadius, Scenes.TrackRadius + Scenes.TrackHalfWidth);
        Assert.True(Player.LapAttr.CurrentWaypoint >= 5, "waypoint " + Player.LapAttr.CurrentWaypoint);

        // A flat trigger lying on the track is not the ground: the hover keeps its height over the ground.
        float height = ((Component)Player).transform.position.y;
        BoxCollider pad = new GameObject("Pad").AddComponent<BoxCollider>();
        pad.isTrigger = true;
        // The trigger slab is 400x400 and spans y 0 to 0.5, covering the track just above the
        // ground.
        pad.size = new Vector3(400f, 0.5f, 400f);
        pad.center = new Vector3(0f, 0.25f, 0f);
        Game.Then("seconds 2");
        // The ship's height must match its earlier value to one decimal.
        Assert.Equal(height, ((Component)Player).transform.position.y, 1);
    }

    [Fact]
    public void HeldBrakeBrakesForAsLongAsItIsHeld()
    {
        Game.RunWith(Prefs(1), "track01");
        Started();
        // The touch at 900,100 is held as the brake for 45 frames, and it pulls the speed down to
        // near minBreakSpeed.
        Game.Then("seconds 1", "touch 900 100 45");
        Assert.True(Player.rigidbody.velocity.magnitude < Player.minBreakSpeed + 5f, "speed " + Player.rigidbody.velocity.magnitude);
        // Two seconds after the brake is let go, the ship is back above 60.
        Game.Then("seconds 2");
        Assert.True(Player.rigidbody.velocity.magnitude > 60f);
    }

    [Fact]
    public void HudShowsLapPlaceTimesAndFinalLap()
    {
        SingleRace(Prefs(1));
        Started();
        Assert.Equal("1/2", Text(Hud + "/LAP_ANIMATION/LAP_TEXT"));
        Assert.Matches("^[1-4]/4$", Text(Hud + "/TIME_ANIMATION/PLACE_TEXT"));
        Game.Then("tilt 0 -1 -1");
        // The lap text should change to 2/2 once the player reaches lap 2, within 900 frames of
        // full tilt.
        Until(() => Player.LapAttr.getCurrentLap() == 2, 900);
        Game.Then("frames 2");
        MainView hud = (MainView)Player.HUD;
        Assert.Equal("2/2", Text(Hud + "/LAP_ANIMATION/LAP_TEXT"));
        Assert.True(hud.finalLap.enabled);
        Assert.Equal(Player.LapAttr.LapTimes[0], hud.getBestLapTime());
        TimeSpan lap = TimeSpan.FromSeconds(Player.LapAttr.LapTimes[0]); // the finished lap's time box, and the lap clock restarts
        Assert.Equal(string.Format("{0:D2}:{1:D2}:{2:D2}", lap.Minutes, lap.Seconds, lap.Milliseconds / 10), Text(Hud + "/TIME_ANIMATION/TIME_TEXT"));
        Assert.True(GameHost.Find(Hud + "/TIME_ANIMATION/TIME_TEXT").guiText.enabled);
        // After one lap, the total time equals that lap's time.
        Assert.Equal(Player.LapAttr.LapTimes[0], hud.getTotalTime());
        Assert.True(hud.getSpeedPercent() > 0.5f && hud.getEnergyPercent() > 0f);
        Assert.Equal(Player.LapAttr.getPlace() + "/4", Text(Hud + "/TIME_ANIMATION/PLACE_TEXT"));
    }

    [Fact]
    public void SingleRaceEndStoresStarsAndListsEveryRacer()
    {
        string prefs = Prefs(1);
        SingleRace(prefs);
        Started();
        Game.Then("tilt 0 -1 -1");
        // Two laps get up to 1800 frames.
        Until(() => Race.Instance.raceTimer.isPlayerEndedRace, 1800);
        Game.Then("frames 2");
        int place = Player.LapAttr.getPlace();
        // The stars stored for track01 equal the place the player finished in.
        Assert.Equal(place, PlayerPrefs.GetInt("track01STARS"));
        string shown = Game.Then("show SingleRaceStats(Clone)");
        Assert.Contains("Player/Name active text=\"[ebfb93]" + place + ". PLAYER\"", shown);
        Assert.Contains("Player/Star" + place + " active", shown);
        // The three rivals are listed as numbered, upper-case names.
        Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(shown, @"Rival\d/Name active text=""\d\. [A-Z]+""").Count);
        Game.Then("click SingleRaceStats(Clone)/Continue", "frames 10");
        Assert.Equal("garageHD", Engine.LoadedLevel);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void HudSideFollowsTheControlSchemeChosenInTheQuickMenu()
    {
        Game.RunWith(Prefs(0), "track01");
        Started();
        Transform lapIcon = GameHost.Find(Hud + "/LAP_SIDE/LAP_ICON").transform;
        // Under scheme 0, the lap icon sits at Vector3.up.
        Assert.Equal(Vector3.up, lapIcon.position);
        // Pause, step the scheme twice (keyboard, accelerometr, virtualjoyleft) and resume.
        Game.Then("key Escape", "click QuickMenu(Clone)/keyboard", "click QuickMenu(Clone)/accelerometr",
            "click QuickMenu(Clone)/Resume", "frames 1");
        Assert.Equal(2, MenuModel.Instance.properties.ControlsIndex);
        // Under scheme 2, the icon moves to (1,1,0) and the lap text anchors to the lower right.
        Assert.Equal(new Vector3(1f, 1f, 0f), lapIcon.position);
        Assert.Equal(TextAnchor.LowerRight, GameHost.Find(Hud + "/LAP_ANIMATION/LAP_TEXT").guiText.anchor);
    }

    [Fact]
    public void SignByTheTrackTurnsTowardTheCamera()
    {
        Game.RunWith(Prefs(1), "track01");
        Started();
        Transform sign = GameHost.Find("Sign").transform, cam = CameraControl.mainCamera.transform;
        Game.Then("tilt 0 -1 -1", "seconds 1");
        // After a second of driving, the sign must face the camera to within one degree.
        Assert.True(Vector3.Angle(sign.forward, cam.position - sign.position) < 1f);
    }

    [Fact]
    public void PlayerLockMarkerShowsThenFadesAndAiMarkersStayOff()
    {
        Game.RunWith(Prefs(1), "track01");
        Started();
        TargetShip targets = Player.GetComponentInChildren<TargetShip>();
        targets.showPlayerAimed(true);
        targets.showAi(true);
        Game.Then("seconds 0.5");
        // Half a second after it is shown, the player's marker is partway through its fade, with
        // alpha between 0.2 and 0.8.
        float alpha = targets.lockedPlayer.renderer.material.GetFloat("_alpha");
        Assert.True(targets.lockedPlayer.active && alpha > 0.2f && alpha < 0.8f, "alpha " + alpha);
        Assert.False(targets.aiTarget.active);
    }

    [Fact]
    public void OnAPcTheMouseJoystickSteersTheShip()
    {
        // Under the WindowsPlayer platform the scheme-0 joystick is expected to be a JoystickPC;
        // the finally block clears the variable again.
        Environment.SetEnvironmentVariable("PLATFORM", "WindowsPlayer");
        try
        {
            Game.RunWith(Prefs(0), "track01");
            Started();
            // With the inherited touch loop off, only JoystickPC's Update reads the mouse; the
            // "keyboard" scheme's zone is the bottom-right quarter.
            Player.MoveAttr.joystick.CanBeUsed = false;
            // The mouse is pressed at 900,200 and moved to 950,250 for 180 frames, then the ship
            // drives for three seconds.
            Game.Then("frames 1", "touch 900 200 180 950 250", "seconds 3");
            Assert.IsType<JoystickPC>(Player.MoveAttr.joystick);
            Assert.Equal(new Vector2(950f, 250f), Player.MoveAttr.joystick.guiTexture.pixelInset.center); // the stick followed the mouse
            // The steered ship must reach waypoint 4 or beyond.
            Assert.True(Player.LapAttr.CurrentWaypoint >= 4, "waypoint " + Player.LapAttr.CurrentWaypoint);
        }
        finally { Environment.SetEnvironmentVariable("PLATFORM", null); }
    }
}
