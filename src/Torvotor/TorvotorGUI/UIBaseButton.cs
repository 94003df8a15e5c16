using System;
using Torvotor.TorvotorGUI.GUIModel;
using TouchScript.Gestures;
using UnityEngine;

namespace Torvotor.TorvotorGUI
{
    /// <summary>
    /// A button tapped through its TapGesture; every tap is raised to all listeners of ButtonClicked,
    /// which tell the buttons apart by buttonClickAction.
    /// </summary>
    public class UIBaseButton : MonoBehaviour
    {
        public GuiActions buttonClickAction;

        public static event EventHandler ButtonClicked;

        protected virtual void OnEnable()
        {
            GetComponent<TapGesture>().Tapped += TapGestureTapped;
        }

        protected virtual void OnDisable()
        {
            GetComponent<TapGesture>().Tapped -= TapGestureTapped;
        }

        protected virtual void TapGestureTapped(object sender, EventArgs e)
        {
            RaiseButtonClicked();
        }

        protected void RaiseButtonClicked()
        {
            if (ButtonClicked != null)
            {
                ButtonClicked(this, EventArgs.Empty);
            }
        }
    }
}
