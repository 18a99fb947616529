/*
 * Wraps the AdMob banner calls in one Unity component and reports the banner's size. On Android,
 * Awake reads the screen density and initialises the plugin with ID. ShowAd then either creates
 * the banner at X, Y and refreshes it, or destroys it, and OnDisable destroys it too. Width and
 * Height map the chosen banner type to a size: fixed values on iPhone, and base sizes multiplied
 * by androidDensity on Android. On any other platform both sizes are 0.
 */
using UnityEngine;

public class AdFacade : MonoBehaviour {

    /// <summary>
    /// App identifier passed to AdMobAndroid.init in Awake; it is read only on Android.
    /// </summary>
    public string ID = string.Empty;
    public AdMobBannerType iOSBannerType;
    public DeviceOrientation iOSOrientation;
    public AdMobAndroidAd androidBannerType;
    /// <summary>
    /// On Android, Awake overwrites any Inspector value with AdMobAndroid.getScreenDensity, and
    /// Width and Height multiply their base sizes by it.
    /// </summary>
    public float androidDensity;
    /// <summary>
    /// Banner position handed to AdMobAndroid.createBanner by ShowAd(true); it is read at each
    /// call, so a change takes effect on the next show.
    /// </summary>
    public int X;
    public int Y;

    void Awake()
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            androidDensity = AdMobAndroid.getScreenDensity();
            AdMobAndroid.init(ID);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    void OnDisable()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // Removes the Android banner when the component is disabled, so it does not outlive
            // the object being switched off; ShowAd(true) has to be called again to bring it back.
            AdMobAndroid.destroyBanner();
        }
    }

    /// <summary>
    /// Banner width for the running platform. Example on Android: phone320x50 at a density of 2.0
    /// gives 2.0 * 320 = 640. On iPhone the value comes straight from the type, so iPad_468x60
    /// gives 468. A type outside the listed cases, or any other platform, leaves 0.
    /// </summary>
    public float Width
    {
        get
        {
            float width = 0.0f;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                switch (iOSBannerType)
                {
                    case AdMobBannerType.iPhone_320x50:
                        width = 320;
                        break;
                    case AdMobBannerType.iPad_728x90:
                        width = 728;
                        break;
                    case AdMobBannerType.iPad_468x60:
                       width = 468;
                        break;
                    case AdMobBannerType.iPad_320x250:
                       width = 320;
                        break;
                    default:
                        break;
                }
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                switch (androidBannerType)
                {
                    case AdMobAndroidAd.phone320x50:
                       width = androidDensity * 320;
                        break;
                    case AdMobAndroidAd.tablet300x250:
                        width = androidDensity * 300;
                        break;
                    case AdMobAndroidAd.tablet468x60:
                        width = androidDensity * 468;
                        break;
                    case AdMobAndroidAd.tablet728x90:
                        width = androidDensity * 728;
                        break;
                }
            }

            return width;
        }
    }

    /// <summary>
    /// Height counterpart of Width with the same mapping: phone320x50 at a density of 1.5 gives 1.5
    /// * 50 = 75, and iPad_320x250 gives 250 on iPhone. Unmatched cases return 0.
    /// </summary>
    public float Height
    {
        get
        {
            float height = 0.0f;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                switch (iOSBannerType)
                {
                    case AdMobBannerType.iPhone_320x50:
                        height = 50;
                        break;
                    case AdMobBannerType.iPad_728x90:
                        height = 90;
                        break;
                    case AdMobBannerType.iPad_468x60:
                       height = 60;
                        break;
                    case AdMobBannerType.iPad_320x250:
                        height = 250;
                        break;
                    default:
                        break;
                }
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                switch (androidBannerType)
                {
                    case AdMobAndroidAd.phone320x50:
                        height = androidDensity * 50;
                        break;
                    case AdMobAndroidAd.tablet300x250:
                        height = androidDensity * 250;
                        break;
                    case AdMobAndroidAd.tablet468x60:
                        height = androidDensity * 60;
                        break;
                    case AdMobAndroidAd.tablet728x90:
                        height = androidDensity * 90;
                        break;
                }
            }

            return height;

        }
    }
    /// <summary>
    /// true creates the banner with the current androidBannerType at the current X, Y; false
    /// destroys it.
    /// </summary>
    public void ShowAd(bool value)
    {
        if (value)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                AdMobAndroid.createBanner(androidBannerType, X, Y);
                // Called after createBanner so that it acts on the banner just made.
                AdMobAndroid.refreshAd();
            }
        }
        else
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                AdMobAndroid.destroyBanner();
            }
        }
    }
}
