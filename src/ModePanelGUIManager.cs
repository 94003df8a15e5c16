/*
 * Keeps the free-play and demo-song buttons on the mode panel in step with the stored game mode,
 * and turns their clicks into setting changes. A click only writes the mode into Settings.
 * SetGameMode runs on each enable and on every OnGameModeChange; it stops any playback, then marks
 * the matching button active and the other inactive. Other modes leave both buttons unchanged.
 */
using Torvotor.TorvotorGUI;
using Torvotor.TorvotorGUI.GUIModel;
using Torvotor.Percussion;
using Torvotor.Percussion.GUI;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ModePanelGUIManager : MonoBehaviour
{

    Transform modeCanvas;
    UIStateButton freePlayButton;
    UIStateButton demoSongButton;

    MidiPlayer midiPlayer;
    DrumsPlayer drumsPlayer;


    /// <summary>
    /// The panel's children and the players are looked up on first use and cached; the button paths
    /// are relative to the Canvas child.
    /// </summary>
    Transform ModeCanvas
    {
        get
        {
            if (modeCanvas == null)
            {
                modeCanvas = transform.Find("Canvas");
            }
            return modeCanvas;
        }
    }
    UIStateButton FreePlayButton
    {
        get
        {
            if (freePlayButton == null)
            {
                freePlayButton = ModeCanvas.Find("FreePlay/UIFreePlayButton").GetComponent<UIStateButton>();
            }
            return freePlayButton;
        }
    }

    UIStateButton DemoSongButton
    {
        get
        {
            if (demoSongButton == null)
            {
                demoSongButton = ModeCanvas.Find("DemoSong/UIDemoSongButton").GetComponent<UIStateButton>();
            }
            return demoSongButton;
        }
    }

    MidiPlayer MidiPlayer
    {
        get
        {
            if (midiPlayer == null)
            {
                midiPlayer = FindObjectOfType<MidiPlayer>();
            }
            return midiPlayer;
        }
    }
    DrumsPlayer DrumsPlayer
    {
        get
        {
            if (drumsPlayer == null)
            {
                drumsPlayer = FindObjectOfType<DrumsPlayer>();
            }
            return drumsPlayer;
        }
    }

    void OnEnable()
    {
        UIBaseButton.ButtonClicked += UIButtonTouchHandler;
        Settings.OnGameModeChange += Settings_OnGameModeChange;
        // Syncs on every enable, because the mode may have changed while the panel was hidden and
        // unsubscribed.
        SetGameMode(GameManager.Instance.GameMode);
    }


    void OnDisable()
    {
        UIBaseButton.ButtonClicked -= UIButtonTouchHandler;
        Settings.OnGameModeChange -= Settings_OnGameModeChange;
    }


    void UIButtonTouchHandler(object sender, EventArgs eventArgs)
    {
        UIBaseButton button = sender as UIBaseButton;
        switch (button.buttonClickAction)
        {
            case GuiActions.FreePlayMode:
                // Only the setting is written here; the button states follow in SetGameMode.
                GameManager.Instance.Settings.SetValue(Settings.SettingsValuesNames.GameMode, Settings.GameMode.FreePlay);
                break;
            case GuiActions.DemoSongMode:
                GameManager.Instance.Settings.SetValue(Settings.SettingsValuesNames.GameMode, Settings.GameMode.DemoSong);
                break;
        }
    }



    void Settings_OnGameModeChange()
    {
        SetGameMode(GameManager.Instance.GameMode);
    }

    void SetGameMode(Settings.GameMode gameMode)
    {
        // The MIDI player is checked first, so the drums player is stopped only when no MIDI song
        // is playing.
        if (MidiPlayer.IsPlaying)
        {
            MidiPlayer.Stop();
        }
        else if (DrumsPlayer.IsPlaying)
        {
            DrumsPlayer.Stop();
        }
        switch (gameMode)
        {
            case Settings.GameMode.FreePlay:
                ToggleFreePlayMode();
                break;
            case Settings.GameMode.DemoSong:
                ToggleDemoSongMode();
                break;
        }
    }

    void ToggleFreePlayMode()
    {
        // The guard makes repeated calls for the mode already shown do nothing.
        if (!FreePlayButton.IsActive)
        {
            FreePlayButton.IsActive = true;
            DemoSongButton.IsActive = false;
        }
    }
    void ToggleDemoSongMode()
    {
        if (!DemoSongButton.IsActive)
        {
            FreePlayButton.IsActive = false;
            DemoSongButton.IsActive = true;
        }
    }
}
