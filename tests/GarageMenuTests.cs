/*
 * Tests the garage's main menu, started from its own scene. Garage opens garageHD on a fresh prefs
 * file, answers the first-start question No, then runs the test's commands and returns only what
 * those commands printed. The tests click buttons by object path. They check which panels are
 * active, the lines the host prints for opened links and platform calls, and the values left in
 * PlayerPrefs.
 */
using UnityEngine;
using Xunit;

/// <summary>The main menu of the garage scene (MenuGarage, MainGarage).</summary>
[Collection("game")]
public class GarageMenuTests
{
    /// <summary>The garage after the first-start how-to-play question is answered No.</summary>
    private static string Garage(params string[] commands)
    {
        // Unlike the other suites, this starts garageHD directly rather than the Preloader, and
        // waits two frames before answering No.
        Game.Run("garageHD", "frames 2", "click Garage/Popup/No");
        return Game.Then(commands);
    }

    private static bool Active(string path) { return GameHost.Find(path).active; }

    [Fact]
    public void PanelsOpenAndBackButtonsReturn()
    {
        // Each panel hides the main menu, and its Back button shows it again.
        Garage("click Garage/MainMenu/Career");
        Assert.True(Active("Garage/CareerMode"));
        Assert.False(Active("Garage/MainMenu"));
        Game.Then("click Garage/CareerMode/Back");
        Assert.True(Active("Garage/MainMenu"));

        // The garage button opens the ship garage over a mode panel, and its Back returns to that
        // panel rather than to the main menu.
        Game.Then("click Garage/MainMenu/Time", "click Garage/GarageButton");
        Assert.True(Active("Garage/ShipGarage"));
        Assert.False(Active("Garage/TimeTrial"));
        Game.Then("click Garage/ShipGarage/Back");
        Assert.True(Active("Garage/TimeTrial"));
        Game.Then("click Garage/TimeTrial/Back", "click Garage/MainMenu/Single");
        Assert.True(Active("Garage/SingleRace"));

        Game.Then("click Garage/SingleRace/Back", "click Garage/ShopButton");
        Assert.True(Active("Garage/Shop"));
        Game.Then("click Garage/Shop/Back");
        Assert.True(Active("Garage/MainMenu"));
    }

    [Fact]
    public void FacebookLikePaysOnceAndOpensThePageEachTime()
    {
        string output = Garage("click Garage/Facebook", "click Garage/Facebook");
        // Splitting on the printed text gives one more piece than there are matches, so both
        // clicks opened the page. The money still rose by 1000 only once.
        Assert.Equal(2, output.Split("OpenURL: http://www.facebook.com/").Length - 1);
        Assert.Equal("$1,000", GameHost.Find("Garage/Money").GetComponent<UILabel>().text);
        Assert.Equal(1000, PlayerPrefs.GetInt("CAREERMONEY"));
    }

    [Fact]
    public void StudioLinksOpenAndTheNewsButtonSavesTheNews()
    {
        // The games and news buttons each print an OpenURL line.
        string output = Garage("click Garage/Games", "click Garage/News");
        Assert.Contains("OpenURL: http://studio.example/?page_id=9", output);
        Assert.Contains("OpenURL: http://studio.example/news", output);
        // The news button also saves a non-empty string under JUJUNEWS.
        Assert.NotEqual("", PlayerPrefs.GetString("JUJUNEWS"));
    }

    [Fact]
    public void TheGameCenterButtonOpensTheAchievementsAndKeepsThePlayerPrefs()
    {
        Assert.Contains("Social.ShowAchievementsUI", Garage("click Garage/GameCenter"));
        // After the Game Center click, HowToPlayPush still reads 1.
        Assert.Equal(1, PlayerPrefs.GetInt("HowToPlayPush"));
    }

    [Fact]
    public void EscapeAsksAndYesQuits()
    {
        // Escape brings up the quit question. Three frames later its text is set, but no quit has
        // been requested yet.
        Garage("key Escape", "frames 3");
        Assert.Equal("ARE YOU SURE YOU WANT TO QUIT THE GAME?", GameHost.Find("Garage/Popup/Text").GetComponent<UILabel>().text);
        Assert.False(Engine.QuitRequested);
        // Only Yes requests the quit, which prints Application.Quit.
        Assert.Contains("Application.Quit", Game.Then("click Garage/Popup/Yes", "frames 5"));
        Assert.True(Engine.QuitRequested);
    }
}
