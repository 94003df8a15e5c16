/*
 * Reports whether the app runs on Tizen by comparing Unity's reported runtime platform.
 */
using UnityEngine;

namespace Torvotor.Utils
{
    public static class PlatformUtils
    {
        public static bool IsTizen()
        {
            return Application.platform == RuntimePlatform.Tizen;
        }
    }
}
