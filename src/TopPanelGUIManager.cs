/*
 * Runs the top bar's play, recording, song-list and mode-toggle buttons, reacting to button clicks
 * and to Settings events for game mode and song-name visibility. Start looks up the scene objects
 * and child transforms, then calls ChangeGameMode to set which controls are visible. A take starts
 * on a fresh SongRecorder and a coroutine updates the timer every frame; it ends by the button or
 * after 240 seconds, which hands the data and length to RecordEndPopup. PlaySong stops any
 * recording, then plays or stops the MIDI demo or the drums player, depending on the mode.
 */
using UnityEngine;
using System;
using System.Collections;
using Torvotor.TorvotorGUI;
using Torvotor.Percussion.GUI;
using Torvotor.Percussion.Utils;
using Torvotor.Percussion.Popups;
using Torvotor.Audio;
using UnityEngine.UI;
using GUIModel = Torvotor.TorvotorGUI.GUIModel;

//This class controles Play, Recording and ToggleSongsList buttons at the top of the screen  
public class TopPanelGUIManager : MonoBehaviour
{
	/// <summary>
	/// Shows elapsed recording time as "MM:SS", and is reset to "00:00" when a take is dropped or
	/// the mode changes.
	/// </summary>
	[HideInInspector]
	public Text recordingTime;

	//reference to gui button on the screen
	[HideInInspector]
	public UIStateButton playButton;


	Text songName;

	//references to scripts
	MainMenuGUIManager mainMenuGui;
	UIStateButton recordingButton;
	RecordEndPopup recordPopup;

	//referecne to songRecorder to start and stop recording
	SongRecorder songRecorder;

	/// <summary>
	/// Whole seconds elapsed in the current take, set by RecordingTime and passed to the popup by
	/// EndRecording.
	/// </summary>
	int counter;
	/// <summary>
	/// Time.time when the take began, the base for counter.
	/// </summary>
	float startTimeRecording;
	Transform freePlayMode;
	Transform demoSongMode;
	Transform folderButton;
	Transform recordingCanvas;
	MidiPlayer midiPlayer;
	DrumsPlayer drumsPlayer;
	DrumsGUIManager drumsManager;


	void Start ()
	{
		midiPlayer = FindObjectOfType<MidiPlayer> ();
		drumsPlayer = FindObjectOfType<DrumsPlayer> ();
		drumsManager = FindObjectOfType<DrumsGUIManager> ();
		songRecorder = FindObjectOfType<SongRecorder> ();
		// ActiveClick is set here, before any click can reach the handler.
		recordingButton = transform.Find ("RecordingPanel/UIRecordingButton").GetComponent<UIStateButton> ();
		recordingButton.ActiveClick = true;
		recordPopup = FindObjectOfType<RecordEndPopup> ();
		mainMenuGui = FindObjectOfType<MainMenuGUIManager> ();
		recordingCanvas = transform.Find ("RecordingPanel/UIRecordingButton/Canvas");
		recordingTime = recordingCanvas.Find ("Time").GetComponent<Text> ();
		songName = recordingCanvas.Find ("SongName").GetComponent<Text> ();
		songName.gameObject.SetActive (GameManager.Instance.Settings.GetBoolValue (Settings.SettingsValuesNames.SongNames));
		playButton = transform.Find ("RecordingPanel/UIPlayButton").GetComponent<UIStateButton> ();
		folderButton = transform.Find ("RecordingPanel/UITrackListButton");
		freePlayMode = transform.Find ("ModeInfo/FreePlay");
		demoSongMode = transform.Find ("ModeInfo/DemoSong");

		// Runs last because ChangeGameMode uses the transforms and drumsManager found above.
		ChangeGameMode (GameManager.Instance.GameMode);
	}

	void OnEnable ()
	{
		// The events are static, so removing the handlers in OnDisable stops a disabled manager
		// from still reacting to clicks and settings changes.
		UIBaseButton.ButtonClicked += UIButtonTouchHandler;
		Settings.OnGameModeChange += Settings_OnGameModeChange;
		Settings.OnToggleSongName += Settings_OnToggleSongName;
	}

	void OnDisable ()
	{
		UIBaseButton.ButtonClicked -= UIButtonTouchHandler;
		Settings.OnGameModeChange -= Settings_OnGameModeChange;
		Settings.OnToggleSongName -= Settings_OnToggleSongName;
	}

	public void ResetSongName ()
	{
		if (songName.gameObject.activeSelf) {
			songName.text = string.Empty;
		}
	}

	//listens events from buttons on the top of the screen 
	void UIButtonTouchHandler (object sender, EventArgs eventArgs)
	{
		var button = sender as UIBaseButton;
		// Every UIBaseButton raises this event, so any action not listed here is ignored.
		switch (button.buttonClickAction) {
		case GUIModel.GuiActions.TopList:
			ToggleRecordedList ();
			break;
		case GUIModel.GuiActions.RecordPlay:
			PlaySong ();
			break;
		case GUIModel.GuiActions.Recording:
			Recording ();
			break;
		case GUIModel.GuiActions.ModeChange:
			GameModeChange ();
			break;
		case GUIModel.GuiActions.SoundSet:
			Log.LogD ("SoundSet");
			break;
		};
	}

	void GameModeChange ()
	{
		// Only FreePlay and DemoSong are swapped; any other mode is written back unchanged. Only
		// the setting is written, and the view is not changed here.
		var newMode = GameManager.Instance.GameMode;

		switch (GameManager.Instance.GameMode) {
		case Settings.GameMode.FreePlay:
			newMode = Settings.GameMode.DemoSong;
			break;
		case Settings.GameMode.DemoSong:
			newMode = Settings.GameMode.FreePlay;
			break;

		default:
			break;
		}

		GameManager.Instance.Settings.SetValue (Settings.SettingsValuesNames.GameMode, newMode);
	}


	void Settings_OnGameModeChange ()
	{
		ChangeGameMode (GameManager.Instance.GameMode);
		// The timer and recording button are reset on every mode change, so no take state carries
		// over.
		recordingTime.text = "00:00";
		recordingButton.IsActive = false;
	}

	void Settings_OnToggleSongName ()
	{
		var value = GameManager.Instance.Settings.GetBoolValue (Settings.SettingsValuesNames.SongNames);
		songName.gameObject.SetActive (value);

		// The name is shown only in DemoSong with a current song and the setting on; in every
		// other case the text is cleared.
		if (GameManager.Instance.GameMode == Settings.GameMode.DemoSong && GameManager.Instance.CurrentSong != null && value) {
			songName.text = GameManager.Instance.CurrentSong.songName;
		} else {
			songName.text = string.Empty;
		}
	}

	void ChangeGameMode (Settings.GameMode gameMode)
	{
		switch (gameMode) {
		case Settings.GameMode.DemoSong:
			freePlayMode.gameObject.SetActive (false);
			demoSongMode.gameObject.SetActive (true);
			break;
		case Settings.GameMode.FreePlay:
			freePlayMode.gameObject.SetActive (true);
			demoSongMode.gameObject.SetActive (false);
			// Entering FreePlay also turns off the drummer.
			drumsManager.TurnOffDrummer ();
			break;
		default:
			break;
		}

		ChangeTopView (gameMode);
		// Reapplies the song-name rule for the new mode.
		Settings_OnToggleSongName ();
	}

	void ChangeTopView (Settings.GameMode gameMode)
	{
		switch (gameMode) {
		case Settings.GameMode.FreePlay:
			folderButton.gameObject.SetActive (true);
			recordingButton.gameObject.SetActive (true);
			recordingCanvas.gameObject.SetActive (true);
			playButton.gameObject.SetActive (true);

			break;
		case Settings.GameMode.DemoSong:
			// DemoSong hides the song-list and recording controls and their canvas (timer and song
			// name), and keeps only the play button.
			folderButton.gameObject.SetActive (false);
			recordingButton.gameObject.SetActive (false);
			recordingCanvas.gameObject.SetActive (false);
			playButton.gameObject.SetActive (true);
			break;
		default:
			break;
		}
	}

	//switches to song list
	void ToggleRecordedList ()
	{
		// Each panel is toggled only when it is inactive, so pressing the button again never
		// closes the list.
		if (!mainMenuGui.mainMenu.gameObject.activeSelf) {
			mainMenuGui.ToggleMainMenu ();
		}
		if (!mainMenuGui.recordedList.gameObject.activeSelf) {
			mainMenuGui.ToggleRecordedList ();
		}
	}

	//starts recording
	void Recording ()
	{
		if (songRecorder.IsRecording) {
			// A take with no recorded data is dropped without a popup, and only the timer is
			// reset.
			if (songRecorder.GetRecorderData ().Count == 0) {
				songRecorder.StopRecording ();
				songRecorder.IsPause = false;
				recordingTime.text = "00:00";
			} else {
				EndRecording ();
			}

		} else {
			// A new SongRecorder component replaces the last take's for every take and the field
			// now points at it, so later calls use the newest recorder.
			Destroy (songRecorder);
			songRecorder = gameObject.AddComponent<SongRecorder> ();
			songRecorder.StartRecording ();
			startTimeRecording = Time.time;
			StartCoroutine ("RecordingTime");
		}
	}

	//starts playing song
	public void PlaySong ()
	{
		// Playback first stops any running take.
		if (songRecorder.IsRecording) {
			songRecorder.StopRecording ();
			recordingTime.text = "00:00";
			recordingButton.IsActive = false;
		}

		if (GameManager.Instance.GameMode == Settings.GameMode.DemoSong) {
			// In DemoSong the play button's active state picks the action: inactive starts the
			// MIDI song, active stops it.
			if (!playButton.IsActive) {
				PlayDemoSong ();
			} else {
				StopDemoSong ();
			}
		} else {
			// With no current song, or one not found in SongsManager.songs, the song list opens
			// instead of playing.
			if (GameManager.Instance.CurrentSong == null) {
				ToggleRecordedList ();
			} else if (CheckCurrentSong ()) {
				if (drumsPlayer.IsPlaying) {
					drumsPlayer.Stop ();
				} else {
					drumsPlayer.Play ();
					songName.text = GameManager.Instance.CurrentSong.songName;
				}
			} else {
				ToggleRecordedList ();
			}
		}
	}

	//terminate recording
	void EndRecording ()
	{
		songRecorder.StopRecording ();
		songRecorder.IsPause = false;
		// counter gives the popup the take's length in whole seconds.
		recordPopup.Init (songRecorder.GetRecorderData (), counter);
		recordPopup.Show ();
	}

	bool CheckCurrentSong ()
	{
		var currentSong = GameManager.Instance.CurrentSong;
		// Compares each stored song with == against the current one; an empty list returns false.
		foreach (var song in GameManager.Instance.SongsManager.songs) {
			if (song == currentSong) {
				return true;
			}
		}
		return false;
	}

	void PlayDemoSong ()
	{
		midiPlayer.Play ();

	}

	void StopDemoSong ()
	{
		midiPlayer.Stop ();
	}

	IEnumerator RecordingTime ()
	{
		// Waits one frame, then restarts itself by name, so the timer updates once per frame while
		// recording.
		yield return 0;
		if (songRecorder.IsRecording) {
			counter = (int)(Time.time - startTimeRecording);
			// For example, counter 125 gives "0" + 2 + ":" + "05" = "02:05".
			recordingTime.text = "0" + counter / 60 + ":" + (counter % 60).ToString ("D2");
			// At 240 seconds ("04:00") the loop stops and the take ends with the popup.
			if (counter < 240) {
				StartCoroutine ("RecordingTime");
			} else {
				EndRecording ();
			}
		}
	}
	
}
