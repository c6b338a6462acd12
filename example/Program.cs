// The start: plays Unity's part for the game in src/. It registers the scenes, starts in "Menu" and
// runs the commands read from standard input (README.md lists them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Start
{
    public static void Main() => Run(Console.In);

    /// <summary>
    /// LoadScene only marks "Menu" pending, and LoadPending builds it at once so it exists before
    /// the first command. isQuitting is cleared first so Run can start again after a quit. Reading
    /// stops at the end of input or once a command has called Application.Quit.
    /// </summary>
    public static void Run(TextReader input)
    {
        Application.isQuitting = false;
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        SceneManager.LoadPending();
        string line;
        while (!Application.isQuitting && (line = input.ReadLine()) != null) Command(line);
    }

    public static void Command(string line)
    {
        var words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words[0] == "show") Show();
        else if (words[0] == "call" && words.Length > 1) Call(words[1], words.Skip(2).ToArray());
        else if (words[0] == "set" && words.Length == 3) Set(words[1], words[2]);
        else if (int.TryParse(words[0], out int frames)) Frames(frames, words.Skip(1));
        else Console.WriteLine("Unknown command: " + line);
    }

    /// <summary>
    /// Each token holds one input for every frame of the command: "10 Horizontal=-1 J Fire" runs
    /// ten frames with the axis Horizontal at -1 and the key J and the button Fire held.
    /// </summary>
    static void Frames(int count, IEnumerable<string> tokens)
    {
        // Only what this command names is held. A button named in two commands in a row stays down
        // between them, so GetButtonDown is true only in the first.
        Input.Held.Clear();
        Input.HeldKeys.Clear();
        foreach (var token in tokens)
        {
            var pair = token.Split('=');
            // A token such as "5" parses as a KeyCode number but is not a defined key, so it falls
            // to the last branch and becomes a button held at 1.
            if (pair.Length == 2) Input.Held[pair[0]] = float.Parse(pair[1], CultureInfo.InvariantCulture);
            else if (Enum.TryParse(token, out KeyCode key) && Enum.IsDefined(key)) Input.HeldKeys.Add(key);
            else Input.Held[token] = 1;
        }
        for (int i = 0; i < count && !Application.isQuitting; i++) Engine.Frame();
    }

    /// <summary>The first component of that type on an active object.</summary>
    static Component Find(string typeName) => Engine.Objects.Where(o => o.activeInHierarchy)
        .SelectMany(o => o.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == typeName);

    /// <summary>
    /// Text that doesn't fit the type throws FormatException, which Call catches to try the next
    /// overload.
    /// </summary>
    static object Convert(string text, Type type) => System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

    // What a UI button or toggle does: the first overload whose parameters take the arguments.
    static void Call(string target, string[] args)
    {
        // The first part names the component type and the last part names the method, so
        // "Timer.Stop" looks for Stop on the first active Timer.
        var name = target.Split('.');
        var component = Find(name[0]);
        // Only public methods with as many parameters as there are arguments are tried. With no
        // such component, methods is null and the loop ends in "Nothing to call".
        var methods = component?.GetType().GetMethods().Where(m => m.Name == name.Last() && m.GetParameters().Length == args.Length);
        foreach (var method in methods ?? Enumerable.Empty<MethodInfo>())
        {
            object[] values;
            try { values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray(); }
            catch (FormatException) { continue; }
            try { method.Invoke(component, values); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
            return;
        }
        Console.WriteLine("Nothing to call: " + target);
    }

    // What the inspector does: sets a public field.
    static void Set(string target, string value)
    {
        var name = target.Split('.');
        var component = Find(name[0]);
        // GetField sees public fields only, unlike Wire in Scenes, so private serialized fields
        // can't be set from here.
        var field = component?.GetType().GetField(name.Last());
        if (field == null) Console.WriteLine("Nothing to set: " + target);
        else field.SetValue(component, Convert(value, field.FieldType));
    }

    static void Show()
    {
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            Console.WriteLine($"{o.name} at {o.transform.position} rotation {o.transform.eulerAngles}");
            foreach (var c in o.GetComponents<Component>())
            {
                string type = c.GetType().Name;
                // Components from the same assembly as InputManager print each public field they
                // declare. Others print their State, and those State has no case for, such as
                // Transform, print nothing.
                if (c.GetType().Assembly == typeof(InputManager).Assembly)
                    foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                        Console.WriteLine($"  {type}.{f.Name} = {Format(f.GetValue(c))}");
                else if (State(c) is string state) Console.WriteLine($"  {type} {state}");
            }
        }
    }

    // The visible state of a stand-in component.
    static string State(Component c) => c switch
    {
        UnityEngine.UI.Image i => $"color {i.color} fill {Format(i.fillAmount)} sprite {Format(i.sprite)}",
        UnityEngine.UI.Slider s => $"value {Format(s.value)} max {Format(s.maxValue)}",
        UnityEngine.UI.Text t => "text " + t.text,
        TMPro.TextMeshProUGUI t => "text " + t.text,
        MeshRenderer m => "material " + m.material,
        Animator a => a.ToString(),
        AudioSource a => $"clip {Format(a.clip)} playing {a.isPlaying} mute {a.mute} pitch {Format(a.pitch)}",
        _ => null,
    };

    /// <summary>
    /// Order matters: Material must come before UnityEngine.Object so its colors show, and string
    /// must come before IEnumerable because a string is one. A destroyed object prints "null"
    /// through its bool conversion. Floats keep at most three decimals, so 0.12345 prints "0.123"
    /// and 2 prints "2".
    /// </summary>
    static string Format(object value) => value switch
    {
        null => "null",
        Material m => m.ToString(),
        UnityEngine.Object o => o ? o.name : "null",
        string s => s,
        float f => f.ToString("0.###", CultureInfo.InvariantCulture),
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
        _ when value.GetType().Assembly == typeof(InputManager).Assembly && !value.GetType().IsEnum =>
            "{" + string.Join(", ", value.GetType().GetFields().Select(f => f.Name + " " + Format(f.GetValue(value)))) + "}",
        _ => value.ToString(),
    };
}
