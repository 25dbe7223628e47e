/*
 * Drives career mode through the in-process host, end to end. Each test writes a fresh PlayerPrefs
 * file of ints, enters the garage through the Preloader, clicks objects by their slash paths, and
 * reads back labels, active flags and PlayerPrefs. Garage seeds the prefs and opens the career
 * panel. Race then starts the cup's current race and moves the player through every waypoint
 * trigger so it finishes first. Continue clicks step through the result screens and the award. The
 * game and its PlayerPrefs are shared between tests, so the class belongs to the "game"
 * collection, which runs its tests one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Career mode: cups, the cup panel, career races, their results and the cup award.</summary>
[Collection("game")]
public class CareerTests
{
    /// <summary>The garage through the Preloader on a prefs file holding the given ints, how-to-play answered No.</summary>
    private static void Garage(params string[] ints)
    {
        // A new path on every call keeps one test's saved ints out of the next; RunWith points
        // PLAYERPREFS_FILE at it before the scene starts.
        string prefs = Game.NewPrefs();
        // Each "KEY=VALUE" becomes a tab-separated line: "CUPRACEINDEX=1" gives int, CUPRACEINDEX
        // and 1. Every '=' is replaced, so a value holding one would split further. With no
        // arguments the file is written empty.
        File.WriteAllLines(prefs, ints.Select(s => "int\t" + s.Replace("=", "\t")));
        // The commands run in order: three frames pass, the how-to-play question is answered No,
        // then the main menu's Career button is clicked.
        Game.RunWith(prefs, "Preloader", "frames 3", "click Garage/Popup/No", "click Garage/MainMenu/Career");
    }

    private static bool Active(string path) { return GameHost.Find(path).active; }

    private static string Text(string path) { return GameHost.Find(path).GetComponent<UILabel>().text; }

    /// <summary>Starts the cup's current race from its panel and drives the player once round the one-lap
    /// circuit through the waypoint triggers, so the player finishes first.</summary>
    private static void Race()
    {
        // The three frames come before the player ship is read from the race instance.
        Game.Then("click Garage/Start", "frames 3");
        IShip ship = global::Race.Instance.Player;
        // This waits up to 300 single frames for lap counting to be enabled, so that the moves
        // below count. If counting never turns on, the loop just ends and the moves run anyway.
        for (int i = 0; i < 300 && !ship.LapAttr.isEnabled(); i++) Game.Then("frames 1");
        WaypointTrigger[] waypoints = TagWaypoints.getWaypoints(GameObject.Find("AI_main_waypoints"));
        Transform player = ((Component)ship).transform;
        // i runs from 1 to Length and indexes i % Length. With 4 waypoints the player visits 1, 2,
        // 3 and then 0, ending the lap on the first waypoint.
        for (int i = 1; i <= waypoints.Length; i++)
        {
            player.position = waypoints[i % waypoints.Length].transform.position;
            // One frame after each move gives the trigger at that position its chance to fire
            // before the next teleport.
            Game.Then("frames 1");
        }
        // Later tests find CareerStats(Clone) right after Race returns, so the finish has been
        // handled within these frames.
        Game.Then("frames 3");
    }

    [Fact]
    public void CareerGarageShowsCupStatesAndSwitchesCupOnYes()
    {
        // The covox cup is passed with two stars and igition is unlocked. The parts in the comment
        // below add up to 3 + 1 + 5 = 9 out of 12 + 24 + 2 + 20 = 58, and 9 / 58 = 0.155, shown as
        // 15.5%.
        Garage("CAREERSTARTED=1", "covoxCUPPASSED=1", "covoxSTARS=2", "igitionCUPUNLOCKED=1", "CUPRACEINDEX=1");
        // FALCON bought (3), track01 unlocked (1), covox passed with 2 stars (5), of 12 + 24 + 2 + 20.
        Assert.Equal("15.5%", Text("Garage/CareerMode/Percent"));
        Assert.True(Active("Garage/CareerMode/Cups/covox/Star2"));
        Assert.False(Active("Garage/CareerMode/Cups/covox/Star1"));
        Assert.True(Active("Garage/CareerMode/Cups/covox/Selected"));
        Assert.False(Active("Garage/CareerMode/Cups/igition/Locked"));
        // Clicking a different cup brings up a confirmation popup, whose text is read after four
        // frames.
        Game.Then("click Garage/CareerMode/Cups/igition", "frames 4");
        Assert.Equal("YOU WILL LOSE YOUR PROGRESS IN A DIFFERENT LEAGUE.\nCONTINUE?", Text("Garage/Popup/Text"));
        Game.Then("click Garage/Popup/Yes");
        // Yes makes igition, index 1, the current cup and resets the race index from 1 to 0: that
        // is the progress the popup warns about.
        Assert.Equal(1, PlayerPrefs.GetInt("CAREERCUPINDEX"));
        Assert.Equal(0, PlayerPrefs.GetInt("CUPRACEINDEX"));
        // The garage leaves the career panel for the chosen cup's own panel.
        Assert.True(Active("Garage/igition"));
        Assert.False(Active("Garage/CareerMode"));
    }

    [Fact]
    public void CupPanelShowsStandingsAndPrizesAndStartLoadsTheCurrentRace()
    {
        // RIVAL2 has 10 points against the player's 7, so the player stands second.
        Garage("CAREERSTARTED=1", "CUPRACEINDEX=1", "RIVAL2POINTS=10", "PLAYERPOINTS=7");
        Game.Then("click Garage/CareerMode/Cups/covox");
        string player = MenuModel.Instance.profiles.player.profileName;
        Assert.Equal("1. RIVAL2", Text("Garage/Standings/Row1"));
        // Only the player's rows carry the colour tag, and the profile name is shown in its stored
        // case here, unlike the upper-cased result screen.
        Assert.Equal("[f8f069]2. " + player, Text("Garage/Standings/Row2"));
        Assert.Equal("[f8f069]7", Text("Garage/Standings/Points2"));
        Assert.Equal("$5,000", Text("Garage/Prizes/First"));
        Assert.Equal("$1,000", Text("Garage/Prizes/Third"));
        // With CUPRACEINDEX=1, the current track, track02, is white and the earlier track01 is
        // grey.
        Assert.Equal(Color.white, GameHost.Find("Garage/covox/Races/track02").GetComponent<UISprite>().color);
        Assert.Equal(Color.gray, GameHost.Find("Garage/covox/Races/track01").GetComponent<UISprite>().color);
        // Start loads the track at the race index. Career races leave MenuMode at 0, while a time
        // trial start sets 2.
        Game.Then("click Garage/Start", "frames 3");
        Assert.Equal("track02", Engine.LoadedLevel);
        Assert.Equal(0, MenuModel.Instance.MenuMode);
    }

    [Fact]
    public void CareerRaceRacesTheProfilesAndAddsTheirPoints()
    {
        // With empty prefs, covox begins at its race 0.
        Garage();
        Game.Then("click Garage/CareerMode/Cups/covox");
        Race();
        // The race object is a CareerRace, and the cup's three rival profiles are the ones raced.
        Assert.IsType<CareerRace>(global::Race.Instance.race);
        Assert.Equal(new[] { "RIVAL1", "RIVAL2", "RIVAL3" }, MenuModel.Instance.profiles.profiles.Select(p => p.profileName));
        // A win gives the player 10 points. The rivals' totals are sorted before comparing, so 3,
        // 5 and 7 match whichever rival finished where.
        Assert.Equal(10, PlayerPrefs.GetInt("PLAYERPOINTS"));
        Assert.Equal(new[] { 3, 5, 7 }, new[] { 1, 2, 3 }.Select(i => PlayerPrefs.GetInt("RIVAL" + i + "POINTS")).OrderBy(p => p));
        // Finishing a race moves the cup on to its next race.
        Assert.Equal(1, PlayerPrefs.GetInt("CUPRACEINDEX"));
    }

    [Fact]
    public void CareerStatsShowResultsThenStandingsAndContinueReturnsToTheCup()
    {
        Garage();
        Game.Then("click Garage/CareerMode/Cups/covox");
        Race();
        string player = MenuModel.Instance.profiles.player.profileName;
        // The race result row shows the player first, with the name upper-cased and 10 points,
        // under the highlight tag.
        Assert.Equal("[ebfb93]1. " + player.ToUpper(), Text("CareerStats(Clone)/RaceStats/Player/Name"));
        Assert.Equal("[ebfb93]10 PTS", Text("CareerStats(Clone)/RaceStats/Player/Time"));
        // The first Continue replaces the race results with the cup standings.
        Game.Then("click CareerStats(Clone)/Continue");
        Assert.False(Active("CareerStats(Clone)/RaceStats"));
        Assert.Equal("[ebfb93]" + player.ToUpper(), Text("CareerStats(Clone)/CupStats/Row1/Name"));
        // After the first of the two races, the cup bar shows and the final bar does not.
        Assert.True(Active("CareerStats(Clone)/CupBar"));
        Assert.False(Active("CareerStats(Clone)/FinalBar"));
        // The second Continue returns to the cup panel, where the standings now put the player
        // first.
        Game.Then("click CareerStats(Clone)/Continue", "frames 5");
        Assert.True(Active("Garage/covox"));
        Assert.Equal("[f8f069]1. " + player, Text("Garage/Standings/Row1"));
    }

    [Fact]
    public void TwoRaceCupPlayedFromTheGarageToItsAward()
    {
        Garage();
        Game.Then("click Garage/CareerMode/Cups/covox");
        Race();
        // Two Continue clicks move from the first race's results to the cup panel, so the second
        // race can start from it.
        Game.Then("click CareerStats(Clone)/Continue", "click CareerStats(Clone)/Continue", "frames 5");
        Race();
        Game.Then("click CareerStats(Clone)/Continue");
        // After the last race the final bar shows. The money is read here because the next
        // Continue pays the award.
        Assert.True(Active("CareerStats(Clone)/FinalBar"));
        int money = PlayerPrefs.GetInt("CAREERMONEY");
        Game.Then("click CareerStats(Clone)/Continue", "frames 5");
        // First place of two races: paid the first prize the panel shows.
        Assert.Equal(money + 5000, PlayerPrefs.GetInt("CAREERMONEY"));
        Assert.Equal(1, PlayerPrefs.GetInt("covoxCUPPASSED"));
        Assert.Equal(1, PlayerPrefs.GetInt("covoxSTARS"));
        Assert.Equal(1, PlayerPrefs.GetInt("HORNETUNLOCKED"));
        Assert.Equal(1, PlayerPrefs.GetInt("igitionCUPUNLOCKED"));
        // The percent label uses the same {0:0.0}% format: 0.155 would show as 15.5%.
        Assert.Equal(string.Format("{0:0.0}%", MenuModel.Instance.calculateCareerPercents() * 100f), Text("Garage/covox/Percent")); // as after the award
        // One assertion checks that the started flag, the race index and the points are all back
        // to 0, provided none of them can be negative.
        Assert.Equal(0, PlayerPrefs.GetInt("CAREERSTARTED") + PlayerPrefs.GetInt("CUPRACEINDEX") + PlayerPrefs.GetInt("PLAYERPOINTS"));
        // The new ship notice comes first. Acknowledging it brings up the offer to move to the
        // unlocked cup, and Yes makes igition current.
        Assert.Equal("NEW SHIP UNLOCKED!", Text("Garage/Notice/Text"));
        Game.Then("click Garage/Notice/Yes", "frames 4");
        Assert.Equal("NEW EVENT UNLOCKED. WOULD YOU LIKE TO MOVE TO THIS EVENT NOW?", Text("Garage/Popup/Text"));
        Game.Then("click Garage/Popup/Yes", "frames 2");
        Assert.Equal(1, PlayerPrefs.GetInt("CAREERCUPINDEX"));
        Assert.True(Active("Garage/igition"));
    }
}
