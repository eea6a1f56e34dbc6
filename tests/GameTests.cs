using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test plays the example's scenes on example/cases.json from the menu, as a player would.
public class GameTests
{
    const string Serve = "click Start\nclick NewButton\n";

    // The output cut at each screen: 1 is the menu, n + 1 the screen after the n-th command.
    static string[] Play(int day, int csc, int ignores, string commands, Action<Cases> change = null)
    {
        PlayerPrefs.SetInt("Day", day);
        PlayerPrefs.SetInt("csc", csc);
        PlayerPrefs.SetInt("Ignores", ignores);
        Program.Load("cases.json");
        change?.Invoke(Program.cases);
        var output = new StringWriter();
        Console.SetOut(output);
        Program.Run(new StringReader(commands));
        return output.ToString().Split("\n\n");
    }

    [Fact]
    public void StartOpensTheSavedDayAndNewButtonServesItsCase()
    {
        var screens = Play(1, 0, 0, Serve);
        Assert.Contains("DayText \"Day 1\"\nStrike1 grey\nStrike2 grey\nWork\n  NewButton *", screens[2]);
        Assert.Contains("Line \"Hi, Ada.\"\nNTP\n  NT\n    Name \"Ada\"\n    Line \"I need eggs.\"", screens[3]);
        Assert.Contains("Replies\n  Reply1 *\n  Reply2 *\n  Reply3 *\n  Reply4 *", screens[3]);
    }
}
