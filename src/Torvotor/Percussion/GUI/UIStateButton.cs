using System;
using Torvotor.TorvotorGUI;

namespace Torvotor.Percussion.GUI
{
    /// <summary>
    /// A button with an on/off state. With ActiveClick a tap flips the state before ButtonClicked is raised;
    /// otherwise its listeners set it.
    /// </summary>
    public class UIStateButton : UIBaseButton
    {
        public bool IsActive { get; set; }

        public bool ActiveClick { get; set; }

        protected override void TapGestureTapped(object sender, EventArgs e)
        {
            if (ActiveClick)
            {
                IsActive = !IsActive;
            }
            base.TapGestureTapped(sender, e);
        }
    }
}
