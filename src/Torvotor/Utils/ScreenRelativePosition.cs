using UnityEngine;

namespace Torvotor.Utils
{
    /// <summary>
    /// Keeps the object at verticalMargin from the screen's centre along x.
    /// </summary>
    public class ScreenRelativePosition : MonoBehaviour
    {
        public float verticalMargin;

        private void Update()
        {
            transform.position = new Vector3(verticalMargin, transform.position.y, transform.position.z);
        }
    }
}
