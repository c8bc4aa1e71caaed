/*
 * Checks start-up and the Menu scene through the GameTest harness. As the asserts show, scene 0 is
 * Loading, 2 is Menu, 3 is GameLoading and 1 is Game. Tests set PlayerPrefs before the two-second
 * loading wait so the menu opens with them. They then press Menu or SelectLevelManager buttons and
 * check panels, sprite names, texts and the captured sound, ad and link output.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>What starts on the Loading, Menu and GameLoading scenes.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Reads the Image of a level button under SelectLevel, whose sprite name tells a locked level
    /// from an unlocked one.
    /// </summary>
    static Image LevelImage(int n) => Find("Canvas").transform.Find("SelectLevel").Find("Level" + n).GetComponent<Image>();

    [Fact]
    public void Start_OpensMenuAfterTwoSecondsWithLevelSettingsAndLocks()
    {
        // Loading holds for two seconds: at 1.9 the scene is still 0, at 2.1 it is the menu. By
        // then the default level settings are stored, and only level 1 is unlocked.
        Play("wait 1.9");
        Assert.Equal(0, Host.CurrentScene);
        Play("wait 0.2");
        Assert.Equal(2, Host.CurrentScene);
        Assert.Equal(3, PlayerPrefs.GetInt("Level1Can"));
        Assert.Equal(60f, PlayerPrefs.GetFloat("Level2Time"));
        Assert.Equal(0, PlayerPrefs.GetInt("Level1Locked"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level2Locked"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level3Locked"));
    }

    [Fact]
    public void MenuStatus_ShowsLocksStarsGemsVideoAndMusic()
    {
        // The stored two stars and 50 gems show on the level button and in the gems text. The play
        // press and 0.5 wait bring up the level select panel.
        PlayerPrefs.SetInt("Level1Star", 2);
        PlayerPrefs.SetInt("Gems", 50);
        Play("wait 2.1", "press Menu PlayButtonPressed", "wait 0.5");
        Assert.Equal("UnLockLevelButton", LevelImage(1).sprite.name);
        Assert.Equal("LockLevelButton", LevelImage(2).sprite.name);
        Assert.True(Active("Canvas/SelectLevel/Level1/Star (2)"));
        Assert.False(Active("Canvas/SelectLevel/Level1/Star (3)"));
        Assert.Equal("50", Find("Canvas").transform.Find("MainMenu").Find("GemsText").GetComponent<Text>().text);
        // More gems stays enabled while a rewarded video is ready.
        Assert.True(Find("Canvas").transform.Find("MainMenu").Find("MoreGemsButton").GetComponent<Button>().interactable);
        Assert.Contains("sound: MenuMusic", output.ToString());
    }

    [Fact]
    public void MoreGemsButton_StaysDisabledAndMusicOffWhenSoSet()
    {
        // Music 1 means off, as the settings test shows by pressing SoundOnOff.
        AdNetwork.RewardedVideoReady = false;
        PlayerPrefs.SetInt("Music", 1);
        Play("wait 2.1");
        Assert.False(Find("MoreGemsButton").GetComponent<Button>().interactable);
        Assert.DoesNotContain("sound: MenuMusic", output.ToString());
    }

    [Fact]
    public void PlayAndBack_SwapsPanelsWithSoundsAndEscapeGoesBack()
    {
        // The panels swap with animation: at 0.3 the main menu still shows, and by 0.7 only the
        // select panel shows.
        Play("wait 2.1", "press Menu PlayButtonPressed", "wait 0.3");
        Assert.True(Active("Canvas/MainMenu"));
        Play("wait 0.4");
        Assert.True(Active("Canvas/SelectLevel"));
        Assert.False(Active("Canvas/MainMenu"));
        // Escape on the select panel goes back and shows an interstitial. The whole output order
        // is checked with \r removed, so line endings match.
        Play("key Escape", "wait 0.7");
        Assert.Contains("sound: Click\nsound: Down\nsound: Up\nsound: Down\nad: interstitial\nsound: Up", output.ToString().Replace("\r", ""));
        Assert.True(Active("Canvas/MainMenu"));
        Assert.False(Active("Canvas/SelectLevel"));
    }

    [Fact]
    public void ChooseLevel_LockedStaysUnlockedOpensGameLoading()
    {
        // Level 2 is locked, so its press stays on scene 2 with a click and an ad. Level 1 opens
        // GameLoading and stores CurrentLevel 1.
        Play("wait 2.1", "press Menu SelectLevelButtonPressed 2", "wait 0.1");
        Assert.Equal(2, Host.CurrentScene);
        Assert.Contains("sound: Click\nad: interstitial", output.ToString().Replace("\r", ""));
        Play("press Menu SelectLevelButtonPressed 1", "wait 0.1");
        Assert.Equal(3, Host.CurrentScene);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
    }

    [Fact]
    public void SelectLevelManager_SavesLevelAndLoadsGameWithoutLockCheck()
    {
        // SelectLevelManager skips both the lock check and the loading scene: locked level 3 opens
        // Game directly and spawns its prefab.
        Play("wait 2.1", "press SelectLevelManager SelectLevelButtonPressed 3");
        Assert.Equal(1, Host.CurrentScene);
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.True(Active("Levels/Level3(Clone)"));
    }

    [Fact]
    public void LoadingScreen_FillsToNineTenthsWaitsThenOpensGame()
    {
        // The bar stops at 0.9, and the scene holds between 0.7 and 1.0 seconds more before
        // switching to Game.
        Play("wait 2.1", "press Menu SelectLevelButtonPressed 1", "wait 2.2");
        Assert.Equal(3, Host.CurrentScene);
        Assert.Equal(0.9f, Find("LoadingBar").GetComponent<Image>().fillAmount);
        Play("wait 0.7");
        Assert.Equal(3, Host.CurrentScene);
        Play("wait 0.3");
        Assert.Equal(1, Host.CurrentScene);
    }

    [Fact]
    public void Settings_SoundOffIsStoredAndShownAndLanguageSetsMenuAndGameTexts()
    {
        Play("wait 2.1", "press Menu SettingButtonPressed");
        Assert.True(Active("Canvas/SettingPanel"));
        // SoundOnOff stores Music 1 and swaps the button's On and Off marks and its text.
        Play("press Menu SoundOnOff");
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.True(Active("Canvas/SettingPanel/MusicButton/Off"));
        Assert.False(Active("Canvas/SettingPanel/MusicButton/On"));
        Assert.Equal("Off", TextOf("MusicText"));
        // Picking a language closes the language panel and relabels menu texts at once.
        Play("press Menu LanguagePanelOpenClose", "press Menu CurrentLanguage Deutsche");
        Assert.False(Active("Canvas/SettingPanel/LanguagePanel"));
        Assert.Equal("abspielen", Find("Canvas").transform.Find("MainMenu").Find("PlayText").GetComponent<Text>().text);
        Assert.Equal("Deutsche", TextOf("CurrentLanguageText"));
        Play("press Menu SettingCloseButtonPressed");
        Assert.False(Active("Canvas/SettingPanel"));
        // The chosen language carries into the Game scene: the instruction, the failed text, and
        // the mission heading with the level padded to 02.
        Play("press SelectLevelManager SelectLevelButtonPressed 2", "wait 0.1");
        Assert.Equal("Bitte berühren Sie irgendwo, um fortzufahren.", TextOf("InstructionStatementText"));
        Assert.Equal("Gescheitert", Get<Text>(Level, "FailedText").text);
        Assert.Equal("Mission\n02", TextOf("InstructionHeadingText"));
    }

    [Fact]
    public void GemsLinksAndPopups_VideoGivesGemsPagesOpenPopupsShow()
    {
        // The video adds 20 gems to an empty balance and closes the panel.
        Play("wait 2.1", "press Menu MoreGemsButtonPressed");
        Assert.True(Active("Canvas/RewardedVideoPanel"));
        Play("press Menu MoreGemsYesButtonPressed");
        Assert.Equal(20, PlayerPrefs.GetInt("Gems"));
        Assert.Equal("20", TextOf("GemsText"));
        Assert.False(Active("Canvas/RewardedVideoPanel"));
        // Rate us and privacy policy each open their page, and under construction shows the popup
        // heading.
        Play("press Menu RateUsButtonPressed", "press Menu PrivacyPolicyButtonPressed", "press Menu UnderConstructionButtonPressed");
        Assert.Contains("open: https://example.com/rate-us", output.ToString());
        Assert.Contains("open: https://example.com/privacy-policy", output.ToString());
        Assert.Equal("Under Construction!!", TextOf("HeadingText"));
        // With the popup closed, Escape on the main menu opens the quit popup and shows an
        // interstitial.
        Play("press PopUp SetActive false", "key Escape");
        Assert.False(Active("Canvas/PopUp"));
        Assert.True(Active("Canvas/QuitPopUp"));
        Assert.EndsWith("ad: interstitial", output.ToString().Trim());
    }

    [Fact]
    public void Sounds_OneSoundManagerSurvivesLoadsAndIsSilentWithMusicOff()
    {
        // The SoundManager survives the scene load as the same object, with a single root of that
        // name. With music off, the game plays neither start nor click sounds.
        Play("wait 2.1");
        SoundManager first = Object.FindObjectOfType<SoundManager>();
        Play("press Menu SoundOnOff", "press SelectLevelManager SelectLevelButtonPressed 1", "wait 0.1");
        Assert.Same(first, Object.FindObjectOfType<SoundManager>());
        Assert.Single(Host.Roots, o => o.name == "SoundManager");
        Play("press GameManager BeginningGuideCloseButtonPressed", "press GameManager PauseButtonPressed");
        Assert.DoesNotContain("sound: GameStart", output.ToString());
        Assert.DoesNotContain("sound: Click", output.ToString());
    }

    [Fact]
    public void NextRun_KeepsGemsAndUnlockedLevels()
    {
        // The earned gems and the unlocked level 2 are saved, then Player.Start begins a new run
        // on the same prefs. Gems stay at 20, and level 3 stays locked.
        Play("wait 2.1", "press Menu MoreGemsYesButtonPressed");
        PlayerPrefs.SetInt("Level2Locked", 0);
        PlayerPrefs.Save();
        Player.Start(prefs);
        Play("wait 2.1");
        Assert.Equal("20", TextOf("GemsText"));
        Assert.Equal("UnLockLevelButton", LevelImage(2).sprite.name);
        Assert.Equal("LockLevelButton", LevelImage(3).sprite.name);
    }
}
