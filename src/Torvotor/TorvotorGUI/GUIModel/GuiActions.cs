namespace Torvotor.TorvotorGUI.GUIModel
{
    /// <summary>
    /// What a button does; the managers listening to UIBaseButton.ButtonClicked switch on it. None is for
    /// buttons that act by themselves, such as the settings toggles.
    /// </summary>
    public enum GuiActions
    {
        None,

        MainMenu,
        CloseMenu,
        Settings,
        Mode,
        MainVolume,
        BackgroundsAudio,
        RecordedList,
        Info,
        AdButtonClick,
        ExitPopup,
        ResetAdsPreferences,
        ToggleHiHat,

        Vibrate,
        RimShot,
        DrumNames,
        SoundSet,

        FreePlayMode,
        DemoSongMode,
        ModeChange,

        TopList,
        RecordPlay,
        Recording,

        RecordedSongPlay,
        RecordedSongDelete,
        ConfirmDeleteSong,
        CancelDeleteSong,

        AdvancedVolume,
        AdvVolClose,
        BackgroundsSound,
        RythmPattern,

        RecordSave,
        RecordCancel,
        ExitYes,
        ExitNo
    }
}
