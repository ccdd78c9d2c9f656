using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: loads a scene, feeds the timed input a player types and prints the trace.
/// Usage: [scene] [input file]; input lines: "&lt;seconds&gt; &lt;Key&gt;" (a press for one frame),
/// "&lt;seconds&gt; down|up &lt;Key&gt;" (hold and release) and "&lt;seconds&gt; click &lt;n&gt;" (main-menu button n).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        try
        {
            var input = args.Length > 1 ? File.ReadAllLines(args[1]) : Console.In.ReadToEnd().Split('\n');
            Play(args.Length > 0 ? args[0] : "MainMenu", input);
            return 0;
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IOException || e is InvalidOperationException)
        {
            Console.Error.WriteLine(e.Message);
            return 1;
        }
        finally
        {
            Engine.Trace.ForEach(Console.WriteLine);
        }
    }

    /// <summary>Loads the scene afresh, then runs the input.</summary>
    public static void Play(string scene, IEnumerable<string> input)
    {
        if (!Scenes.All.ContainsKey(scene))
            throw new ArgumentException("unknown scene: " + scene);
        Engine.Reset();
        foreach (var entry in Scenes.All)
            Engine.RegisterScene(entry.Key, entry.Value);
        Engine.LoadScene(scene);
        Run(input);
    }

    /// <summary>Runs frames until quit or 2 s after the last input line; the trace is Engine.Trace.</summary>
    public static void Run(IEnumerable<string> input)
    {
        var steps = input.Select((line, index) => Parse(line.Trim(), index + 1)).Where(s => s.act != null).OrderBy(s => s.frame).ToList();
        var end = (steps.Count == 0 ? Engine.Frame : steps.Last().frame) + 120;
        while (!Engine.QuitAsked && Engine.Frame < end)
            Engine.RunFrame(() =>
            {
                for (; steps.Count > 0 && steps[0].frame <= Engine.Frame; steps.RemoveAt(0))
                    steps[0].act();
            });
    }

    static (int frame, Action act) Parse(string line, int number)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return (0, null);
        var act = words.Length == 2 ? Key(words[1], Engine.Press, number)
            : words.Length == 3 && words[1] == "down" ? Key(words[2], Engine.Hold, number)
            : words.Length == 3 && words[1] == "up" ? Key(words[2], Engine.Release, number)
            : words.Length == 3 && words[1] == "click" && int.TryParse(words[2], out var button) ? () => Click(button, number)
            : null;
        if (act == null || !double.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            throw new FormatException($"line {number}: expected \"<seconds> <Key>\", \"<seconds> down|up <Key>\" or \"<seconds> click <n>\", got \"{line}\"");
        return ((int)Math.Round(seconds * 60), act);
    }

    static Action Key(string name, Action<KeyCode> act, int number)
    {
        if (!Enum.TryParse<KeyCode>(name, out var key) || !Enum.IsDefined(key) || char.IsDigit(name[0]))
            throw new FormatException($"line {number}: unknown key \"{name}\"");
        return () => act(key);
    }

    /// <summary>What the button's onClick does in the menu: its sound, then the level it names.</summary>
    static void Click(int level, int number)
    {
        if (!Scenes.Buttons.TryGetValue(level, out var button) || !button)
            throw new InvalidOperationException($"line {number}: no button {level} in this scene");
        button.PlaySound();
        OverworldManager.Instance.NewGame(level);
    }
}
