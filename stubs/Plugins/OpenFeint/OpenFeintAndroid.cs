// Stand-in for the OpenFeint Android plug-in (no game service here): keeps and prints the sign-in, unlocked achievements, submitted scores and the screens shown.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only while init has been given a non-empty id are achievements recorded (each id once) and
/// scores and dashboard screens appended; otherwise each call is logged and dropped. Reset clears
/// the sign-in and all three lists.
/// </summary>
public static class OpenFeintAndroid
{
    public static bool LoggedIn { get; private set; }
    public static readonly List<string> Achievements = new List<string>();
    public static readonly List<KeyValuePair<string, long>> Scores = new List<KeyValuePair<string, long>>();
    public static readonly List<string> Screens = new List<string>();

    public static void Reset()
    {
        LoggedIn = false;
        Achievements.Clear();
        Scores.Clear();
        Screens.Clear();
    }

    /// Starts the service for the game with that id and signs the player in; no id, no service.
    public static void init(string pAppId)
    {
        LoggedIn = !string.IsNullOrEmpty(pAppId);
        Debug.Log("OpenFeint: " + (LoggedIn ? "signed in, game " + pAppId : "no game id, not signed in"));
    }

    public static bool isUserLoggedIn() { return LoggedIn; }

    public static void unlockAchievement(string pId)
    {
        if (!Signed("unlock " + pId)) return;
        if (Achievements.Contains(pId)) return;
        Achievements.Add(pId);
        Debug.Log("OpenFeint: achievement " + pId + " unlocked");
    }

    public static void submitScore(string pBoard, long pScore)
    {
        if (!Signed("score " + pScore)) return;
        Scores.Add(new KeyValuePair<string, long>(pBoard, pScore));
        Debug.Log("OpenFeint: score " + pScore + " on leaderboard " + pBoard);
    }

    public static void launchDashboard() { Show("dashboard"); }
    public static void launchDashboardWithAchievementsPage() { Show("achievements"); }
    public static void launchDashboardWithListLeaderboardsPage() { Show("leaderboards"); }

    private static void Show(string pScreen)
    {
        if (!Signed("show " + pScreen)) return;
        Screens.Add(pScreen);
        Debug.Log("OpenFeint: shows the " + pScreen + " (" + Achievements.Count + " achievements, " + Scores.Count + " scores)");
    }

    private static bool Signed(string pWhat)
    {
        if (!LoggedIn) Debug.Log("OpenFeint: not signed in, " + pWhat + " dropped");
        return LoggedIn;
    }
}
