/*
 * Drives the repair stations from the players' side: the key-sequence station, the one- and
 * two-player terminals with their lights, and the emergencies that light terminals. Each test
 * loads MainScene, then helpers build input lines: AtStation, Press, Players and Walk. Private
 * reads non-public fields. Find's place picks among the objects named Timeline and TimelineFill,
 * with 1 for the one-player terminal and 2 for the two-player one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RepairTests
{
    /// <summary>
    /// The field is looked up on the runtime type. GetField gives null for a name not declared
    /// there, including a private field of a base class, and GetValue on that null then throws a
    /// NullReferenceException.
    /// </summary>
    static T Private<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    // Player 1 walks into the key-sequence station, and waits there past CaptureInputTimer.
    static Transform AtStation()
    {
        Play.MainScene("36 Vertical_p1=-1", "12");
        return Play.Find<Movement>("Player1").transform;
    }

    [Fact]
    public void StationTakesItsKeysInOrderThenLetsThePlayerGo()
    {
        var player = AtStation();
        Assert.False(player.GetComponent<Movement>().isMovable);
        // Eleven idle frames between J and K let K count as the next key. In the next test, K one
        // frame after J is ignored.
        var output = Play.Output("1 J", "11", "1 K", "show");
        Assert.Contains("ButtonImage at (-6.00, 0.00, -5.00) rotation (0.00, 0.00, 0.00)\n  Image color RGBA(1.000, 0.000, 0.000, 1.000) fill 1 sprite L", output.Replace("\r", ""));
        Assert.Contains("current Index: 2", output);
        output = Play.Output("11", "1 L", "1", "show");
        Assert.DoesNotContain("RepairStation at", output.Substring(output.LastIndexOf("Main Camera at")));
        // The third key, L, ends the sequence: the station is gone from the show and the player
        // may move again.
        Assert.True(player.GetComponent<Movement>().isMovable);
        Assert.StartsWith("Player1 at (-6.00, 0.00, -1.60)", Play.Shown(Play.Output("20 Vertical_p1=1", "show"), "Player1"));
    }

    [Fact]
    public void StationPenalisesWrongAndLateKeysAndIgnoresEarlyOnes()
    {
        AtStation();
        var station = Play.Find<Repair>();
        Assert.Contains("current Index: 0", Play.Output("1 J", "1 K"));
        // K one frame after J is early: J moves the index to 1 and K costs no penalty.
        Assert.Equal((1, 0), (Private<int>(station, "currentSequenceIndex"), Private<int>(station, "penality")));
        Play.Output("11", "1 L");
        // Eleven frames later L is wrong, since K is due, so the index goes back to 0 and the
        // penalty rises to 1.
        Assert.Equal((0, 1), (Private<int>(station, "currentSequenceIndex"), Private<int>(station, "penality")));
        Play.Output("1", "11", "1 J");
        var slider = Play.Find<Slider>("Timeline");
        var fill = Play.Find<Image>("TimelineFill");
        // (int)(maxValue * 0.5 / Time.step) is the number of frames in half the slider's span.
        Play.Output(((int)(slider.maxValue * 0.5f / Time.step)).ToString());
        Assert.Equal(new Color(1, 0.92f, 0.016f), fill.color);
        Assert.True(slider.value < slider.maxValue * 0.6f);
        Play.Output(((int)(slider.maxValue / Time.step)).ToString());
        // Letting the whole span pass makes the key late: the index goes back to 0 and the penalty
        // becomes 2.
        Assert.Equal((0, 2), (Private<int>(station, "currentSequenceIndex"), Private<int>(station, "penality")));
        Assert.Null(Play.Find<Text>("Debug").text);
        Play.Output("11", "1 K");
        // A wrong K as the third penalty ends the game on the Debug text, which was null until
        // then.
        Assert.Equal("game over", Play.Find<Text>("Debug").text);
    }

    [Fact]
    public void OnePlayerTerminalTakesRepairsAndFailsPastItsDeadline()
    {
        var output = Play.MainScene("36 Vertical_p4=-1", "2", "1 Bumper_p4", "1", "show");
        Assert.Contains("Repaired fom player", output);
        Assert.Contains("AudioSource clip Repair playing True", Play.Shown(output, "RepairOnePlayer"));
        Assert.Contains("Animator IsMoving False, IsRepairing True", Play.Shown(output, "Player4"));
        var slider = Play.Find<Slider>("Timeline", 1);
        Assert.Equal(Private<float>(Play.Find<RepairOnePlayer>(), "sequenceTimer"), slider.maxValue);
        Play.Output(((int)(slider.maxValue * 0.5f / Time.step)).ToString());
        Assert.Equal(new Color(1, 0.92f, 0.016f), Play.Find<Image>("TimelineFill", 1).color);
        Assert.Contains("Repair failed", Play.Output("300"));
    }

    // The held input that gives ButtonStatus[button] (A, B, Y, X) to a player (1 to 4).
    static string Press(int player, int button) => player % 2 == 0
        ? new[] { "Fire1", "Fire2", "Jump", "Fire3" }[button] + "_p" + player
        : new[] { "Fire1_p{0}=-1", "Fire2_p{0}=1", "Fire1_p{0}=1", "Fire2_p{0}=-1" }[button].Replace("{0}", player.ToString());

    // The players (1 to 4) whose colours are lit at the two-player terminal, or those that are not.
    static int[] Players(bool lit)
    {
        var needed = Play.Find<RepairTwoPlayers>().neededColor;
        // A player is kept when whether neededColor contains its colour equals lit. Contains uses
        // Color's default Equals, an exact field match, not the stub's == with its 1e-5 tolerance.
        return Enumerable.Range(1, 4).Where(p => needed.Contains(Play.Find<PlayerInformation>("Player" + p).Color) == lit).ToArray();
    }

    /// <summary>
    /// Each chosen player holds the stick up; after two idle frames, all of them hold repair in one
    /// frame, and then the then line runs. The result is all that these lines printed.
    /// </summary>
    static string Walk(int[] players, string then) =>
        Play.Output(string.Join(" ", players.Select(p => "36 Vertical_p" + p + "=1")).Replace(" 18", ""), "2",
            "1 " + string.Join(" ", players.Select(p => "Bumper_p" + p)), then);

    [Fact]
    public void TwoLitPlayersPressingTogetherCompleteTheSequence()
    {
        Play.MainScene("1");
        var lit = Players(true);
        var terminal = Play.Find<RepairTwoPlayers>();
        // The colours are copied to an array so the old ones survive even if the terminal changes
        // its list in place.
        var lights = terminal.neededColor.ToArray();
        var deadline = Private<float>(terminal, "sequenceTimer");
        Assert.Contains("START COMBO", Walk(lit, "1"));
        // A press is read by the terminal in the frame after it.
        var presses = Private<List<int>>(terminal, "sequence").Select(b => "1 " + Press(lit[0], b) + " " + Press(lit[1], b));
        var output = Play.Output(presses.Append("1").ToArray());
        Assert.Contains("Sequence COMPLETE", output);
        // The combo clock stops, and the timeline shows the new deadline.
        Assert.False(Private<bool>(terminal, "startTimer"));
        Assert.NotEqual(deadline, Private<float>(terminal, "sequenceTimer"));
        Assert.Equal(Private<float>(terminal, "sequenceTimer"), Play.Find<Slider>("Timeline", 2).maxValue);
        Assert.NotEqual(lights, terminal.neededColor);
        Assert.Equal(terminal.neededColor[1], terminal.TerminalCtrl.RightLight.GetComponent<MeshRenderer>().material.GetColor("_EmissionColor"));
    }

    [Fact]
    public void TwoPlayerTerminalPastItsDeadlineDamagesTheHull()
    {
        Play.MainScene("1");
        var slider = Play.Find<Slider>("Timeline", 2);
        // One frame past half the span, the slider is below its maximum and the fill is no longer
        // green.
        Play.Output(((int)(slider.maxValue * 0.5f / Time.step) + 1).ToString());
        Assert.True(slider.value < slider.maxValue);
        Assert.NotEqual(new Color(0, 1, 0), Play.Find<Image>("TimelineFill", 2).color);
        var output = "";
        while (!output.Contains("TIME IS OVER")) output = Play.Output("1");
        Assert.Equal(0.9f, Play.Find<HealthBarLogic>().Value, 5);
        // The trailing space in "fill 0.9 " keeps a value such as 0.95 from matching.
        Assert.Contains("fill 0.9 ", Play.Shown(Play.Output("1", "show"), "Bar"));
    }

    [Fact]
    public void TwoPlayerTerminalNeedsTwoPlayersOfTheLitColours()
    {
        Play.MainScene("1");
        Assert.DoesNotContain("START COMBO", Walk(new[] { Players(true)[0] }, "30"));
        Play.MainScene("1");
        Assert.DoesNotContain("START COMBO", Walk(new[] { Players(true)[0], Players(false)[0] }, "30"));
        // This runs on in the same scene after the previous walk, and the unlit players alone fail
        // too.
        Assert.DoesNotContain("START COMBO", Walk(Players(false), "30"));
    }

    static Color[] Lights(TerminalController t) =>
        new[] { t.LeftLight.GetColor("_EmissionColor"), t.RightLight.GetComponent<MeshRenderer>().material.GetColor("_EmissionColor") };

    [Fact]
    public void TerminalLightsTakeTheLitColoursAndTurnOffGrey()
    {
        Play.MainScene("1", "call TerminalController.TurnOffLeftLights");
        Assert.Equal(Play.Find<RepairTwoPlayers>().neededColor, Lights(Play.Find<TerminalController>("RepairTwoPlayers")));
        Assert.Equal(new[] { Color.gray, Color.gray }, Lights(Play.Find<TerminalController>("RepairOnePlayer")));
    }

    [Fact]
    public void EmergenciesLightATerminalWithTwoUnusedColoursEachTime()
    {
        Play.MainScene("1");
        var manager = Play.Find<UIRepairManager>();
        var terminals = manager.Terminals.Select(t => t.GetComponent<TerminalController>()).ToArray();
        var used = new List<Color>();
        var start = terminals.Select(Lights).ToArray();
        foreach (var spawn in new[] { 1, 2 })
        {
            var before = terminals.Select(Lights).ToArray();
            var output = "";
            while (!output.Contains("Right index")) output = Play.Output("1");
            // Single throws unless exactly one terminal changed since the previous spawn.
            var lit = terminals.Select(Lights).Where((lights, i) => !lights.SequenceEqual(before[i])).Single();
            // Counting changes against the start shows each spawn lit a new terminal: 1 changed
            // after the first spawn, 2 after the second.
            Assert.Equal(spawn, terminals.Select(Lights).Where((lights, i) => !lights.SequenceEqual(start[i])).Count());
            Assert.NotEqual(lit[0], lit[1]);
            Assert.All(lit, c => Assert.Contains(c, manager.Colors));
            Assert.DoesNotContain(lit[0], used);
            Assert.DoesNotContain(lit[1], used);
            used.AddRange(lit);
            // The pool of available colours shrinks by two per spawn: 4 - 2 × 1 = 2, then 4 - 2 ×
            // 2 = 0.
            Assert.Equal(4 - 2 * spawn, Private<List<int>>(manager, "availableColors").Count);
        }
        // Every terminal and colour is in use: later spawns change nothing and throw nothing.
        var lights = terminals.Select(Lights).ToArray();
        Assert.DoesNotContain("Exception", Play.Output("250"));
        Assert.Equal(lights, terminals.Select(Lights));
    }
}
