// Stand-in for the Facebook iOS binding's event manager: raises the login results.
using System;

public static class SocialNetworkingManager
{
    public static event Action facebookLogin;
    public static event Action<string> facebookLoginFailed;

    public static void Reset()
    {
        facebookLogin = null;
        facebookLoginFailed = null;
    }

    internal static void RaiseFacebookLogin()
    {
        if (facebookLogin != null)
            facebookLogin();
    }

    internal static void RaiseFacebookLoginFailed(string pError)
    {
        if (facebookLoginFailed != null)
            facebookLoginFailed(pError);
    }
}
