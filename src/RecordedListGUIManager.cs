/*
 * Shows the saved songs as a list of rows, one prefab instance per song, each named after its song
 * so a clicked button can be traced back to its song through the row's parent name. Enabling the
 * panel sizes the content and adds the rows over several frames. Disabling destroys the rows and
 * resets the position counter. Delete is two-step: the row's delete button stores the song name in
 * currentSong and shows the confirm object, and the confirm button then removes the row, the
 * stored entry and the data file before the remaining rows are moved up. Play selects the song,
 * switches to free play and returns to the main menu.
 */
using System.Linq;
using Torvotor.TorvotorGUI;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Torvotor.Percussion.Utils;
using GUIModel = Torvotor.TorvotorGUI.GUIModel;

public class RecordedListGUIManager : Torvotor.Percussion.Utils.PanelResizer
{
    private const string PREFAB_PATH = "Prefabs/RecordedSong";
    private const int ROW_HEIGHT = 30;
    private const float BASE_VIEWPORT_MARGIN = 20;

    private string currentSong;
    /// <summary>
    /// Vertical slot multiplier for the next row. It starts at -1 and drops by 2 per row, so with
    /// ROW_HEIGHT 30 the rows sit at y -30, -90, -150 and so on.
    /// </summary>
    private float counter = -1;
    private MainMenuGUIManager mainMenuGui;
    private Transform ConfirmObject;
    private RecordedSong newSong;
    private Vector2 ListDeltaSize;

    #region Transforms

    private Transform noRecordedSongsTransform;
    private Transform NoRecordedSongsTransform
    {
        get
        {
            if (noRecordedSongsTransform == null)
            {
                noRecordedSongsTransform = transform.Find("Canvas/NoRecordedSongs");
            }
            // The z offset is applied on every access, not only when the object is first found.
            noRecordedSongsTransform.transform.localPosition = new Vector3(0, 0, -3000);
            return noRecordedSongsTransform;
        }
    }

    #endregion

    #region Init

    protected override List<RectTransform> RTransforms
    {
        get
        {
            var RTransforms = new List<RectTransform>();
            RTransforms.Add(transform.Find("Canvas/Panel").GetComponent<RectTransform>());

            return RTransforms;
        }
    }

    void Awake()
    {
        base.Awake();

        // The list width is captured once here, and every row is centred horizontally at half of
        // it.
        ListDeltaSize = List.GetComponent<RectTransform>().sizeDelta;
        mainMenuGui = FindObjectOfType<MainMenuGUIManager>();

        ConfirmObject = transform.Find("Canvas/ConfirmObject");
        ConfirmObject.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        CheckSongs();

        // ButtonClicked is static, so this handler stays subscribed until OnDisable removes it,
        // even while the panel is hidden.
        UIBaseButton.ButtonClicked += UIButtonTouchHandler;
    }

    void OnDisable()
    {
        ResetContent();

        UIBaseButton.ButtonClicked -= UIButtonTouchHandler;

        // Closing the confirmation on disable also clears currentSong, so a reopened panel never
        // starts with a pending delete.
        if (ConfirmObject.gameObject.activeSelf)
        {
            ToggleConfirmObject();
        }
    }
    #endregion

    #region Event Handlers

    void UIButtonTouchHandler(object sender, System.EventArgs eventArgs)
    {
        var button = sender as UIBaseButton;
        // Clicks raised through the static event arrive here from any button, so only these four
        // actions are acted on and all others fall through.
        switch (button.buttonClickAction)
        {
            case GUIModel.GuiActions.RecordedSongDelete:
                // The row object is named after its song, so the clicked button's parent name is
                // the song name.
                ToggleConfirmObject(button.transform.parent.name);
                break;
            case GUIModel.GuiActions.RecordedSongPlay:
                PlaySong(button.transform.parent.name);
                break;
            case GUIModel.GuiActions.ConfirmDeleteSong:
                // Deletes the name stored when the confirmation was opened, not anything taken
                // from the confirm button itself.
                DeleteSong(currentSong);
                break;
            case GUIModel.GuiActions.CancelDeleteSong:
                ToggleConfirmObject();
                break;
        }
    }

    private void CheckSongs()
    {
        if (GameManager.Instance.SongsManager.songs.Count == 0)
        {
            NoRecordedSongsTransform.gameObject.SetActive(true);
        }
        else
        {
            NoRecordedSongsTransform.gameObject.SetActive(false);

            StartCoroutine(AddSongsToContent());
        }
    }

    private void ChangeContentSize()
    {
        Content.GetComponent<RectTransform>().sizeDelta = CountContentSize(GameManager.Instance.SongsManager.songs.Count, ROW_HEIGHT);
    }

    private void AddSong(Song song)
    {
        // The prefab is loaded from Resources for each row that is added.
        newSong = Instantiate(Resources.Load<RecordedSong>(PREFAB_PATH));
        newSong.name = song.songName;
        newSong.Init(song);
        newSong.transform.SetParent(Content);
        newSong.transform.localScale = Vector2.one;
        newSong.transform.localPosition = new Vector2(ListDeltaSize.x / 2, ROW_HEIGHT * counter);
        // Must stay in step with ChangeSongsTransform and ResetContent, which restart the same
        // sequence at -1.
        counter -= 2;
    }

    /// <summary>
    /// Only the first child with a matching name is destroyed. Destroy takes effect at the end of
    /// the frame, so the row still counts as a child during this call.
    /// </summary>
    private void DeleteSong(string name)
    {
        for (int i = 0; i < Content.childCount; i++)
        {
            if (Content.GetChild(i).name == name)
            {
                Destroy(Content.GetChild(i).gameObject);
                break;
            }
        }

        FindObjectOfType<TopPanelGUIManager>().ResetSongName();

        GameManager.Instance.SongsManager.RemoveSong(name);

        // Path is persistentDataPath, the MidiPlayer folder and the song name plus ".data". A
        // missing file is simply skipped.
        string defaultPath = Application.persistentDataPath + "/" + MidiPlayer.FOLDER_NAME + "/" + name + ".data";
        if (File.Exists(defaultPath))
        {
            File.Delete(defaultPath);
        }

        ChangeContentSize();
 
        // Clears the current song when it is the one being deleted, so nothing keeps pointing at a
        // removed entry.
        if(GameManager.Instance.CurrentSong!=null && GameManager.Instance.CurrentSong.songName == name)
        {
            GameManager.Instance.CurrentSong = null;
        }
        if (GameManager.Instance.SongsManager.songs.Count == 0)
        {
            NoRecordedSongsTransform.gameObject.SetActive(true);
        }
        else
        {
            // Rows are renumbered a frame later, once the destroyed row has left Content.
            StartCoroutine(ChangeSongsTransform());
        }

        // Called with no name, which hides the confirmation and clears currentSong.
        ToggleConfirmObject();
    }

    /// <summary>
    /// Flips visibility rather than setting it, so callers must know the current state. The default
    /// empty name is what clears currentSong on close.
    /// </summary>
    void ToggleConfirmObject(string name = "")
    {
        currentSong = name;
        ConfirmObject.gameObject.SetActive(!ConfirmObject.gameObject.activeSelf);
    }

    private void PlaySong(string name)
    {
        GameManager.Instance.CurrentSong = GameManager.Instance.SongsManager.GetSong(name);
        // Recorded songs are played in free play, so any other mode is replaced before playback
        // starts.
        if (GameManager.Instance.GameMode != Settings.GameMode.FreePlay)
        {
            GameManager.Instance.Settings.SetValue(Settings.SettingsValuesNames.GameMode, Settings.GameMode.FreePlay);
        }
        mainMenuGui.ToggleRecordedList();
        mainMenuGui.ToggleMainMenu();
        FindObjectOfType<TopPanelGUIManager>().PlaySong();
    }

    private void ResetContent()
    {
        for (int i = 0; i < Content.childCount; i++)
        {
            Destroy(Content.GetChild(i).gameObject);
        }
        // Restarting at -1 makes the next fill begin at the top row.
        counter = -1;
    }

    IEnumerator AddSongsToContent()
    {
        // Waits one frame so rows destroyed by ResetContent on disable are gone before new ones
        // are added.
        yield return 0;
        ChangeContentSize();

        foreach (var song in GameManager.Instance.SongsManager.songs)
        {
            // Adds one row per frame rather than all rows in a single frame.
            yield return 0;
            AddSong(song);
        }
    }

    IEnumerator ChangeSongsTransform()
    {
        // Waits until the deleted row is gone from Content. Example: with rows A, B, C and B
        // deleted, A stays at -30 and C moves from -150 to -90.
        yield return 0;
        counter = -1;

        for (int i = 0; i < Content.childCount; i++)
        {
            Content.GetChild(i).GetComponent<RecordedSong>().transform.localPosition = new Vector2(ListDeltaSize.x / 2, ROW_HEIGHT * counter);
            counter -= 2;
        }
    }

    #endregion

    private enum ContentTransform
    {
        Awake,
        Change
    }
}
