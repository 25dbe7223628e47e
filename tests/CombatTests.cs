/*
 * Tests racing and combat in a single race. Each test writes a fresh prefs file that marks the
 * FALCON upgrades it needs as bought, goes from the Preloader through the garage into a single
 * race, and then drives it. It uses HUD touches, waits measured in game seconds, and direct calls
 * on the ships' attributes. Race returns the player ship once the race is under way. Rivals takes
 * every other ship from the race's list, comparing each by reference with the player. The touch
 * constants press the HUD buttons at the x in the middle of each button's range: 300, 500 and 700.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Rivals, weapons, energy, nitro and autopilot in a single race reached from the garage.</summary>
[Collection("game")]
public class CombatTests
{
    // HUD buttons (pixels from the left, bottom row, between the corner arrows): autopilot 200-400, nitro 400-600, gun 600-800.
    private const string Autopilot = "touch 300 100 2", Nitro = "touch 500 100 2", Gun = "touch 700 100 14";

    /// <summary>Starts a single race with the player's saved upgrades; returns when the HUD is up.</summary>
    private static IShip Race(params string[] bought)
    {
        string prefs = Game.NewPrefs();
        // Each upgrade name becomes an int line set to 1. For example, "Gun" gives
        // FALCONGunBOUGHT, so FALCON races with those upgrades.
        File.WriteAllLines(prefs, bought.Select(u => "int\tFALCON" + u + "BOUGHT\t1"));
        // Timed waits are used here rather than frame counts: 2 seconds for the garage to appear,
        // and 2.5 seconds after Start for the race.
        Game.RunWith(prefs, "Preloader", "seconds 2", "click Garage/MainMenu/Single", "frames 2", "click Garage/Start", "seconds 2.5");
        return global::Race.Instance.Player;
    }

    private static IShip[] Rivals() { return global::Race.Instance.ShipsList.Where(s => s != global::Race.Instance.Player).ToArray(); }

    [Fact]
    public void RivalsKeepTheirGunsTakeTheDifficultyAndLapToTheFinish()
    {
        Race();
        Game.Then("seconds 8");
        foreach (IShip rival in Rivals()) // the speed the start boost and the difficulty set is the one driven on
            Assert.Equal(rival.maxSpeed, rival.destinationMaxSpeed);
        // These 32 seconds and the earlier 8 make 40 seconds in all, for the rivals to complete
        // their 3 laps.
        Game.Then("seconds 32");

        Assert.Equal(3, Rivals().Length);
        foreach (IShip rival in Rivals())
        {
            Assert.True(rival.WeaponAttr.currentWeapon, rival.name + " lost its gun");
            Assert.Equal(0.01f, rival.AiAttr.increaseSpeedMultiplier); // EASY, through IDiffSwitchable
            Assert.True(rival.LapAttr.MetaAchieved, rival.name + " did not finish its 3 laps");
        }
    }

    [Fact]
    public void PlayerShootsARivalUntilItIsDestroyedThenItRespawnsAndKillPointsShowOnTheHud()
    {
        // Gun and Ammo let the player fire; Autopilot keeps the player close to the rivals.
        Race("Gun", "Ammo", "Autopilot");
        IShip destroyed = null;
        // The loop allows up to 14 rounds of shooting. It stops as soon as bonus points appear and
        // a rival at 0 energy is found.
        for (int i = 0; i < 14 && destroyed == null; i++)
        {
            // The autopilot is pressed once only, in round 2, because a second press turns it off
            // again, as the autopilot test shows.
            Game.Then(i == 2 ? Autopilot : "", Gun); // the autopilot follows the rivals round the track
            if (global::Race.Instance.Player.PointsAttr.getBonusPoints() > 0) // a rival's gun may destroy one first
                destroyed = Rivals().FirstOrDefault(r => r.EnergyAttr.getCurrentEnergy() == 0);
        }

        Assert.NotNull(destroyed);
        // A destroyed ship stays frozen: it is kinematic and flagged Destroyed.
        Assert.True(destroyed.rigidbody.isKinematic && destroyed.EnergyAttr.Destroyed);
        int points = global::Race.Instance.Player.PointsAttr.getBonusPoints();
        Assert.True(points >= 100);
        // The HUD shows the bonus zero-padded to five digits: 100 points show as 00100.
        Assert.Contains("POINTS_TEXT active guiText=\"" + points.ToString("00000") + "\"", Game.Then("show HUD(Clone)/POINTS_ANIMATION"));

        // Two seconds later the rival is back at full energy, no longer frozen, and within 40
        // units of its respawn point.
        Game.Then("seconds 2");
        Assert.Equal(100, destroyed.EnergyAttr.getCurrentEnergy());
        Assert.False(destroyed.rigidbody.isKinematic || destroyed.EnergyAttr.Destroyed);
        Assert.True(Vector3.Distance(destroyed.transform.position, destroyed.getRespawnPoint()) < 40f);
    }

    [Fact]
    public void NitroFromTheHudRaisesSpeedAndFieldOfViewForItsTimeOnce()
    {
        IShip player = Race("Nitro");
        // The nitro is shortened to 2 seconds so that the 2.5-second wait below outlasts it.
        player.NitroAttr.nitroLengthTime = 2f;
        Game.Then("seconds 1", Nitro);

        Assert.True(player.NitroAttr.isRunning());
        // The target speed is 1.6 times the maximum, compared to 3 decimal places to allow for
        // float rounding.
        Assert.Equal(player.maxSpeed * 1.6f, player.destinationMaxSpeed, 3);
        Assert.Equal(120f, player.destinationFOV);
        // By this point the 2-second nitro has ended, and the second press starts nothing, so
        // speed and field of view are back to their plain targets.
        Game.Then("seconds 2.5", Nitro);
        Assert.False(player.NitroAttr.isRunning());
        Assert.Equal(player.maxSpeed, player.destinationMaxSpeed);
        Assert.Equal(player.FOV, player.destinationFOV);
    }

    [Fact]
    public void AutopilotFromTheHudFliesTheWaypointsAndASecondPressStopsIt()
    {
        IShip player = Race("Autopilot");
        // Five seconds of autopilot is expected to carry the ship past at least four waypoints.
        Game.Then("seconds 1", Autopilot, "seconds 5");

        Assert.True(player.AutoAttr.AutopilotStarted);
        // While the autopilot flies, the player's own movement component is disabled.
        Assert.False(player.MoveAttr.enabled);
        Assert.True(player.LapAttr.CurrentWaypoint >= 4, "waypoint " + player.LapAttr.CurrentWaypoint);
        // The second press stops the autopilot and hands control back.
        Game.Then(Autopilot);
        Assert.False(player.AutoAttr.AutopilotStarted);
        Assert.False(player.AutoAttr.isRunning());
        Assert.True(player.MoveAttr.enabled);
    }

    [Fact]
    public void AFullRightTurnOfTheJoystickSteersInAndLeavesTheAutopilotOff()
    {
        IShip player = Race("Autopilot");
        // The touch moves from (160, 300) to (260, 300). Steering by hand must not start the
        // autopilot that was bought.
        Game.Then("seconds 1", "touch 160 300 90 260 300"); // from the joystick's centre to its right edge

        Assert.False(player.AutoAttr.AutopilotStarted);
        // The ship's horizontal distance from the origin stays more than 5 units inside
        // TrackRadius, away from the outer wall.
        Assert.True(new Vector2(player.transform.position.x, player.transform.position.z).magnitude < Scenes.TrackRadius - 5f);
    }

    [Fact]
    public void AutopilotPressedAtTheOuterWallTakesTheShipRoundToFinishTheLap()
    {
        IShip player = Race("Autopilot");
        Game.Then("seconds 6.5"); // unsteered, the ship runs along the outer wall, past half the lap
        // Being more than 5 units beyond TrackRadius shows the ship is out at the outer wall.
        Assert.True(new Vector2(player.transform.position.x, player.transform.position.z).magnitude > Scenes.TrackRadius + 5f);
        Game.Then(Autopilot, "seconds 12");

        // Lap 2 means the first lap was completed within the 12 seconds of autopilot.
        Assert.Equal(2, player.LapAttr.getCurrentLap());
    }

    [Fact]
    public void DamageIsScaledByDifficultyAndArmor()
    {
        IShip player = Race("Armor");
        Game.Then("seconds 1");

        player.EnergyAttr.changeEnergy(-20); // EASY 0.5 times armor 0.9
        // -20 × 0.5 × 0.9 = -9, so energy goes from 100 to 91.
        Assert.Equal(91, player.EnergyAttr.getCurrentEnergy());
    }

    [Fact]
    public void AfterARespawnTheShieldShowsAndBlocksDamageForItsTime()
    {
        IShip player = Race();
        Renderer shield = player.EnergyAttr.shieldModel;
        Game.Then("seconds 1");
        Assert.False(shield.enabled);
        // Zero energy destroys the player. By 1.5 seconds later, the shield is on and its sound is
        // playing.
        player.EnergyAttr.setCurrentEnergy(0);
        Game.Then("seconds 1.5");

        Assert.True(shield.enabled && shield.audio.isPlaying);
        // While the shield is up, a 20-point hit leaves energy at 100.
        player.EnergyAttr.changeEnergy(-20);
        Assert.Equal(100, player.EnergyAttr.getCurrentEnergy());
        // Once the shield time has passed, the same hit costs 10: the EASY halving, with no armor
        // bought.
        Game.Then("seconds 3");
        Assert.False(shield.enabled);
        player.EnergyAttr.changeEnergy(-20);
        Assert.Equal(90, player.EnergyAttr.getCurrentEnergy());
    }
}
