/*
 * Plays the splash scene 0 and the menu scene 1. The tests check the splash delay, the menu's
 * display of saved money, sound and level progress, and moving between the main and level menus.
 * They also cover the sound toggle, rewarded and interstitial ads, store links, exit, and the
 * promoted banner.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void SplashLoadsTheMenuAfterItsDelay()
    {
        Open(0);
        // The splash waits about two seconds: scene 0 is still loaded at 1.9 s and the menu scene
        // 1 is loaded by 2.1 s.
        Run("wait 1.9");
        Assert.Equal(0, Application.loadedLevel);
        Run("wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void MenuShowsSavedMoneySoundAndLevels()
    {
        // snd 0 means sound off. Level 0 is saved with 2 stars and level 1 with 0 stars, while
        // level 2 has no key and must show as locked.
        Open(1, ("money", 42), ("snd", 0), ("lvl_0", 2), ("lvl_1", 0));
        Assert.True(Get<Canvas>("MainMenu").enabled);
        Assert.False(Get<Canvas>("LevelMenu").enabled);
        Assert.Equal("42", Label("Money"));
        Assert.Equal("42", Label("MoneyShadow"));
        Assert.Null(Find("SndOn"));
        Assert.NotNull(Find("SndOff"));
        Assert.Equal(0, Get<AudioSource>("Click").volume);
        Assert.Null(Find("BtnStore"));
        var levels = Get<gfMenu>("Menu").lvlBtns;
        Assert.Equal("open", levels[0].GetComponent<Image>().sprite.name);
        Assert.Equal("2 stars", levels[0].transform.FindChild("star").GetComponent<Image>().sprite.name);
        Assert.Equal("0 stars", levels[1].transform.FindChild("star").GetComponent<Image>().sprite.name);
        Assert.Equal("lock", levels[2].GetComponent<Image>().sprite.name);
        // A locked level shows no number and hides its star.
        Assert.Equal("", levels[2].transform.FindChild("lvl_num").GetComponent<Text>().text);
        Assert.False(levels[2].transform.FindChild("star").gameObject.activeSelf);
        Run("wait 0.1");
        // After 0.1 s the add-money button must already be scaled above 1.05, so it is animated as
        // soon as the menu opens.
        Assert.True(Find("BtnAddMoney").transform.localScale.x > 1.05f);
    }

    [Fact]
    public void PlayOpensTheLevelMenuWhereOnlyAnOpenLevelLoadsTheGame()
    {
        Open(1, ("lvl_1", 0));
        Run("tap Menu BtnPlay");
        Assert.True(Get<Canvas>("LevelMenu").enabled);
        Assert.False(Get<Canvas>("MainMenu").enabled);
        Run("tap Menu BtnMainMenu");
        Assert.True(Get<Canvas>("MainMenu").enabled);
        Assert.False(Get<Canvas>("LevelMenu").enabled);

        // Level 2 has no saved value, so tapping it must keep the menu scene loaded.
        Run("tap Menu LevelOpenById 2", "wait 0.1");
        Assert.Equal(1, Application.loadedLevel);
        // Setting level 1's in-memory stars to 3 before opening it shows that opening a level
        // writes playerInfo back: lvl_1 goes from 0 to 3, and selectedLevel records the id.
        Get<gfMenu>("Menu").playerInfo.levels[1] = 3;
        Run("tap Menu LevelOpenById 1", "wait 0.1");
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("selectedLevel", 0));
        Assert.Equal(3, PlayerPrefs.GetInt("lvl_1", 0));
    }

    [Fact]
    public void PlayWithoutLevelsLoadsTheGame()
    {
        Open(1);
        // With hasLevels off, Play skips the level menu and loads the game directly.
        Get<gfMenu>("Menu").hasLevels = false;
        Run("tap Menu BtnPlay", "wait 0.1");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void SoundButtonTurnsSoundOffAndOn()
    {
        Open(1);
        Run("tap Menu BtnSnd");
        Assert.Equal(0, PlayerPrefs.GetInt("snd", 1));
        // Turning sound off mutes the click source by setting its volume to 0, not by disabling
        // it.
        Assert.Equal(0, Get<AudioSource>("Click").volume);
        Assert.NotNull(Find("SndOff"));
        Assert.Null(Find("SndOn"));
        Run("tap Menu BtnSnd");
        Assert.Equal(1, PlayerPrefs.GetInt("snd", 0));
        Assert.Equal(1, Get<AudioSource>("Click").volume);
        Assert.NotNull(Find("SndOn"));
    }

    [Fact]
    public void RewardedAdAddsMoney()
    {
        Open(1, ("money", 10));
        Assert.Contains("Ad shown: rewardedVideo", Run("tap Menu BtnAddMoney"));
        // A finished rewarded ad adds 50, so 10 becomes 60 in both labels and in PlayerPrefs.
        Assert.Equal("60", Label("Money"));
        Assert.Equal("60", Label("MoneyShadow"));
        Assert.Equal(60, PlayerPrefs.GetInt("money", 0));

        // The ad result is read from AD_RESULT at each Show. A skipped ad must not pay, so money
        // stays at 60, and Open clears the setting for the next test.
        Environment.SetEnvironmentVariable("AD_RESULT", "Skipped");
        Run("tap Menu BtnAddMoney");
        Assert.Equal("60", Label("Money"));
    }

    [Fact]
    public void InterstitialAdShowsOnceFiveSecondsAfterTheMenuOpens()
    {
        Open(1);
        // No interstitial appears in the first 4.9 s, and exactly one appears in the next 20 s, so
        // it shows once, about 5 s after the menu opens.
        Assert.DoesNotContain("Ad shown: video", Run("wait 4.9"));
        Assert.Single(Regex.Matches(Run("wait 20"), "Ad shown: video"));
    }

    [Fact]
    public void StoreAddressesAndExit()
    {
        Open(1);
        Assert.Contains("OpenURL market://details?id=com.example.farmgame", Run("tap Menu BtnReviewApp"));
        Assert.Contains("OpenURL market://search?q=pub:ExampleGames", Run("tap Menu BtnMoreApps"));
        // Exit is seen through Program.quit, which Open resets before each test.
        Run("tap Menu BtnExit");
        Assert.True(Program.quit);
    }

    [Fact]
    public void BannerShowsAndOpensThePromotedApp()
    {
        Open(1);
        Run("wait 0.1");
        Assert.True(Get<Canvas>("Banner").enabled);
        var sprite = Get<Image>("BannerImg").sprite;
        // The banner sprite's file name is the promoted app's id. Id 1 must be 320 wide and any
        // other id 300. The app to open is read from stubs/banner/link/<id>.txt, four folders
        // above the working directory.
        string id = Path.GetFileNameWithoutExtension(sprite.name);
        Assert.Equal(id == "1" ? 320 : 300, sprite.texture.width);
        string app = File.ReadAllText("../../../../stubs/banner/link/" + id + ".txt");
        // The trailing newline makes the match cover the whole app id rather than a prefix, and
        // the tap must also hide the banner.
        Assert.Contains("OpenURL market://details?id=" + app + "\n", Run("tap Menu BtnBanner"));
        Assert.False(Get<Canvas>("Banner").enabled);
    }
}
