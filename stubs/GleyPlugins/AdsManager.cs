// Stand-in for the ads plug-in: no ad service is reached. Banner ads are allowed, since nothing was
// bought; the banner's height is that of a standard 50-pixel banner.
using UnityEngine;

namespace GleyPlugins.Torvotor
{
    public class AdsManager
    {
        const float BannerHeightPixels = 50f;

        static AdsManager instance;

        public static AdsManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AdsManager();
                }
                return instance;
            }
        }

        public static bool AllowToShowBanner
        {
            get { return true; }
        }

        public float GetBannerHeightMainCameraUnits()
        {
            return BannerHeightPixels / Screen.height * 2f * Camera.main.orthographicSize;
        }

        public void ResetAdsPreferences()
        {
            Debug.Log("ads preferences reset");
        }
    }

    /// <summary>
    /// Shows ads on Tizen only; does nothing elsewhere.
    /// </summary>
    public class TizenAds : MonoBehaviour
    {
    }
}
