/*
 * Keeps the three rhythm buttons and the stored rhythm pattern in step, and loads the MIDI riff of
 * the chosen pattern into the scene's MidiPlayer. On enable it reapplies the saved pattern. A
 * click on a rhythm button sets the pattern from the digit in that button's name.
 */
using Torvotor.TorvotorGUI;
using Torvotor.Percussion.GUI;
using UnityEngine;
using GUIModel = Torvotor.TorvotorGUI.GUIModel;

public class RythmGUIManager : MonoBehaviour
{
    #region Transforms

    private UIStateButton rythm1Button;
    /// <summary>
    /// The child button is looked up by path on first use and cached afterwards.
    /// </summary>
    private UIStateButton Rythm1Button
    {
        get
        {
            if (rythm1Button == null)
            {
                rythm1Button = transform.Find("RythmContainer/UIRythm1Button").GetComponent<UIStateButton>();
            }
            return rythm1Button;
        }
    }

    private UIStateButton rythm2Button;
    private UIStateButton Rythm2Button
    {
        get
        {
            if (rythm2Button == null)
            {
                rythm2Button = transform.Find("RythmContainer/UIRythm2Button").GetComponent<UIStateButton>();
            }
            return rythm2Button;
        }
    }

    private UIStateButton rythm3Button;
    private UIStateButton Rythm3Button
    {
        get
        {
            if (rythm3Button == null)
            {
                rythm3Button = transform.Find("RythmContainer/UIRythm3Button").GetComponent<UIStateButton>();
            }
            return rythm3Button;
        }
    }

    private MidiPlayer midiPlayer;
    private MidiPlayer MidiPlayer
    {
        get
        {
            if (midiPlayer == null)
            {
                // The first MidiPlayer found in the scene is used and cached.
                midiPlayer = FindObjectOfType<MidiPlayer>();
            }

            return midiPlayer;
        }
    }

    #endregion

    #region Init

    void OnEnable()
    {
        UIBaseButton.ButtonClicked += UIButtonTouchHandler;

        // Reapplying the saved pattern re-initialises the player each time the panel is enabled.
        SetRythmPattern(GameManager.Instance.Settings.GetIntValue(Settings.SettingsValuesNames.RythmPattern));
    }

    void OnDisable()
    {
        UIBaseButton.ButtonClicked -= UIButtonTouchHandler;
    }

    #endregion

    #region Event Handlers

    public void SetRythmPattern(int value)
    {
        // The value is stored before the switch, so a value outside 1 to 3 is saved but leaves
        // every button off and loads no riff.
        GameManager.Instance.Settings.SetValue(Settings.SettingsValuesNames.RythmPattern, value);

        // All buttons are cleared first, so a valid value leaves exactly one of them active.
        Rythm1Button.IsActive = false;
        Rythm2Button.IsActive = false;
        Rythm3Button.IsActive = false;

        switch (value)
        {
            case 1:
                Rythm1Button.IsActive = true;
                MidiPlayer.Init("Audio/Riff2.mid", false, string.Empty);
                break;
            case 2:
                Rythm2Button.IsActive = true;
                MidiPlayer.Init("Audio/Riff3.mid", false, string.Empty);
                break;
            case 3:
                Rythm3Button.IsActive = true;
                MidiPlayer.Init("Audio/Riff4.mid", false, string.Empty);
                break;
        }
    }

    void UIButtonTouchHandler(object sender, System.EventArgs eventArgs)
    {
        var uiButton = sender as UIBaseButton;
        switch (uiButton.buttonClickAction)
        {
            case GUIModel.GuiActions.RythmPattern:
                // Reads the single character after "UIRythm", so "UIRythm2Button" gives 2. A
                // non-digit character there makes int.Parse throw.
                SetRythmPattern(int.Parse(uiButton.name.Substring("UIRythm".Length, 1)));
                break;
        }
    }
    #endregion
}
