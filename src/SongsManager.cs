/*
 * Keeps the list of saved songs and writes it to PlayerPrefs under PREFS_KEY after every add or
 * remove. The lazily created Instance loads the list from PlayerPrefs on first access, or creates
 * and saves an empty list when nothing is stored.
 */
using System;
using System.Collections.Generic;
using Torvotor.Percussion.Utils;
using UnityEngine;
using Torvotor.Utils;

[System.Serializable]
public class SongsManager
{
    #region Instance
    private static SongsManager instance { get; set; }

    public static SongsManager Instance
    {
        get
        {
            if (ReferenceEquals(instance, null))
            {
                instance = new SongsManager();
                // The stored list is deserialized once for this null check and again for the
                // assignment below.
                if (ReferenceEquals(SerializationExtensions.LoadFromPlayerPrefs<List<Song>>(PREFS_KEY), null))
                {

                    instance.CreateList();
                    instance.Save();
                }
                else
                    instance.songs = SerializationExtensions.LoadFromPlayerPrefs<List<Song>>(PREFS_KEY);
            }
            return instance;
        }
    }
    #endregion

    public List<Song> songs;
    public const string PREFS_KEY = "SongsManager";

    #region functions

    public Song GetSong(string name)
    {
        // Returns the first song with a matching name, or null when there is none.
        foreach (Song song in songs)
        {
            if (song.songName == name)
                return song;
        }
        return null;
    }

    public void AddSong(Song song)
    {
        // Only AddSong recreates a missing list; the other members assume songs is set.
        if (null == songs) CreateList();
        songs.Add(song);
        Save();
    }

    public void RemoveSong(string songName)
    {
        // Removes only the first matching song, and saves even when nothing matched.
        for (int i = 0; i < songs.Count; i++)
        {
            if (songs[i].songName == songName)
            {
                songs.Remove(songs[i]);
                break;
            }
        }
        Save();
    }

    public void RemoveSong(Song song)
    {
        // Removes by List.Remove equality, which for a class without an override means the same
        // instance.
        songs.Remove(song);
        Save();
    }

    public void init()
    {
    }

    private void CreateList()
    {
        songs = new List<Song>();
    }

    public void Save()
    {
        Log.LogD("Save SongsManager");
        SerializationExtensions.SaveToPlayerPrefs(songs, PREFS_KEY);
    }

    #endregion
}
