/*
 * Checks the scenes around play and the small objects in them: the menu's start and exit, the end
 * screens' restart and quit, the layer cube, spinner, billboard, shuffler, health bar and clock.
 * Each result is read back from what show prints.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void MenuStartsTheGameAndExitQuits()
    {
        Assert.Contains("RepairTwoPlayers at", Play.MainScene("show"));
        // Exit from the menu leaves the show after it printing nothing.
        Assert.Equal("", Play.Run("call UIManager.Exit", "show"));
    }

    [Fact]
    public void EndScreensRestartInTheMenuOrQuit()
    {
        var output = Play.MainScene("call WinScreenLogic.RestartGame", "1", "show");
        Assert.EndsWith("Menu at (0.00, 0.00, 0.00) rotation (0.00, 0.00, 0.00)\n", output.Replace("\r", ""));
        Assert.DoesNotContain("Player1 at", output.Substring(output.LastIndexOf("Menu at")));
        Assert.DoesNotContain("Menu at", Play.MainScene("call LooseScreenLogic.ExitGame", "1", "show"));
    }

    [Fact]
    public void WAndSMoveTheCubeBetweenLayersAndFadeItsColour()
    {
        var back = Play.Shown(Play.MainScene("1 W", "100", "show"), "LayerCube");
        Assert.StartsWith("LayerCube at (2.50, 1.00, -12.00)", back);
        Assert.Contains("_Color RGBA(0.200, 0.200, 0.200, 1.000)", back);
        // Three S presses, each followed by an idle frame, bring the cube to the front layer at x
        // 8.5 in full white.
        var front = Play.Shown(Play.MainScene("1 S", "1", "1 S", "1", "1 S", "100", "show"), "LayerCube");
        Assert.StartsWith("LayerCube at (8.50, 1.00, -12.00)", front);
        Assert.Contains("_Color RGBA(1.000, 1.000, 1.000, 1.000)", front);
    }

    [Fact]
    public void SpinnerTurnsItsSpeedInDegreesASecond()
    {
        Assert.StartsWith("Spinner at (0.00, 1.00, -7.00) rotation (0.00, 0.00, 90.00)", Play.Shown(Play.MainScene("50", "show"), "Spinner"));
    }

    [Fact]
    public void BillboardFacesTheWayTheCameraLooks()
    {
        Assert.StartsWith("Billboard at (0.00, 2.00, -7.00) rotation (50.00, 0.00, 0.00)", Play.Shown(Play.MainScene("1", "show"), "Billboard"));
    }

    [Fact]
    public void ShufflerShufflesBothArraysOnce()
    {
        var shown = Play.Shown(Play.MainScene("1", "show"), "Shuffler");
        var ints = shown.Split("TestArrayInt = [")[1].Split(']')[0].Split(", ");
        Assert.NotEqual("1 2 3 4 5 6 7 8", string.Join(" ", ints));
        // Sorting the strings is enough because every entry is one digit, so text order equals
        // number order.
        Assert.Equal("1 2 3 4 5 6 7 8", string.Join(" ", System.Linq.Enumerable.OrderBy(ints, i => i)));
        // The colour array still holds four entries, counted by the RGBA prefix each one prints.
        Assert.Equal(4, shown.Split("TestArrayColor = [")[1].Split("RGBA").Length - 1);
    }

    [Fact]
    public void HealthBarFillFollowsItsValue()
    {
        Assert.Contains("fill 0.4 ", Play.Shown(Play.MainScene("set HealthBarLogic.Value 0.4", "1", "show"), "Bar"));
    }

    [Fact]
    public void ClockShowsWholeMinutesAndSeconds()
    {
        Assert.Contains("text 00:03", Play.Shown(Play.MainScene("175", "show"), "TimerText"));
    }
}
