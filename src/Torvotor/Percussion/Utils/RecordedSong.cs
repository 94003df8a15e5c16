using UnityEngine;
using UnityEngine.UI;

namespace Torvotor.Percussion.Utils
{
    /// <summary>
    /// A row of the recorded songs list: the song's name with its Play and Delete buttons.
    /// </summary>
    public class RecordedSong : MonoBehaviour
    {
        public void Init(Song song)
        {
            transform.Find("Name").GetComponent<Text>().text = song.songName;
        }
    }
}
