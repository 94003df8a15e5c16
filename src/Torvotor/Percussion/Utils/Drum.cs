using System;
using Torvotor.Audio;

namespace Torvotor.Percussion.Utils
{
    /// <summary>
    /// One hit. A MIDI song's TimeStamp is seconds from its start; a recorded take's is seconds since the
    /// previous hit, which is how long DrumsPlayer waits before pressing it.
    /// </summary>
    [Serializable]
    public class Drum
    {
        public SoundNames DrumNumber;
        public float TimeStamp;

        public Drum(SoundNames drumNumber, float timeStamp)
        {
            DrumNumber = drumNumber;
            TimeStamp = timeStamp;
        }
    }
}
