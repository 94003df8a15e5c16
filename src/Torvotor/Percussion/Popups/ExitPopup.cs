using System;
using Torvotor.TorvotorGUI;
using Torvotor.TorvotorGUI.GUIModel;
using UnityEngine;

namespace Torvotor.Percussion.Popups
{
    /// <summary>
    /// Asks whether to leave the game: Yes quits, No hides the question. This object stays active, so that
    /// FindObjectOfType finds it, and shows or hides its child Popup.
    /// </summary>
    public class ExitPopup : MonoBehaviour
    {
        private GameObject popup;

        public bool IsActive
        {
            get { return popup.activeSelf; }
        }

        private void Awake()
        {
            popup = transform.Find("Popup").gameObject;
            popup.SetActive(false);
        }

        private void OnEnable()
        {
            UIBaseButton.ButtonClicked += UIButtonTouchHandler;
        }

        private void OnDisable()
        {
            UIBaseButton.ButtonClicked -= UIButtonTouchHandler;
        }

        public void Show()
        {
            popup.SetActive(true);
        }

        public void Hide()
        {
            popup.SetActive(false);
        }

        private void UIButtonTouchHandler(object sender, EventArgs eventArgs)
        {
            var button = sender as UIBaseButton;
            switch (button.buttonClickAction)
            {
                case GuiActions.ExitYes:
                    Application.Quit();
                    break;
                case GuiActions.ExitNo:
                    Hide();
                    break;
            }
        }
    }
}
