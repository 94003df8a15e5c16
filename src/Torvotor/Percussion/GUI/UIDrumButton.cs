/*
 * A drum pad plays its sound, runs its Animation and can vibrate when its PressGesture fires, then
 * records the hit for the song. MIDI playback takes a separate path that hits and lights the
 * Drummer highlight, which stays on until TurnOffDrummer is called. Awake finds the children and
 * reads the vibration and label settings. Init must run before any hit, since it sets the sound,
 * set and audio source and wires the slider, whose changes go straight to Settings.
 */
using System;
using Torvotor.Audio;
using Torvotor.Percussion.Utils;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.UI;

namespace Torvotor.Percussion.GUI
{
    /// <summary>
    /// A drum pad, pressed through its PressGesture. Its children: Drummer, the automatic drummer's
    /// highlight; Name, its label (gadgets have none); VolumeSlider, its own volume, kept in Settings under
    /// the number of its first sound.
    /// </summary>
    public class UIDrumButton : MonoBehaviour
    {
        private SoundNames soundName;
        private int setNumber;
        private AudioSourceNames audioSourceName;

        private GameObject drummer;
        private GameObject nameLabel;
        private Slider volumeSlider;

        /// <summary>
        /// BaseSoundName decides what plays and what gets recorded, but volume is always keyed by
        /// the soundName field. A subclass that overrides the getter changes the sound, not which
        /// volume slot is read.
        /// </summary>
        protected virtual SoundNames BaseSoundName
        {
            get { return soundName; }
            set { soundName = value; }
        }

        protected Animation Animation
        {
            // Fetched on every access, so the pad needs an Animation component on the same object.
            get { return GetComponent<Animation>(); }
        }

        public bool VibrateOn { get; set; }

        public bool NameOn
        {
            get { return nameLabel.activeSelf; }
            set { nameLabel.SetActive(value); }
        }

        public bool VolumeSliderOn
        {
            get { return volumeSlider.gameObject.activeSelf; }
            set { volumeSlider.gameObject.SetActive(value); }
        }

        #region Init
        protected virtual void Awake()
        {
            // Transform.Find returns null for a missing child, so a pad without Drummer or
            // VolumeSlider throws here.
            drummer = transform.Find("Drummer").gameObject;
            volumeSlider = transform.Find("VolumeSlider").GetComponent<Slider>();
            VibrateOn = Settings.Instance.GetBoolValue(Settings.SettingsValuesNames.Vibrations);

            // Name is optional. When it is absent, nameLabel stays null, so NameOn must not be
            // used on such a pad.
            Transform label = transform.Find("Name");
            if (label != null)
            {
                nameLabel = label.gameObject;
                NameOn = Settings.Instance.GetBoolValue(Settings.SettingsValuesNames.DrumsName);
            }
        }

        private void OnEnable()
        {
            // Pairing the subscription with OnDisable means a disabled pad ignores presses and is
            // not subscribed twice when it is re-enabled.
            GetComponent<PressGesture>().Pressed += PressGesturePressed;
        }

        private void OnDisable()
        {
            GetComponent<PressGesture>().Pressed -= PressGesturePressed;
        }

        public void Init(SoundNames soundName, int setNumber, AudioSourceNames audioSourceName)
        {
            this.soundName = soundName;
            this.setNumber = setNumber;
            this.audioSourceName = audioSourceName;

            volumeSlider.value = Settings.Instance.GetDrumsVolumeValue((int)soundName);
            // Each call adds another listener, so Init is meant to run once per pad.
            volumeSlider.onValueChanged.AddListener(VolumeChanged);
        }

        public void ChangeSet(int setNumber)
        {
            this.setNumber = setNumber;
        }
        #endregion

        #region Press
        public virtual void PressButton()
        {
            // This is the user path: hit, vibrate, then record. MidiPressButton neither vibrates
            // nor records.
            Hit();
            if (VibrateOn)
            {
                Handheld.Vibrate();
            }
            SongRecorder.Record(BaseSoundName);
        }

        public virtual void MidiPressButton()
        {
            Hit();
            MidiPressAnimation();
        }

        public void MidiPressAnimation()
        {
            drummer.SetActive(true);
        }

        public void TurnOffDrummer()
        {
            drummer.SetActive(false);
        }

        private void Hit()
        {
            // The volume is read at hit time, so a slider move applies from the next hit on.
            GameManager.Instance.DrumsAudio.PlaySound(BaseSoundName, Settings.Instance.GetDrumsVolumeValue((int)soundName), audioSourceName, setNumber);
            Animation.Play();
        }
        #endregion

        #region Event Handlers
        private void PressGesturePressed(object sender, EventArgs e)
        {
            PressButton();
        }

        private void VolumeChanged(float value)
        {
            Settings.Instance.SetDrumsVolumeValue(value, (int)soundName);
        }
        #endregion
    }
}
