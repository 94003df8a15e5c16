using System;
using System.Collections.Generic;
using Torvotor.Percussion.Utils;
using Torvotor.TorvotorGUI;
using Torvotor.TorvotorGUI.GUIModel;
using UnityEngine;
using UnityEngine.UI;

namespace Torvotor.Percussion.Popups
{
    /// <summary>
    /// Asks for a name for the take that has just ended: Save keeps it as a song, Cancel drops it. This
    /// object stays active, so that FindObjectOfType finds it, and shows or hides its child Popup.
    /// </summary>
    public class RecordEndPopup : MonoBehaviour
    {
        private GameObject popup;
        private InputField nameField;
        private Text timeText;
        private List<Drum> take;

        public bool IsActive
        {
            get { return popup.activeSelf; }
        }

        private void Awake()
        {
            popup = transform.Find("Popup").gameObject;
            nameField = popup.transform.Find("NameField").GetComponent<InputField>();
            timeText = popup.transform.Find("Time").GetComponent<Text>();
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

        public void Init(List<Drum> take, int seconds)
        {
            this.take = take;
            nameField.text = string.Empty;
            timeText.text = "0" + seconds / 60 + ":" + (seconds % 60).ToString("D2");
        }

        public void Show()
        {
            popup.SetActive(true);
        }

        public void TryToHide()
        {
            popup.SetActive(false);
        }

        private void UIButtonTouchHandler(object sender, EventArgs eventArgs)
        {
            var button = sender as UIBaseButton;
            switch (button.buttonClickAction)
            {
                case GuiActions.RecordSave:
                    Save();
                    break;
                case GuiActions.RecordCancel:
                    TryToHide();
                    break;
            }
        }

        private void Save()
        {
            // A song without a name is refused and the popup stays open.
            if (string.IsNullOrEmpty(nameField.text))
            {
                Log.LogW("The song needs a name");
                return;
            }

            Song song = new Song { songName = nameField.text, DrumList = take };
            if (FindObjectOfType<MidiPlayer>().SaveFile(song))
            {
                TryToHide();
            }
        }
    }
}
