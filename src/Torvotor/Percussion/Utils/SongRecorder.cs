using System.Collections.Generic;
using Torvotor.Audio;
using UnityEngine;

namespace Torvotor.Percussion.Utils
{
    /// <summary>
    /// Records the drums pressed during a take; each hit's TimeStamp is the seconds since the previous hit,
    /// or since the start for the first.
    /// </summary>
    public class SongRecorder : MonoBehaviour
    {
        private static SongRecorder recording;

        private List<Drum> drums = new List<Drum>();
        private float lastHitTime;

        public bool IsRecording { get; private set; }

        public bool IsPause { get; set; }

        /// <summary>
        /// Adds the hit to the take of the recorder that is recording, if any.
        /// </summary>
        public static void Record(SoundNames drumNumber)
        {
            if (recording && !recording.IsPause)
            {
                recording.drums.Add(new Drum(drumNumber, Time.time - recording.lastHitTime));
                recording.lastHitTime = Time.time;
            }
        }

        public void StartRecording()
        {
            drums = new List<Drum>();
            lastHitTime = Time.time;
            IsRecording = true;
            recording = this;
        }

        public void StopRecording()
        {
            IsRecording = false;
            if (recording == this)
            {
                recording = null;
            }
        }

        public List<Drum> GetRecorderData()
        {
            return drums;
        }
    }
}
