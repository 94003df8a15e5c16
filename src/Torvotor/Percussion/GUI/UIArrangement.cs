using Torvotor.Audio;
using UnityEngine;
using UnityEngine.UI;

namespace Torvotor.Percussion.GUI
{
    /// <summary>
    /// A row of the background arrangements list: its button and the arrangement's name.
    /// </summary>
    public class UIArrangement : MonoBehaviour
    {
        public UIStateButton button;
        public SoundNames arrangmentName;

        private void Start()
        {
            transform.Find("Name").GetComponent<Text>().text = arrangmentName.ToString();
        }
    }
}
