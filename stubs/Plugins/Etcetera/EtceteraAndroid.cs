// Stand-in for the Etcetera Android plug-in's native dialogs (no Android UI here): a shown box stays up until the host answers it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
    public enum DialogKind { Alert, Prompt, Progress }

    public class Dialog
    {
        public DialogKind Kind;
        public string Title, Message, Hint, Text;
        public string[] Buttons = new string[0];

        public override string ToString()
        {
            string s = Kind + " \"" + Title + "\": " + Message;
            if (Kind == DialogKind.Prompt)
                s += " [" + Hint + ": " + Text + "]";
            return Buttons.Length == 0 ? s : s + " (" + string.Join(" / ", Buttons) + ")";
        }
    }

    // Open boxes, the top one last; only the top one can be answered.
    private static readonly List<Dialog> FShown = new List<Dialog>();

    public static Dialog Current { get { return FShown.Count > 0 ? FShown[FShown.Count - 1] : null; } }

    public static void Reset()
    {
        FShown.Clear();
    }

    public static void showAlert(string pTitle, string pMessage, string pPositiveButton)
    {
        Show(new Dialog { Kind = DialogKind.Alert, Title = pTitle, Message = pMessage, Buttons = new[] { pPositiveButton } });
    }

    public static void showAlert(string pTitle, string pMessage, string pPositiveButton, string pNegativeButton)
    {
        Show(new Dialog { Kind = DialogKind.Alert, Title = pTitle, Message = pMessage, Buttons = new[] { pPositiveButton, pNegativeButton } });
    }

    public static void showAlertPrompt(string pTitle, string pMessage, string pHint, string pText, string pPositiveButton, string pNegativeButton)
    {
        Show(new Dialog { Kind = DialogKind.Prompt, Title = pTitle, Message = pMessage, Hint = pHint, Text = pText,
                          Buttons = new[] { pPositiveButton, pNegativeButton } });
    }

    public static void showProgressDialog(string pTitle, string pMessage)
    {
        Show(new Dialog { Kind = DialogKind.Progress, Title = pTitle, Message = pMessage });
    }

    public static void hideProgressDialog()
    {
        if (FShown.RemoveAll(d => d.Kind == DialogKind.Progress) > 0)
            Debug.Log("Etcetera: progress box hidden");
    }

    /// <summary>
    /// The user presses a button of the top alert or prompt; a prompt's first button sends its current text.
    /// </summary>
    public static void Answer(string pButton)
    {
        Dialog d = Top();
        // Button labels match without regard to case here, so "ok" presses an "OK" button; on a
        // device the user taps the button itself.
        int i = Array.FindIndex(d.Buttons, b => string.Equals(b, pButton, StringComparison.OrdinalIgnoreCase));
        if (i < 0)
            throw new ArgumentException("the box has no button \"" + pButton + "\": " + d);
        if (d.Kind == DialogKind.Prompt)
        {
            // Nothing here lets the user type, so a prompt's first button confirms the text the
            // prompt was opened with; AnswerText confirms any other text.
            if (i == 0)
                AnswerText(d.Text);
            else
                AnswerCancel();
            return;
        }
        Close(d, "pressed " + d.Buttons[i]);
        // Here the event is raised before Answer returns; on a device the answer comes back from
        // the native side later.
        EtceteraAndroidManager.Deliver(() => EtceteraAndroidManager.RaiseAlertButtonClicked(d.Buttons[i]));
    }

    /// <summary>
    /// The user types pText into the top prompt and confirms it.
    /// </summary>
    public static void AnswerText(string pText)
    {
        Dialog d = Top();
        if (d.Kind != DialogKind.Prompt)
            throw new InvalidOperationException("the top box is not a prompt: " + d);
        Close(d, "entered \"" + pText + "\"");
        EtceteraAndroidManager.Deliver(() => EtceteraAndroidManager.RaisePromptFinishedWithText(pText ?? string.Empty));
    }

    /// <summary>
    /// The user backs out of the top alert or prompt.
    /// </summary>
    public static void AnswerCancel()
    {
        Dialog d = Top();
        Close(d, "cancelled");
        if (d.Kind == DialogKind.Alert)
            EtceteraAndroidManager.Deliver(EtceteraAndroidManager.RaiseAlertCancelled);
        else
            EtceteraAndroidManager.Deliver(EtceteraAndroidManager.RaisePromptCancelled);
    }

    private static void Show(Dialog pDialog)
    {
        FShown.Add(pDialog);
        Debug.Log("Etcetera: shows " + pDialog);
    }

    private static Dialog Top()
    {
        Dialog d = Current;
        if (d == null || d.Kind == DialogKind.Progress)
            throw new InvalidOperationException(d == null ? "no box is shown" : "a progress box cannot be answered: " + d);
        return d;
    }

    private static void Close(Dialog pDialog, string pHow)
    {
        FShown.Remove(pDialog);
        Debug.Log("Etcetera: " + pDialog.Kind + " \"" + pDialog.Title + "\" " + pHow);
    }
}
