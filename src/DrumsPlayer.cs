/*
 * Plays back a recorded demo song by pressing the drum buttons that DrumsGUIManager registered
 * through Init. Play loads the song's note list from a binary file under persistentDataPath when
 * the current song changes, then runs two coroutines: one waits each note's TimeStamp in seconds
 * and presses the mapped button, and the other refreshes the mm:ss clock every frame. Calling Play
 * while playing, calling Stop, or changing the game mode stops both coroutines and resets the
 * clock and play button.
 */
using Torvotor.Audio;
using Torvotor.Percussion.GUI;
using Torvotor.Percussion.Utils;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Merged DemoSongPlayer with DrumsPlayer, added:
///         : EventHandlers Settings_OnGameModeChange
///         : Added bool IsPlaying property
/// </summary>
public class DrumsPlayer : MonoBehaviour
{
    Dictionary<SoundNames, UIDrumButton> DrumsButtonDictionary;

    List<Drum> DrumList;

    /// <summary>
    /// Index of the last note pressed; playback starts from this index, and Stop and a finished
    /// song reset it to 0.
    /// </summary>
    int counter = 0;

    float startSongTime;
    /// <summary>
    /// Added to the elapsed time shown by SongTime; Play resets it to 0.
    /// </summary>
    float differenceTime = 0f;

    /// <summary>
    /// Cached so the file is read again only when GameManager's current song changes.
    /// </summary>
    string currentSongName;

    private bool isPlaying;
    public bool IsPlaying
    {
        get
        {
            return isPlaying;
        }
    }

    private Text songTimeText;
    /// <summary>
    /// Found lazily on TopPanelGUIManager at first use and then kept.
    /// </summary>
    private Text SongTimeText
    {
        get
        {
            if (songTimeText == null)
            {
                songTimeText = FindObjectOfType<TopPanelGUIManager>().recordingTime;
            }
            return songTimeText;
        }
    }

    private UIStateButton playButton;
    private UIStateButton PlayButton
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

    private void OnEnable()
    {
        Settings.OnGameModeChange += Settings_OnGameModeChange;
    }

    private void OnDisable()
    {
        Settings.OnGameModeChange -= Settings_OnGameModeChange;
    }

    public void Init(Dictionary<SoundNames, UIDrumButton> drumsButtonDictionary)
    {
        // Must be called before Play, because playback looks up every note in this map.
        DrumsButtonDictionary = drumsButtonDictionary;
    }

    #region Demo_Song
    public void Play()
    {
        // Set first so that, while a song is playing, Stop immediately switches it back off; Play
        // therefore acts as a play/stop toggle.
        PlayButton.IsActive = true;

        if (IsPlaying)
        {
            Stop();
            return;
        }
        else
        {
            if (currentSongName != GameManager.Instance.CurrentSong.songName)
            {
                currentSongName = GameManager.Instance.CurrentSong.songName;
                DrumList = LoadFile(GameManager.Instance.CurrentSong.songName);
            }
        }

        isPlaying = true;
        differenceTime = 0f;
        startSongTime = Time.time;

        // Started by name so Stop can end them with StopCoroutine using the same strings.
        StartCoroutine("PlayFromFileCou", DrumList);
        StartCoroutine("SongTime");
    }

    public void Stop()
    {
        PlayButton.IsActive = false;
        counter = 0;
        isPlaying = false;
        StopCoroutine("PlayFromFileCou");
        StopCoroutine("SongTime");
        SongTimeText.text = "00:00";
    }
    #endregion

    void Settings_OnGameModeChange()
    {
        if (IsPlaying)
        {
            Stop();
        }
    }

    private List<Drum> LoadFile(string songName)
    {
        List<Drum> loadList = new List<Drum>();

        // The file is expected at persistentDataPath/FOLDER_NAME/songName.data; if it is missing,
        // an empty list is returned and playback ends at once.
        if (File.Exists(Application.persistentDataPath + "/" + MidiPlayer.FOLDER_NAME + "/" + songName + ".data"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream file = File.Open(Application.persistentDataPath + "/" + MidiPlayer.FOLDER_NAME + "/" + songName + ".data", FileMode.Open))
            {
                // The stream must hold a serialized List<Drum>, otherwise the cast or the
                // deserializing fails.
                loadList = (List<Drum>)bf.Deserialize(file);
            }
        }
        return loadList;
    }

    IEnumerator PlayFromFileCou(List<Drum> notes)
    {
        DrumsGUIManager manager = FindObjectOfType<DrumsGUIManager>();

        string data = string.Empty;

        foreach (Drum drum in notes)
        {
            // Builds one text line per note for logging before playback begins.
            data += "number: " + drum.DrumNumber + " timeStamp: " + drum.TimeStamp;

            data += "\n";
        }
        Log.LogD(data);

        for (int i = counter; i < notes.Count; i++)
        {
            // Each TimeStamp is used as a delay after the previous note, not as an absolute time;
            // notes at 0.5, 0.25 and 0.25 sound at 0.5 s, 0.75 s and 1 s.
            yield return new WaitForSeconds(notes[i].TimeStamp);

             UIDrumButton drum = null;
            // A note whose name is not in the map is skipped without pressing anything.
            DrumsButtonDictionary.TryGetValue(notes[i].DrumNumber, out drum);
             if (drum != null)
             {
                // Hi-hat buttons receive the note name so they can choose the open or the closed
                // sound.
                if(drum as UIDrumHiHatButton != null)
                {
                    (drum as UIDrumHiHatButton).PressButton(notes[i].DrumNumber);
                }
                else
                {
                    drum.PressButton();
                }                
            }

            counter = i;

        }
        // Reached only when every note has played, and resets the same state that Stop resets.
        PlayButton.IsActive = false;
        isPlaying = false;
        counter = 0;
        SongTimeText.text = "00:00";
    }

    IEnumerator SongTime()
    {
        yield return null;
        if (isPlaying)
        {
            // The elapsed whole seconds are shown as minutes and seconds; for example, 125 seconds
            // gives "02:05".
            int seconds = (int)(Time.time - startSongTime + differenceTime);
            SongTimeText.text = (seconds / 60).ToString("D2") + ":" + (seconds % 60).ToString("D2");
            // Restarts itself each frame for as long as isPlaying is true, so the clock updates
            // every frame.
            StartCoroutine("SongTime");
        }
    }
}
