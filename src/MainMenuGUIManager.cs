/*
 * Drives the main menu. It opens and closes the menu root and its settings, mode, volume,
 * background-audio, recorded-list and info panels. It responds to clicks raised through the static
 * UIBaseButton.ButtonClicked event and to the Escape key. Start looks up every panel by its child
 * path under UIMainMenu and spaces the buttons, so it must run before any click reaches the panel
 * fields. HideMenuOptions is the shared first step of every toggle: it closes the other panels,
 * swaps the exit and close buttons and, unless the target is the menu root, stops any running
 * playback.
 */
using Torvotor;
using Torvotor.Audio;
using Torvotor.TorvotorGUI;
using Torvotor.TorvotorGUI.GUIModel;
using Torvotor.Percussion;
using Torvotor.Percussion.Popups;
using Torvotor.Percussion.Utils;
using Torvotor.Utils;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class that manages main menu.
/// </summary>
public class MainMenuGUIManager : MonoBehaviour
{

    /// <summary>
    /// Root of the menu hierarchy, assigned in Start; its activeSelf is the open state that
    /// ToggleMainMenu and BackAction test.
    /// </summary>
    [HideInInspector]
    public Transform mainMenu;
    [HideInInspector]
    public Transform recordedList;

    /// <summary>
    /// Set in Awake from the background sprite, so the value is ready before any Start runs.
    /// </summary>
    [HideInInspector]
    public float bottomMargin;

    DrumsGUIManager drums;
    Transform volumePanel;
    Transform settingsPanel;
    Transform modePanel;
    Transform infoPanel;
    Transform disableAdsButton;
    ChooseAudioGUIManager chooseAudioBackground;
    ScreenRelativePosition gameAdButtonPos;
    ScreenRelativePosition settingsButtonPos;
    ScreenRelativePosition modeButtonPos;
    ScreenRelativePosition volumeButtonPos;
    ScreenRelativePosition audioBackButtonPos;
    ScreenRelativePosition recordedButtonPos;
    ScreenRelativePosition infoButtonPos;


    SpriteRenderer sprite;
    ExitPopup exitPopup;
    GameObject menuExitButton;
    GameObject menuCloseButton;
    RecordEndPopup recordPopup;
    DrumsPlayer drumsPlayer;
    bool allowToShowAd = true;
    SplashController splashController;
    bool startAdCoroutine = true;


    MidiPlayer midiPlayer;
    /// <summary>
    /// Found on first use and cached, so callers reach the player whether or not Start has already
    /// run.
    /// </summary>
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



    void Awake()
    {
        // The background is found through its full path here because mainMenu is only assigned in
        // Start.
        bottomMargin = BottomCanvasMargin();
    }


    // Use this for initialization
    void Start()
    {
        // Every reference below comes from a fixed child path. If a path is renamed, Find returns
        // null, and the chained GetComponent or a later activeSelf check throws.
        drums = FindObjectOfType<DrumsGUIManager>();
        drumsPlayer = FindObjectOfType<DrumsPlayer>();
        exitPopup = FindObjectOfType<ExitPopup>();
        recordPopup = FindObjectOfType<RecordEndPopup>();
        splashController = FindObjectOfType<SplashController>();
        mainMenu = transform.Find("UIMainMenu");
        settingsPanel = mainMenu.Find("UISettingsButton/SettingsPanel");
        modePanel = mainMenu.Find("UIModeButton/ModePanel");
        recordedList = mainMenu.Find("UIRecordedListButton/RecordedList");
        infoPanel = mainMenu.Find("UIInfoButton/InfoPanel");
        chooseAudioBackground = mainMenu.Find("UIAudioBackgroundButton/ChooseAudioBackground").GetComponent<ChooseAudioGUIManager>();
        volumePanel = mainMenu.Find("UIMainVolumeButton/VolumePanel");
        disableAdsButton = mainMenu.Find("UIRemoveAdsButton");
        // Must follow the assignment of mainMenu, since SetUpButtons searches under it.
        SetUpButtons();
        sprite = GetComponent<SpriteRenderer>();
        InitMidiPlayer();

        // Starts closed, so the first MainMenu click takes the opening branch of ToggleMainMenu.
        mainMenu.gameObject.SetActive(false);
    }



    void SetUpButtons()
    {
        gameAdButtonPos = mainMenu.Find("UIGameAdButton").GetComponentInChildren<ScreenRelativePosition>();
        settingsButtonPos = mainMenu.Find("UISettingsButton").GetComponentInChildren<ScreenRelativePosition>();
        modeButtonPos = mainMenu.Find("UIModeButton").GetComponentInChildren<ScreenRelativePosition>();
        volumeButtonPos = mainMenu.Find("UIMainVolumeButton").GetComponentInChildren<ScreenRelativePosition>();
        audioBackButtonPos = mainMenu.Find("UIAudioBackgroundButton").GetComponentInChildren<ScreenRelativePosition>();
        recordedButtonPos = mainMenu.Find("UIRecordedListButton").GetComponentInChildren<ScreenRelativePosition>();
        infoButtonPos = mainMenu.Find("UIInfoButton").GetComponentInChildren<ScreenRelativePosition>();
        menuExitButton = mainMenu.Find("UIExitButton").gameObject;
        menuCloseButton = mainMenu.Find("UICloseButton").gameObject;
        // Only the exit button shows at first; ShowExitCloseButtonVersion swaps the two later.
        menuCloseButton.SetActive(false);
        // The step is the camera's visible width (orthographicSize * aspect * 2) split into nine.
        // The seven buttons get margins from -3 to +3 steps around zero. With orthographicSize 5
        // and aspect 0.5625, the width is 5.625 and the step 0.625, so the margins run -1.875,
        // -1.25, ... +1.875.
        float vertMargin = Camera.main.orthographicSize * Camera.main.aspect * 2.0f / 9;
        float globalHeight = -3.0f * vertMargin;
        gameAdButtonPos.verticalMargin = globalHeight;
        settingsButtonPos.verticalMargin = globalHeight + vertMargin;
        modeButtonPos.verticalMargin = globalHeight + vertMargin * 2;
        volumeButtonPos.verticalMargin = globalHeight + vertMargin * 3;
        audioBackButtonPos.verticalMargin = globalHeight + vertMargin * 4;
        recordedButtonPos.verticalMargin = globalHeight + vertMargin * 5;
        infoButtonPos.verticalMargin = globalHeight + vertMargin * 6;



    }



    // Update is called once per frame
    void Update()
    {
        // Unity also reports the Android back button as Escape, so both lead to the same step-back
        // logic.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackAction();
        }
    }

    void OnEnable()
    {
        // Every UIBaseButton click in the scene reaches the handler, which filters by action. The
        // matching unsubscribe in OnDisable stops a disabled manager from reacting.
        UIBaseButton.ButtonClicked += UIButtonTouchHandler;
        Settings.OnGameModeChange += Settings_OnGameModeChange;
    }


    void OnDisable()
    {
        UIBaseButton.ButtonClicked -= UIButtonTouchHandler;
        Settings.OnGameModeChange -= Settings_OnGameModeChange;
    }



    /// <summary>
    /// Toggles the menu active in the scene
    /// </summary>
    public void ToggleMainMenu()
    {
        if (mainMenu.gameObject.activeSelf)
        {
            // Passing the menu root closes every sub-panel but skips the playback stop in
            // HideMenuOptions, leaving playback to the AutoDrummer check below.
            HideMenuOptions(mainMenu);
            // The sprite sits on the UI layer at order 50 while the menu is closed and is raised
            // to the Menu layer at order 100 while it is open.
            sprite.sortingOrder = 50;
            sprite.sortingLayerName = "UI";
            mainMenu.gameObject.SetActive(false);
            // In AutoDrummer mode the MIDI song halts while the menu is open and plays again on
            // close. Stop resets the drum index, so it restarts from the first drum rather than
            // resuming.
            if (GameManager.Instance.GameMode == Settings.GameMode.AutoDrummer && !MidiPlayer.IsPlaying)
                MidiPlayer.Play();
        }
        else
        {
            mainMenu.gameObject.SetActive(true);
            sprite.sortingOrder = 100;
            sprite.sortingLayerName = "Menu";
            if (GameManager.Instance.GameMode == Settings.GameMode.AutoDrummer && MidiPlayer.IsPlaying)
                MidiPlayer.Stop();
        }
    }


    void UIButtonTouchHandler(object sender, EventArgs eventArgs)
    {
        // Actions not listed here are ignored, so other managers, such as the mode panel, can
        // handle their own actions from the same event.
        UIBaseButton button = sender as UIBaseButton;
        switch (button.buttonClickAction)
        {
            case GuiActions.MainMenu:
                ToggleMainMenu();
                break;
            case GuiActions.BackgroundsAudio:
                ToggleBackgroundAudios();
                break;
            case GuiActions.MainVolume:
                ToggleVolumeContainer();
                break;
            case GuiActions.ToggleHiHat:
                ToggleHiHat();
                break;
            case GuiActions.Settings:
                ToggleSettings();
                break;
            case GuiActions.Mode:
                ToggleMode();
                break;
            case GuiActions.RecordedList:
                ToggleRecordedList();
                break;
            case GuiActions.Info:
                ToggleInfoPanel();
                break;
            case GuiActions.AdButtonClick:
                AdButtonClick();
                break;
            case GuiActions.CloseMenu:
                BackAction();
                break;
            case GuiActions.ExitPopup:
                // The popup's transform matches none of the panels, so this closes all of them and
                // stops playback before the popup shows.
                HideMenuOptions(exitPopup.transform);
                exitPopup.Show();
                break;
            case GuiActions.ResetAdsPreferences:
                GleyPlugins.Torvotor.AdsManager.Instance.ResetAdsPreferences();
                break;
        }
    }





    void ShowExitCloseButtonVersion(bool showClose)
    {
        // Exactly one of the two buttons is visible after each call.
        menuCloseButton.SetActive(showClose);
        menuExitButton.SetActive(!showClose);
    }


    void AdButtonClick()
    {
        Application.OpenURL(Constants.GetMenuAdURL());
    }


    /// <summary>
    /// Simulates Exit/Back option
    /// </summary>
    void BackAction()
    {
        // Undoes the innermost open layer in this order: exit popup, each sub-panel, the menu
        // itself, then the record popup. With nothing open it shows the exit popup. For example,
        // with the settings panel open inside the menu, one press closes only the panel and a
        // second press closes the menu.
        if (exitPopup.IsActive)
        {
            exitPopup.Hide();
        }
        else if (settingsPanel.gameObject.activeSelf)
        {
            ToggleSettings();
        }
        else if (modePanel.gameObject.activeSelf)
        {
            ToggleMode();
        }
        else if (volumePanel.gameObject.activeSelf)
        {
            ToggleVolumeContainer();
        }
        else if (chooseAudioBackground.gameObject.activeSelf)
        {
            ToggleBackgroundAudios();
        }
        else if (recordedList.gameObject.activeSelf)
        {
            ToggleRecordedList();
        }
        else if (infoPanel.gameObject.activeSelf)
        {
            ToggleInfoPanel();
        }
        else if (mainMenu.gameObject.activeSelf)
        {
            ToggleMainMenu();
        }
        else if (recordPopup.IsActive)
        {
            recordPopup.TryToHide();
        }
        else
        {
            ExitGame();
        }
    }


    /// <summary>
    /// Displays the info panel
    /// </summary>
    void ToggleInfoPanel()
    {
        // HideMenuOptions runs before the flip, so it sees the panel's old state. A panel about to
        // open shows the close button; one about to close brings back the exit button.
        HideMenuOptions(infoPanel);
        infoPanel.gameObject.SetActive(!infoPanel.gameObject.activeSelf);
    }


    /// <summary>
    /// Displays the recorded songs list
    /// </summary>
    public void ToggleRecordedList()
    {
        // Same close-others-then-flip sequence as ToggleInfoPanel; public, so code outside this
        // class can open or close the list.
        HideMenuOptions(recordedList);
        recordedList.gameObject.SetActive(!recordedList.gameObject.activeSelf);
    }


    /// <summary>
    /// Displays the mode panel
    /// </summary>
    void ToggleMode()
    {
        HideMenuOptions(modePanel);
        modePanel.gameObject.SetActive(!modePanel.gameObject.activeSelf);
    }


    /// <summary>
    /// Displays Settings panel
    /// </summary>
    void ToggleSettings()
    {
        HideMenuOptions(settingsPanel);
        settingsPanel.gameObject.SetActive(!settingsPanel.gameObject.activeSelf);
    }



    /// <summary>
    /// Displays Background audios selection panel
    /// </summary>
    void ToggleBackgroundAudios()
    {
        // The component's transform is passed so the reference comparisons in HideMenuOptions
        // match this panel.
        HideMenuOptions(chooseAudioBackground.transform);
        chooseAudioBackground.gameObject.SetActive(!chooseAudioBackground.gameObject.activeSelf);
    }




    /// <summary>
    /// Enables or disables the volume container with sphere
    /// </summary>
    void ToggleVolumeContainer()
    {
        HideMenuOptions(volumePanel);
        volumePanel.gameObject.SetActive(!volumePanel.gameObject.activeSelf);
    }



    void ToggleHiHat()
    {
        // Reads the stored ToggleHiHat setting and asks the drums manager for the opposite state.
        drums.ToggleHiHat(!GameManager.Instance.Settings.GetBoolValue(Settings.SettingsValuesNames.ToggleHiHat));
    }

    void Settings_OnGameModeChange()
    {
        // Reloads the demo song when the mode becomes DemoSong; in other modes the player keeps
        // its last loaded song.
        InitMidiPlayer();
    }

    void InitMidiPlayer()
    {
        if (GameManager.Instance.GameMode == Settings.GameMode.DemoSong)
        {
            // Loads Demo.mid from StreamingAssets with the Audio/Demo clip as audible backing.
            MidiPlayer.Init("Audio/Demo.mid", true, "Demo");
        }
    }

    void HideMenuOptions(Transform withoutThis)
    {
        // Keyed on the target's state before the caller flips it: inactive means it is about to
        // open, so the close button appears.
        if (!withoutThis.gameObject.activeSelf)
        {
            ShowExitCloseButtonVersion(true);
        }
        else
        {
            ShowExitCloseButtonVersion(false);
        }

        // Opening or closing any sub-panel or the exit popup stops playback. The MIDI player is
        // checked first, so the drums player is stopped only when no MIDI song is playing.
        if (withoutThis != mainMenu)
        {
            if (MidiPlayer.IsPlaying)
            {
                MidiPlayer.Stop();
            }
            else if (drumsPlayer.IsPlaying)
            {
                drumsPlayer.Stop();

            }
        }
        if (withoutThis != modePanel)
        {
            modePanel.gameObject.SetActive(false);
        }
        if (withoutThis != settingsPanel)
        {
            settingsPanel.gameObject.SetActive(false);
        }
        if (withoutThis != volumePanel)
        {
            volumePanel.gameObject.SetActive(false);
        }
        // Compared by the component's transform, the same reference ToggleBackgroundAudios passes.
        if (withoutThis != chooseAudioBackground.transform)
        {
            chooseAudioBackground.gameObject.SetActive(false);
        }

        if (withoutThis != volumePanel)
        {
            volumePanel.gameObject.SetActive(false);
        }
        if (withoutThis != recordedList)
        {
            recordedList.gameObject.SetActive(false);
        }
        if (withoutThis != infoPanel)
        {
            infoPanel.gameObject.SetActive(false);
        }
    }



    /// <summary>
    /// Exits the game
    /// </summary>
    void ExitGame()
    {
        // Only shows the exit popup; the popup decides whether the game actually quits.
        exitPopup.Show();
    }



    float GetSpriteRendererUnitHeight(SpriteRenderer sp)
    {
        Vector3 spriteCenter = transform.position;
        Vector3[] spritelimits = new Vector3[2];
        spritelimits[0] = spriteCenter + sp.bounds.min;
        spritelimits[1] = spriteCenter + sp.bounds.max;
        return (Mathf.Abs(spritelimits[1].y - spriteCenter.y));
    }


    float BottomCanvasMargin()
    {
        SpriteRenderer backgroundRenderer = transform.Find("UIMainMenu/Background").GetComponentInChildren<SpriteRenderer>();

        // The top edge of the background in world units (centre y plus half its height), offset by
        // 5.12. For a background centred at y = -3 and 2 units tall, this gives 5.12 - 3 + 1 =
        // 3.12.
        return 5.12f + backgroundRenderer.transform.position.y + backgroundRenderer.bounds.size.y / 2;
    }


    IEnumerator ChangePos(Transform obj)
    {
        yield return new WaitForEndOfFrame();
        obj.position = new Vector3(0, Settings.OrthographicHeight * 0.1f, obj.position.z);
    }
}
