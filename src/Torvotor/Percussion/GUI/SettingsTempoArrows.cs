using UnityEngine;

namespace Torvotor.Percussion.GUI
{
    /// <summary>
    /// A metronome tempo arrow; held down, it steps the tempo in its direction.
    /// </summary>
    public class SettingsTempoArrows : MonoBehaviour
    {
        public SettingsPanelGUIManager.Directions direction;
    }
}
