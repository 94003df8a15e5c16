/*
 * Finds its AudioSource anew on each access through GetComponent. Init loads the clip named after
 * the arrangement from Resources/Audio, loops it, applies the BackgroundVolume setting and plays;
 * VolumeChanged reapplies that setting later without restarting.
 */
using Torvotor.Audio;
using UnityEngine;

namespace Torvotor.Percussion.GUI
{
    /// <summary>
    /// Plays one background arrangement, looped, on this object's AudioSource at the background volume.
    /// </summary>
    public class BackgroundAudioController : MonoBehaviour
    {
        AudioSource source
        {
            get
            {
                return GetComponent<AudioSource>();
            }
        }

        public bool IsPlaying
        {
            get { return source.isPlaying; }
        }

        public void Init(SoundNames arrangement)
        {
            // For example HeavyAction loads Audio/HeavyAction; an unknown name leaves the clip
            // null.
            source.clip = Resources.Load<AudioClip>("Audio/" + arrangement);
            source.loop = true;
            VolumeChanged();
            source.Play();
        }

        public void Stop()
        {
            source.Stop();
        }

        public void VolumeChanged()
        {
            source.volume = GameManager.Instance.Settings.GetFloatValue(Settings.SettingsValuesNames.BackgroundVolume);
        }
    }
}
