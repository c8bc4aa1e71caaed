/*
 * Tests the branching rules directly, calling them with chosen inputs instead of playing them out.
 * It covers stars from balls or time left, swipe speed to flight time, chance prices and the next
 * bomb position. Private members are read, written and called by name through Get, Set and Call.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game rules that have several branches: stars, flight time, chances and bomb positions.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Runs StarCalculator on three fresh inactive objects and counts how many it switched on,
    /// which is the number of stars awarded.
    /// </summary>
    static int Stars()
    {
        GameObject[] star = { new GameObject("S1"), new GameObject("S2"), new GameObject("S3") };
        foreach (GameObject s in star)
            s.SetActive(false);
        Manager.StarCalculator(star[0], star[1], star[2]);
        return star.Count(s => s.activeSelf);
    }

    [Theory]
    [InlineData(1, "0", 3)]
    [InlineData(2, "1", 3)]
    [InlineData(2, "0", 2)]
    [InlineData(3, "2", 3)]
    [InlineData(3, "1", 2)]
    [InlineData(3, "0", 1)]
    public void StarCalculator_BallLevelsScoreByBallsLeft(int limit, string left, int stars)
    {
        StartLevel(1);
        // The limit is written after StartLevel and the ball text is set by hand, so only
        // StarCalculator's reading matters. With a limit of 3: 2 left gives 3 stars, 1 gives 2, 0
        // gives 1.
        PlayerPrefs.SetInt("Level1Ball", limit);
        Manager.BallText.text = left;
        Assert.Equal(stars, Stars());
    }

    [Theory]
    [InlineData(31f, 3)]
    [InlineData(30f, 2)]
    [InlineData(24.1f, 2)]
    [InlineData(24f, 1)]
    public void StarCalculator_TimeLevelsScoreByShareOfTimeLeft(float left, int stars)
    {
        // On the 60-second level, 31 left gives 3 stars and 30 (half) gives 2. 24.1 still gives 2,
        // and 24 (0.4) drops to 1.
        StartLevel(2);
        Level.LevelTime = left;
        Assert.Equal(stars, Stars());
        // The award is also stored as Level2Star.
        Assert.Equal(stars, PlayerPrefs.GetInt("Level2Star"));
    }

    [Fact]
    public void StarCalculator_KeepsTheBestResult()
    {
        // A worse run keeps the stored best: 1 star shows, but 3 stay saved.
        PlayerPrefs.SetInt("Level2Star", 3);
        StartLevel(2);
        Level.LevelTime = 1f;
        Assert.Equal(1, Stars());
        Assert.Equal(3, PlayerPrefs.GetInt("Level2Star"));
    }

    [Theory]
    [InlineData(45f, .32f)]
    [InlineData(40f, .38f)]
    [InlineData(32f, .45f)]
    [InlineData(26f, .55f)]
    [InlineData(20f, .65f)]
    [InlineData(16f, .75f)]
    [InlineData(8f, .85f)]
    [InlineData(7.9f, .95f)]
    public void CalculateBallSpeed_MapsSwipeSpeedToFlightTime(float swipeSpeed, float flightTime)
    {
        StartLevel(1);
        // Each speed band maps to a flight time: 45 and up gives 0.32 and lights the flare, 8
        // gives 0.85, and 7.9 falls to 0.95.
        ThrowBallController ball = Find("Ball1").GetComponent<ThrowBallController>();
        Assert.Equal(flightTime, (float)Call(ball, "CalculateBallSpeed", swipeSpeed));
        Assert.Equal(swipeSpeed >= 45f, Active("Balls/Ball1/Flare"));
    }

    [Fact]
    public void Chances_FirstCosts100WithoutVideoSecond250TooFewGemsShowPopupThenFailed()
    {
        // Without a ready video the first chance costs 100 gems, so 99 is too few and brings the
        // popup message.
        AdNetwork.RewardedVideoReady = false;
        StartLevel(1);
        Level.ReasonOfFailing = "Ball";
        Call(Level, "CheckingIfAChance");
        Assert.True(Active("Canvas/GetAChance/Yes/100"));
        PlayerPrefs.SetInt("Gems", 99);
        Play("press GameManager GoForAnotherChance");
        Assert.True(Active("Canvas/PopUp"));
        Assert.Equal("Sorry!! You have insufficient gems to avail this chance", TextOf("MessageText"));
        // With 349 gems the first chance is paid, leaving 249, and it adds two balls and uses one
        // chance. The second costs 250: 249 fails, and 250 leaves 0, with both chances used.
        PlayerPrefs.SetInt("Gems", 349);
        Play("press PopUp SetActive false", "press GameManager GoForAnotherChance");
        Assert.Equal((249, 1, "2"), (PlayerPrefs.GetInt("Gems"), Get<int>(Level, "ChanceAvail"), Manager.BallText.text));
        Assert.False(Active("Canvas/GetAChance"));
        Call(Level, "CheckingIfAChance");
        Assert.True(Active("Canvas/GetAChance/Yes/250"));
        Assert.False(Active("Canvas/GetAChance/Yes/100"));
        Play("press GameManager GoForAnotherChance");
        Assert.True(Active("Canvas/PopUp"));
        Assert.Equal(249, PlayerPrefs.GetInt("Gems"));
        PlayerPrefs.SetInt("Gems", 250);
        Play("press GameManager GoForAnotherChance");
        Assert.Equal((0, 2), (PlayerPrefs.GetInt("Gems"), Get<int>(Level, "ChanceAvail")));
        Call(Level, "CheckingIfAChance");
        Play("wait 0.4");
        Assert.True(Active("Canvas/LevelFailed"));
    }

    [Fact]
    public void FindingUniqueNumber_NeverRepeatsTheLastPosition()
    {
        StartLevel(1);
        // Over 50 calls with 2, each call must change newNum from its previous value.
        int last = Get<int>(Manager, "newNum");
        for (int i = 0; i < 50; i++)
        {
            Call(Manager, "findingUniqueNumber", 2);
            Assert.NotEqual(last, Get<int>(Manager, "newNum"));
            last = Get<int>(Manager, "newNum");
        }
    }
}
