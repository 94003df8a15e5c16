using Torvotor.Audio;
using UnityEngine;
using UnityEngine.UI;

namespace Torvotor.Percussion.GUI
{
    /// <summary>
    /// A row of the background arrangements list, named after its arrangement: its button and a label.
    /// </summary>
    public class UIArrangement : MonoBehaviour
    {
        public UIStateButton button;
        public SoundNames arrangmentName;

        private void Start()
        {
            name = arrangmentName.ToString();
            transform.Find("Name").GetComponent<Text>().text = arrangmentName.ToString();
        }
    }
}
