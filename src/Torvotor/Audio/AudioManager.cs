using System.Collections.Generic;
using UnityEngine;

namespace Torvotor.Audio
{
    /// <summary>
    /// Holds the loaded clips by name and one AudioSource per source name, each on its own child object.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        private static AudioManager instance;
        public static AudioManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("AudioManager").AddComponent<AudioManager>();
                }
                return instance;
            }
        }

        private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
        private Dictionary<AudioSourceNames, AudioSource> sources = new Dictionary<AudioSourceNames, AudioSource>();

        public void LoadAudioSourceGroup(string folder, AudioSoundsGroupNames group)
        {
            AudioClip[] loaded = Resources.LoadAll<AudioClip>(folder);
            foreach (AudioClip clip in loaded)
            {
                clips[clip.name] = clip;
            }
            Log.LogD("Loaded " + loaded.Length + " clips of " + group);
        }

        /// <summary>
        /// Unity's mixer asset is not in the repository, so the source is not routed to its mixer group.
        /// </summary>
        public void CreateAudioSource(AudioSourceNames sourceName, AudioMixerGroupsNames mixerGroup)
        {
            GameObject sourceObject = new GameObject(sourceName.ToString());
            sourceObject.transform.SetParent(transform);
            sources[sourceName] = sourceObject.AddComponent<AudioSource>();
        }

        public void Play(SoundNames sound, AudioSourceNames sourceName, float delay, float volume)
        {
            AudioClip clip;
            if (clips.TryGetValue(sound.ToString(), out clip))
            {
                sources[sourceName].PlayOneShot(clip, volume);
            }
            else
            {
                Log.LogW("Sound not loaded: " + sound);
            }
        }
    }
}
