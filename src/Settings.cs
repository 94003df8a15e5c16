/*
 * Holds all app settings as strings in a fixed-size array indexed by SettingsValuesNames, plus a
 * separate array of per-drum volumes, and raises static events when they change. The typed getters
 * parse the stored string, and reset everything to defaults when the array is missing or too short
 * or a value cannot be parsed. Each SetValue overload stores its value as text, raises
 * OnSettingsChange unless a reset is in progress, and then raises the event tied to that setting
 * or type. The shared instance is reached through GameManager.
 */
using System;
using Torvotor.Percussion.GUI;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Settings
{
    #region Settings change event
    /// <summary>
    /// All events share this parameterless delegate, so listeners must read the new value back from
    /// the settings themselves.
    /// </summary>
    public delegate void SettingsChange();

    public static event SettingsChange OnSettingsChange;
    public static event SettingsChange OnGameModeChange;
    public static event SettingsChange OnToggleLights;
    public static event SettingsChange OnToggleHiHat;
    public static event SettingsChange OnSoundSetChange;
    public static event SettingsChange OnRimShotChange;
    public static event SettingsChange OnBackgroundVolumeChanged;
    public static event SettingsChange OnToggleEffect;
    public static event SettingsChange OnToggleSongName;
    #endregion

    /// <summary>
    /// The enum uses 18 of these 100 slots.
    /// </summary>
    private const int MaxSettingsPositionsCount = 100;
    private const int MaxDrumsElementCount = 100;

    public string[] values;
    public float[] drumsValues;

    public bool lowMemory;
    /// <summary>
    /// During a reset this holds back only OnSettingsChange; the per-setting events still fire.
    /// </summary>
    bool isResetting;

    public static Settings Instance
    {
        get
        {
            return GameManager.Instance.Settings;
        }
    }

    public static float OrthographicHeight
    {
        get { return 2f * Camera.main.orthographicSize; }
    }

    public static float OrthographicWidth
    {
        get { return OrthographicHeight * Camera.main.aspect; }
    }

    public void UIButtonSettingsTickHandler(object sender)
    {
        var uiButton = sender as UISettingsButton;

        // The null check uses Unity's object-to-bool conversion, so a sender of any other type is
        // ignored.
        if (uiButton) SetValue(uiButton.settingsValueName, uiButton.IsActive);
    }

    /// <summary>
    /// GetBoolValue compares against this same "true" text.
    /// </summary>
    public static string SettingsBool(bool value)
    {
        if (value) return "true";
        return "false";
    }

    public void ResetSettings()
    {
        // Every drum volume defaults to 1.
        drumsValues = new float[MaxDrumsElementCount];
        for (int i = 0; i < drumsValues.Length; i++)
        {
            drumsValues[i] = 1;
        }
        // The fresh array holds nulls, so a slot given no default below stays null; Automat is one
        // of these.
        values = new string[MaxSettingsPositionsCount];

        isResetting = true;

        SetValue(SettingsValuesNames.DrumsName, true);
        SetValue(SettingsValuesNames.Vibrations, false);
        SetValue(SettingsValuesNames.RimShot, true);
        SetValue(SettingsValuesNames.Metronome, false);
        // BackgroundVolume comes first: every float default fires OnBackgroundVolumeChanged, whose listener
        // reads it, and an unset value would reset the settings again.
        SetValue(SettingsValuesNames.BackgroundVolume, 1f);
        SetValue(SettingsValuesNames.MasterVolume, 1f);
        SetValue(SettingsValuesNames.SoundSet, 1);
        SetValue(SettingsValuesNames.DisableAds, false);
        SetValue(SettingsValuesNames.ToggleHiHat, true);
        SetValue(SettingsValuesNames.MetronomeTempo, 60);
        SetValue(SettingsValuesNames.GameMode, GameMode.FreePlay);
        SetValue(SettingsValuesNames.RythmPattern, 1);

        SetValue(SettingsValuesNames.Lights, true);
        SetValue(SettingsValuesNames.Effects, true);
        SetValue(SettingsValuesNames.SleepTimeout, false);
        SetValue(SettingsValuesNames.SongNames, false);
        SetValue(SettingsValuesNames.Headphones, true);

        isResetting = false;

        // Defaults are saved straight away.
        GameManager.Instance.SaveSettings();
    }

    public float GetFloatValue(SettingsValuesNames settingsValueName)
    {
        // A missing or shorter array, such as one loaded from older saved data, is replaced with
        // defaults before reading.
        if (null == values || values.Length < MaxSettingsPositionsCount) ResetSettings();

        try
        {
            return float.Parse(values[(int)settingsValueName]);
        }
        catch (Exception e)
        {
            // A value that fails to parse wipes all settings back to defaults, not only this one,
            // and the default is returned for this call.
            ResetSettings();
            return float.Parse(values[(int)settingsValueName]);
        }
    }

    #region Drums volume

    public float GetDrumsVolumeValue(int number)
    {
        if (null == values || values.Length < MaxSettingsPositionsCount) ResetSettings();

        try
        {
            // The index is checked against drumsValues, not values. An out-of-range index resets
            // everything and returns 0, not the default of 1.
            return drumsValues[number];
        }
        catch (Exception e)
        {
            ResetSettings();
            return 0;
        }
    }
    #endregion
    public int GetIntValue(SettingsValuesNames settingsValueName)
    {
        if (null == values || values.Length < MaxSettingsPositionsCount) ResetSettings();

        try
        {
            return int.Parse(values[(int)settingsValueName]);
        }
        catch (Exception e)
        {
            ResetSettings();
            return int.Parse(values[(int)settingsValueName]);
        }
    }

    public bool GetBoolValue(SettingsValuesNames settingsValueName)
    {
        // An unset slot reads as false.
        if (null == values || values.Length < MaxSettingsPositionsCount) ResetSettings();

        // Only the exact text "true" counts as true.
        return values[(int)settingsValueName] == SettingsBool(true);
    }

    public string GetStringValue(SettingsValuesNames settingsValueName)
    {
        // Only null is checked here, not the length. An index outside the array resets everything
        // and returns null.
        if (null == values) ResetSettings();

        try
        {
            return values[(int)settingsValueName];
        }
        catch (Exception e)
        {
            ResetSettings();
            return null;
        }
    }

    public GameMode GetGameModeValue(SettingsValuesNames settingsValueName)
    {
        if (null == values || values.Length < MaxSettingsPositionsCount) ResetSettings();

        try
        {
            // The mode is stored by enum name, for example "DemoSong", and parsed back the same
            // way. A failed parse resets everything and returns FreePlay.
            return (GameMode)Enum.Parse(typeof(GameMode), values[(int)settingsValueName]);
        }
        catch (Exception e)
        {
            ResetSettings();
            return GameMode.FreePlay;
        }
    }

    #region Drums volume

    public void SetDrumsVolumeValue(float value, int number)
    {
        // Drum volumes do not fire OnBackgroundVolumeChanged or any other specific event, only the
        // general change event.
        drumsValues[number] = value;

        if (OnSettingsChange != null && !isResetting)
        {
            OnSettingsChange();
        }
    }
    #endregion
    public void SetValue(SettingsValuesNames settingsValueName, float value)
    {
        // value + String.Empty formats with the current culture, which matches how float.Parse
        // reads it back in GetFloatValue.
        values[(int)settingsValueName] = value + String.Empty;

        OnValuesChanges();

        // Fires for any float setting, MasterVolume included, and is not held back during a reset.
        if (OnBackgroundVolumeChanged != null)
            OnBackgroundVolumeChanged();
    }

    /// <summary>
    /// String values raise only the general change event.
    /// </summary>
    public void SetValue(SettingsValuesNames settingsValueName, string value)
    {
        values[(int)settingsValueName] = value;
        OnValuesChanges();
    }

    void OnValuesChanges()
    {
        if (OnSettingsChange != null && !isResetting)
        {
            OnSettingsChange();
        }
    }

    /// <summary>
    /// Int values raise a specific event only for SoundSet.
    /// </summary>
    public void SetValue(SettingsValuesNames settingsValueName, int value)
    {
        values[(int)settingsValueName] = value + String.Empty;

        OnValuesChanges();

        if (settingsValueName == SettingsValuesNames.SoundSet)
            if (null != OnSoundSetChange)
            {
                Log.LogD("OnSoundSetChange");
                OnSoundSetChange();
            }
    }

    public void SetValue(SettingsValuesNames settingsValueName, bool value)
    {
        values[(int)settingsValueName] = SettingsBool(value);

        OnValuesChanges();

        // Only these five bool settings have their own event. Others, such as Vibrations or
        // Headphones, raise only the general change event.
        if (settingsValueName == SettingsValuesNames.Lights)
        {
            if (null != OnToggleLights)
            {
                Log.LogD("OnToggleLights");
                OnToggleLights();
            }
        }
        else if (settingsValueName == SettingsValuesNames.ToggleHiHat)
        {
            if (null != OnToggleHiHat)
            {
                Log.LogD("OnToggleHiHat");
                OnToggleHiHat();
            }
        }
        else if (settingsValueName == SettingsValuesNames.RimShot)
        {
            if (null != OnRimShotChange)
            {
                Log.LogD("OnRimShotChange");
                OnRimShotChange();
            }
        }
        else if (settingsValueName == SettingsValuesNames.Effects)
        {
            if (null != OnToggleEffect)
            {
                Log.LogD("OnToggleParticle");
                OnToggleEffect();
            }
        }
        else if (settingsValueName == SettingsValuesNames.SongNames)
        {
            if (null != OnToggleSongName)
            {
                OnToggleSongName();
            }
        }
    }

    public void SetValue(SettingsValuesNames settingsValueName, GameMode value)
    {
        // Stores the enum name, not its number, so the value must be read with GetGameModeValue.
        values[(int)settingsValueName] = value + String.Empty;

        OnValuesChanges();

        // Fires on every GameMode write, including the one made by ResetSettings.
        if (null != OnGameModeChange)
        {
            Log.LogD("OnGameModeChange");
            OnGameModeChange();
        }
    }

    /// <summary>
    /// Each member's position is its storage index, so reordering or inserting members shifts every
    /// saved value after that point.
    /// </summary>
    public enum SettingsValuesNames
    {
        Vibrations,
        RimShot,
        Metronome,
        Automat,
        DrumsName,
        MasterVolume,
        BackgroundVolume,
        SoundSet,
        DisableAds,
        ToggleHiHat,
        MetronomeTempo,
        GameMode,
        RythmPattern,

        Lights,
        Effects,
        SleepTimeout,
        SongNames,
        Headphones
    }

    public enum GameMode
    {
        FreePlay,
        DemoSong,
        AutoDrummer
    }
}
