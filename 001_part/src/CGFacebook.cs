/*
 * Keeps one persistent Facebook component that puts the iPhone and Android plugins behind a single
 * API. Awake records the platform in a static field and keeps only the first instance alive across
 * scene loads. Start initialises the platform plugin with FACEBOOK_ID and hooks its login
 * callbacks to onLoginSuccess and onLoginFailed, which re-raise them as LoginSuccessEvent and
 * LoginFailedEvent. Login, logout, posting and the login query then switch on the stored platform;
 * on other platforms they do nothing or report not logged in.
 */
using UnityEngine;

public class CGFacebook : MonoBehaviour
{
    private static CGFacebook Instance;
    private static RuntimePlatform Platform;

    /// <summary>
    /// Snapshot taken in Start on Android only; login and logout do not update it, so GetIsLoggedIn
    /// is the call that gives the live state.
    /// </summary>
    public bool isLoggedIn = false;

    public string FACEBOOK_ID = string.Empty;
    FacebookPlugin facebookPlugin;

    // Use this for initialization
    void Awake()
    {
        Platform = Application.platform;

        // Unity's object test is false for null or destroyed objects. The first instance therefore
        // claims the slot, and any later copy, such as one in a reloaded scene, destroys its whole
        // GameObject.
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        switch (Platform)
        {
            case RuntimePlatform.IPhonePlayer:
                FacebookBinding.init(FACEBOOK_ID);

                SocialNetworkingManager.facebookLogin += onLoginSuccess;
                SocialNetworkingManager.facebookLoginFailed += onLoginFailed;
                break;
            case RuntimePlatform.Android:
                // The Android plugin object exists only from this point on. Login, Loginout,
                // PostMessage, PostMessageOnWallDialog and GetIsLoggedIn dereference it on
                // Android, so they must not be called before Start.
                facebookPlugin = new FacebookPlugin();
                facebookPlugin.Init(FACEBOOK_ID);

                isLoggedIn = facebookPlugin.isLoggedIn();
                
                FacebookEventManager.onLoginSuccess += onLoginSuccess;
                FacebookEventManager.onLoginError += onLoginFailed;

                break;
        }
    }

    public void Login()
    {
        switch (Platform)
        {
            case RuntimePlatform.IPhonePlayer:
                FacebookBinding.login();
                break;
            case RuntimePlatform.Android:
                facebookPlugin.login();
                break;
        }
    }

    public void Loginout()
    {
        switch (Platform)
        {
            case RuntimePlatform.IPhonePlayer:
                FacebookBinding.logout();
                break;
            case RuntimePlatform.Android:
                facebookPlugin.logout();
                break;
        }
    }

    public void PostMessage(string message, string picture, string link, 
                            string name, string caption, string description)
    {
        switch (Platform)
        {
            case RuntimePlatform.IPhonePlayer:
                // The iPhone call takes no description, so that argument is dropped here.
                FacebookBinding.postMessageWithLinkAndLinkToImage(message, link, name, picture, caption);
                break;
            case RuntimePlatform.Android:
                facebookPlugin.postMessageOnWall(message, picture, link, name, caption, description);
                break;
        }
    }

    public void PostMessage(string message)
    {
        // Posts text only, by passing empty strings for picture, link, name, caption and
        // description.
        PostMessage(message, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
    }

    public void PostMessageOnWallDialog(string message, string picture, string link,
                                        string name, string caption, string description)
    {
        switch (Platform)
        {
            case RuntimePlatform.IPhonePlayer:
                // The iPhone dialog takes only link, name, picture and caption; message and
                // description are not passed on.
                FacebookBinding.showPostMessageDialogWithOptions(link, name, picture, caption);
                break;
            case RuntimePlatform.Android:
                facebookPlugin.postMessageOnWallDialog(message, picture, link, name, caption, description);
                break;
        }
    }

    public bool GetIsLoggedIn()
    {
        switch (Platform)
        {
            case RuntimePlatform.IPhonePlayer:
                return FacebookBinding.isLoggedIn();
            case RuntimePlatform.Android:
                return facebookPlugin.isLoggedIn();
        }
        
        return false;
    }

    public delegate void FacebookEventHandler();
    public delegate void FacebookEventResultHandler(string result);
    public event FacebookEventHandler LoginSuccessEvent;
    public event FacebookEventResultHandler LoginFailedEvent;
    /// <summary>
    /// Relays the plugin's success callback to LoginSuccessEvent; the null check avoids an
    /// exception when nothing has subscribed.
    /// </summary>
    public void onLoginSuccess()
    {
        if (LoginSuccessEvent != null)
            LoginSuccessEvent();
    }

    /// <summary>
    /// Forwards the failure text from the plugin to the LoginFailedEvent subscribers.
    /// </summary>
    public void onLoginFailed(string result)
    {
        if (LoginFailedEvent != null)
            LoginFailedEvent(result);
    }

}
