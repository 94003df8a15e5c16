/*
 * Routes settings-panel button clicks to the drums manager or the sound set selector, and drives
 * the metronome tempo arrows. A long press on a tempo arrow starts a coroutine that steps the
 * stored tempo every tenth of a second until release stops it. The drums manager and the sound set
 * are resolved once in Start.
 */
using System;
using System.Collections;
using Torvotor.TorvotorGUI;
using Torvotor.Percussion.GUI;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.UI;
using GUIModel = Torvotor.TorvotorGUI.GUIModel;

public class SettingsPanelGUIManager : MonoBehaviour
{
    public enum Directions
    {
        down,
        up
    }

    #region Transforms

    private Transform settingsCanvas;

    Transform SettingsCanvas
    {
        get
        {
            if (settingsCanvas == null)
            {
                settingsCanvas = transform.Find("Canvas");
            }

            return settingsCanvas;
        }
    }

    #endregion

    private DrumsGUIManager drums;
    private SoundsSet soundSet;

    private bool coroutineSliderOnOff;

    #region Init

    void Start()
    {
        // The vibrate, rim shot and drum-name toggles only forward to this DrumsGUIManager.
        drums = FindObjectOfType<DrumsGUIManager>();
        soundSet = SettingsCanvas.Find("SoundsSets").GetComponent<SoundsSet>();
    }

    void OnEnable()
    {
        UIBaseButton.ButtonClicked += UIButtonTouchHandler;
    }

    void OnDisable()
    {
        UIBaseButton.ButtonClicked -= UIButtonTouchHandler;
    }
    #endregion

    #region Event Handlers

    public void SliderLongPressed(object sender, System.EventArgs e)
    {
        var sliderGesture = sender as Gesture;
        if (sliderGesture)
        {
            // The step direction comes from the SettingsTempoArrows on the pressed gesture's
            // object.
            var arrows = sliderGesture.GetComponent<SettingsTempoArrows>();
            coroutineSliderOnOff = true;

            // It is started by name so that SliderReleased can stop it by the same name; Unity
            // cannot stop a coroutine by name when it was started from an IEnumerator.
            StartCoroutine("SliderChange", arrows);
        }
    }

    public void SliderReleased(object sender, System.EventArgs e)
    {
        // Stopping by name ends every running SliderChange on this component.
        if (coroutineSliderOnOff)
            StopCoroutine("SliderChange");
    }

    public void UIButtonTouchHandler(object sender, System.EventArgs eventArgs)
    {
        var uiButton = sender as UIBaseButton;
        switch (uiButton.buttonClickAction)
        {
            case GUIModel.GuiActions.Vibrate:
                ToggleVibrate();
                break;
            case GUIModel.GuiActions.RimShot:
                ToggleRimShot();
                break;
            case GUIModel.GuiActions.DrumNames:
                ToggleDrumNames();
                break;
            case GUIModel.GuiActions.SoundSet:
                // The button's name is passed on because SoundsSet reads the pack number from it.
                SoundPacks(uiButton.name);
                break;
        }
    }

    private void SoundPacks(string name)
    {
        soundSet.SoundClick(name);
    }

    private void ToggleVibrate()
    {
        drums.ToggleVibrate();
    }

    private void ToggleRimShot()
    {
        drums.ToggleRimShot();
    }
    
    private void ToggleDrumNames()
    {
        drums.ToggleDrumsNames();
    }

    /// <summary>
    /// Steps the metronome tempo by one in the arrow's direction, again every tenth of a second while held.
    /// </summary>
    IEnumerator SliderChange(SettingsTempoArrows arrows)
    {
        while (true)
        {
            // Each step re-reads the saved tempo. Starting from the default of 60, holding up for
            // one second gives about 70.
            int tempo = GameManager.Instance.Settings.GetIntValue(Settings.SettingsValuesNames.MetronomeTempo);
            tempo += arrows.direction == Directions.up ? 1 : -1;
            // Each step goes through SetValue, so every tick raises OnSettingsChange.
            GameManager.Instance.Settings.SetValue(Settings.SettingsValuesNames.MetronomeTempo, tempo);
            Log.LogD("MetronomeTempo: " + tempo);
            yield return new WaitForSeconds(0.1f);
        }
    }

    #endregion
}
