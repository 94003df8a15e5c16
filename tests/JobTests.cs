/*
 * Each test starts one or more runs of the example with typed commands and checks the printed
 * text: sound lines parsed by Sounds, and the lines a show command prints. Splitting the output on
 * " at (" puts the text from the n-th shown object up to the next one in element n. A show of a
 * hidden object prints "nothing shown at" with no parenthesis and so adds no element. Tests that
 * reuse one data folder check what an earlier run saved.
 */
using System.IO;
using System.Linq;
using Xunit;
using static Game;

/// <summary>
/// One test a job, each through the example as a user plays it.
/// </summary>
public class JobTests
{
    [Fact]
    public void StartTakesDefaultsSavesThemAndLoadsTheSavedSoundSet()
    {
        string data = NewData();
        // In a fresh folder the settings panel shows the default toggles, and PlayerPrefs.json is
        // already written.
        string first = Run(data, "tap " + Menu, "tap " + MainMenu + "/UISettingsButton", "show " + SettingsPanel);
        Assert.Contains("UIVibrateButton [off]", first);
        Assert.Contains("UIRimShotButton [on]", first);
        Assert.Contains("UISoundPack1Button [on]", first);
        Assert.True(File.Exists(Path.Combine(data, "PlayerPrefs.json")));

        // A pack change is not applied at the tap, as the settings test shows; the 0.6 s wait lets
        // it take effect before input ends, so the next run's kick must play Kick2.
        Run(data, "tap " + Menu, "tap " + MainMenu + "/UISettingsButton", "tap " + SettingsPanel + "/SoundsSets/PacksContainer/UISoundPack2Button", "wait 0.6");
        Assert.Contains("sound Kick: Kick2 volume 1", Run(data, "tap " + Kick));
    }

    [Fact]
    public void DrumPadPlaysItsSoundAndAnimationAndVibratesWhenOn()
    {
        string output = Run(NewData(), "tap " + Kick, "tap " + Menu, "tap " + MainMenu + "/UISettingsButton", "tap " + SettingsPanel + "/UIVibrateButton", "tap Drums/DrumSnare");
        string[] lines = output.Split('\n');
        // The kick's sound line is found by content; its animation and then a non-vibrate line
        // must follow directly, as vibration is still off.
        int kick = System.Array.FindIndex(lines, line => line.Contains("sound Kick: Kick1 volume 1"));
        Assert.Contains("animation DrumKick: Hit", lines[kick + 1]);
        Assert.DoesNotContain("vibrate", lines[kick + 2]);
        Assert.Contains("sound SnareDrum: SnareDrum1 volume 1", output);
        // Vibration was switched on before the snare tap, so the last printed line is vibrate.
        Assert.EndsWith("vibrate", output.Trim());
    }

    [Fact]
    public void HiHatToggleSwitchesOpenAndClosedSoundsAndPlate()
    {
        var sounds = Sounds(Run(NewData(), "tap Drums/DrumHiHat", "tap Drums/ToggleHiHat", "tap Drums/DrumHiHat", "tap Drums/PedalHiHat", "tap Drums/ToggleHiHat", "tap Drums/PedalHiHat", "show Drums/ToggleHiHat"));
        // Expected order: the hi-hat starts open, the toggle closes it, the pedal then sounds
        // closed, and a second toggle reopens it for the pedal.
        Assert.Equal(new[] { "HiHatOpen1", "HiHatClosed1", "HiHatPedalClosed1", "HiHatPedalOpen1" }, sounds.Select(sound => sound.Clip));
        // A separate run checks that a hit while closed plays the HiHatClose animation.
        string plate = Run(NewData(), "tap Drums/ToggleHiHat", "tap Drums/DrumHiHat");
        Assert.Contains("animation DrumHiHat: HiHatClose", plate);
    }

    [Fact]
    public void MainMenuShowsOnePanelAtATimeAndBackClosesThemInTurn()
    {
        string output = Run(NewData(), "tap " + Menu, "tap " + MainMenu + "/UISettingsButton", "tap " + MainMenu + "/UIModeButton", "show " + MainMenu,
            "key escape", "show " + MainMenu, "tap " + MainMenu + "/UICloseButton", "key escape", "show MainMenu", "key escape", "show ExitPopup");
        // Element 1 is the menu after opening settings then mode, so only the mode panel is shown.
        // Element 2 is after escape: panel closed, menu kept. Element 3 is after the close button
        // and another escape: menu gone. Element 4 is the exit popup opened by a last escape.
        string[] shows = output.Split(" at (");
        Assert.Contains("ModePanel", shows[1]);
        Assert.DoesNotContain("SettingsPanel", shows[1]);
        Assert.Contains("UICloseButton", shows[1]);
        Assert.DoesNotContain("ModePanel", shows[2]);
        Assert.Contains("UIExitButton", shows[2]);
        Assert.DoesNotContain("UIMainMenu", shows[3]);
        Assert.Contains("nothing shown at " + MainMenu + "/UICloseButton", output);
        Assert.Contains("Exit the game?", shows[4]);
    }

    [Fact]
    public void SettingsAreStoredSoundSetChangesHalfASecondLaterAndTempoStepsWhileHeld()
    {
        string data = NewData();
        string output = Run(data, "tap " + Menu, "tap " + MainMenu + "/UISettingsButton", "tap " + SettingsPanel + "/UIRimShotButton",
            "tap " + SettingsPanel + "/UIDrumNamesButton", "tap " + SettingsPanel + "/UISongNamesButton", "tap " + SettingsPanel + "/UILightsButton",
            "tap " + SettingsPanel + "/SoundsSets/PacksContainer/UISoundPack3Button", "tap " + Kick, "wait 0.6", "tap " + Kick,
            "hold " + SettingsPanel + "/Tempo/UITempoUpArrow", "wait 0.25", "release " + SettingsPanel + "/Tempo/UITempoUpArrow", "wait 0.3", "show Drums/DrumSnare");
        // Kick1 then Kick3 shows the pack change is not applied at the tap but is in place 0.6 s
        // later.
        Assert.Equal(new[] { "Kick1", "Kick3" }, Sounds(output).Select(sound => sound.Clip));
        // Holding the up arrow for 0.25 s must reach tempo 63, and the 0.3 s after release must
        // add no further step.
        Assert.Contains("MetronomeTempo: 63", output);
        Assert.DoesNotContain("MetronomeTempo: 64", output);
        // After the toggles, the snare pad's show lists no DrumRimShot and no quoted text ending
        // in Snare.
        Assert.DoesNotContain("DrumRimShot", output);
        Assert.DoesNotContain("Snare\"", output);

        // A second run on the same folder must see every toggle and the chosen pack as the first
        // run left them.
        string again = Run(data, "tap " + Menu, "tap " + MainMenu + "/UISettingsButton", "show " + SettingsPanel, "show Drums/DrumSnare");
        Assert.Contains("UIRimShotButton [off]", again);
        Assert.Contains("UIDrumNamesButton [off]", again);
        Assert.Contains("UISongNamesButton [on]", again);
        Assert.Contains("UILightsButton [off]", again);
        Assert.Contains("UISoundPack3Button [on]", again);
        Assert.DoesNotContain("DrumRimShot", again);
    }

    [Fact]
    public void ModeChangesFromTheModePanelAndFromTheTopPanel()
    {
        string output = Run(NewData(), "tap " + Menu, "tap " + MainMenu + "/UIModeButton", "tap " + ModePanel + "/DemoSong/UIDemoSongButton",
            "show " + ModePanel, "show TopPanel", "tap TopPanel/UIModeChangeButton", "show " + ModePanel, "show TopPanel");
        // Element 1 is the mode panel after choosing the demo song, and element 2 is the top panel
        // in that mode, without the record button. The top panel's mode button then switches back
        // to free play, checked in elements 3 and 4.
        string[] shows = output.Split(" at (");
        Assert.Contains("UIDemoSongButton [on]", shows[1]);
        Assert.Contains("DemoSong \"Demo song\"", shows[2]);
        Assert.DoesNotContain("UIRecordingButton", shows[2]);
        Assert.Contains("UIFreePlayButton [on]", shows[3]);
        Assert.Contains("FreePlay \"Free play\"", shows[4]);
        Assert.Contains("UIRecordingButton", shows[4]);
    }

    [Fact]
    public void DemoSongDrivesTheDrumsInTimeOverItsClipLoopsAndStops()
    {
        // The second Play tap comes about 9 s after the first and is followed by 1 s more.
        var sounds = Sounds(Run(NewData(), "tap TopPanel/UIModeChangeButton", "tap " + Play, "wait 9", "tap " + Play, "wait 1"));
        var clips = sounds.Where(sound => sound.Source == "MidiPlayer").ToList();
        Assert.Equal(2, clips.Count);
        // Two MidiPlayer sounds 8.5 s apart mean the backing clip restarted once within the 9 s.
        Assert.Equal(8.5f, clips[1].Time - clips[0].Time, 0.05f);
        float start = clips[0].Time;
        Assert.Equal(("Kick", "Kick1"), (sounds[1].Source, sounds[1].Clip));
        // Drum hits are timed from the first clip's start: SnareDrum1 at 0.5 s, Ride1 at 4 s and
        // Tom11 at 6.25 s, each within 0.05 s.
        Assert.Equal(0.5f, sounds.First(sound => sound.Clip == "SnareDrum1").Time - start, 0.05f);
        Assert.Equal(4.0f, sounds.First(sound => sound.Clip == "Ride1").Time - start, 0.05f);
        Assert.Equal(6.25f, sounds.First(sound => sound.Clip == "Tom11").Time - start, 0.05f);
        // Sounds continuing past the second Play tap would reach beyond 9.6 s, so this shows the
        // stop took effect.
        Assert.True(sounds.Last().Time < start + 9.6f);
    }

    [Fact]
    public void BackingRhythmIsStoredAndLoadedIntoTheMidiPlayer()
    {
        string data = NewData();
        // In demo mode with rhythm 3 chosen, Play gives drums but no MidiPlayer clip, starting
        // with Kick1 then China1; a later run must show the choice kept.
        var sounds = Sounds(Run(data, "tap TopPanel/UIModeChangeButton", "tap Rythm/RythmContainer/UIRythm3Button", "tap " + Play, "wait 0.1"));
        Assert.DoesNotContain(sounds, sound => sound.Source == "MidiPlayer");
        Assert.Equal(new[] { "Kick1", "China1" }, sounds.Select(sound => sound.Clip).Take(2));
        Assert.Contains("UIRythm3Button [on]", Run(data, "show Rythm"));
    }

    [Fact]
    public void RecordingNeedsHitsAndANameThenSavesTheSong()
    {
        string data = NewData();
        string output = Run(data, "tap " + RecordButton, "tap " + RecordButton, "show RecordEndPopup",
            "tap " + RecordButton, "tap " + Kick, "wait 2", "show " + RecordButton, "tap " + RecordButton, "tap RecordEndPopup/Popup/UISaveButton", "show RecordEndPopup",
            "type RecordEndPopup/Popup/NameField My song", "tap RecordEndPopup/Popup/UISaveButton", "show RecordEndPopup", "tap " + Play, "wait 0.1", "show " + RecordedList);
        // Element 1: stopping with no hits opens no save popup. Element 2: after a kick and 2 s
        // the record button shows 00:02.
        string[] shows = output.Split(" at (");
        Assert.DoesNotContain("NameField", shows[1]);
        Assert.Contains("Time \"00:02\"", shows[2]);
        // Saving with no name prints the warning and leaves the popup open with its time (element
        // 3). After typing a name, saving closes it (element 4) and lists the song (element 5),
        // which is stored as My song.data under DrumSongs.
        Assert.Contains("The song needs a name", output);
        Assert.Contains("Time \"00:02\"", shows[3]);
        Assert.DoesNotContain("NameField", shows[4]);
        Assert.Contains("Name \"My song\"", shows[5]);
        Assert.True(File.Exists(Path.Combine(data, "DrumSongs", "My song.data")));
    }

    [Fact]
    public void RecordingEndsAtFourMinutes()
    {
        // 240 s is four minutes, so at 239.9 s there is no popup yet, and 0.2 s later it is open
        // showing 04:00.
        string output = Run(NewData(), "tap " + RecordButton, "tap " + Kick, "wait 239.9", "show RecordEndPopup", "wait 0.2", "show RecordEndPopup");
        string[] shows = output.Split(" at (");
        Assert.DoesNotContain("NameField", shows[1]);
        Assert.Contains("Time \"04:00\"", shows[2]);
    }

    [Fact]
    public void RecordedSongsAreListedPlayedInTimeAndDeletedWithConfirmation()
    {
        string data = NewData();
        // With no songs saved, the list shown after Play holds NoRecordedSongs.
        Assert.Contains("NoRecordedSongs", Run(data, "tap " + Play, "show " + RecordedList));
        // The recording has a kick about 1 s in and a snare 0.5 s after it, and is saved as Take.
        Run(data, "tap " + RecordButton, "wait 1", "tap " + Kick, "wait 0.5", "tap Drums/DrumSnare", "tap " + RecordButton,
            "type RecordEndPopup/Popup/NameField Take", "tap RecordEndPopup/Popup/UISaveButton");

        string row = RecordedList + "/Panel/List/Content/Take";
        // The row's play is given 2 s for both hits; then the top panel's Play plays the song
        // again, and 1.1 s reaches the kick recorded about 1 s in.
        string output = Run(data, "tap TopPanel/RecordingPanel/UITrackListButton", "wait 0.1", "tap " + row + "/UIPlayButton", "wait 2", "show TopPanel/RecordingPanel",
            "tap " + Play, "wait 1.1", "tap " + Play, "tap TopPanel/RecordingPanel/UITrackListButton", "wait 0.1", "tap " + row + "/UIDeleteButton",
            "tap " + RecordedList + "/ConfirmObject/UICancelButton", "show " + RecordedList, "tap " + row + "/UIDeleteButton", "tap " + RecordedList + "/ConfirmObject/UIConfirmButton", "show " + RecordedList);
        var sounds = Sounds(output);
        Assert.Equal(new[] { "Kick1", "SnareDrum1" }, sounds.Take(2).Select(sound => sound.Clip));
        // The replayed gap between kick and snare must match the recorded 0.5 s within 0.03 s.
        Assert.Equal(0.5f, sounds[1].Time - sounds[0].Time, 0.03f);
        Assert.Equal("Kick1", sounds[2].Clip);
        string[] shows = output.Split(" at (");
        // Element 1 is the top panel after the row's play. Element 2 is the list after cancelling
        // a delete, and element 3 is the list after confirming one.
        Assert.Contains("Time \"00:00\"", shows[1]);
        Assert.Contains("Name \"Take\"", shows[2]);
        Assert.DoesNotContain("Take", shows[3]);
        Assert.Contains("NoRecordedSongs", shows[3]);
        Assert.False(File.Exists(Path.Combine(data, "DrumSongs", "Take.data")));
        // A new run on the same folder confirms the deletion was kept.
        Assert.Contains("NoRecordedSongs", Run(data, "tap " + Play, "show " + RecordedList));
    }

    [Fact]
    public void VolumeSlidersSetDrumAndBackgroundVolumesAndAreSaved()
    {
        string data = NewData();
        string output = Run(data, "tap " + Menu, "tap " + MainMenu + "/UIMainVolumeButton", "slide " + VolumePanel + "/MasterVolumeSlider 0.5", "tap " + Kick,
            "slide " + VolumePanel + "/AudioBackgroundSlider 0.3", "tap " + VolumePanel + "/UIAdvancedVolumeButton", "show MainMenu", "slide Drums/DrumKick/VolumeSlider 0.4",
            "tap " + Kick, "tap Drums/AdvancedVolumeObject/UICloseButton", "show Drums/DrumKick", "tap " + VolumePanel + "/UIAdvancedVolumeButton", "key escape", "show Drums",
            "tap " + MainMenu + "/UIAudioBackgroundButton", "wait 0.2", "tap " + Arrangements + "/Pentagram/UIArrangementButton");
        // 0.5 is the master volume alone, 0.2 matches 0.5 × 0.4 after the kick pad slider, and the
        // arrangement plays at the background value 0.3.
        Assert.Equal(new[] { 0.5f, 0.2f, 0.3f }, Sounds(output).Select(sound => sound.Volume));
        Assert.Contains("nothing shown at MainMenu", output);
        // The advanced view hides the main menu, so its show prints nothing and adds no element.
        // Element 1 is therefore the DrumKick show after closing the view, and element 2 the Drums
        // show after escape.
        Assert.DoesNotContain("VolumeSlider", output.Split(" at (")[1]);
        Assert.DoesNotContain("AdvancedVolumeObject", output.Split(" at (")[2]);

        // A later run keeps the pad volume, and the demo song's backing clip uses the saved 0.3.
        Assert.Equal(0.2f, Sounds(Run(data, "tap " + Kick)).Single().Volume);
        var demo = Sounds(Run(data, "tap TopPanel/UIModeChangeButton", "tap " + Play));
        Assert.Equal(0.3f, demo.Single(sound => sound.Source == "MidiPlayer").Volume);
    }

    [Fact]
    public void ArrangementPlaysAloneAndStopsOnASecondTap()
    {
        string pentagram = Arrangements + "/Pentagram/UIArrangementButton";
        string rockEnergy = Arrangements + "/RockEnergy/UIArrangementButton";
        string output = Run(NewData(), "tap " + Menu, "tap " + MainMenu + "/UIAudioBackgroundButton", "wait 0.2", "show " + Arrangements,
            "tap " + pentagram, "tap " + rockEnergy, "show " + Arrangements, "tap " + rockEnergy, "show " + Arrangements);
        string[] shows = output.Split(" at (");
        // Split(x).Length - 1 counts how often x occurs: five buttons must be off before any tap.
        Assert.Equal(5, shows[1].Split("UIArrangementButton [off]").Length - 1);
        Assert.Equal(new[] { "Pentagram", "RockEnergy" }, Sounds(output).Select(sound => sound.Clip));
        // Tapping RockEnergy after Pentagram leaves only RockEnergy on; tapping it again turns
        // every button off.
        Assert.Equal(1, shows[2].Split("[on]").Length - 1);
        Assert.Contains("RockEnergy\n    Name \"RockEnergy\"\n    UIArrangementButton [on]", shows[2]);
        Assert.DoesNotContain("[on]", shows[3]);
    }

    [Fact]
    public void InfoAdResetAndExitPopup()
    {
        string output = Run(NewData(), "tap " + Menu, "tap " + MainMenu + "/UIInfoButton", "show " + MainMenu + "/UIInfoButton",
            "tap " + MainMenu + "/UIInfoButton/InfoPanel/Canvas/UIResetAdsButton", "tap " + MainMenu + "/UIGameAdButton",
            "key escape", "tap " + MainMenu + "/UIExitButton", "tap ExitPopup/Popup/UINoButton", "show ExitPopup",
            "tap " + MainMenu + "/UIExitButton", "tap ExitPopup/Popup/UIYesButton", "show ExitPopup");
        Assert.Contains("About", output);
        Assert.Contains("ads preferences reset", output);
        Assert.Contains("open url https://", output);
        // The expected text puts quit right after the final show's two lines, and nothing may be
        // printed after it.
        Assert.Contains("ExitPopup at (0, 0, 0)\nExitPopup\nquit", output);
        Assert.EndsWith("quit", output.Trim());
    }

    [Fact]
    public void BezierEffectMovesAndSlowsToItsMinimumSpeed()
    {
        // At half a curve a second the object is back where it was two seconds earlier; show takes a frame.
        string output = Run(NewData(), "show PercussionBezierController", "wait 0.5", "show PercussionBezierController",
            "wait 6", "show PercussionBezierController", "wait 1.98", "show PercussionBezierController");
        // A line "PercussionBezierController at (1.5, 2, 0)" splits on '(' and ',' into the name,
        // "1.5", " 2" and " 0)", so element 1 is the x value.
        float[] x = output.Split('\n').Where(line => line.StartsWith("PercussionBezierController at")).Select(line => float.Parse(line.Split('(', ',')[1], System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        // Integer precision compares rounded decimals: the first three positions must differ at
        // two places, and x[3] must match x[2] at three.
        Assert.NotEqual(x[0], x[1], 2);
        Assert.NotEqual(x[1], x[2], 2);
        Assert.Equal(x[2], x[3], 3);
    }
}
