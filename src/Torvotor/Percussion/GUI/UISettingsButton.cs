using System;

namespace Torvotor.Percussion.GUI
{
    /// <summary>
    /// An on/off button for a bool setting. Its listeners hear the tap before the new value is stored, so
    /// they can still read the old one.
    /// </summary>
    public class UISettingsButton : UIStateButton
    {
        public Settings.SettingsValuesNames settingsValueName;

        protected override void OnEnable()
        {
            base.OnEnable();
            IsActive = Settings.Instance.GetBoolValue(settingsValueName);
        }

        protected override void TapGestureTapped(object sender, EventArgs e)
        {
            IsActive = !IsActive;
            RaiseButtonClicked();
            Settings.Instance.UIButtonSettingsTickHandler(this);
        }
    }
}
