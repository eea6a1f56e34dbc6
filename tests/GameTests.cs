/*
 * Sets the saved Day, csc and Ignores, loads cases.json from the working directory and runs typed
 * commands through Program.Run with the console captured. The output is cut into screens at blank
 * lines. Assertions check a screen's printed tree, the clip names played in order, or the values
 * saved afterwards. The saved-values file, Program.cases and Console.Out are process-wide state
 * that each call to Play overwrites.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test plays the example's scenes on example/cases.json from the menu, as a player would.
public class GameTests
{
    /// <summary>
    /// With Serve, screens[2] is the opened day and screens[3] the first case served.
    /// </summary>
    const string Serve = "click Start\nclick NewButton\n";

    // The output cut at each screen: 1 is the menu, n + 1 the screen after the n-th command.
    static string[] Play(int day, int csc, int ignores, string commands, Action<Cases> change = null)
    {
        // Written to the file before the scene is built, so the game reads these values when it
        // starts.
        PlayerPrefs.SetInt("Day", day);
        PlayerPrefs.SetInt("csc", csc);
        PlayerPrefs.SetInt("Ignores", ignores);
        Program.Load("cases.json");
        // Runs after Load and before Run, so an edit here reaches the scene built from
        // Program.cases.
        change?.Invoke(Program.cases);
        var output = new StringWriter();
        Console.SetOut(output);
        Program.Run(new StringReader(commands));
        return output.ToString().Split("\n\n");
    }

    /// <summary>
    /// Collects the clip name after each "plays " prefix from every screen, in order and joined by
    /// spaces.
    /// </summary>
    static string Plays(string[] screens) =>
        string.Join(" ", string.Join("\n", screens).Split('\n').Where(l => l.StartsWith("plays ")).Select(l => l[6..]));

    /// <summary>
    /// Prints as "day csc ignores", with 0 for a missing key.
    /// </summary>
    static string Saved() => $"{PlayerPrefs.GetInt("Day", 0)} {PlayerPrefs.GetInt("csc", 0)} {PlayerPrefs.GetInt("Ignores", 0)}";

    [Fact]
    public void StartOpensTheSavedDayAndNewButtonServesItsCase()
    {
        var screens = Play(1, 0, 0, Serve);
        Assert.Contains("DayText \"Day 1\"\nStrike1 grey\nStrike2 grey\nWork\n  NewButton *", screens[2]);
        Assert.Contains("Line \"Hi, Ada.\"\nNTP\n  NT\n    Name \"Ada\"\n    Line \"I need eggs.\"", screens[3]);
        Assert.Contains("Replies\n  Reply1 *\n  Reply2 *\n  Reply3 *\n  Reply4 *", screens[3]);
    }

    [Fact]
    public void MenuLoopsItsMusicRestartsAndQuits()
    {
        // Intro 5 s, then loop 10 s: by 16 s the loop has started again, which gives three plays.
        // Quit ends the run, so "click Start" gives no screen: there are five screens, the intro
        // line, the menu and one per command up to Quit.
        var screens = Play(3, 5, 1, "wait 16\nclick Restart\nclick Quit\nclick Start");
        Assert.Equal("MenuIntro MenuLoop MenuLoop", Plays(screens));
        Assert.Equal("1 0 0", Saved());
        Assert.Equal(5, screens.Length);
    }

    [Fact]
    public void DayOpensWithItsLabelMusicWorkAndStrikes()
    {
        // Six seconds outlast the 5 s Giris3, so Loop3 follows it.
        var screens = Play(3, 4, 1, "click Start\nwait 6");
        Assert.Equal("MenuIntro Giris3 Loop3", Plays(screens));
        Assert.Contains("DayText \"Day 3\"\nStrike1\nStrike2 grey\nWork\n  NewButton *", screens[3]);
    }

    [Fact]
    public void SellingShowsTheItemsAndScoresThePick()
    {
        var screens = Play(1, 0, 0, Serve + "click Reply1\nhover Item0\nleave Item0\nclick Item2");
        // screens[4] follows Reply1, [5] the hover (scale 0.75 gone from Item0), [6] the leave
        // (scale back) and [7] the pick.
        Assert.Contains("Work\nItem0 Bread scale 0.75 *\nItem1 Milk scale 0.75 *\nItem2 Eggs", screens[4]);
        Assert.Contains("Item0 Bread *", screens[5]);
        Assert.Contains("Item0 Bread scale 0.75 *", screens[6]);
        Assert.Contains("Work\n  NewButton *\nPTP\n  PT\n    Name \"You\"\n    Line \"Here, eggs.\"", screens[7]);
        Assert.Equal("1 1 0", Saved());
        // Day 3 with csc 4: picking Item0 gets "Sorry." and saves one strike, "3 5 1".
        Assert.Contains("Line \"Sorry.\"", Play(3, 4, 0, Serve + "click Reply1\nclick Item0")[5]);
        Assert.Equal("3 5 1", Saved());
    }

    [Fact]
    public void TurningAwayLosesTheCaseAndCountsAStrikeUnlessItIsIgnoreble()
    {
        Assert.Contains("Strike1\nStrike2 grey\nWork\n  NewButton *\nReplies\nPTP\n  PT\n    Name \"You\"\n    Line \"Sorry.\"",
            Play(1, 0, 0, Serve + "click Reply3")[4]);
        Assert.Equal("1 1 1", Saved());
        // Day 1 with csc 1: turning away saves "2 2 0", moving to the next day with no strike.
        Play(1, 1, 0, Serve + "click Reply3");
        Assert.Equal("2 2 0", Saved());
    }

    [Fact]
    public void ReportingMovesOnAndCountsStrikesUnlessTheCaseIsReported()
    {
        Play(3, 4, 0, Serve + "click Reply4");
        Assert.Equal("3 5 0", Saved());
        // Reporting case 5 counts a strike, while case 4 and day 1's csc 1 do not.
        Play(3, 5, 0, Serve + "click Reply4");
        Assert.Equal("4 6 1", Saved());
        Play(1, 1, 0, Serve + "click Reply4");
        Assert.Equal("2 2 0", Saved());
    }

    [Fact]
    public void SecondStrikeShowsFiredSceneWhichResetsProgress()
    {
        // Case 5 is the last of day 3: the fired ending stays up instead of the next day.
        var screens = Play(3, 5, 1, Serve + "click Reply3\nclick FiredScene");
        Assert.Contains("FiredScene *", screens[4]);
        Assert.StartsWith("Menu\n", screens[5]);
        Assert.Equal("1 0 0", Saved());
    }

    [Fact]
    public void SecondCaseEndsTheDayAndOpensTheNext()
    {
        var screens = Play(1, 1, 0, Serve + "click Reply1\nclick Item0");
        Assert.EndsWith("Giris1 Giris2", Plays(screens));
        Assert.Contains("DayText \"Day 2\"\nStrike1 grey\nStrike2 grey\nPolice *", screens[5]);
        Assert.Equal("2 2 0", Saved());
    }

    [Fact]
    public void PoliceVisitOpensDayTwoThenWorkResumes()
    {
        var screens = Play(2, 2, 0, "click Start\nclick Police\nclick PoliceReply2\nclick NewButton");
        Assert.DoesNotContain("Work", screens[2]);
        Assert.Contains("Replies\n  PoliceReply1 *\n  PoliceReply2 *", screens[3]);
        Assert.Contains("Line \"Call us if he returns.\"", screens[4]);
        Assert.Contains("Line \"Hi, Cem.\"", screens[5]);
    }

    [Theory]
    [InlineData(4, "friend")]
    [InlineData(5, "Boss")]
    public void FriendAndBossCloseBackToTheCounter(int day, string visitor)
    {
        // csc is 6 for day 4 and 8 for day 5.
        var screens = Play(day, day * 2 - 2, 0, "click Start\nclick " + visitor);
        Assert.Contains("Strike2 grey\n" + visitor + " *\nPTP", screens[2]);
        Assert.Contains("Strike2 grey\nWork\n  NewButton *\nPTP", screens[3]);
    }

    [Fact]
    public void MafiaCaseEndsGoodDeadOrAtTheMenu()
    {
        const string toMafia = Serve + "click Reply1\nclick Item2\nclick Mafia\n";
        var screens = Play(6, 10, 0, toMafia + "click MafiaReply1\nclick Item4");
        Assert.Equal("MenuIntro Giris6 mafiachoice", Plays(screens));
        // With toMafia, screens[6] follows Mafia, [7] the reply and [8] the pick.
        Assert.Contains("Item3 Crate scale 0.75 *\nItem4 Safe scale 0.75 *", screens[7]);
        Assert.Contains("Line \"Smart choice.\"\nGoodScene *", screens[8]);
        Assert.Contains("DeadScene *", Play(6, 10, 0, toMafia + "click MafiaReply1\nclick Item0")[8]);
        Assert.Contains("Line \"Too bad.\"\nDeadScene *", Play(6, 10, 0, toMafia + "click MafiaReply2")[7]);
        Assert.StartsWith("Menu\n", Play(6, 10, 0, toMafia + "click MafiaReply3")[7]);
    }

    [Fact]
    public void ExitKeepsProgress()
    {
        Assert.StartsWith("Menu\n", Play(1, 0, 0, Serve + "click Reply1\nclick Item2\nclick Exit")[6]);
        Assert.Equal("1 1 0", Saved());
    }

    [Fact]
    public void TextsWithNoSentencesTypesNothingAndShowsNoReplies()
    {
        // Empties the first case's text1 sentences after Load, so the player's line types nothing
        // and no Replies appear.
        var screens = Play(1, 0, 0, Serve, cases => cases.cs[0].text1.sentences = new string[0]);
        Assert.Contains("Name \"You\"\n    Line \"\"\nNTP\nExit", screens[3]);
    }
}
