// Stand-in for the Etcetera Android plug-in's manager component: turns the answers of the native boxes into its events.
using System;
using UnityEngine;

public class EtceteraAndroidManager : MonoBehaviour
{
    public static event Action<string> alertButtonClickedEvent;
    public static event Action alertCancelledEvent;
    public static event Action<string> promptFinishedWithTextEvent;
    public static event Action promptCancelledEvent;

    public static void Reset()
    {
        alertButtonClickedEvent = null;
        alertCancelledEvent = null;
        promptFinishedWithTextEvent = null;
        promptCancelledEvent = null;
    }

    // The native side reaches the scripts only through a live manager in the scene.
    internal static void Deliver(Action pRaise)
    {
        if (FindObjectOfType(typeof(EtceteraAndroidManager)) == null)
            Debug.LogWarning("Etcetera: no EtceteraAndroidManager in the scene, the answer is lost");
        else
            pRaise();
    }

    internal static void RaiseAlertButtonClicked(string pButton)
    {
        if (alertButtonClickedEvent != null)
            alertButtonClickedEvent(pButton);
    }

    internal static void RaiseAlertCancelled()
    {
        if (alertCancelledEvent != null)
            alertCancelledEvent();
    }

    internal static void RaisePromptFinishedWithText(string pText)
    {
        if (promptFinishedWithTextEvent != null)
            promptFinishedWithTextEvent(pText);
    }

    internal static void RaisePromptCancelled()
    {
        if (promptCancelledEvent != null)
            promptCancelledEvent();
    }
}
