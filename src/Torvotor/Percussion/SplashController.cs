using UnityEngine;

namespace Torvotor.Percussion
{
    /// <summary>
    /// The splash screen's object; the main menu looks it up.
    /// </summary>
    public class SplashController : MonoBehaviour
    {
    }
}
