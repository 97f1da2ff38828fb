/*
 * Drives the game headlessly through Program: Boot writes level and tip saves into a fresh temp
 * folder and restarts, Do sends text commands, and Screen reads back the rendered scene as text.
 * Console output is captured in log, so the tests can check ad and share messages and the
 * missing-language warning. TapThrough and PlayEndlessUntilLoss play boards by parsing row lines
 * for '*' cells. Test parallelization is turned off because Console.SetOut, the LevelCreator and
 * InfiniteLevelManager singletons, Time.timeScale and Application.systemLanguage are shared by the
 * whole process.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the example's scenes and commands, with the saves in a folder of its own.
/// </summary>
public class GameTests : IDisposable {
    /// <summary>
    /// Each test instance gets its own save folder, named with a GUID in "N" format (32 hex digits,
    /// no hyphens), so saves from one test never reach another.
    /// </summary>
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "tilegame-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Kept so Dispose can put the real console back after the constructor redirects it.
    /// </summary>
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    public GameTests() {
        // From here on, everything the game prints goes into log, which tests search for lines
        // such as "Ads: interstitial shown".
        Console.SetOut(log);
    }

    public void Dispose() {
        Console.SetOut(console);
        // The recursive delete removes every save file the test wrote.
        Directory.Delete(dataPath, true);
    }

    // Boots into the menu with levels up to savedLevel open
    void Boot(int savedLevel = 1, bool tipsSeen = true) {
        // The first start only creates the singletons; the second start reloads the saves written
        // in between, so the menu reflects them.
        Program.Start(dataPath);
        // currentLevel is set one below savedLevel: Boot(3) stores 2, and the menu then shows
        // /Levels/3 open and /Levels/4 locked.
        LevelCreator.instance.currentLevel = savedLevel - 1;
        LevelCreator.instance.SaveLevel();
        if (tipsSeen) {
            LevelCreator.instance.SaveTip();
            PlayerPrefs.SetInt("TipInfinite", 0);
        }
        Program.Start(dataPath);
    }

    string Do(params string[] commands) {
        // Output of each command is concatenated, so an empty result means none of the commands
        // printed anything, which tests use to show a click or tap had no effect.
        return string.Concat(commands.Select(Program.Do));
    }

    string Screen {
        // The trailing newline lets assertions end a pattern with "\n" even when it matches the
        // last displayed line.
        get { return string.Join("\n", Program.Display()) + "\n"; }
    }

    // Taps the first touchable tile of the board until none is left; gives the number of taps
    int TapThrough() {
        int taps = 0;
        // A board row is a line with an optional space, the row number, a space and at least one
        // '*' after it. Cells are two characters wide and start at index 3, so for " 1 *   *" the
        // first '*' is at index 3, giving "tap 0 1". Only the first such row and its first '*' are
        // tapped on each pass, and the loop stops once no row has a '*'.
        for (Match row; (row = Program.Display().Select(line => Regex.Match(line, @"^ ?(\d+) .*\*")).FirstOrDefault(m => m.Success)) != null; taps++)
            Do("tap " + (row.Value.IndexOf('*') - 3) / 2 + " " + row.Groups[1].Value);
        return taps;
    }

    // Plays endless rounds, on to the next after each win, until one is lost; gives the taps of them all
    int PlayEndlessUntilLoss() {
        int taps = TapThrough();
        // The 30-round cap stops the loop even if a loss never appears.
        for (int round = 0; round < 30 && !Screen.Contains("You lose!"); round++) {
            // After a win in endless mode, the retry button starts the next round.
            Do("click /EndPanel/MenuArea/Horizontal/RetryButton");
            taps += TapThrough();
        }
        return taps;
    }

    [Fact]
    public void TextsFallBackToEnglishAndUnknownKeyIsEmpty() {
        SystemLanguage language = Application.systemLanguage;
        // Set before Boot so the language is read at start-up, and restored in finally so a failed
        // Boot still leaves the global value as it was.
        Application.systemLanguage = SystemLanguage.Japanese;
        try {
            Boot();
        } finally {
            Application.systemLanguage = language;
        }
        Assert.Contains("Langs/Japanese doesn't exists", log.ToString());
        Do("click /Levels/1");
        // With no Japanese texts present, the quit button shows the English word.
        Assert.Equal("Quit", GameObject.Find("/EndPanel/MenuArea/Horizontal/QuitButton/Text").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("", Language.Instance.GetLang("NoSuchKey"));
    }

    [Fact]
    public void LevelFileHoldingAnotherTypeIsRefused() {
        Boot();
        // Boot with tips seen has written tip.dat, so gameLevel.dat now holds a serialized tip
        // instead of a level.
        File.Copy(Path.Combine(dataPath, "tip.dat"), Path.Combine(dataPath, "gameLevel.dat"), true);
        Assert.Throws<SerializationException>(() => LevelCreator.instance.LoadLevel(false));
    }

    [Fact]
    public void BootOpensMenuWithSavedLevelsOpen() {
        Boot(3);
        string screen = Screen;
        Assert.Contains("scene Menu\n", screen);
        Assert.Contains("[button] /Levels/0\n", screen);
        Assert.Contains("[button] /Levels/3\n[button] /Levels/4 locked\n", screen);
        Assert.Contains("[shown] /Levels/3 isScale\n", screen);
        Assert.DoesNotContain("/HighScore", screen);
        Assert.Contains("Ads: banner requested\nAds: interstitial requested\n", log.ToString());
    }

    [Fact]
    public void LockedLevelButtonStartsNothing() {
        Boot();
        // Level 2 is locked after Boot(), and /Levels/0 prints nothing here either.
        Assert.Equal("", Do("click /Levels/2", "click /Levels/0"));
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void ClearedLevelWinsSavesAndGoesOn() {
        Boot();
        Do("click /Levels/1", "tap 0 0", "tap 1 0", "tap 0 1", "tap 1 1");
        Assert.Contains("/EndPanel/MenuArea/WinLostText: You win!\n", Screen);
        // Winning level 1 saves progress, so loading the level save now returns 2.
        Assert.Equal(2, LevelCreator.instance.LoadLevel(false));
        Do("click /EndPanel/MenuArea/Horizontal/RetryButton");
        Assert.Contains("Ads: interstitial shown", log.ToString());
        // Row 1 of the next board has touchable cells at columns 0 and 2.
        Assert.Contains(" 1 *   *\n", Screen);
    }

    [Fact]
    public void StuckLevelLosesAndQuitsToMenu() {
        Boot(2);
        // These four taps leave the board with no legal move while 4 tiles remain.
        Do("click /Levels/2", "tap 0 0", "tap 1 0", "tap 2 1", "tap 2 0");
        Assert.Contains("/EndPanel/MenuArea/WinLostText: You lose!\n", Screen);
        Assert.Contains("/EndPanel/MenuArea/ResultText: Tiles left: 4 / Take every tile to win.\n", Screen);
        Assert.Equal(2, LevelCreator.instance.LoadLevel(false));
        Do("click /EndPanel/MenuArea/Horizontal/QuitButton");
        Assert.Contains("Ads: interstitial shown", log.ToString());
        Assert.Contains("scene Menu\n", Screen);
    }

    [Fact]
    public void TapOnUntouchableTileChangesNothing() {
        Boot(3);
        Do("click /Levels/3", "tap 0 0");
        Assert.Equal("", Do("tap 2 2"));
    }

    [Fact]
    public void WinningLastLevelTurnsOnEndless() {
        Boot(5);
        // This tap order clears every tile of level 5.
        Do("click /Levels/5", "tap 0 0", "tap 0 1", "tap 0 2", "tap 0 3", "tap 1 2", "tap 1 3", "tap 2 3",
           "tap 3 3", "tap 3 2", "tap 2 1", "tap 1 0", "tap 2 0", "tap 3 0", "tap 3 1");
        Assert.Contains("You win!", Screen);
        Assert.True(LevelCreator.instance.isInfinite);
        Do("click /EndPanel/MenuArea/Horizontal/RetryButton");
        Assert.Contains("/HUDCanvas/TopGameObject/RequiredText: (5)\n", Screen);
    }

    [Fact]
    public void EndlessLossSavesBestScoreThatMenuShowsAndShares() {
        Boot(2);
        Do("click /Levels/0");
        // The score expected on screen equals the total taps over all endless rounds.
        int score = PlayEndlessUntilLoss();
        Assert.Contains("/EndPanel/MenuArea/ScoreText: New best score: " + score + "\n", Screen);
        Do("click /EndPanel/MenuArea/ShareButton", "click /EndPanel/MenuArea/Horizontal/QuitButton");
        Assert.Contains("/HighScore/Text: Share: " + score + "\n", Screen);
        Do("click /HighScore");
        // The share button on the end panel and the menu's /HighScore button each log one share
        // line, so two are expected.
        Assert.Equal(2, Regex.Matches(log.ToString(), "Share: My new best score is " + score + " points").Count);
    }

    [Fact]
    public void TipsOpenOnFirstPlayOnly() {
        // Skipping SaveTip makes this count as a first play, so the tips open.
        Boot(1, false);
        Do("click /Levels/1");
        Assert.Contains("[shown] /TipCanvas/FirstTip isShow\n", Screen);
        Assert.Contains("board (hidden)", Screen);
        Assert.Contains("[button] /HUDCanvas/ShowTipsButton hidden\n", Screen);
        Assert.Equal(0, Time.timeScale);
        Do("click /TipCanvas/FirstTip/Panel/ButtonArea/NextButton");
        Assert.Contains("[shown] /TipCanvas/SecondTip isShow\n", Screen);
        Do("key Escape");
        Assert.DoesNotContain("TipCanvas", Screen);
        Assert.Contains("board: ", Screen);
        Assert.Equal(1, Time.timeScale);
        // Opening tips twice in a row must still leave just one tip canvas.
        Do("click /HUDCanvas/ShowTipsButton", "send /HUDCanvas ShowTip");
        Assert.Single(GameObject.FindGameObjectsWithTag("TipCanvas"));
        // After a restart through the pause menu, the tips stay closed because they were already
        // seen.
        Do("key Escape", "click /HUDCanvas/TopGameObject/Button", "click /GameMenu1Canvas/Panel/MenuArea/RestartButton",
           "click /AckMenuCanvas/Panel/MenuArea/YesButton");
        Assert.Contains("scene Game\n", Screen);
        Assert.DoesNotContain("TipCanvas", Screen);
    }

    [Fact]
    public void PauseMenuStopsTimeAndQuitAsksFirst() {
        Boot();
        Do("click /Levels/1", "click /HUDCanvas/TopGameObject/Button");
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("[shown] /GameMenu1Canvas isShown\n", Screen);
        Do("click /GameMenu1Canvas/Panel/MenuArea/ResumeButton");
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("GameMenu1Canvas", Screen);
        Do("click /HUDCanvas/TopGameObject/Button", "click /GameMenu1Canvas/Panel/MenuArea/QuitButton");
        Assert.Contains("/AckMenuCanvas/Panel/MenuArea/Text: Quit to the menu? This round will be lost.\n", Screen);
        Do("click /AckMenuCanvas/Panel/MenuArea/YesButton");
        Assert.Contains("scene Menu\n", Screen);
        // Quitting from the pause menu must reset the time scale to 1, or the menu would stay
        // frozen.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ResetsPutSavesBackToFirstState() {
        Boot(3);
        Do("click /Levels/0");
        InfiniteLevelManager.Instance.lastGameIScore = 7;
        InfiniteLevelManager.Instance.SaveMaxScore();
        // Each Fake message resets one save: level, tip, best score and endless tip flag. The four
        // assertions below check their first-state values.
        Do("send /LevelCreator SaveFake", "send /LevelCreator SaveFakeTip", "send /InfiniteLevelManager SaveFakeScore",
           "send /InfiniteLevelManager SaveFakeTipInfinite");
        Assert.Equal(1, LevelCreator.instance.LoadLevel(false));
        Assert.True(LevelCreator.instance.LoadTip());
        Assert.Equal(0, InfiniteLevelManager.Instance.LoadMaxScore());
        Assert.Equal(1, InfiniteLevelManager.Instance.LoadTipInfinite());
    }
}
