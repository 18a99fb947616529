// Stand-in for the Facebook Android plug-in (no network here): a sign-in stand-in that records and prints posts.
using System.Collections.Generic;
using UnityEngine;

public class FacebookPlugin
{
    private static string FAppId;
    private static bool FLoggedIn;

    // Posts and post dialogs sent, as printed.
    public static readonly List<string> Posts = new List<string>();

    public static void Reset()
    {
        FAppId = null;
        FLoggedIn = false;
        Posts.Clear();
    }

    public void Init(string pAppId)
    {
        FAppId = pAppId;
        Debug.Log("Facebook: init app " + pAppId);
    }

    public bool isLoggedIn()
    {
        return FLoggedIn;
    }

    public void login()
    {
        if (string.IsNullOrEmpty(FAppId))
        {
            Debug.Log("Facebook: login failed, no app id");
            FacebookEventManager.RaiseLoginError("no app id");
            return;
        }
        // Any non-empty app id signs in at once, and onLoginSuccess fires before login returns; on
        // a device the user signs in through Facebook and the result arrives later.
        FLoggedIn = true;
        Debug.Log("Facebook: logged in to app " + FAppId);
        FacebookEventManager.RaiseLoginSuccess();
    }

    public void logout()
    {
        FLoggedIn = false;
        Debug.Log("Facebook: logged out");
    }

    public void postMessageOnWall(string pMessage, string pPicture, string pLink, string pName, string pCaption, string pDescription)
    {
        Post("wall post", pMessage, pPicture, pLink, pName, pCaption, pDescription);
    }

    public void postMessageOnWallDialog(string pMessage, string pPicture, string pLink, string pName, string pCaption, string pDescription)
    {
        Post("post dialog", pMessage, pPicture, pLink, pName, pCaption, pDescription);
    }

    private static void Post(string pKind, string pMessage, string pPicture, string pLink, string pName, string pCaption, string pDescription)
    {
        if (!FLoggedIn)
        {
            Debug.Log("Facebook: " + pKind + " dropped, not logged in");
            return;
        }
        string post = pKind + ": \"" + pMessage + "\" picture=" + pPicture + " link=" + pLink + " name=" + pName +
                      " caption=" + pCaption + " description=" + pDescription;
        Posts.Add(post);
        Debug.Log("Facebook: " + post);
    }
}
