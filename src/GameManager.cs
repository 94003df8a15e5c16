/*
 * Provides a lazily created, persistent object that loads settings, starts the song manager and
 * adds the drum audio component. The first read of Instance instantiates the prefab from Resources
 * and marks it to survive scene loads. Once the object is destroyed, Instance logs a warning and
 * returns null from then on. Awake loads or creates the settings and saves them on every settings
 * change. Start then adds DrumsAudioManager, so DrumsAudio is null until Start has run.
 */
using GleyPlugins.Torvotor;
using Torvotor.Audio;
using Torvotor.Percussion;
using Torvotor.Percussion.Utils;
using Torvotor.Utils;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private const string PREFAB_PATH = "Prefabs/GameManager";
    private static bool applicationIsQuitting = false;
    private static GameManager instance;
    public static GameManager Instance
    {
        get
        {
            if (applicationIsQuitting)
            {
                Log.LogW("[Singleton] Instance  already destroyed on application quit." +
                    " Won't create again - returning null.");
                return null;
            }

            if (instance == null)
            {
                instance = Instantiate(Resources.Load<GameManager>(PREFAB_PATH));
                if (instance == null)
                {
                    Log.LogE("GameManager prefab not found in resources path: " + PREFAB_PATH);
                }
            }
            DontDestroyOnLoad(instance);
            return instance;
        }
    }

    private Settings settings;    

	private SongsManager songsManager;

    private DrumsAudioManager drumsAudio; public DrumsAudioManager DrumsAudio { get { return drumsAudio; } }
    public Settings Settings { get { return settings; } }
    /// <summary>
    /// Returns the SongsManager singleton, not the songsManager field.
    /// </summary>
    public SongsManager SongsManager { get { return global::SongsManager.Instance; } }

    private Song currentSong;
    public Song CurrentSong { get { return currentSong; } set { currentSong = value; } }
    
    public Settings.GameMode GameMode
    {
        get
        {
            return global::Settings.Instance.GetGameModeValue(global::Settings.SettingsValuesNames.GameMode);
        }
    }

    void OnDestroy()
    {
        applicationIsQuitting = true;
    }

    private void Awake()
    {
        InitGameSettings();
        global::SongsManager.Instance.init();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // An aspect above 1.8 is wider than 16:9 (about 1.78). For example, 18:9 gives 2.0, and
        // that view gets orthographic size 5.
        if (Camera.main.aspect > 1.8f)
        {
            Camera.main.orthographicSize = 5f;
        }

		if (PlatformUtils.IsTizen())
		{
			if(FindObjectOfType<TizenAds>() == null)
			{
				gameObject.AddComponent<TizenAds>();
			}
		}	
	}

	private void Start()
	{	
		drumsAudio = gameObject.AddComponent<DrumsAudioManager>();
	}

    private void InitGameSettings()
    {
        settings = SerializationExtensions.LoadFromPlayerPrefs<Settings>("Settings");
        // When nothing is loaded from the "Settings" key, a new default Settings object is used
        // instead.
        if (settings == null)
        {
            settings = new Settings();
        }

        global::Settings.OnSettingsChange += SaveSettings;
    }

    public void SaveSettings()
    {
        settings.SaveToPlayerPrefs<Settings>("Settings");
    }
}
