/*
 * Starts ads with the inspector-set publisher ID when the component starts, then creates one
 * banner at the top of the screen, horizontally centered, sized for tablet or phone.
 */
using UnityEngine;

public class AdMobAndroidAdapter : MonoBehaviour
{
    public string adMobPubliserId;

    void Start()
    {
        AdMobAndroid.init(adMobPubliserId);

        float screenDensity = AdMobAndroid.getScreenDensity();
        if (isTablet())
        {
            // The x offset is half the banner's width in pixels left of center; at density 2 it is
            // Screen.width/2 - 300.
            AdMobAndroid.createBanner(AdMobAndroidAd.tablet300x250, Screen.width / 2 - 150 * screenDensity, 0);
        }
        else
        {
            AdMobAndroid.createBanner(AdMobAndroidAd.phone320x50, Screen.width / 2 - 160 * screenDensity, 0);
        }
    }

    private bool isTablet()
    {
        // A tablet's shorter side is at least 600 density-independent pixels, whatever its pixel count.
        if (Mathf.Min(Screen.width, Screen.height) / AdMobAndroid.getScreenDensity() >= 600)
            return true;
        return false;
    }
}
