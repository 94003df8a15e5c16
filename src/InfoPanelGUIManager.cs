using Torvotor.Percussion;
using UnityEngine;

/// <summary>
/// Starting position is handeled throug bool value from player prefs
/// </summary>
public class InfoPanelGUIManager : MonoBehaviour
{
    void Start()
    {
        if(GameManager.Instance.Settings.GetBoolValue(Settings.SettingsValuesNames.DisableAds))
        {
            // With ads disabled, the panel sits 10% of the orthographic height above centre;
            // otherwise it sits at the origin.
            transform.position = new Vector3(0f, Settings.OrthographicHeight * 0.1f, transform.position.z);
        }
        else
        {
            transform.position = new Vector3(0f, 0f, transform.position.z);
        }
    }
}
