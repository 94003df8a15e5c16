using System;
using System.Collections.Generic;

namespace Torvotor.Percussion.Utils
{
    /// <summary>
    /// A recorded song as kept in the song list; its drums are saved in a file of its own.
    /// </summary>
    [Serializable]
    public class Song
    {
        public string songName;
        public List<Drum> DrumList;
    }
}
