/*
 * Loads the drum sample group, creates one named audio source per drum piece routed to its mixer
 * group, and plays drum samples through those sources. Awake runs Init, which ends by applying the
 * master volume stored in Settings to the AudioSources under the AudioManager. SetMasterVolume
 * stores a new value and reapplies it the same way. PlaySound picks a sample by offsetting the
 * sound enum value by the set number.
 */
using Torvotor.Audio;
using UnityEngine;

public class DrumsAudioManager : MonoBehaviour
{
    private AudioManager audioManager;
    public void Awake()
    {
        Init();
    }

    public void Init()//load sound
    {
        audioManager = AudioManager.Instance;

        audioManager.LoadAudioSourceGroup("Audio/Drums", AudioSoundsGroupNames.Drums);

        audioManager.CreateAudioSource(AudioSourceNames.Crash1, AudioMixerGroupsNames.Crash1);
        audioManager.CreateAudioSource(AudioSourceNames.Crash2, AudioMixerGroupsNames.Crash2);
        audioManager.CreateAudioSource(AudioSourceNames.China, AudioMixerGroupsNames.China);
        audioManager.CreateAudioSource(AudioSourceNames.FloorTom1, AudioMixerGroupsNames.Floor1);
        audioManager.CreateAudioSource(AudioSourceNames.FloorTom2, AudioMixerGroupsNames.Floor2);
        // Four hi-hat sources share the one HiHat mixer group, so mixer settings on that group act
        // on all four of them.
        audioManager.CreateAudioSource(AudioSourceNames.HiHatClosed, AudioMixerGroupsNames.HiHat);
        audioManager.CreateAudioSource(AudioSourceNames.HiHatOpen, AudioMixerGroupsNames.HiHat);
        audioManager.CreateAudioSource(AudioSourceNames.HiHatPedalClosed, AudioMixerGroupsNames.HiHat);
        audioManager.CreateAudioSource(AudioSourceNames.HiHatPedalOpen, AudioMixerGroupsNames.HiHat);
        audioManager.CreateAudioSource(AudioSourceNames.Kick, AudioMixerGroupsNames.Kick);
        audioManager.CreateAudioSource(AudioSourceNames.Ride, AudioMixerGroupsNames.Ride);
        audioManager.CreateAudioSource(AudioSourceNames.Rimshot, AudioMixerGroupsNames.RimShot);
        audioManager.CreateAudioSource(AudioSourceNames.SnareDrum, AudioMixerGroupsNames.Snare);
        audioManager.CreateAudioSource(AudioSourceNames.Tom1, AudioMixerGroupsNames.Tom1);
        audioManager.CreateAudioSource(AudioSourceNames.Tom2, AudioMixerGroupsNames.Tom2);

        SetSourcesVolume(Settings.Instance.GetFloatValue(Settings.SettingsValuesNames.MasterVolume));
    }

    public void SetMasterVolume(float volume)
    {
        Settings.Instance.SetValue(Settings.SettingsValuesNames.MasterVolume, volume);
        SetSourcesVolume(volume);
    }

    private void SetSourcesVolume(float volume)
    {
        // GetComponentsInChildren with no argument includes the AudioManager's own object but
        // skips components on inactive objects, so those keep their previous volume.
        foreach (AudioSource source in audioManager.GetComponentsInChildren<AudioSource>())
        {
            source.volume = volume;
        }
    }

    //play sound
    public void PlaySound(SoundNames soundName, float volume, AudioSourceNames sourceName, int setNumber)
    {
        // A setNumber of 1 plays soundName itself, while a setNumber of 3 plays the SoundNames
        // member two values later. For example, value 10 becomes 12.
        audioManager.Play((SoundNames)((int)soundName + setNumber - 1), sourceName, 0, volume);
    }
}
