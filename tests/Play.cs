using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the start as a player would: its scenes and its command lines.</summary>
static class Play
{
    /// <summary>Starts the game, loads MainScene, runs the lines and returns what they printed.</summary>
    public static string MainScene(params string[] lines) => Run(new[] { "call UIManager.StartGame", "1" }.Concat(lines).ToArray());

    public static string Run(params string[] lines)
    {
        UnityEngine.Random.InitState(7);
        return Output(() => Start.Run(new StringReader(string.Join("\n", lines))));
    }

    /// <summary>Runs more lines in the scene that is loaded and returns what they printed.</summary>
    public static string Output(params string[] lines) => Output(() => Array.ForEach(lines, Start.Command));

    static string Output(Action play)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { play(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>The lines that the last show printed for that object.</summary>
    public static string Shown(string output, string name)
    {
        var block = output.Substring(output.LastIndexOf("\n" + name + " at ") + 1);
        int end = block.IndexOf("\n", block.IndexOf('\n') + 1);
        while (end >= 0 && end + 1 < block.Length && block[end + 1] == ' ') end = block.IndexOf('\n', end + 1);
        return end < 0 ? block : block.Substring(0, end);
    }

    /// <summary>The component of the object of that name, the first one or the one at that place.</summary>
    public static T Find<T>(string name = null, int place = 0) where T : Component =>
        Engine.Objects.Where(o => name == null || o.name == name).SelectMany(o => o.GetComponents<T>()).ElementAt(place);
}
