/*
 * Tests the game only through Program.Open and Program.Do, checking the screen text they return.
 * Things turns the fruit lines into a bomb flag and a pixel place. Slice waits in 0.04-second
 * steps until one wanted thing is alone high on screen, then presses and releases on it. The
 * engine's state is static, so each test reopens the start scene before using it.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// One class, so that no two tests run at once: the engine's state is static.
public class GameTests
{
    static string Do(string line) => Program.Do(line);

    /// <summary>
    /// Reads each "\nName at x y" line from Show, counting a thing as a bomb only when it is named
    /// exactly FruitBoom(Clone).
    /// </summary>
    static (bool bomb, int x, int y)[] Things(string seen) => Regex.Matches(seen, @"\n(\S+) at (-?\d+) (-?\d+)").Select(m => (m.Groups[1].Value == "FruitBoom(Clone)", int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value))).ToArray();

    // Cuts a bomb or a fruit once it flies high with nothing else above the bottom of the screen.
    static string Slice(bool bomb)
    {
        // 5000 tries of 0.04 s allow 200 seconds of game time before giving up.
        for (int i = 0; i < 5000; i++)
        {
            var things = Things(Do("wait 0.04"));
            var target = things.FirstOrDefault(t => t.bomb == bomb && t.y > 120);
            // A missing target is the default with y = 0, so it fails here. Also requiring exactly
            // one thing above 20 pixels means the cut can hit only the target.
            if (target.y > 120 && things.Count(t => t.y > 20) == 1)
            {
                // The press moves the blade onto the target, and the release ends the cut one
                // frame later.
                Do($"down {target.x} {target.y}");
                var seen = Do("up");
                // After the cut, nothing may still be above 40 pixels, so the target must be gone.
                Assert.DoesNotContain(Things(seen), t => t.y > 40);
                return seen;
            }
        }
        throw new TimeoutException();
    }

    [Fact]
    public void MenuAndGameOpenWithMusicAndPopups()
    {
        // Starts from a stored 0 so the test can check that opening the menu sets the music flag
        // to 1 and plays.
        PlayerPrefs.SetInt("isMusicOn", 0);
        Assert.Equal("music on, playing", Program.Open());
        Assert.Equal(1, PlayerPrefs.GetInt("isMusicOn"));
        Assert.StartsWith("SettingPopup", Do("click openSetting"));
        Assert.StartsWith("music", Do("click closeSetting"));
        Assert.Equal("music off, paused", Do("click ToggleMusic"));
        Assert.Equal("music on, playing", Do("click ToggleMusic"));
        // The game scene starts with score 0, three lives and the blade at screen centre, world
        // (0, 0).
        Assert.Equal("Score: 0 | lives: 3 | music on, playing | blade at 400 300", Do("click ChangeToMainGame"));
        Assert.Contains("PausePopup", Do("click openPause"));
        Assert.DoesNotContain("Popup", Do("click closePause"));
        Assert.Contains("off, paused", Do("click ToggleMusic"));
        Assert.Contains("on, playing", Do("click ToggleMusic"));
        Do("click ChangeToStart");
        Do("click ToggleMusic");
        Assert.Contains("off, paused", Do("click ChangeToMainGame"));
    }

    [Fact]
    public void ThrownThingsPassAReleasedBladeBombsLoseAndFruitWinsAfterHome()
    {
        Program.Open();
        Do("click ChangeToMainGame");
        Do("down 400 120");
        Assert.EndsWith("blade at 400 130, cutting", Do("move 400 130"));
        Assert.EndsWith("blade at 400 130", Do("up"));
        // No thrown thing is expected in the first 0.9 seconds of play, but one is expected within
        // the next 1.1.
        Assert.DoesNotContain("Clone", Do("wait 0.9"));
        Assert.Contains("Clone", Do("wait 1.1"));
        var seen = Do("wait 30");
        Assert.StartsWith("Score: 0 | lives: 3 | music", seen);
        Assert.InRange(Things(seen).Length, 1, 9);
        Assert.StartsWith("Score: 0 | lives: 2 | music", Slice(true));
        Assert.StartsWith("Score: 0 | lives: 1 | music", Slice(true));
        Assert.StartsWith("Score: 0 | lives: 0 | LosePopup", Slice(true));
        // After a loss, more score must neither show a win nor spawn more things.
        GameManager.Instance.AddScore(30);
        Assert.DoesNotMatch("Clone|Win", Do("wait 2.3"));
        Assert.Equal("music on, playing", Do("click ChangeToStart"));
        Do("click ChangeToMainGame");
        for (int score = 5; score < 30; score += 5)
        {
            Assert.StartsWith($"Score: {score} | lives: 3 | music", Slice(false));
        }
        Assert.StartsWith("Score: 30 | lives: 3 | WinPopup", Slice(false));
        // After a win, losing a life must neither change the lives shown nor spawn more things.
        GameManager.Instance.LoseLife();
        Assert.DoesNotMatch("Clone|lives: 2", Do("wait 2.3"));
    }

    [Fact]
    public void ScoreBoardShowsTheWinAtThirty()
    {
        // Builds the score board by hand outside any scene; it stays in the engine's objects until
        // the next scene load.
        var board = new GameObject("Board").AddComponent<ScoreManager>();
        board.scoreText = board.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
        board.winConditionLabel = new GameObject("Label");
        board.youwinTable = new GameObject("Table");
        board.youwinTable.SetActive(false);
        board.IncreaseScore(25);
        Assert.Equal("Score: 25", board.scoreText.text);
        board.IncreaseScore(10);
        Assert.Equal("Score: 30", board.scoreText.text);
        Assert.False(board.winConditionLabel.activeSelf);
        Assert.True(board.youwinTable.activeSelf);
    }
}
