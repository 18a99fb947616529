// The start program's host: plays the part of the Unity player (the scene's root objects, frames, typed input).
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class GameHost
{
    public const float FRAME = 0.02f;

    /// Sets the device, loads the scene (start/Scene.json) and runs its first frame: a fresh start of the app.
    public static void Start(string pPlatform, string pLanguage, int pSeed, string pSaveDir)
    {
        // Reset methods put their class back to its defaults (AdMobAndroid.Reset sets Density to
        // 1.5), so they run before the language, seed, save folder and platform below; run after,
        // they could undo those settings.
        Engine.Reset();
        AdMobAndroid.Reset(); EtceteraAndroid.Reset(); EtceteraAndroidManager.Reset(); IABAndroid.Reset(); IABAndroidManager.Reset();
        HamiAppsManager.Reset(); FacebookPlugin.Reset(); FacebookBinding.Reset(); FacebookEventManager.Reset();
        SocialNetworkingManager.Reset(); OpenFeintAndroid.Reset(); GameCenterBinding.Reset();
        // A new process has no GameSocia yet; it keeps the managers of the first scene it meets.
        typeof(GameSocia).GetField("FInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        EtceteraBinding.SetLanguage(pLanguage);
        UnityEngine.Random.seed = pSeed;
        PlayerPrefs.Folder = pSaveDir;
        // Any platform name other than "iphone" or "ipad", including a misspelt one, falls to
        // Android at 800x480.
        switch (pPlatform)
        {
            case "iphone": Application.platform = RuntimePlatform.IPhonePlayer; Screen.width = 960; Screen.height = 640; break;
            case "ipad": Application.platform = RuntimePlatform.IPhonePlayer; Screen.width = 1024; Screen.height = 768; break;
            default: Application.platform = RuntimePlatform.Android; Screen.width = 800; Screen.height = 480; break;
        }
        // Scene.json is looked up beside the built program, not in the working directory.
        Engine.LoadScene(Path.Combine(AppContext.BaseDirectory, "Scene.json"));
        // The loaded scene gets one FRAME step before the first command is read.
        Engine.Step(FRAME);
    }

    /// Runs commands until the input ends (true), or `quit` or the game quits (false).
    public static bool Run(TextReader pInput)
    {
        string line;
        // ReadLine gives null at the end of the input, which makes the result true; a false from
        // Command stops at once, leaving any later lines unread.
        while ((line = pInput.ReadLine()) != null)
        {
            if (!Command(line)) return false;
        }
        return true;
    }

    /// Runs one command line; false when the program should end.
    public static bool Command(string pLine)
    {
        // Only spaces separate words. A blank line or a line whose first word starts with # is
        // skipped without an echo, and no time passes.
        string[] w = pLine.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        Debug.Write("> " + pLine.Trim());
        // The text after the first word keeps its inner spaces: "answer text hello world" gives
        // "text hello world", so AnswerText receives "hello world".
        string rest = pLine.Trim().Substring(w[0].Length).Trim();
        switch (w[0])
        {
            // Whether the tap was refused or taken, the 0.1 s run below still happens.
            case "tap": UIManager.instance.Tap(rest); break;
            case "touch":
                Input.Press(Point(w, 1));
                Engine.Step(FRAME);
                Input.Release(Point(w, 1));
                break;
            case "drag":
                // Words 1–2 are the start point and words 3–4 the end point, as in "drag 0 0 100
                // 50".
                Vector2 a = Point(w, 1), b = Point(w, 3);
                Input.Press(a);
                Engine.Step(FRAME);
                for (int i = 1; i <= 10; i++)
                {
                    // The i-th move is i tenths of the way along, so from (0,0) to (100,50) the
                    // first move is (10,5) and the tenth lands on (100,50). There are eleven FRAME
                    // steps in all before the release.
                    Input.Drag(new Vector2(a.x + (b.x - a.x) * i / 10, a.y + (b.y - a.y) * i / 10));
                    Engine.Step(FRAME);
                }
                Input.Release(b);
                break;
            case "key":
                // An unknown key name is reported and no time passes.
                if (!Enum.TryParse(rest, out KeyCode key)) { Debug.Write("key: no key " + rest); return true; }
                Input.PressKey(key);
                break;
            // The wait returns here, so it does not get the extra 0.1 s below. The number is read
            // with a dot decimal point whatever the machine's culture.
            case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture), FRAME); return !Application.QuitRequested;
            case "answer":
                try
                {
                    if (rest == "cancel") EtceteraAndroid.AnswerCancel();
                    else if (rest.StartsWith("text ")) EtceteraAndroid.AnswerText(rest.Substring(5));
                    else EtceteraAndroid.Answer(rest);
                }
                catch (Exception e) when (e is ArgumentException || e is InvalidOperationException)
                {
                    // Only these two exception types are caught; they are reported and no time
                    // passes. Any other exception leaves Command.
                    Debug.Write("answer: " + e.Message);
                    return true;
                }
                break;
            // Prints the screen's text view only; no time passes.
            case "screen": Debug.Write(ScreenView.Describe()); return true;
            case "quit": return false;
            default: Debug.Write("unknown command: " + w[0]); return true;
        }
        // Every command that reaches this point is followed by 0.1 s of FRAME steps before the
        // quit check.
        Engine.Run(0.1f, FRAME);
        return !Application.QuitRequested;
    }

    private static Vector2 Point(string[] pWords, int pAt)
    {
        return new Vector2(float.Parse(pWords[pAt], CultureInfo.InvariantCulture), float.Parse(pWords[pAt + 1], CultureInfo.InvariantCulture));
    }
}
