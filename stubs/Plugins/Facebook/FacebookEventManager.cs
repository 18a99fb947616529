// Stand-in for the Facebook Android plug-in's event manager: raises the login results.
using System;

public static class FacebookEventManager
{
    public static event Action onLoginSuccess;
    public static event Action<string> onLoginError;

    public static void Reset()
    {
        onLoginSuccess = null;
        onLoginError = null;
    }

    internal static void RaiseLoginSuccess()
    {
        if (onLoginSuccess != null)
            onLoginSuccess();
    }

    internal static void RaiseLoginError(string pError)
    {
        if (onLoginError != null)
            onLoginError(pError);
    }
}
