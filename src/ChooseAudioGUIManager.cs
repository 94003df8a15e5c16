/*
 * Builds a scrolling list of background-music arrangement buttons and makes sure only one of them
 * plays at a time. Start launches a coroutine that sizes the list content and then adds one prefab
 * row per frame, recording each row in Arrangements. The static button-click event calls
 * PlayBackgroundAudio, which stops the shared BackgroundAudioController, switches off every other
 * row's button, and starts the clicked arrangement if its button ended up active. CheckArrangement
 * runs on every enable so button states match whether audio is actually playing.
 */
using Torvotor.Audio;
using Torvotor.TorvotorGUI;
using Torvotor.TorvotorGUI.GUIModel;
using Torvotor.Percussion.GUI;
using Torvotor.Percussion.Utils;
using Torvotor.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Added lists for modeling to add arrangements
/// Different ChooseAudioPanel sizes for different platforms:
///      - as for default PanelResizer script is added
/// </summary>
public class ChooseAudioGUIManager : PanelResizer
{
    private const string PREFAB_PATH = "Prefabs/Arrangement";//Load prefabs
    /// <summary>
    /// Rows are spaced two units of this height apart because counter steps by 2.
    /// </summary>
    private const int ROW_HEIGHT = 30;
    private const float BASE_VIEWPORT_MARGIN = 20f;      //20 is the distance between default canvas element and listview "viewport" element [list content]

    /// <summary>
    /// Rows appear top to bottom in this order, and the count sets the content height.
    /// </summary>
    private List<SoundNames> listNames = new List<SoundNames> { SoundNames.HeavyAction, SoundNames.Pentagram, SoundNames.SmellsLikeGrunge,
        SoundNames.LongLifeDeath, SoundNames.RockEnergy};

    private BackgroundAudioController backgroundAudioController;

    private Vector2 ListDeltaSize;

    private UIArrangement newArrangement;
    /// <summary>
    /// Created lazily by Arrangements, so loops over it before any row exists run on an empty list
    /// instead of failing.
    /// </summary>
    private List<UIArrangement> arrangements;

    private List<UIArrangement> Arrangements
    {
        get
        {
            if (arrangements == null)
            {
                arrangements = new List<UIArrangement>();
            }
            return arrangements;
        }
    }

    /// <summary>
    /// Supplies the base class with the single Canvas/Panel RectTransform; a new list is built on
    /// every read.
    /// </summary>
    protected override List<RectTransform> RTransforms
    {
        get
        {
            List<RectTransform> list = new List<RectTransform>();
            list.Add(transform.Find("Canvas/Panel").GetComponent<RectTransform>());
            return list;
        }
    }

    /// <summary>
    /// Multiplier for a row's y position, lowered by 2 per row: rows land at y = -30, -90, -150,
    /// -210 and -270 for the five names.
    /// </summary>
    private float counter = -1;

    private void Awake()
    {
        base.Awake();
        // Captured once so each row can be centred horizontally at half the list width.
        ListDeltaSize = List.GetComponent<RectTransform>().sizeDelta;
        backgroundAudioController = FindObjectOfType<BackgroundAudioController>();
    }

    private void Start()
    {
        // The coroutine yields before doing any work, so it finishes after base.Start has run.
        StartCoroutine(AddArrangementsToContent());
        base.Start();
    }

    private void OnEnable()
    {
        // On the first enable no rows exist yet, so this only affects re-enables.
        CheckArrangement();
        UIBaseButton.ButtonClicked += UIButtonTouchHandler;
    }

    private void OnDisable()
    {
        UIBaseButton.ButtonClicked -= UIButtonTouchHandler;
    }

    private void Settings_OnDisabledAds()
    {
        transform.position = new Vector3(0f, 0f, transform.position.z);
    }

    private void CheckArrangement() //Prevent multiple arragement is playing at the same time
    {
        // In demo-song mode, or whenever background audio is silent, every row button is shown as
        // inactive so no button claims to be playing.
        if (GameManager.Instance.GameMode == Settings.GameMode.DemoSong || (!backgroundAudioController.IsPlaying && Arrangements != null))
        {
            foreach (UIArrangement arrangement in Arrangements)
            {
                arrangement.button.IsActive = false;
            }
        }
    }

    private void UIButtonTouchHandler(object sender, EventArgs eventArgs)
    {
        UIBaseButton button = sender as UIBaseButton;
        // The click event is static and fires for every button, so only the BackgroundsSound
        // action is handled here.
        switch (button.buttonClickAction)
        {
            case GuiActions.BackgroundsSound:
                PlayBackgroundAudio(button as UIStateButton);
                break;
        }
    }

    private void PlayBackgroundAudio(UIStateButton myButton) //On arragement button click -called from event handler
    {
        // Clicking an already active button turns it off, so the same button both starts and stops
        // playback.
        myButton.IsActive = !myButton.IsActive;

        if (backgroundAudioController.IsPlaying)
        {
            backgroundAudioController.Stop();
        }            
        
        foreach (var arrangement in Arrangements)
        {
            // Clears the other rows so at most one button stays active.
            if(arrangement.button != myButton)
            {
                arrangement.button.IsActive = false;
            }
        }

        if (myButton.IsActive)
        {
            // The arrangement to play comes from the UIArrangement that owns the clicked button.
            backgroundAudioController.Init(myButton.GetComponentInParent<UIArrangement>().arrangmentName);
        }
    }

    private void AddArrangement(SoundNames soundName)
    {
        newArrangement = Instantiate(Resources.Load<UIArrangement>(PREFAB_PATH));
        newArrangement.arrangmentName = soundName;        
        newArrangement.transform.SetParent(Content);
        newArrangement.transform.localScale = Vector2.one;
        // Local position uses the row multiplier; for example, the third row gets counter -5 and y
        // = 30 * -5 = -150.
        newArrangement.transform.localPosition = new Vector2(ListDeltaSize.x / 2, ROW_HEIGHT * counter);       
        Arrangements.Add(newArrangement);
        counter -= 2;
    }

    IEnumerator AddArrangementsToContent()
    {        
        yield return null;
        // The content height is set for all rows before any row is added, so the scroll area is
        // already full size while rows appear.
        Content.GetComponent<RectTransform>().sizeDelta = CountContentSize(listNames.Count, ROW_HEIGHT);
        foreach (SoundNames item in listNames)
        {
            // Waits one frame before each row, so rows are added one per frame.
            yield return null;
            AddArrangement(item);
        }      
    }
}
