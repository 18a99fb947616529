// Stand-in for the AdMob Android plug-in (no ad network here): keeps and prints the banner's state.
using UnityEngine;

public enum AdMobAndroidAd { phone320x50, tablet300x250, tablet468x60, tablet728x90, SmartBannerTop }

public enum AdMobBannerType { iPhone_320x50, iPad_728x90, iPad_468x60, iPad_320x250 }

public static class AdMobAndroid
{
    // The device's screen density; the host sets it.
    public static float Density = 1.5f;
    public static string PublisherId { get; private set; }
    public static bool BannerShown { get; private set; }
    public static bool AdLoaded { get; private set; }
    public static AdMobAndroidAd BannerType { get; private set; }
    public static float BannerX { get; private set; }
    public static float BannerY { get; private set; }

    public static void Reset()
    {
        Density = 1.5f;
        PublisherId = null;
        BannerShown = AdLoaded = false;
        BannerType = AdMobAndroidAd.phone320x50;
        BannerX = BannerY = 0;
    }

    public static void init(string pPublisherId)
    {
        PublisherId = pPublisherId ?? string.Empty;
        Debug.Log("AdMob: init, publisher id " + (PublisherId.Length == 0 ? "missing: no ad will load" : PublisherId));
    }

    /// <summary>
    /// Returns the Density field (1.5 unless set) instead of reading the device's display density
    /// as the Android plug-in does.
    /// </summary>
    public static float getScreenDensity()
    {
        return Density;
    }

    public static void createBanner(AdMobAndroidAd pType, float pX, float pY)
    {
        if (PublisherId == null)
        {
            Debug.LogError("AdMob: createBanner before init");
            return;
        }
        Debug.Log("AdMob: " + (BannerShown ? "banner replaced by " : "banner ") + pType + " at (" + pX + ", " + pY + ")");
        BannerShown = true;
        AdLoaded = false;
        BannerType = pType;
        BannerX = pX;
        BannerY = pY;
    }

    public static void refreshAd()
    {
        if (!BannerShown)
            Debug.Log("AdMob: refreshAd, no banner to load an ad into");
        else if (PublisherId.Length == 0)
            Debug.Log("AdMob: refreshAd, no publisher id: the banner stays empty");
        else
        {
            AdLoaded = true;
            Debug.Log("AdMob: ad loaded into the " + BannerType + " banner");
        }
    }

    public static void destroyBanner()
    {
        if (!BannerShown)
            return;
        BannerShown = AdLoaded = false;
        Debug.Log("AdMob: banner removed");
    }
}
