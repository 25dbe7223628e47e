/*
 * Drives the garage scene with scripted input through Game.Run, Game.Then and Game.RunWith, then
 * checks the result in scene objects from GameHost.Find, in the captured output text and in
 * PlayerPrefs. Game.Then continues the session left by the last run, so the later steps of each
 * test depend on the state its earlier steps built. Tests that need saved state across starts make
 * one prefs file with Game.NewPrefs and pass it to every RunWith, so a later start sees what an
 * earlier one stored. Global switches such as GoogleIAB.testPays and NEWS_FILE are reset in
 * finally blocks so later tests in the shared collection don't inherit them.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The shop, Google billing, Tapjoy, the popup pushes and the news in the garage scene.</summary>
[Collection("game")]
public class ShopTests
{
    private static bool Active(string path) { return GameHost.Find(path).active; }

    /// <summary>
    /// An inactive popup yields "", so asserting "" means no popup is showing at all, not an empty
    /// label.
    /// </summary>
    private static string Popup() { return Active("Garage/Popup") ? GameHost.Find("Garage/Popup/Text").GetComponent<UILabel>().text : ""; }

    /// <summary>
    /// Splitting on the text gives one more piece than there are matches, e.g. "a x b x" split on
    /// "x" gives three pieces, so two matches; no match gives 0.
    /// </summary>
    private static int Count(string output, string text) { return output.Split(text).Length - 1; }

    [Fact]
    public void ShopGrantsFreeMoneyOnceAndBillingPaysOnlyWhenTheTestSetsIt()
    {
        // Resetting first keeps a billing flag left by another test from making the early
        // purchases succeed.
        GoogleIAB.reset();
        try
        {
            string output = Game.Run("garageHD", "frames 2", "click Garage/Popup/No", "click Garage/ShopButton",
                "click Garage/Shop/Items/RATEME", "click Garage/Shop/Buy", "click Garage/Shop/Items/RATEME",
                "click Garage/Shop/Items/SIS", "click Garage/Shop/Buy", "click Garage/Shop/Items/SIS", "click Garage/Shop/Buy",
                "click Garage/Shop/Items/money03", "click Garage/Shop/Buy");
            Assert.True(Active("Garage/Shop/Items/RATEME/Owned"));
            Assert.False(Active("Garage/Shop/Items/RATEME/Selected"));
            Assert.Equal(3, Count(output, "OpenURL: market://"));
            Assert.Contains("purchaseFailedEvent", output);
            // Without testPays the money03 purchase fails, so this balance excludes it.
            Assert.Equal(21000, PlayerPrefs.GetInt("CAREERMONEY"));

            // From here purchases report as paid, and Game.Then keeps the same shop and balance.
            GoogleIAB.testPays = true;
            Game.Then("click Garage/Shop/Items/money03", "click Garage/Shop/Buy", "click Garage/Shop/Items/tune01", "click Garage/Shop/Buy");
            // 521000 - 21000 = 500000 gained from the paid money03 and tune01 buys.
            Assert.Equal(521000, PlayerPrefs.GetInt("CAREERMONEY"));
            Assert.True(MenuModel.Instance.ships.ships.TrueForAll(s => s.unlocked));
            Assert.True(MenuModel.Instance.playlist.queue.Find(p => p.trackTitle == "BEATS DROP").IsEnabled);
            Assert.True(Active("Garage/Shop/Items/tune01/Owned"));
        }
        finally { GoogleIAB.reset(); }
    }

    [Fact]
    public void TapjoyOffersShowNothingAndCreditZeroPoints()
    {
        string output = Game.Run("garageHD", "frames 2", "click Garage/Popup/No", "click Garage/ShopButton",
            "click Garage/Shop/Items/TAPJOY", "click Garage/Shop/Buy");
        // Zero points spent and a zero KASA line show the TAPJOY offer credits nothing.
        Assert.Contains("TapPointsSpent: 0", output);
        Assert.Contains("KASA: 0", output);
        Assert.Contains("Tapjoy offers", output);
        Assert.Equal(0, PlayerPrefs.GetInt("CAREERMONEY"));
    }

    [Fact]
    public void PushesShowInTurnAndAnsweredOnesDoNotComeBack()
    {
        // Fresh prefs, so no push has been answered yet and the HowToPlay push comes first.
        string prefs = Game.NewPrefs();
        Game.RunWith(prefs, "garageHD", "frames 2");
        Assert.Equal("DO YOU WANT TO SEE HOW TO PLAY?", Popup());
        // While HowToPlay is open after the Yes, no popup shows even 55 seconds later.
        Game.Then("click Garage/Popup/Yes", "seconds 55");
        Assert.True(Active("Garage/HowToPlay"));
        Assert.Equal("", Popup());
        // The RATEME push shows 63 seconds after that Yes (55 + 8).
        Game.Then("seconds 8");
        Assert.Equal("DO YOU LIKE THE GAME? RATE IT!", Popup());
        Game.Then("click Garage/Popup/No", "seconds 2");
        Assert.Equal("LIKE US ON FACEBOOK?", Popup());
        // RATEME was answered No, so it returns 63 seconds after the Facebook Yes.
        Game.Then("click Garage/Popup/Yes", "seconds 63");
        Assert.Equal("DO YOU LIKE THE GAME? RATE IT!", Popup());
        string output = Game.Then("click Garage/Popup/Yes");
        Assert.Contains("OpenURL: market://", output);
        // Yes on RATEME both opens the store and adds 2000 career money.
        Assert.Equal(2000, PlayerPrefs.GetInt("CAREERMONEY"));

        // Every push has now been answered Yes, so a new start on the same prefs shows none even
        // after 70 seconds.
        Game.RunWith(prefs, "garageHD", "seconds 70");
        Assert.Equal("", Popup());
    }

    [Fact]
    public void TheRateMeCountdownCarriesOverAQuit()
    {
        string prefs = Game.NewPrefs();
        Game.RunWith(prefs, "garageHD", "frames 2", "click Garage/Popup/No", "seconds 40", "quit");
        // The stored countdown lies between 37 and 40 rather than exactly at the 40 seconds run.
        Assert.InRange(PlayerPrefs.GetFloat("RateMePushT"), 37f, 40f);
        // About 40 stored plus 24 gives 64, past the 63 seconds the push needed in the other test,
        // so the count resumes instead of restarting.
        Game.RunWith(prefs, "garageHD", "seconds 24");
        Assert.Equal("DO YOU LIKE THE GAME? RATE IT!", Popup());
    }

    [Fact]
    public void NewNewsTextIsHighlightedUntilTheNewsButtonSavesIt()
    {
        string prefs = Game.NewPrefs();
        // The news file sits next to this test's prefs file with a .txt extension.
        string news = Path.ChangeExtension(prefs, ".txt");
        File.WriteAllText(news, "first news");
        Environment.SetEnvironmentVariable("NEWS_FILE", news);
        try
        {
            // The News object counts as highlighted while its UITweener is enabled.
            Func<bool> highlighted = () => GameHost.Find("Garage/News").GetComponent<UITweener>().enabled;
            Game.RunWith(prefs, "garageHD", "frames 2");
            Assert.True(highlighted());
            Game.Then("click Garage/News");
            Assert.False(highlighted());
            // Clicking News stores the current text under JUJUNEWS and stops the highlight.
            Assert.Equal("first news", PlayerPrefs.GetString("JUJUNEWS"));
            // A restart with unchanged text matches the stored text, so no highlight.
            Game.RunWith(prefs, "garageHD", "frames 2");
            Assert.False(highlighted());
            // New text differs from the stored one, so the next start highlights again.
            File.WriteAllText(news, "second news");
            Game.RunWith(prefs, "garageHD", "frames 2");
            Assert.True(highlighted());
        }
        finally { Environment.SetEnvironmentVariable("NEWS_FILE", null); }
    }
}
