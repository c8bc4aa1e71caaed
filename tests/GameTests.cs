/*
 * Drives the Game scene end to end through the GameTest harness. Each test starts a level and
 * feeds Play scripted commands. Swipes begin at the ball's resting point, waits are in seconds,
 * presses name a component and method, and keys are key presses. Asserts then read scene objects,
 * UI texts, PlayerPrefs, Level and Manager state, and the sound, ad and link lines captured in
 * output. Tests that need another limit write the PlayerPrefs key before StartLevel. The waits are
 * sized so physics, animations and delayed panels finish before each check.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Play in the Game scene. The balls wait at screen (0, 2.5); level 1's cans stand at (-0.17, 0.17),
/// (0.17, 0.17) and (0, 0.49).</summary>
public class GameTests : GameTest
{
    /// <summary>
    /// Looks up a pooled ball by child name under Balls, so Ball(1) is the child named Ball1.
    /// Transform.Find also returns inactive children, which the pool checks rely on.
    /// </summary>
    static GameObject Ball(int n) => Find("Balls").transform.Find("Ball" + n).gameObject;

    /// <summary>
    /// Returns the first active root in Host.Roots spawned from the prefab with the given name,
    /// using Unity's "(Clone)" suffix. A clone that is not yet spawned, or is inactive, gives null.
    /// </summary>
    static GameObject Clone(string name) => Host.Roots.FirstOrDefault(o => o.name == name + "(Clone)" && o.activeInHierarchy);

    [Fact]
    public void LevelStart_CreatesLevelAndFillsCountersGuideAndHowToPlay()
    {
        // closeGuide: false leaves the beginning guide open, so the pre-play texts can be checked
        // before the close press.
        StartLevel(1, closeGuide: false);
        // Level 1 stands three cans, so the spawned level prefab has three active children.
        Assert.Equal(3, Find("Levels").transform.Find("Level1(Clone)").Cast<Transform>().Count(t => t.gameObject.activeSelf));
        // The counters show the same counts twice: plain in play (3 targets, 5 balls) and padded
        // to two digits in the guide (03, 05).
        Assert.Equal(("3", "5", "03", "05"), (TextOf("TargetText"), TextOf("BallText"), TextOf("BeginningTargetText"), TextOf("BeginningBallText")));
        // A ball level has no clock, so the guide shows the infinity mark for time.
        Assert.True(Active("Canvas/BeginningGuide/BeginningTimerInfinity"));
        Assert.Contains("sound: GameMusic", output.ToString());
        // Only closing the guide starts play: GameInProgress turns true, the guide hides and the
        // how-to-play hint appears.
        Play("press GameManager BeginningGuideCloseButtonPressed");
        Assert.True(Manager.GameInProgress);
        Assert.False(Active("Canvas/BeginningGuide"));
        Assert.True(Active("Canvas/HowToPlay"));
        Assert.Contains("sound: GameStart", output.ToString());
    }

    [Fact]
    public void LevelStart_TimeLevelShowsTimerAndInfiniteBalls()
    {
        StartLevel(2, closeGuide: false);
        // Level 2 is a time level: the guide shows 60 seconds and shows the infinity mark in place
        // of a ball count.
        Assert.Equal("60", TextOf("BeginningTimerText"));
        Assert.True(Active("Canvas/BeginningGuide/BeginningBallInfinity"));
        Assert.True(Level.InfiniteBallsLevel && Level.TimeLimit);
        Play("press GameManager BeginningGuideCloseButtonPressed");
        // Unlike level 1, closing the guide on this time level brings no how-to-play hint.
        Assert.False(Active("Canvas/HowToPlay"));
    }

    [Fact]
    public void Throw_FastSwipeFliesTheBallLightsFlareAndCountsTheBall()
    {
        StartLevel(1);
        // Over 0.2 the swipe is fast: the flare lights, forward velocity passes 10 and the fast
        // impact sound plays.
        Play("swipe 0 2.5 4 4 0.2");
        Assert.True(Active("Balls/Ball1/Flare"));
        Assert.True(Ball(1).GetComponent<Rigidbody>().velocity.z > 10f);
        // Each throw takes one ball off the counter, 5 to 4, and the first throw hides the hint.
        Assert.Equal("4", TextOf("BallText"));
        Assert.Contains("sound: FastBallImpact", output.ToString());
        Assert.False(Active("Canvas/HowToPlay"));
        // The wait lets the next ball come up. The same path over 1 is a slow throw, so Ball2
        // lights no flare but still counts, 4 to 3.
        Play("wait 0.3", "swipe 0 2.5 4 4 1");
        Assert.False(Active("Balls/Ball2/Flare"));
        Assert.Equal("3", TextOf("BallText"));
    }

    [Fact]
    public void Throw_ShortOrOffBallSwipeDoesNotThrow()
    {
        StartLevel(1);
        // None of these swipes may throw: one barely moves, one ends at an extreme point, and one
        // starts at (3, 3), away from the ball.
        Play("swipe 0 2.5 0.1 2.55 0.2", "swipe 0 2.5 0 50 0.2", "swipe 3 3 0 0 0.2");
        Assert.Equal("5", TextOf("BallText"));
        // The ball keeps its resting world position with z at -10, the same spot a caught ball
        // returns to.
        Assert.Equal(new Vector3(0f, 2.5f, -10f), Ball(1).transform.position);
    }

    [Fact]
    public void Throw_ReleasesBallsFromThePoolUpToTheLimit()
    {
        // A limit of two balls is stored before the level starts.
        PlayerPrefs.SetInt("Level1Ball", 2);
        StartLevel(1);
        // The short wait gives the pool time to bring up the second ball.
        Play("wait 0.2");
        Assert.True(Ball(2).activeSelf);
        // After both throws and their flights no ball is active, and Ball3 never comes up under a
        // limit of two.
        Play("swipe 0 2.5 4 4 0.5", "swipe 0 2.5 4 4 0.5", "wait 4");
        Assert.False(Ball(1).activeSelf || Ball(2).activeSelf || Ball(3).activeSelf);
    }

    [Fact]
    public void HitAndCatch_CanFallsIntoPlaneAndCountsBallIsPutAway()
    {
        StartLevel(1);
        // The swipe ends at (0.25, 0.25), near the can at (0.17, 0.17), so it hits a lower can.
        Play("swipe 0 2.5 0.25 0.25 0.3", "wait 0.5");
        Assert.Contains("sound: CanImpact", output.ToString());
        // A can hit also starts the first slow smoke effect.
        Assert.True(Active("Particles/SlowSmoke1"));
        // The longer wait lets a knocked can fall and be counted, and lets the ball be caught and
        // reset.
        Play("wait 3");
        Assert.True(int.Parse(TextOf("TargetText")) < 3);
        Assert.True(Level.TinKnocked > 0);
        // A caught ball goes back to its resting position with zero velocity, ready for another
        // throw.
        Assert.Equal(new Vector3(0f, 2.5f, -10f), Ball(1).transform.position);
        Assert.Equal(Vector3.zero, Ball(1).GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void Hits_BombPushesCansAndShakesPlateBreaksBonusCanGivesBall()
    {
        StartLevel(2);
        // The throw at (-0.8, 0.3) hits a bomb on level 2. It plays the explosion sound and effect
        // and shakes the camera off its rest at (0, 0, -20).
        Play("swipe 0 2.5 -0.8 0.3 0.3", "wait 0.5");
        Assert.Contains("sound: ExplosionImpact", output.ToString());
        Assert.NotEqual(new Vector3(0f, 0f, -20f), Find("MainCamera").transform.position);
        Assert.True(Active("Particles/Explosion1"));
        // After the wait the camera is back at rest, and the blast knocked no can, so the target
        // count stays at 3.
        Play("wait 3");
        Assert.Equal("3", TextOf("TargetText"));
        Assert.Equal(new Vector3(0f, 0f, -20f), Find("MainCamera").transform.position);
        // A throw at the middle breaks the plate into pieces and counts one can, 3 to 2. After 0.6
        // more seconds the plate is gone.
        Play("swipe 0 2.5 0 0.4 0.3", "wait 0.6");
        Assert.True(Active("Levels/Level2(Clone)/Plate/Piece1"));
        Assert.Equal("2", TextOf("TargetText"));
        Play("wait 0.6");
        Assert.False(Active("Levels/Level2(Clone)/Plate"));
        // The throw at (1.5, 0.25) hits the bonus can, which is checked by the ball counter and by
        // its tag being cleared to Untagged.
        Play("wait 1", "swipe 0 2.5 1.5 0.25 0.3", "wait 0.5");
        Assert.Equal("1", TextOf("BallText"));
        Assert.Equal("Untagged", Find("BonusCan").tag);
    }

    [Fact]
    public void Hits_WoodWoodObjectAndSliderPlayTheirSounds()
    {
        StartLevel(3);
        // The throw at (-0.6, 0.45) hits wood on level 3 and plays the wood sound. After the wait
        // the wood block is gone and at least one can is counted.
        Play("swipe 0 2.5 -0.6 0.45 0.3", "wait 0.6");
        Assert.Contains("sound: WoodImpact", output.ToString());
        Play("wait 3");
        Assert.False(Active("Levels/Level3(Clone)/WoodBlock"));
        Assert.True(Level.TinKnocked >= 1);
        // The slider moves 0.5 units a second: a fast throw aims just behind it.
        float x = Find("Slider").transform.position.x - (Find("Slider").GetComponent<ToAndFroMotion>().MoveRight ? 0.05f : -0.05f);
        // Formatting with the invariant culture keeps the decimal point a dot in the command text
        // in any locale. The hit must play the second can sound.
        Play("swipe 0 2.5 " + x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " 1.8 0.1", "wait 0.5");
        Assert.Contains("sound: CanImpact2", output.ToString());
    }

    [Fact]
    public void MovingTargets_SliderMovesWoodAimCountsBallAndTurnsAside()
    {
        StartLevel(3);
        // One second of motion moves the slider 0.5 to the right in local space, checked to two
        // decimal places.
        float x = Find("Slider").transform.localPosition.x;
        Play("wait 1");
        Assert.Equal(x + 0.5f, Find("Slider").transform.localPosition.x, 2);
        // WoodAim2 is compared with its own rotation before the throw rather than with identity.
        Quaternion autoStart = Find("WoodAim2").transform.localRotation;
        // The throw at (-2.5, 1) counts exactly one can and turns both wood aims more than 30
        // degrees aside.
        Play("swipe 0 2.5 -2.5 1 0.3", "wait 0.8");
        Assert.Equal(1, Level.TinKnocked);
        Assert.True(Quaternion.Angle(Find("WoodAim1").transform.localRotation, Quaternion.identity) > 30f);
        Assert.True(Quaternion.Angle(Find("WoodAim2").transform.localRotation, autoStart) > 30f);
        // Within 3.5 more seconds WoodAim1 has turned back to identity, to within one degree.
        Play("wait 3.5");
        Assert.Equal(0f, Quaternion.Angle(Find("WoodAim1").transform.localRotation, Quaternion.identity), 1);
    }

    [Fact]
    public void Bombs_AirBombsWaitForPlayAndCountWhenHit()
    {
        StartLevel(2, closeGuide: false);
        // While the guide is open no air bomb spawns, even after 3 seconds. Closing the guide lets
        // them appear.
        Play("wait 3");
        Assert.Null(Clone("AirBomb"));
        Play("press GameManager BeginningGuideCloseButtonPressed", "wait 3");
        GameObject bomb = Clone("AirBomb");
        // Air bombs appear only at x -3 or 3. The swipe command casts that x to int so the text
        // carries no decimals.
        Assert.Contains(bomb.transform.position.x, new[] { -3f, 3f });
        Play("swipe 0 2.5 " + (int)bomb.transform.position.x + " 3 0.3", "wait 0.5");
        // Hitting an air bomb counts as a knocked target and deactivates the bomb.
        Assert.Equal(1, Level.TinKnocked);
        Assert.False(bomb.activeSelf);
    }

    [Fact]
    public void Bombs_SlidingBombExplodesAndReturnsAsAirBombLowerBombRisesAndFalls()
    {
        StartLevel(3);
        // By 1.6 seconds both bombs exist, and the sliding bomb sits at y 0.22 tagged Bomb.
        Play("wait 1.6");
        GameObject sliding = Clone("SlidingBomb"), lower = Clone("LowerBomb");
        Assert.Equal("Bomb", sliding.tag);
        Assert.Equal(0.22f, sliding.transform.position.y, 3);
        // 0.4 seconds later the lower bomb is rising: above -8 and moving up.
        Play("wait 0.4");
        Assert.True(lower.transform.position.y > -8f && lower.GetComponent<Rigidbody>().velocity.y > 0f);
        // The swipe aims at 1.2 or -1.2, on the sliding bomb's side. After the hit the bomb is
        // inactive and retagged AirBomb.
        Play("swipe 0 2.5 " + (sliding.transform.position.x > 0 ? "1.2" : "-1.2") + " 0.3 0.3", "wait 0.6");
        Assert.False(sliding.activeSelf);
        Assert.Equal("AirBomb", sliding.tag);
        // Later the lower bomb turns and falls.
        Play("wait 1.5");
        Assert.True(lower.GetComponent<Rigidbody>().velocity.y < 0f);
    }

    [Fact]
    public void Clock_CountsDownSoundsAlarmAndOffersTimeChanceAtZero()
    {
        StartLevel(2);
        // 60 - 45.7 leaves about 14.3 seconds, shown as 00 : 14, with the alarm showing.
        Play("wait 45.7");
        Assert.Equal("00 : 14", TextOf("TimerText"));
        Assert.True(Active("Canvas/Alarm"));
        // 14.4 more seconds passes zero: the timer stops at 00 : 00 and the game is over.
        Play("wait 14.4");
        Assert.Equal("00 : 00", TextOf("TimerText"));
        Assert.True(Level.isGameOver);
        // The chance panel appears after a delay, gives time as the reason and offers the video
        // option.
        Play("wait 8.1");
        Assert.True(Active("Canvas/GetAChance/BG/Time"));
        Assert.True(Active("Canvas/GetAChance/Yes/Video"));
        // Accepting the chance sets the clock to 30 seconds and resumes play.
        Play("press GameManager GoForAnotherChance");
        Assert.Equal(30f, Level.LevelTime, 1);
        Assert.True(Manager.GameInProgress);
    }

    [Fact]
    public void Clock_TimeOutOnABallLevelOffersTimeChance()
    {
        // A one-second clock on a ball level makes time, not balls, the reason for failing.
        PlayerPrefs.SetFloat("Level1Time", 1f);
        StartLevel(1);
        Play("wait 9.3");
        Assert.True(Active("Canvas/GetAChance/BG/Time"));
        Assert.Equal("Time", Level.ReasonOfFailing);
    }

    [Fact]
    public void LevelComplete_CansPastTheTargetDoNotCompleteAgain()
    {
        // A target of 2 lets a single throw reach it, and the win is still paid once (30 gems) and
        // sounded once.
        PlayerPrefs.SetInt("Level1Can", 2);
        StartLevel(1);
        Play("swipe 0 2.5 -0.17 0.25 0.3", "wait 8");
        Assert.Equal(30, PlayerPrefs.GetInt("Gems"));
        Assert.Equal(1, output.ToString().Split("sound: YouWin").Length - 1);
    }

    [Fact]
    public void LevelComplete_CanFallingAfterTheClockRanOutWinsWithoutChance()
    {
        // One can needed and half a second on the clock: the can falls after time runs out, yet
        // the level completes with no chance panel.
        PlayerPrefs.SetInt("Level2Can", 1);
        PlayerPrefs.SetFloat("Level2Time", 0.5f);
        StartLevel(2);
        Play("swipe 0 2.5 -1.5 0.2 0.3", "wait 9");
        Assert.True(Active("Canvas/LevelComplete"));
        Assert.False(Active("Canvas/GetAChance"));
    }

    [Fact]
    public void LevelComplete_StarsUnlockPanelSoundsAndGems()
    {
        // Starting from 5 gems, the win reaches 35 once the panel finishes, while GemsText shows
        // the 30 earned.
        PlayerPrefs.SetInt("Gems", 5);
        StartLevel(1);
        // One throw at the left lower can wins level 1 with three stars and unlocks level 2.
        Play("swipe 0 2.5 -0.17 0.25 0.3", "wait 3.5");
        Assert.True(Active("Canvas/LevelComplete/Star3"));
        Assert.Equal(3, PlayerPrefs.GetInt("Level1Star"));
        Assert.Equal(0, PlayerPrefs.GetInt("Level2Locked"));
        Assert.Contains("sound: YouWin", output.ToString());
        Play("wait 5");
        Assert.Equal(35, PlayerPrefs.GetInt("Gems"));
        Assert.Equal("30", Get<Text>(Level, "GemsText").text);
        // Each star plays its own Star sound, three in all.
        Assert.Equal(3, output.ToString().Split("sound: Star").Length - 1);
    }

    [Fact]
    public void Failure_OutOfBallsOffersVideoChanceThenFailedPanel()
    {
        // With one ball, one wasted throw empties the counter and brings the first chance, offered
        // by video.
        PlayerPrefs.SetInt("Level1Ball", 1);
        StartLevel(1);
        Play("swipe 0 2.5 4 4 0.5", "wait 8.2");
        Assert.True(Active("Canvas/GetAChance/BG/Ball"));
        Assert.True(Active("Canvas/GetAChance/Yes/Video"));
        // The video chance adds two balls and brings both back into the pool.
        Play("press GameManager GoForAnotherChance", "wait 1.1");
        Assert.Equal("2", TextOf("BallText"));
        Assert.False(Active("Canvas/GetAChance"));
        Assert.True(Ball(1).activeSelf && Ball(2).activeSelf);
        // Wasting both balls brings a second chance priced at 250 gems. Declining shows the failed
        // panel, and the output ends with the lose sound and an interstitial ad.
        Play("swipe 0 2.5 4 4 0.5", "swipe 0 2.5 4 4 0.5", "wait 8.2");
        Assert.True(Active("Canvas/GetAChance/Yes/250"));
        Play("press GameManager GoToLevelFailed", "wait 1.4");
        Assert.True(Active("Canvas/LevelFailed"));
        Assert.EndsWith("sound: YouLose\nad: interstitial", output.ToString().Trim().Replace("\r", ""));
    }

    [Fact]
    public void Failure_OutOfBallsAfterBothChancesShowsFailedPanel()
    {
        PlayerPrefs.SetInt("Level1Ball", 1);
        StartLevel(1);
        // ChanceAvail set to 2 leaves no chance, so running out goes straight to the failed panel.
        Set(Level, "ChanceAvail", 2);
        Play("swipe 0 2.5 4 4 0.5", "wait 8.6");
        Assert.True(Active("Canvas/LevelFailed"));
        Assert.False(Active("Canvas/GetAChance"));
    }

    [Fact]
    public void Failure_NoChanceWhileBallsRemain()
    {
        StartLevel(1);
        // One wasted throw of five leaves balls, so no chance panel shows and play goes on.
        Play("swipe 0 2.5 4 4 0.5", "wait 8.2");
        Assert.False(Active("Canvas/GetAChance"));
        Assert.True(Manager.GameInProgress);
    }

    [Fact]
    public void PauseAndLeave_FreezesClockResumesAndLeaves()
    {
        StartLevel(2);
        // Pausing freezes the clock, so LevelTime is unchanged two seconds later.
        Play("wait 1", "press GameManager PauseButtonPressed");
        float left = Level.LevelTime;
        Play("wait 2");
        Assert.Equal(left, Level.LevelTime);
        Assert.True(Active("Canvas/Pause"));
        // After resuming, one second brings it below left - 0.9.
        Play("press GameManager ResumeButtonPressed", "wait 1");
        Assert.True(Level.LevelTime < left - 0.9f);
        // Escape stops time by setting timeScale to 0.
        Play("key Escape");
        Assert.Equal(0f, Time.timeScale);
        // Rate us opens the rating page. Next raises CurrentLevel from 2 to 3, loads scene 3 and
        // restores timeScale to 1.
        Play("press GameManager RateUsButtonPressed", "press GameManager NextButtonPressed", "wait 0.02");
        Assert.Contains("open: https://example.com/rate-us", output.ToString());
        Assert.Equal((3, 3, 1f), (PlayerPrefs.GetInt("CurrentLevel"), Host.CurrentScene, Time.timeScale));
        // Replay also goes through scene 3, and Menu returns to scene 2.
        Play("wait 3.5", "press GameManager ReplayButtonPressed");
        Assert.Equal(3, Host.CurrentScene);
        Play("wait 3.5", "press GameManager MenuButtonPressed");
        Assert.Equal(2, Host.CurrentScene);
    }

    [Fact]
    public void TwoPlayer_ShowsP1vP2AndSkipsLevelSetup()
    {
        // Level 1001 is the two-player mode: the P1vP2 panel shows with no challenge panel or
        // guide, no level spawns and no second ball comes up.
        StartLevel(1001, closeGuide: false);
        Play("wait 2");
        Assert.True(Active("Canvas/P1vP2"));
        Assert.False(Active("Canvas/ChallengeLevel") || Active("Canvas/BeginningGuide"));
        Assert.Empty(Find("Levels").transform.Cast<Transform>());
        Assert.False(Ball(2).activeSelf);
    }
}
