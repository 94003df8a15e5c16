using UnityEngine;
using Torvotor.TorvotorGUI;
using Torvotor.Audio;
using UnityEngine.UI;

namespace Torvotor.Percussion.GUI
{
	//class which manage novement of little plates in hi hat sprite + controling way how the script works 
	public class UIDrumHiHatButton : UIDrumButton
	{
		bool isOpened;
		//if is pedal check if the clone script is attached
		public bool isPedal;
		//main script for the 'main' hi hat part
		UIDrumHiHatButton secondScript;
		AnimationClip openedAnimation;
		AnimationClip closedAnimation;
		SoundNames closedSoundName;
		Transform downPlateTransform;

		/// <summary>
		/// The closed state plays the closed sound set through Init; the open state plays the base
		/// sound.
		/// </summary>
		protected override SoundNames BaseSoundName {
			get {
				if (isOpened) {
					return base.BaseSoundName;
				}
				return closedSoundName;
			}
			set {
				base.BaseSoundName = value;
			}
		}

		protected override void Awake ()
		{
			base.Awake ();
			// The pedal and the main hi-hat are sibling objects that find each other by name under
			// the same parent. Only the main part holds the animation clips and the plate
			// transform.
			if (isPedal) {
				secondScript = transform.parent.Find ("DrumHiHat").GetComponent<UIDrumHiHatButton> ();
			} else {
				openedAnimation = Animation.GetClip ("HiHatOpen");
				closedAnimation = Animation.GetClip ("HiHatClose");
				secondScript = transform.parent.Find ("PedalHiHat").GetComponent<UIDrumHiHatButton> ();
				downPlateTransform = transform.Find ("Sprite/DownSprite");
				isOpened = GameManager.Instance.Settings.GetBoolValue (Settings.SettingsValuesNames.ToggleHiHat);
				OnOpenClose ();
			}
		}

		//sets little plate in default position in closed hi hat and also depend which audioClip is running 
		void OnOpenClose ()
		{
			
			if (isOpened) {
				// The lower plate sits lower when open (-0.35) than when closed (-0.15).
				downPlateTransform.localPosition = new Vector3 (0f, -0.35f, 0f);
				Animation.clip = openedAnimation;
			} else {
				downPlateTransform.localPosition = new Vector3 (0f, -0.15f, 0f);
				Animation.clip = closedAnimation;
			}
		}

		public void setHiHatOpened (bool value)
		{
			// The running animation is stopped before the clip is swapped so the old clip does not
			// keep playing.
			if (Animation.isPlaying) {
				Animation.Stop ();
			}

			isOpened = value;

			// The pedal has no plate or clips, so only the main part updates its look.
			if (!isPedal) {
				OnOpenClose ();
			}
		}

		public override void PressButton ()
		{
			base.PressButton ();
			secondScript.ShowAnimation ();
			// In demo mode, a pedal press also triggers the main part's MIDI press animation.
			if (isPedal && GameManager.Instance.GameMode == Settings.GameMode.DemoSong) {
				secondScript.MidiPressAnimation ();
			}
		}

		public override void MidiPressButton ()
		{
			base.MidiPressButton ();
			if (isPedal) {
				secondScript.MidiPressAnimation ();
			}
			secondScript.ShowAnimation ();

		}

		public void MidiPressButton (SoundNames drumNumber)
		{

			// Any note other than the closed sound counts as open. This must be set before the
			// press so the right sound is chosen.
			isOpened = drumNumber != closedSoundName;

			MidiPressButton ();
		}


		//method which run animation
		void ShowAnimation ()
		{
			// Stopping first restarts the animation from the beginning on rapid hits.
			if (Animation.isPlaying) {
				Animation.Stop ();
			}
			Animation.Play ();
		}

		public void Init (SoundNames soundName, SoundNames closedSoundName, int setNumber, AudioSourceNames audioSourceName)
		{
			Init (soundName, setNumber, audioSourceName);
			this.closedSoundName = closedSoundName;
		}

		public void PressButton (SoundNames drumNumber)
		{
			isOpened = (drumNumber != closedSoundName);
			base.PressButton ();
		}


	}
}
