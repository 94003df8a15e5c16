/*
 * Connects two volume sliders and the advanced-volume button to the audio code. Start reads each
 * slider's saved value from Settings before adding its listener, so setting the starting value
 * doesn't call the change handlers. The master slider sends its value to DrumsAudio. The
 * background slider stores its value in Settings and then notifies BackgroundAudioController. An
 * AdvancedVolume click hides the main menu and toggles the drums' advanced volume view.
 */
using UnityEngine;
using System;
using Torvotor.TorvotorGUI;
using Torvotor.Percussion.GUI;
using UnityEngine.UI;
using GUIModel = Torvotor.TorvotorGUI.GUIModel;

//class which control volume controller elements on the screen
public class VolumeContainerGUIManager : MonoBehaviour
{
	Slider masterVolumeSlider;
	Slider audioBackgroundVolumeSlider;
	DrumsGUIManager drums;
	MainMenuGUIManager mainMenu;
	BackgroundAudioController backAudioController;
	Transform canvas;

	/// <summary>
	/// Finds the "Canvas" child on first use and keeps it for later calls.
	/// </summary>
	Transform Canvas {
		get {
			if (canvas == null) {
				canvas = transform.Find ("Canvas");
			}
			return canvas;
		}
	}

	void Start ()
	{
		drums = FindObjectOfType<DrumsGUIManager> ();
		mainMenu = FindObjectOfType<MainMenuGUIManager> ();
		backAudioController = FindObjectOfType<BackgroundAudioController> ();
		masterVolumeSlider = Canvas.Find ("MasterVolumeSlider").GetComponent<Slider> ();
		audioBackgroundVolumeSlider = Canvas.Find ("AudioBackgroundSlider").GetComponent<Slider> ();
		masterVolumeSlider.value = GameManager.Instance.Settings.GetFloatValue (Settings.SettingsValuesNames.MasterVolume);
		masterVolumeSlider.onValueChanged.AddListener (MasterVolumeChanged);
		audioBackgroundVolumeSlider.value = GameManager.Instance.Settings.GetFloatValue (Settings.SettingsValuesNames.BackgroundVolume);
		audioBackgroundVolumeSlider.onValueChanged.AddListener (AudioBackgroundVolumeChanged);
	}

	void OnEnable ()
	{
		UIBaseButton.ButtonClicked += UIButtonTouchHandler;
	}

	void OnDisable ()
	{
		UIBaseButton.ButtonClicked -= UIButtonTouchHandler;
	}


	public void MasterVolumeChanged (float value)
	{
		GameManager.Instance.DrumsAudio.SetMasterVolume (value);
	}

	public void AudioBackgroundVolumeChanged (float value)
	{
		// The value is stored before VolumeChanged is called, so the controller is notified only
		// after the new value is saved.
		GameManager.Instance.Settings.SetValue (Settings.SettingsValuesNames.BackgroundVolume, value);
		backAudioController.VolumeChanged ();
	}


	void UIButtonTouchHandler (object sender, EventArgs eventArgs)
	{
		var button = sender as UIBaseButton;
		// Only AdvancedVolume clicks are handled; every other action from the shared event is
		// ignored.
		switch (button.buttonClickAction) {
		case GUIModel.GuiActions.AdvancedVolume:
			ShowAdvancedVolume ();
			break;
		};
	}


	void ShowAdvancedVolume ()
	{
		mainMenu.gameObject.SetActive (false);
		drums.ToggleAdvancedVolume ();
	}
}
