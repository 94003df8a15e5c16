// Stand-ins for UnityEngine's audio: there is no sound device, so each sound that starts on a source that
// is not muted prints a line with the time, the source object, the clip and the resulting volume.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }

        public bool mute { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        /// <summary>
        /// Placeholder clips have no length: a source plays until it is stopped.
        /// </summary>
        public bool isPlaying { get; private set; }

        public float time { get; set; }

        public void Play()
        {
            isPlaying = true;
            time = 0f;
            Sound(clip, volume);
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0f;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Sound(clip, volume * volumeScale);
        }

        void Sound(AudioClip sound, float resultingVolume)
        {
            if (sound != null && !mute)
            {
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:0.00}] sound {1}: {2} volume {3:0.##}", Time.time, name, sound.name, resultingVolume));
            }
        }
    }

    public static class AudioSettings
    {
        public static int outputSampleRate { get { return 48000; } }
    }
}
