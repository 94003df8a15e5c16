/*
 * Tests drive the game through Run with text commands and check the sounds it reports, while
 * ChangeSavedSetting edits the save between runs. The first test shows that one unparsable value
 * resets every setting. The second shows the auto drummer plays only while the menu is closed. The
 * third shows the MIDI drum list is sorted, in seconds, and ends with a Null marker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.Json;
using Torvotor.Audio;
using Torvotor.Percussion.Utils;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// The rules the jobs rest on: settings that fail to load, the auto drummer and the MIDI timing.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Changes one value of the settings that the game saved, as a damaged or older save would hold it.
    /// </summary>
    static void ChangeSavedSetting(string data, Settings.SettingsValuesNames name, string value)
    {
        // The save is a JSON dictionary whose Settings entry holds base64 BinaryFormatter bytes,
        // and only that entry is rewritten.
        string file = Path.Combine(data, "PlayerPrefs.json");
        var prefs = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
        var settings = (Settings)new BinaryFormatter().Deserialize(new MemoryStream(Convert.FromBase64String(prefs["Settings"])));
        // The values are indexed by enum number and stored as strings, which lets an unparsable
        // one be planted.
        settings.values[(int)name] = value;
        var stream = new MemoryStream();
        new BinaryFormatter().Serialize(stream, settings);
        prefs["Settings"] = Convert.ToBase64String(stream.ToArray());
        File.WriteAllText(file, JsonSerializer.Serialize(prefs));
    }

    [Fact]
    public void ASavedValueThatFailsToParseResetsAllSettingsToDefaults()
    {
        string data = NewData();
        string openSettings = "tap " + Menu + "\ntap " + MainMenu + "/UISettingsButton";
        Run(data, openSettings, "tap " + SettingsPanel + "/UIVibrateButton", "slide " + VolumePanel + "/MasterVolumeSlider 0.5");
        // A later run reading vibration back as on shows the earlier run saved it.
        Assert.Contains("UIVibrateButton [on]", Run(data, openSettings, "show " + SettingsPanel));

        ChangeSavedSetting(data, Settings.SettingsValuesNames.MasterVolume, "loud");
        // Vibration was changed but is now off again, and the kick plays at 1 rather than 0.5. One
        // bad value therefore drops all saved settings.
        Assert.Contains("UIVibrateButton [off]", Run(data, openSettings, "show " + SettingsPanel));
        Assert.Equal(1f, Sounds(Run(data, "tap " + Kick)).Single().Volume);
    }

    [Fact]
    public void MenuPausesTheAutoDrummerAndClosingItResumes()
    {
        string data = NewData();
        // This first run creates the save file that ChangeSavedSetting reads.
        Run(data);
        ChangeSavedSetting(data, Settings.SettingsValuesNames.GameMode, "AutoDrummer");
        // The menu opens at 0, closes at 0.5 and reopens at 1.0, so sounds belong only between 0.5
        // and about 1.0, with slack allowed in the asserts.
        string output = Run(data, "tap " + Menu, "wait 0.5", "tap " + Menu, "wait 0.5", "tap " + Menu, "show " + MainMenu, "wait 2");
        var sounds = Sounds(output);
        Assert.NotEmpty(sounds);
        Assert.True(sounds.First().Time > 0.5f);
        Assert.True(sounds.Last().Time < 1.2f);
    }

    [Fact]
    public void MidiPlayerMapsNotesToDrumsInAbsoluteSecondsAcrossTempoChanges()
    {
        var player = new GameObject("MidiPlayer", typeof(AudioSource), typeof(MidiPlayer)).GetComponent<MidiPlayer>();
        player.Init("Audio/Demo.mid");
        List<Drum> drums = player.GetDrumList();

        // Sorting by timestamp leaves the order unchanged, so the list already comes sorted.
        Assert.Equal(drums.OrderBy(drum => drum.TimeStamp).Select(drum => drum.TimeStamp), drums.Select(drum => drum.TimeStamp));
        Assert.Equal(new[] { SoundNames.Kick1, SoundNames.Crash11, SoundNames.HiHatClosed1 }, drums.Take(3).Select(drum => drum.DrumNumber));
        Assert.Equal(0.25f, drums[2].TimeStamp, 3);
        // Checking absolute seconds after a tempo change shows that time accumulates across
        // tempos.
        Assert.Equal(4.0f, drums.First(drum => drum.DrumNumber == SoundNames.Ride1).TimeStamp, 3);
        Assert.Equal(4.375f, drums.First(drum => drum.DrumNumber == SoundNames.HiHatPedalClosed1).TimeStamp, 3);
        // Null appears only as the final end marker.
        Assert.DoesNotContain(drums.SkipLast(1), drum => drum.DrumNumber == SoundNames.Null);
        Assert.Equal(SoundNames.Null, drums.Last().DrumNumber);
        Assert.Equal(8.5f, drums.Last().TimeStamp, 3);

        // A kick, then a snare half a second later, and no Note_Off: the song ends at its last note.
        File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "Audio", "NoNoteOff.mid"), new byte[] { 0x4D, 0x54, 0x68, 0x64, 0, 0, 0, 6, 0, 0, 0, 1, 0, 96,
            0x4D, 0x54, 0x72, 0x6B, 0, 0, 0, 12, 0, 0x99, 36, 100, 96, 0x99, 38, 100, 0, 0xFF, 0x2F, 0 });
        player.Init("Audio/NoNoteOff.mid");
        Assert.Equal(new[] { SoundNames.Kick1, SoundNames.SnareDrum1, SoundNames.Null }, player.GetDrumList().Select(drum => drum.DrumNumber));
        // Without a Note_Off, the end marker must not fall after the last note.
        Assert.True(player.GetDrumList().Last().TimeStamp <= 0.5f);
    }
}
