/*
 * Plays the game scene, index 2, through Play to check the pause, win, loss and replay flows. Each
 * test checks which of the four canvases is enabled, the time scale, the stars saved per level and
 * which scene ends up loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class GameTests
{
    /// <summary>
    /// Passes only when the named canvas is the single enabled one of the four; a name outside the
    /// list expects all four to be disabled.
    /// </summary>
    static void OnlyCanvas(string shown)
    {
        foreach (var canvas in new[] { "GameCanvas", "WinCanvas", "LoseCanvas", "PauseCanvas" })
            Assert.Equal(canvas == shown, Get<Canvas>(canvas).enabled);
    }

    [Fact]
    public void GameStartsWithSavedLevelOnlyTheGameCanvasAndTimeRunning()
    {
        Assert.Contains("Loaded level id = 2", Open(2, ("selectedLevel", 2)));
        OnlyCanvas("GameCanvas");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestartsIt()
    {
        Open(2);
        // Gas is held after pausing, so its input staying at 0 shows the pedal does not build up
        // while time is stopped.
        Run("tap Game BtnPauseOn", "hold Gas", "wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, Get<RCCUIController>("Gas").input);
        OnlyCanvas("PauseCanvas");
        Run("tap Game BtnPauseOff", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Get<RCCUIController>("Gas").input > 0);
        OnlyCanvas("GameCanvas");
    }

    [Fact]
    public void WinKeepsTheBestStarsAndOpensTheNextLevel()
    {
        Open(2, ("selectedLevel", 0));
        // FinishLevel 3 wins with three stars, and the output must show the ad placement named
        // video.
        Assert.Contains("Ad shown: video", Run("tap Game FinishLevel 3"));
        OnlyCanvas("WinCanvas");
        Assert.Equal("3 stars", Get<Image>("WinStars").sprite.name);
        // A later one-star win of the same level must leave the saved 3. lvl_1 moving from the
        // default -1 to 0 shows that the next level was opened with no stars.
        Run("tap Game FinishLevel 1");
        Assert.Equal(3, PlayerPrefs.GetInt("lvl_0", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("lvl_1", -1));
        Run("tap Game BtnMainMenu", "wait 0.1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal("open", Get<gfMenu>("Menu").lvlBtns[1].GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void LossShowsTheLoseCanvasAndOpensNothing()
    {
        Open(2);
        // -1 reports a loss. lvl_1 still reading the default -1 shows that no level was opened.
        Run("tap Game FinishLevel -1");
        OnlyCanvas("LoseCanvas");
        Assert.Equal(-1, PlayerPrefs.GetInt("lvl_1", -1));
    }

    [Fact]
    public void ReplayReloadsTheGameScene()
    {
        Open(2);
        var before = Find("Game");
        Run("tap Game BtnPauseOn", "tap Game BtnReplay", "wait 0.1");
        Assert.Equal(2, Application.loadedLevel);
        // This relies on Unity's Object equality, which reports a destroyed object as null, so the
        // reload must have destroyed the old Game object.
        Assert.True(before == null);
        Assert.NotNull(Find("Game"));
        Assert.Equal(1, Time.timeScale);
    }
}
