// Stand-in for the Facebook iOS binding (no network here): a sign-in stand-in that records and prints posts.
using System.Collections.Generic;
using UnityEngine;

public static class FacebookBinding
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

    public static void init(string pAppId)
    {
        FAppId = pAppId;
        Debug.Log("Facebook iOS: init app " + pAppId);
    }

    public static bool isLoggedIn()
    {
        return FLoggedIn;
    }

    public static void login()
    {
        if (string.IsNullOrEmpty(FAppId))
        {
            Debug.Log("Facebook iOS: login failed, no app id");
            SocialNetworkingManager.RaiseFacebookLoginFailed("no app id");
            return;
        }
        // Login succeeds at once whenever an app id is set, and facebookLogin fires before login
        // returns; on a device the user signs in through Facebook and the result arrives later.
        FLoggedIn = true;
        Debug.Log("Facebook iOS: logged in to app " + FAppId);
        SocialNetworkingManager.RaiseFacebookLogin();
    }

    public static void logout()
    {
        FLoggedIn = false;
        Debug.Log("Facebook iOS: logged out");
    }

    public static void postMessageWithLinkAndLinkToImage(string pMessage, string pLink, string pName, string pPicture, string pCaption)
    {
        Post("wall post: \"" + pMessage + "\" picture=" + pPicture + " link=" + pLink + " name=" + pName + " caption=" + pCaption);
    }

    public static void showPostMessageDialogWithOptions(string pLink, string pName, string pPicture, string pCaption)
    {
        Post("post dialog: picture=" + pPicture + " link=" + pLink + " name=" + pName + " caption=" + pCaption);
    }

    private static void Post(string pPost)
    {
        if (!FLoggedIn)
        {
            Debug.Log("Facebook iOS: post dropped, not logged in");
            return;
        }
        Posts.Add(pPost);
        Debug.Log("Facebook iOS: " + pPost);
    }
}
