/*
 * Turns a MIDI file into a list of timed drum hits and replays it by pressing the matching
 * on-screen drum buttons. Meanwhile an AudioSource plays either a backing clip or a muted empty
 * clip whose playback time acts as the clock. Init builds the list, Play starts a coroutine that
 * compares source.time with the next hit once per frame, and Stop halts both. At the end of the
 * list the coroutine starts a fresh copy of itself, so a song loops until Stop. The class also
 * writes recorded songs to persistent storage with BinaryFormatter and keeps the volume in step
 * with the background volume setting.
 */
using Torvotor;
using Torvotor.Audio;
using Torvotor.Percussion;
using Torvotor.Percussion.GUI;
using Torvotor.Percussion.Utils;
using CSharpSynth.Midi;
using CSharpSynth.Synthesis;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using CSharpSynth.Sequencer;

/// <summary>
/// Class for reading and playing midi files
/// </summary>
public class MidiPlayer : MonoBehaviour
{
    /// <summary>
    /// Subfolder of Application.persistentDataPath where SaveFile writes songs.
    /// </summary>
    public const string FOLDER_NAME = "DrumSongs";

    MidiFile midiFile;
    MidiSequencer midiSequencer;
    StreamSynthesizer midiStreamSynthesizer;

    DrumsGUIManager drumsGui;

    float time;
    SoundNames id;

    List<Drum> drumList;
    Drum lastDrum;
    /// <summary>
    /// Loop flag for the play coroutine: Play sets it, and Stop or the end of the list clears it.
    /// </summary>
    bool BPlay = false;
    /// <summary>
    /// Loaded once in Awake and used whenever a song has no backing audio; muted, it still lets
    /// source.time advance.
    /// </summary>
    AudioClip emptyAudioClip;


    UIStateButton playButton;
    /// <summary>
    /// Looked up on first use through TopPanelGUIManager and cached; Play and Stop keep its state
    /// in step with playback.
    /// </summary>
    UIStateButton PlayButton
    {
        get
        {
            if (playButton == null)
            {
                playButton = FindObjectOfType<TopPanelGUIManager>().playButton;
            }
            return playButton;
        }
    }

    /// <summary>
    /// Follows the AudioSource. Songs without backing audio still play the muted empty clip, so
    /// this is true during any playback.
    /// </summary>
    public bool IsPlaying
    {
        get { return source.isPlaying; }
    }

    /// <summary>
    /// Calls GetComponent on every access, so an AudioSource must sit on the same GameObject.
    /// </summary>
    AudioSource source
    {
        get
        {
            return GetComponent<AudioSource>();
        }
    }

    void Awake()
    {
        emptyAudioClip = Resources.Load<AudioClip>("Audio/Empty");
        source.clip = emptyAudioClip;
        source.mute = true;
        drumsGui = FindObjectOfType<DrumsGUIManager>();
    }

    private void OnEnable()
    {
        Settings.OnBackgroundVolumeChanged += Settings_OnBackgroundVolumeChanged;
        Settings.OnGameModeChange += Settings_OnGameModeChange;
    }

    private void OnDisable()
    {
        Settings.OnBackgroundVolumeChanged -= Settings_OnBackgroundVolumeChanged;
        Settings.OnGameModeChange -= Settings_OnGameModeChange;
    }

    /// <summary>
    /// Initializes the midi file for displaying.
    /// </summary>
    /// <param name="fileName">File name + extension. File must be in StreamingAssets folder.</param>
    public void Init(string fileName, bool source = false, string sourceFileName = "")
    {
        bool wasPlaying;
        // A song playing at the time of the call is stopped, then restarted at the end with the
        // new data.
        if (IsPlaying)
        {
            Stop();
            wasPlaying = true;
        }
        else
        {
            wasPlaying = false;
        }

        if (source)
        {
            // The bool parameter shadows the source property, hence this.source. The clip is
            // loaded from Resources/Audio by name, unmuted and given the stored volume.
            this.source.clip = Resources.Load<AudioClip>("Audio/" + sourceFileName);
            this.source.mute = false;
            ChangeVolume();
        }
        else
        {
            this.source.clip = emptyAudioClip;
            this.source.mute = true;
        }
        midiFile = new MidiFile(fileName);
        midiStreamSynthesizer = new StreamSynthesizer(AudioSettings.outputSampleRate, 2, -1, 40);
        midiSequencer = new MidiSequencer(midiStreamSynthesizer);
        midiSequencer.LoadMidi(midiFile, false);
        // Each Init starts from an empty list. lastDrum defaults to a Null entry at time 0, so the
        // list always ends in one terminator, even without Note_Off events.
        drumList = new List<Drum>();
        time = 0;
        lastDrum = new Drum(SoundNames.Null, 0);

        for (int i = 0; i < midiFile.Tracks.Length; i++)
        {
            for (int j = 0; j < midiFile.Tracks[i].MidiEvents.Length; j++)
            {
                if (midiFile.Tracks[i].MidiEvents[j].midiChannelEvent == MidiHelper.MidiChannelEvent.Note_On)
                {
                    // deltaTime is passed to getTimeFromSample with the output sample rate,
                    // turning it into a time comparable with source.time in play.
                    time = SynthHelper.getTimeFromSample(AudioSettings.outputSampleRate, (int)midiFile.Tracks[i].MidiEvents[j].deltaTime);
                    // Notes that GetDrum does not map are still added, as Null entries that play
                    // steps over without pressing anything.
                    drumList.Add(GetDrum(midiFile.Tracks[i].MidiEvents[j].parameter1, time));

                }
                else if (midiFile.Tracks[i].MidiEvents[j].midiChannelEvent == MidiHelper.MidiChannelEvent.Note_Off)
                {
                    // Only the last Note_Off is kept; it is appended as a silent Null entry so
                    // playback runs until the song ends before looping. A file without one loops
                    // after its last note.
                    lastDrum = new Drum(SoundNames.Null, SynthHelper.getTimeFromSample(AudioSettings.outputSampleRate, (int)midiFile.Tracks[i].MidiEvents[j].deltaTime));
                }
            }
        }
        drumList.Add(lastDrum);
        if (wasPlaying)
            Play();
    }


    /// <summary>
    /// Save the file on device as binary serialized data.
    /// </summary>
    /// <param name="newSong">Song to be saved</param>
    public bool SaveFile(Song newSong)
    {
        // Creates the folder when needed and writes songName.data with only the drum list; an
        // existing file of the same name is overwritten. The song reaches SongsManager only after
        // the write. Any exception, including one from AddSong, is logged and returns false.
        try
        {
            if (!File.Exists(Application.persistentDataPath + "/" + FOLDER_NAME))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/" + FOLDER_NAME);
            }

            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream file = File.Create(Application.persistentDataPath + "/" + FOLDER_NAME + "/" + newSong.songName + ".data"))
            {
                bf.Serialize(file, newSong.DrumList);
            }
            GameManager.Instance.SongsManager.AddSong(newSong);
            return true;
        }
        catch (Exception e)
        {
            Log.LogE("File couldnt be saved! " + e);
        }
        return false;
    }

    public void ChangeVolume()
    {
        // Reads the stored background volume; Init calls this for songs with backing audio, and
        // the volume-change event calls it again.
        source.volume = GameManager.Instance.Settings.GetFloatValue(Settings.SettingsValuesNames.BackgroundVolume);
    }


    /// <summary>
    /// Converts midi events into a drum list.
    /// </summary>
    /// <returns>List of drums that the song contains</returns>
    public List<Drum> GetDrumList()
    {
        // Returns the list built by the last Init, not a copy; it is null until Init has run once.
        return drumList;
    }


    void Settings_OnGameModeChange()
    {
        // Any mode change halts playback; a new song is loaded elsewhere when needed.
        if (IsPlaying)
        {
            Stop();
        }
    }

    void Settings_OnBackgroundVolumeChanged()
    {
        ChangeVolume();
    }

    /// <summary>
    /// Reuses the id field as scratch. It shifts the note by 12 and maps the listed values; any
    /// other value yields SoundNames.Null. For example, note 36 becomes 48 and maps to Kick1, while
    /// note 37 becomes 49, is not listed and yields Null.
    /// </summary>
    Drum GetDrum(int keyNote, float time)
    {
        id = SoundNames.Null;
        keyNote += 12;
        switch (keyNote)
        {
            case 48:
                id = SoundNames.Kick1;
                break;
            case 50:
                id = SoundNames.SnareDrum1;
                break;
            case 53:
                id = SoundNames.FloorTom21;
                break;
            case 55:
                id = SoundNames.FloorTom11;
                break;
            case 57:
                id = SoundNames.Tom21;
                break;
            case 59:
                id = SoundNames.Tom11;
                break;
            case 58:
                id = SoundNames.HiHatOpen1;
                break;
            case 54:
                id = SoundNames.HiHatClosed1;
                break;
            case 56:
                id = SoundNames.HiHatPedalClosed1;
                break;
            case 83:
                id = SoundNames.HiHatPedalOpen1;
                break;
            case 61:
                id = SoundNames.Crash11;
                break;
            case 67:
                id = SoundNames.Crash21;
                break;
            case 69:
                id = SoundNames.China1;
                break;
            case 63:
                id = SoundNames.Ride1;
                break;
        }
        return new Drum(id, time);
    }

    #region Control methods


    /// <summary>
    /// Plays loaded midi file
    /// </summary>
    public void Play()
    {
        // The flag is set before the coroutine starts, because play loops only while BPlay is
        // true.
        BPlay = true;
        StartCoroutine(play());
        PlayButton.IsActive = true;
    }

    /// <summary>
    /// Stops playing the midi file
    /// </summary>
    public void Stop()
    {
        // Resetting drumIndex makes the next Play start from the first drum.
        drumIndex = 0;
        source.Stop();
        BPlay = false;
        // StopAllCoroutines also ends the play coroutine, so it does not reach its self-restart.
        StopAllCoroutines();
        PlayButton.IsActive = false;
    }

    int drumIndex;
    /// <summary>
    /// Handles at most one entry per frame: once source.time reaches its timestamp, the button is
    /// pressed and the index advances. Hits sharing a timestamp fire on consecutive frames. After
    /// the last entry, BPlay is cleared and the loop exits.
    /// </summary>
    IEnumerator play()
    {
        source.Play();
        while (BPlay)
        {
            if (source.time >= drumList[drumIndex].TimeStamp)
            {
                if (drumList[drumIndex].DrumNumber != SoundNames.Null)
                {
                    UIDrumButton drumButton;
                    // TryGetValue leaves drumButton null for drums that have no button, so those
                    // hits are skipped.
                    drumsGui.DrumsDictionary.TryGetValue(drumList[drumIndex].DrumNumber, out drumButton);
                    if (drumButton)
                    {
                        // Hi-hat buttons receive the drum number, so one button can tell which
                        // hi-hat sound was hit; other buttons take no argument.
                        if (drumButton is UIDrumHiHatButton)
                        {
                            (drumButton as UIDrumHiHatButton).MidiPressButton(drumList[drumIndex].DrumNumber);
                        }
                        else
                        {
                            drumButton.MidiPressButton();
                        }
                    }
                }
                drumIndex++;
                if (drumIndex == drumList.Count)
                {
                    BPlay = false;
                }
            }
            yield return new WaitForEndOfFrame();
        }
        // Reset, stop the audio and start a new copy of the coroutine; with this, the song loops
        // from its start.
        drumIndex = 0;
        source.Stop();
        BPlay = true;
        StartCoroutine(play());
    }

    #endregion
}
