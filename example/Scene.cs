// The host's part that Unity's scene and prefab assets play: the objects the scripts look up, by the
// names of their Find calls, and the three prefab templates. Nothing here runs game logic.
using System;
using Torvotor.Audio;
using Torvotor.Percussion.GUI;
using Torvotor.Percussion.Popups;
using Torvotor.Percussion.Utils;
using Torvotor.TorvotorGUI;
using Torvotor.TorvotorGUI.GUIModel;
using Torvotor.Utils;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.UI;

static class Scene
{
    /// <summary>
    /// Root objects come first, then the three prefab templates; each object's components are given
    /// when it is created, and names and paths must match the scripts' Find lookups, such as Popup,
    /// Popup/NameField and Popup/Time of RecordEndPopup.
    /// </summary>
    public static void Build()
    {
        Node("Main Camera", null, typeof(Camera));
        BuildDrums();
        BuildMainMenu();
        BuildTopPanel();
        Node("MidiPlayer", null, typeof(AudioSource), typeof(MidiPlayer));
        Node("BackgroundAudioController", null, typeof(AudioSource), typeof(BackgroundAudioController));

        Transform recordEnd = Node("RecordEndPopup", null, typeof(RecordEndPopup)).transform;
        Transform recordPopup = Node("Popup", recordEnd).transform;
        Node("NameField", recordPopup, typeof(InputField));
        Node("Time", recordPopup, typeof(Text));
        Button<UIBaseButton>("UISaveButton", recordPopup, GuiActions.RecordSave);
        Button<UIBaseButton>("UICancelButton", recordPopup, GuiActions.RecordCancel);

        Transform exit = Node("ExitPopup", null, typeof(ExitPopup)).transform;
        Transform exitPopup = Node("Popup", exit).transform;
        Label("Question", exitPopup, "Exit the game?");
        Button<UIBaseButton>("UIYesButton", exitPopup, GuiActions.ExitYes);
        Button<UIBaseButton>("UINoButton", exitPopup, GuiActions.ExitNo);

        // The three rhythm buttons share one action, RythmPattern, and differ only by name,
        // UIRythm1Button to UIRythm3Button.
        Transform rythms = Node("RythmContainer", Node("Rythm", null, typeof(RythmGUIManager)).transform).transform;
        for (int i = 1; i <= 3; i++)
        {
            Button<UIStateButton>("UIRythm" + i + "Button", rythms, GuiActions.RythmPattern);
        }

        // The four control points are mirrored about x = 0: the ends sit at y -2 and the two inner
        // points at y 3.
        Node("PercussionBezierController", null, typeof(PercussionBezierController)).GetComponent<PercussionBezierController>().controlPoints =
            new[] { new Vector3(-4f, -2f, 0f), new Vector3(-2f, 3f, 0f), new Vector3(2f, 3f, 0f), new Vector3(4f, -2f, 0f) };

        BuildPrefabs();
    }

    static void BuildDrums()
    {
        // One Drums object holds both the GUI manager and the player; every pad, and ToggleHiHat,
        // is its child.
        Transform drums = Node("Drums", null, typeof(DrumsGUIManager), typeof(DrumsPlayer)).transform;
        Drum<UIDrumButton>("DrumKick", drums, "Kick");
        // The hi-hat pad gets two more clips, HiHatOpen and HiHatClose, and a Sprite/DownSprite
        // child besides what Drum gives every pad.
        Animation hiHat = Drum<UIDrumHiHatButton>("DrumHiHat", drums, "Hi-hat").GetComponent<Animation>();
        hiHat.AddClip(new AnimationClip(), "HiHatOpen");
        hiHat.AddClip(new AnimationClip(), "HiHatClose");
        Node("DownSprite", Node("Sprite", hiHat.transform).transform);
        // The pedal is the same hi-hat type with isPedal set; it has no extra clips or sprite.
        Drum<UIDrumHiHatButton>("PedalHiHat", drums, "Pedal").isPedal = true;
        Drum<UIDrumButton>("DrumTom1", drums, "Tom 1");
        Drum<UIDrumButton>("DrumTom2", drums, "Tom 2");
        Drum<UIDrumButton>("DrumFloorTom1", drums, "Floor tom 1");
        Drum<UIDrumButton>("DrumFloorTom2", drums, "Floor tom 2");
        Transform snare = Drum<UIDrumButton>("DrumSnare", drums, "Snare").transform;
        // The rim shot is a gadget pad nested inside the snare, reached as
        // Drums/DrumSnare/Sprite/DrumRimShot, and with a null label it gets no Name child.
        Drum<UIGadgetButton>("DrumRimShot", Node("Sprite", snare).transform, null);
        Drum<UIDrumButton>("DrumRide", drums, "Ride");
        Drum<UIDrumButton>("DrumCrash1", drums, "Crash 1");
        Drum<UIDrumButton>("DrumCrash2", drums, "Crash 2");
        Drum<UIDrumButton>("DrumChina", drums, "China");
        Setting("ToggleHiHat", drums, GuiActions.ToggleHiHat, Settings.SettingsValuesNames.ToggleHiHat);

        GameObject advancedVolume = Node("AdvancedVolumeObject", drums);
        Button<UIBaseButton>("UICloseButton", advancedVolume.transform, GuiActions.AdvVolClose);
        // It is hidden after its close button is added, so Find reaches neither until the object
        // is shown.
        advancedVolume.SetActive(false);
    }

    static void BuildMainMenu()
    {
        GameObject mainMenu = Node("MainMenu", null, typeof(SpriteRenderer), typeof(MainMenuGUIManager));
        Button<UIBaseButton>("UIMenuButton", mainMenu.transform, GuiActions.MainMenu);
        Transform menu = Node("UIMainMenu", mainMenu.transform).transform;
        Node("Background", menu, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().bounds = new Bounds(Vector3.zero, new Vector3(16f, 3f, 0f));

        MenuButton("UIGameAdButton", menu, GuiActions.AdButtonClick);

        // Panel returns the Canvas, so the settings controls sit at
        // MainMenu/UIMainMenu/UISettingsButton/SettingsPanel/Canvas/...
        Transform settings = Panel("SettingsPanel", MenuButton("UISettingsButton", menu, GuiActions.Settings), typeof(SettingsPanelGUIManager));
        Setting("UIVibrateButton", settings, GuiActions.Vibrate, Settings.SettingsValuesNames.Vibrations);
        Setting("UIRimShotButton", settings, GuiActions.RimShot, Settings.SettingsValuesNames.RimShot);
        Setting("UIDrumNamesButton", settings, GuiActions.DrumNames, Settings.SettingsValuesNames.DrumsName);
        // These four have no action of their own, but a UISettingsButton still flips its state and
        // hands itself to Settings on every tap.
        Setting("UISongNamesButton", settings, GuiActions.None, Settings.SettingsValuesNames.SongNames);
        Setting("UIMetronomeButton", settings, GuiActions.None, Settings.SettingsValuesNames.Metronome);
        Setting("UILightsButton", settings, GuiActions.None, Settings.SettingsValuesNames.Lights);
        Setting("UIEffectsButton", settings, GuiActions.None, Settings.SettingsValuesNames.Effects);
        Transform packs = Node("PacksContainer", Node("SoundsSets", settings, typeof(SoundsSet)).transform).transform;
        for (int i = 1; i <= 3; i++)
        {
            Button<UIStateButton>("UISoundPack" + i + "Button", packs, GuiActions.SoundSet);
        }
        // settings is the Canvas, so its parent is the SettingsPanel object that holds the manager
        // Panel added.
        SettingsPanelGUIManager settingsPanel = settings.parent.GetComponent<SettingsPanelGUIManager>();
        Transform tempo = Node("Tempo", settings).transform;
        foreach ((string name, SettingsPanelGUIManager.Directions direction) in new[] { ("UITempoUpArrow", SettingsPanelGUIManager.Directions.up), ("UITempoDownArrow", SettingsPanelGUIManager.Directions.down) })
        {
            // The arrows have no TapGesture or button component: their long press and release go
            // straight to the panel manager's handlers, so the hold and release commands drive
            // them and tap does nothing.
            GameObject arrow = Node(name, tempo, typeof(SettingsTempoArrows), typeof(LongPressGesture), typeof(ReleaseGesture));
            arrow.GetComponent<SettingsTempoArrows>().direction = direction;
            arrow.GetComponent<LongPressGesture>().LongPressed += settingsPanel.SliderLongPressed;
            arrow.GetComponent<ReleaseGesture>().Released += settingsPanel.SliderReleased;
        }

        Transform mode = Panel("ModePanel", MenuButton("UIModeButton", menu, GuiActions.Mode), typeof(ModePanelGUIManager));
        // Each mode button sits in its own FreePlay or DemoSong container.
        Button<UIStateButton>("UIFreePlayButton", Node("FreePlay", mode).transform, GuiActions.FreePlayMode);
        Button<UIStateButton>("UIDemoSongButton", Node("DemoSong", mode).transform, GuiActions.DemoSongMode);

        Transform volume = Panel("VolumePanel", MenuButton("UIMainVolumeButton", menu, GuiActions.MainVolume), typeof(VolumeContainerGUIManager));
        Node("MasterVolumeSlider", volume, typeof(Slider));
        Node("AudioBackgroundSlider", volume, typeof(Slider));
        Button<UIBaseButton>("UIAdvancedVolumeButton", volume, GuiActions.AdvancedVolume);

        // This panel has no buttons of its own, only the empty list skeleton.
        List(Panel("ChooseAudioBackground", MenuButton("UIAudioBackgroundButton", menu, GuiActions.BackgroundsAudio), typeof(ChooseAudioGUIManager)));

        Transform recorded = Panel("RecordedList", MenuButton("UIRecordedListButton", menu, GuiActions.RecordedList), typeof(RecordedListGUIManager));
        List(recorded);
        // The empty-list label and ConfirmObject are both created active beside the list.
        Label("NoRecordedSongs", recorded, "No recorded songs yet");
        Transform confirm = Node("ConfirmObject", recorded).transform;
        Label("Question", confirm, "Delete this song?");
        Button<UIBaseButton>("UIConfirmButton", confirm, GuiActions.ConfirmDeleteSong);
        Button<UIBaseButton>("UICancelButton", confirm, GuiActions.CancelDeleteSong);

        Transform info = Panel("InfoPanel", MenuButton("UIInfoButton", menu, GuiActions.Info), typeof(InfoPanelGUIManager));
        Label("About", info, "Drums: tap the pads to play, record your songs and play along.");
        Button<UIBaseButton>("UIResetAdsButton", info, GuiActions.ResetAdsPreferences);

        // This is a bare node with no TapGesture or button, so tap does nothing on it.
        Node("UIRemoveAdsButton", menu);
        Button<UIBaseButton>("UIExitButton", menu, GuiActions.ExitPopup);
        Button<UIBaseButton>("UICloseButton", menu, GuiActions.CloseMenu);
    }

    static void BuildTopPanel()
    {
        Transform top = Node("TopPanel", null, typeof(TopPanelGUIManager), typeof(SongRecorder)).transform;
        Transform recording = Node("RecordingPanel", top).transform;
        // The recording button carries a Canvas child holding the Time and SongName labels; Time
        // starts at 00:00.
        Transform canvas = Node("Canvas", Button<UIStateButton>("UIRecordingButton", recording, GuiActions.Recording).transform).transform;
        Label("Time", canvas, "00:00");
        Label("SongName", canvas, string.Empty);
        Button<UIStateButton>("UIPlayButton", recording, GuiActions.RecordPlay);
        Button<UIBaseButton>("UITrackListButton", recording, GuiActions.TopList);
        // Both mode labels are created active.
        Transform modeInfo = Node("ModeInfo", top).transform;
        Label("FreePlay", modeInfo, "Free play");
        Label("DemoSong", modeInfo, "Demo song");
        Button<UIBaseButton>("UIModeChangeButton", top, GuiActions.ModeChange);
    }

    static void BuildPrefabs()
    {
        // Each template is built as an ordinary node and then registered under its Prefabs/ key.
        Host.RegisterPrefab("Prefabs/GameManager", Node("GameManager", null, typeof(GameManager)));

        GameObject song = Node("RecordedSong", null, typeof(RecordedSong));
        // RecordedSong.Init writes the song name into this Name child.
        Label("Name", song.transform, string.Empty);
        Button<UIBaseButton>("UIPlayButton", song.transform, GuiActions.RecordedSongPlay);
        Button<UIBaseButton>("UIDeleteButton", song.transform, GuiActions.RecordedSongDelete);
        Host.RegisterPrefab("Prefabs/RecordedSong", song);

        GameObject arrangement = Node("Arrangement", null, typeof(UIArrangement));
        Label("Name", arrangement.transform, string.Empty);
        // UIArrangement.Start renames the row and fills this Name label, and its button field
        // points at the state button made here.
        arrangement.GetComponent<UIArrangement>().button = Button<UIStateButton>("UIArrangementButton", arrangement.transform, GuiActions.BackgroundsSound);
        Host.RegisterPrefab("Prefabs/Arrangement", arrangement);
    }

    /// <summary>
    /// Components are added in the order given; with a null parent the object stays at the root,
    /// where its bare name finds it.
    /// </summary>
    static GameObject Node(string name, Transform parent, params Type[] components)
    {
        var node = new GameObject(name, components);
        if (parent != null)
        {
            node.transform.SetParent(parent);
        }
        return node;
    }

    static T Button<T>(string name, Transform parent, GuiActions action) where T : UIBaseButton
    {
        // Every button gets a TapGesture, which the tap command drives, and its action, which
        // ExitPopup and RecordEndPopup switch on.
        T button = Node(name, parent, typeof(TapGesture), typeof(T)).GetComponent<T>();
        button.buttonClickAction = action;
        return button;
    }

    static void Label(string name, Transform parent, string text)
    {
        Node(name, parent, typeof(Text)).GetComponent<Text>().text = text;
    }

    static void Setting(string name, Transform parent, GuiActions action, Settings.SettingsValuesNames value)
    {
        // UISettingsButton reads settingsValueName when enabled, to set its state from the stored
        // setting.
        Button<UISettingsButton>(name, parent, action).settingsValueName = value;
    }

    static Transform MenuButton(string name, Transform menu, GuiActions action)
    {
        Transform button = Button<UIBaseButton>(name, menu, action).transform;
        // Menu buttons also get ScreenRelativePosition; plain buttons under the menu, such as exit
        // and close, do not.
        button.gameObject.AddComponent<ScreenRelativePosition>();
        return button;
    }

    /// <summary>
    /// A hidden panel under its menu button; the panel's buttons go into the returned Canvas.
    /// </summary>
    static Transform Panel(string name, Transform button, Type manager)
    {
        GameObject panel = Node(name, button, manager);
        // The panel is deactivated before its Canvas is added, so everything inside stays hidden
        // and out of Find's reach.
        panel.SetActive(false);
        return Node("Canvas", panel.transform).transform;
    }

    static void List(Transform canvas)
    {
        // This builds Canvas/Panel/List/Content, each with a RectTransform; these are the paths
        // PanelResizer looks up from the panel object, so the canvas given must be the one Panel
        // returned.
        Node("Content", Node("List", Node("Panel", canvas, typeof(RectTransform)).transform, typeof(RectTransform)).transform, typeof(RectTransform));
    }

    /// <summary>
    /// A pad with its hit animation, the automatic drummer's highlight, its name label (gadgets have none)
    /// and its hidden volume slider.
    /// </summary>
    static T Drum<T>(string name, Transform parent, string label) where T : UIDrumButton
    {
        // PressGesture is what the tap and hold commands press; the pad's own type comes last.
        GameObject drum = Node(name, parent, typeof(PressGesture), typeof(Animation), typeof(T));
        Animation animation = drum.GetComponent<Animation>();
        animation.AddClip(new AnimationClip(), "Hit");
        // Hit is added and made the default clip, so the Animation plays it when started without a
        // name.
        animation.clip = animation.GetClip("Hit");
        // The Drummer highlight starts hidden.
        Node("Drummer", drum.transform).SetActive(false);
        if (label != null)
        {
            Label("Name", drum.transform, label);
        }
        // The volume slider starts hidden too.
        Node("VolumeSlider", drum.transform, typeof(Slider)).SetActive(false);
        return drum.GetComponent<T>();
    }
}
