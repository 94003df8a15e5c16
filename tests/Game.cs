/*
 * Runs the example as a child dotnet process and reads back what it printed. Run starts
 * Example.dll with the given folder as its persistent data path, writes the commands to its
 * standard input and returns all output. Sounds turns the printed sound lines into tuples. Runs
 * given the same folder from NewData share saved prefs and songs, so a test can change something
 * in one run and check it in the next.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Starts the example as its users do, with typed commands, in a data folder of the test's own.
/// </summary>
static class Game
{
    /// <summary>
    /// Object paths used in tap, show and other commands; the panel paths are built on MainMenu by
    /// string concatenation.
    /// </summary>
    public const string Menu = "MainMenu/UIMenuButton";
    public const string MainMenu = "MainMenu/UIMainMenu";
    public const string SettingsPanel = MainMenu + "/UISettingsButton/SettingsPanel/Canvas";
    public const string ModePanel = MainMenu + "/UIModeButton/ModePanel/Canvas";
    public const string VolumePanel = MainMenu + "/UIMainVolumeButton/VolumePanel/Canvas";
    public const string Arrangements = MainMenu + "/UIAudioBackgroundButton/ChooseAudioBackground/Canvas/Panel/List/Content";
    public const string RecordedList = MainMenu + "/UIRecordedListButton/RecordedList/Canvas";
    public const string RecordButton = "TopPanel/RecordingPanel/UIRecordingButton";
    public const string Play = "TopPanel/RecordingPanel/UIPlayButton";
    public const string Kick = "Drums/DrumKick";

    public static string NewData()
    {
        // Each call creates a new empty temporary folder, so a run that should start from defaults
        // gets its own.
        return Directory.CreateTempSubdirectory("drums-test").FullName;
    }

    public static string Run(string data, params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.Environment[Application.PersistentDataPathVariable] = data;
        using Process game = Process.Start(start);
        // All commands are sent at once, each ending in a newline, and the input is then closed so
        // the game reaches end of input after the last one.
        game.StandardInput.Write(string.Join("\n", commands) + "\n");
        game.StandardInput.Close();
        // Output is read to its end before WaitForExit, so a full output pipe cannot block the
        // game while the test waits on it.
        string output = game.StandardOutput.ReadToEnd();
        game.WaitForExit();
        return output;
    }

    /// <summary>
    /// The sounds printed, as (time, source, clip, volume).
    /// </summary>
    public static List<(float Time, string Source, string Clip, float Volume)> Sounds(string output)
    {
        var sounds = new List<(float, string, string, float)>();
        // A line such as "[1.5] sound Kick: Kick1 volume 1" becomes (1.5, "Kick", "Kick1", 1);
        // parsing uses the invariant culture to match the dots in the pattern.
        foreach (Match match in Regex.Matches(output, @"\[([\d.]+)\] sound (\S+): (\S+) volume ([\d.]+)"))
        {
            sounds.Add((float.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture), match.Groups[2].Value, match.Groups[3].Value, float.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture)));
        }
        return sounds;
    }
}
