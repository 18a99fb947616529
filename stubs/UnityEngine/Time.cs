// Stand-ins for Unity's Time, Debug, Screen and Application (no real engine here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale = 1.0f;
        /// <summary>
        /// Moves only through Advance, not with the wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime = 0.02f;

        internal static void Advance(float pSeconds)
        {
            deltaTime = pSeconds * timeScale;
            time += deltaTime;
            realtimeSinceStartup += pSeconds;
        }

        internal static void Reset()
        {
            deltaTime = 0; time = 0; timeScale = 1.0f; realtimeSinceStartup = 0;
        }
    }

    public static class Debug
    {
        public static readonly List<string> History = new List<string>();
        public static bool Quiet;

        public static void Log(object pMessage) { Write(Convert.ToString(pMessage)); }
        public static void LogWarning(object pMessage) { Write("Warning: " + pMessage); }
        public static void LogError(object pMessage) { Write("Error: " + pMessage); }

        /// Every line the stand-ins print goes here too, so a test can read it.
        public static void Write(string pLine)
        {
            History.Add(pLine);
            if (!Quiet) Console.WriteLine(pLine);
        }
    }

    public static class Screen
    {
        public static int width = 800;
        public static int height = 480;
        public static float sleepTimeout;
    }

    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage { Chinese, English, Japanese, Korean, Unknown }

    // Only named by a field (AdFacade.iOSOrientation) that nothing reads.
    public enum DeviceOrientation { }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static readonly List<string> OpenedURLs = new List<string>();
        public static bool QuitRequested;

        /// <summary>
        /// Only records and prints the address, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string pUrl)
        {
            OpenedURLs.Add(pUrl);
            Debug.Write("[url] " + pUrl);
        }

        public static void Quit()
        {
            QuitRequested = true;
            Debug.Write("[app] Quit");
        }

        internal static void Reset()
        {
            platform = RuntimePlatform.Android;
            systemLanguage = SystemLanguage.English;
            OpenedURLs.Clear();
            QuitRequested = false;
        }
    }
}
