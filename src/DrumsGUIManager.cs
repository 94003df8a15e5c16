/*
 * Sets up the drum-kit screen: it finds each drum button by child path, maps every SoundNames key
 * to its button, and passes that map to DrumsPlayer so recorded songs can press the same buttons.
 * Start loads the sound set, hi-hat and rim-shot settings from Settings and initialises every
 * button with the chosen set. Later sound-set changes come through Settings.OnSoundSetChange and
 * are sent to every mapped button. Toggle methods flip the vibration, name, volume-slider and
 * hi-hat states on child buttons, and the Escape key or an AdvVolClose click closes the advanced
 * volume view and shows the main menu again. When ads allow a banner, the kit is moved down by the
 * banner height and a few pieces are shifted back up.
 */
using Torvotor.Audio;
using Torvotor.TorvotorGUI;
using Torvotor.TorvotorGUI.GUIModel;
using Torvotor.Percussion.GUI;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Added event handler UIButtonTouchHandler(object sender, EventArgs eventArgs) - used to handle clicks on some UI buttons (advVolClose)
/// Sound set handling:
///              through variable soundSet
///              DrumsDictionary and InitButtons
/// Implemented OnDestroy as OnDisable because eventhandler Settings_OnSoundSetChange trigger when disable gameobject
/// Scale is handling later throug Settings_OnDisabledAds, and OnBannerAllowed
/// </summary>
public class DrumsGUIManager : MonoBehaviour
{
    private UIDrumButton drumKick, drumTom1, drumTom2, drumFloorTom1, drumFloorTom2, drumSnare, drumCrash1, drumCrash2, drumRide, drumChina, drumRimShot;
    private UIDrumHiHatButton pedalHiHat, drumHiHat;

    /// <summary>
    /// Recorded in Start, before any banner shift, so the original placement can be restored.
    /// </summary>
    private Vector3 startDrumsScale;
    private Vector3 startDrumsPos;

    /// <summary>
    /// Kept in step with the volume sliders and advancedVolumeObj because ToggleAdvancedVolume
    /// always flips all of them together.
    /// </summary>
    private bool advancedVolumeShowed;
    private Transform advancedVolumeObj;

    private UISettingsButton openHiHat;

    private MainMenuGUIManager mainMenuGui;

    /// <summary>
    /// Index of the active sound set, read from settings in Start and again on every set change.
    /// </summary>
    private int soundSet;
    /// <summary>
    /// Lazily created, so Awake can add to it without setting it up first.
    /// </summary>
    public Dictionary<SoundNames, UIDrumButton> DrumsDictionary
    {
        get
        {
            if (drumsDictionary == null)
            {
                drumsDictionary = new Dictionary<SoundNames, UIDrumButton>();
            }
            return drumsDictionary;
        }
    }

    public bool AdvancedVolumeShowed
    {
        get
        {
            return advancedVolumeShowed;
        }

        set
        {
            advancedVolumeShowed = value;
        }
    }

    private DrumsPlayer drumsPlayer;

    /// <summary>
    /// Each SoundNames key may be added only once; Dictionary.Add throws on a duplicate key.
    /// </summary>
    private Dictionary<SoundNames, UIDrumButton> drumsDictionary;

    private void Awake()
    {
        // Each child path must exist or the lookup chain fails, so renaming a child object in the
        // scene breaks Awake.
        drumKick = transform.Find("DrumKick").GetComponent<UIDrumButton>();
        drumHiHat = transform.Find("DrumHiHat").GetComponent<UIDrumHiHatButton>();
        pedalHiHat = transform.Find("PedalHiHat").GetComponent<UIDrumHiHatButton>();

        drumTom1 = transform.Find("DrumTom1").GetComponent<UIDrumButton>();
        drumTom2 = transform.Find("DrumTom2").GetComponent<UIDrumButton>();
        drumFloorTom1 = transform.Find("DrumFloorTom1").GetComponent<UIDrumButton>();
        drumFloorTom2 = transform.Find("DrumFloorTom2").GetComponent<UIDrumButton>();

        drumSnare = transform.Find("DrumSnare").GetComponent<UIDrumButton>();
        drumRide = transform.Find("DrumRide").GetComponent<UIDrumButton>();
        drumCrash1 = transform.Find("DrumCrash1").GetComponent<UIDrumButton>();
        drumCrash2 = transform.Find("DrumCrash2").GetComponent<UIDrumButton>();
        drumChina = transform.Find("DrumChina").GetComponent<UIDrumButton>();
        openHiHat = transform.Find("ToggleHiHat").GetComponent<UISettingsButton>();
        // The rim shot sits under the snare's sprite, so it moves and shows with the snare.
        drumRimShot = transform.Find("DrumSnare/Sprite/DrumRimShot").GetComponent<UIDrumButton>();
        mainMenuGui = FindObjectOfType<MainMenuGUIManager>();

        advancedVolumeObj = transform.Find("AdvancedVolumeObject");

        DrumsDictionary.Add(SoundNames.Kick1, drumKick);
        // Both hi-hats are registered under an open and a closed key, so each hi-hat button
        // appears twice in Values and is visited twice by loops over them.
        DrumsDictionary.Add(SoundNames.HiHatOpen1, drumHiHat);
        DrumsDictionary.Add(SoundNames.HiHatClosed1, drumHiHat);
        DrumsDictionary.Add(SoundNames.HiHatPedalOpen1, pedalHiHat);
        DrumsDictionary.Add(SoundNames.HiHatPedalClosed1, pedalHiHat);
        DrumsDictionary.Add(SoundNames.Tom11, drumTom1);
        DrumsDictionary.Add(SoundNames.Tom21, drumTom2);
        DrumsDictionary.Add(SoundNames.FloorTom11, drumFloorTom1);
        DrumsDictionary.Add(SoundNames.FloorTom21, drumFloorTom2);
        DrumsDictionary.Add(SoundNames.SnareDrum1, drumSnare);
        DrumsDictionary.Add(SoundNames.Ride1, drumRide);
        DrumsDictionary.Add(SoundNames.Crash11, drumCrash1);
        DrumsDictionary.Add(SoundNames.Crash21, drumCrash2);
        DrumsDictionary.Add(SoundNames.China1, drumChina);
        DrumsDictionary.Add(SoundNames.Rimshot1, drumRimShot);

        drumsPlayer = GetComponent<DrumsPlayer>();
        // DrumsPlayer gets the map in Awake so it can turn recorded note names into button presses
        // before any song plays.
        drumsPlayer.Init(DrumsDictionary);
    }

    private void Start()
    {
        startDrumsScale = transform.localScale;
        startDrumsPos = transform.position;

        // Restores the saved hi-hat toggle state on the toggle button.
        openHiHat.IsActive = GameManager.Instance.Settings.GetBoolValue(Settings.SettingsValuesNames.ToggleHiHat);

        soundSet = GameManager.Instance.Settings.GetIntValue(Settings.SettingsValuesNames.SoundSet);
        // Buttons are set up with the saved set here; later changes go through ChangeSounds
        // instead of Init.
        InitButtons(soundSet);

        // The rim shot is shown or hidden from the saved setting, which ToggleRimShot later flips.
        drumRimShot.gameObject.SetActive(Settings.Instance.GetBoolValue(Settings.SettingsValuesNames.RimShot));
        // The banner shift needs startDrumsPos, so it has to run after the start position is
        // recorded above.
        if (GleyPlugins.Torvotor.AdsManager.AllowToShowBanner)
        {
            OnBannerAllowed();
        }
    }

    private void Update()
    {
        // Escape only has an effect while the advanced volume view is open; otherwise
        // BackToVolumeMenu does nothing.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            BackToVolumeMenu();
        }
    }    

    private void OnEnable()
    {
        // Handlers are attached only while the object is enabled, so a disabled kit ignores set
        // changes and clicks.
        Settings.OnSoundSetChange += Settings_OnSoundSetChange;
        UIBaseButton.ButtonClicked += UIButtonTouchHandler; //added for other buttons (is not part of UIDrumButton class)
    }

    private void OnDisable()
    {
        Settings.OnSoundSetChange -= Settings_OnSoundSetChange; 
        UIBaseButton.ButtonClicked -= UIButtonTouchHandler;
    }

    public void OpenHiHatOnPlayingFromFile(bool value)
    {
        // Sets only the toggle button's displayed state; the hi-hat buttons themselves are
        // switched through ToggleHiHat.
        openHiHat.IsActive = value;
    }

    public void TurnOffDrummer()
    {
        // Hi-hat buttons registered under two keys receive this call twice.
        foreach (UIDrumButton button in DrumsDictionary.Values)
        {
            button.TurnOffDrummer();
        }
    }

    public void ToggleRimShot()
    {
        // The saved setting is the source of truth: it is negated, written back, and then used to
        // show or hide the button.
        bool value = !Settings.Instance.GetBoolValue(Settings.SettingsValuesNames.RimShot);
        Settings.Instance.SetValue(Settings.SettingsValuesNames.RimShot, value);
        drumRimShot.gameObject.SetActive(value);
    }

    public void ToggleHiHat(bool value)
    {
        // Covers every hi-hat button under the kit, found by component type instead of through the
        // dictionary.
        foreach (UIDrumHiHatButton button in GetComponentsInChildren<UIDrumHiHatButton>())
        {
            button.setHiHatOpened(value);
        }
    }

    public void ToggleVibrate()
    {
        // Each active button's own flag is flipped, not set to one shared value;
        // GetComponentsInChildren without includeInactive skips inactive children such as a hidden
        // rim shot.
        foreach (UIDrumButton button in GetComponentsInChildren<UIDrumButton>())
        {
            button.VibrateOn = !button.VibrateOn;
        }
    }

    public void ToggleDrumsNames()
    {
        foreach (UIDrumButton button in GetComponentsInChildren<UIDrumButton>())
        {            
            // Buttons that are UIGadgetButton keep their name display unchanged.
            if(button as UIGadgetButton == null)
            {
                button.NameOn = !button.NameOn;
            }
        }
    }

    public void ToggleAdvancedVolume()
    {
        foreach (UIDrumButton button in GetComponentsInChildren<UIDrumButton>())
        {
            button.VolumeSliderOn = !button.VolumeSliderOn;
        }
        advancedVolumeShowed = !advancedVolumeShowed;
        // Flips the object's current active state, so the object and advancedVolumeShowed only
        // match if nothing else changes either of them.
        advancedVolumeObj.gameObject.SetActive(!advancedVolumeObj.gameObject.activeSelf);
    }  
    
    private void UIButtonTouchHandler(object sender, EventArgs eventArgs)
    {
        UIBaseButton button = sender as UIBaseButton;
        switch (button.buttonClickAction)
        {
            case GuiActions.AdvVolClose:
                BackToVolumeMenu();
                break;
        }
    }

    private void BackToVolumeMenu()
    {
        // The main menu is brought back only when the advanced view was actually open.
        if (advancedVolumeShowed)
        {
            ToggleAdvancedVolume();
            mainMenuGui.gameObject.SetActive(true);
        }
    }

    #region Soundset
    private void Settings_OnSoundSetChange()
    {
        // Reads the new index from settings instead of from the event, which has no arguments.
        soundSet = GameManager.Instance.Settings.GetIntValue(Settings.SettingsValuesNames.SoundSet);
        ChangeSounds(soundSet);
    }
    #endregion

    #region Scale_NO_NEED
    private void Settings_OnDisabledAds()
    {
        transform.localScale = startDrumsScale;
        transform.position = startDrumsPos;
    }

    private void OnBannerAllowed()
    {
        float heightOfBanner = GleyPlugins.Torvotor.AdsManager.Instance.GetBannerHeightMainCameraUnits();
        // For example, with a banner 0.6 units high the kit moves down 0.6, the pedal hi-hat moves
        // back up 0.3 in local units, and the kick and first tom move up 0.2.
        transform.position = startDrumsPos + new Vector3(0f, -heightOfBanner, 0f);

        pedalHiHat.transform.localPosition += new Vector3(0f, heightOfBanner / 2f, 0f);
        drumKick.transform.localPosition += new Vector3(0f, heightOfBanner / 3f, 0f);
        drumTom1.transform.localPosition += new Vector3(0f, heightOfBanner / 3f, 0f);
    }
    #endregion



    //----------------------------SOUNDSET
    #region Soundset
    private void ChangeSounds(int setNumber)
    {
        // Every mapped button switches to the new set; the hi-hats are reached twice because they
        // are stored under two keys.
        foreach (UIDrumButton button in DrumsDictionary.Values)
        {
            button.ChangeSet(setNumber);
        }
    }

    private void InitButtons(int setNumber)
    {
        drumKick.Init(SoundNames.Kick1, setNumber, AudioSourceNames.Kick);

        // Hi-hat buttons take both an open and a closed sound so a recorded note can pick either
        // one.
        drumHiHat.Init(SoundNames.HiHatOpen1, SoundNames.HiHatClosed1, setNumber, AudioSourceNames.HiHatOpen);

        pedalHiHat.Init(SoundNames.HiHatPedalOpen1, SoundNames.HiHatPedalClosed1, setNumber, AudioSourceNames.HiHatPedalOpen);

        drumTom1.Init(SoundNames.Tom11, setNumber, AudioSourceNames.Tom1);

        drumTom2.Init(SoundNames.Tom21, setNumber, AudioSourceNames.Tom2);

        drumFloorTom1.Init(SoundNames.FloorTom11, setNumber, AudioSourceNames.FloorTom1);

        drumFloorTom2.Init(SoundNames.FloorTom21, setNumber, AudioSourceNames.FloorTom2);

        drumSnare.Init(SoundNames.SnareDrum1, setNumber, AudioSourceNames.SnareDrum);

        drumRide.Init(SoundNames.Ride1, setNumber, AudioSourceNames.Ride);

        drumCrash1.Init(SoundNames.Crash11, setNumber, AudioSourceNames.Crash1);

        drumCrash2.Init(SoundNames.Crash21, setNumber, AudioSourceNames.Crash2);

        drumChina.Init(SoundNames.China1, setNumber, AudioSourceNames.China);

        drumRimShot.Init(SoundNames.Rimshot1, setNumber, AudioSourceNames.Rimshot);
    }
    #endregion
}
