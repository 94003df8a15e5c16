/*
 * Shows which of three sound packs is selected and writes that choice to settings after a
 * half-second pause. A click updates the highlighted button and currentSet at once. The coroutine
 * is restarted on each click, so a burst of clicks saves only the last choice, and only when it
 * differs from the stored value.
 */
using System.Collections;
using System.Collections.Generic;
using Torvotor.TorvotorGUI;
using Torvotor.Percussion.GUI;
using UnityEngine;

public class SoundsSet : MonoBehaviour
{
    #region Transforms

    private UIStateButton SoundPack1;
    private UIStateButton SoundPack2;
    private UIStateButton SoundPack3;

    #endregion

    private int currentSet;

    #region Init

    void OnEnable()
    {
        // The buttons are looked up again on every enable.
        SoundPack1 = transform.Find("PacksContainer/UISoundPack1Button").GetComponent<UIStateButton>();
        SoundPack2 = transform.Find("PacksContainer/UISoundPack2Button").GetComponent<UIStateButton>();
        SoundPack3 = transform.Find("PacksContainer/UISoundPack3Button").GetComponent<UIStateButton>();

        SoundPack1.ActiveClick = true;
        SoundPack2.ActiveClick = true;
        SoundPack3.ActiveClick = true;

        SetSet(GameManager.Instance.Settings.GetIntValue(Settings.SettingsValuesNames.SoundSet));
    }
    #endregion

    #region Event Handlers

    public void SoundClick(string name)
    {
        Log.LogD("SoundClick.name:" + name);
        // Reads the digit after "UISoundPack", so "UISoundPack2Button" gives 2.
        SetSet(int.Parse(name.Substring("UISoundPack".Length, 1)));
    }

    void SetSet(int value)
    {
        Log.LogD("SetSet.value:" + value);

        SoundPack1.IsActive = false;
        SoundPack2.IsActive = false;
        SoundPack3.IsActive = false;

        // A value outside 1 to 3 leaves every button off and currentSet unchanged.
        switch (value)
        {
            case 1:
                SoundPack1.IsActive = true;
                currentSet = 1;
                break;
            case 2:
                SoundPack2.IsActive = true;
                currentSet = 2;
                break;
            case 3:
                SoundPack3.IsActive = true;
                currentSet = 3;
                break;
        }

        // Restarting resets the timer. Clicking pack 2 and then pack 3 within 0.5 s stores only 3.
        StopCoroutine("SoundSetInterval");
        StartCoroutine("SoundSetInterval");
    }

    IEnumerator SoundSetInterval()
    {
        yield return new WaitForSeconds(0.5f);
        // OnEnable selects the saved set, and this check then skips the write, so opening the
        // panel does not raise OnSoundSetChange.
        if (currentSet != GameManager.Instance.Settings.GetIntValue(Settings.SettingsValuesNames.SoundSet))
        {

            GameManager.Instance.Settings.SetValue(Settings.SettingsValuesNames.SoundSet, currentSet);
        }
    }
    #endregion
}
