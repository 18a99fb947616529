// Stand-in for the Game Center plug-in (iOS; no game service here): keeps and prints the sign-in, unlocked achievements, reported scores and the screens shown.
using System.Collections.Generic;
using UnityEngine;

public enum GameCenterLeaderboardTimeScope { Today, AllTime }

public static class GameCenterBinding
{
    public static bool Authenticated { get; private set; }
    public static readonly List<string> Achievements = new List<string>();
    public static readonly List<KeyValuePair<string, long>> Scores = new List<KeyValuePair<string, long>>();
    public static readonly List<string> Screens = new List<string>();

    public static void Reset()
    {
        Authenticated = false;
        Achievements.Clear();
        Scores.Clear();
        Screens.Clear();
    }

    public static void authenticateLocalPlayer()
    {
        // Sign-in always succeeds at once here; on a device Game Center may show its own sign-in
        // screen, and the player can decline it.
        Authenticated = true;
        Debug.Log("Game Center: local player signed in");
    }

    public static bool isPlayerAuthenticated() { return Authenticated; }

    /// An achievement is unlocked at 100 percent.
    public static void reportAchievement(string pId, float pPercent)
    {
        if (!Signed("achievement " + pId)) return;
        if (Achievements.Contains(pId)) return;
        // Progress under 100 percent is only printed and not kept, while Game Center stores
        // partial progress.
        if (pPercent < 100.0f)
        {
            Debug.Log("Game Center: achievement " + pId + " at " + pPercent + "%");
            return;
        }
        Achievements.Add(pId);
        Debug.Log("Game Center: achievement " + pId + " unlocked");
    }

    public static void reportScore(long pScore, string pBoard)
    {
        if (!Signed("score " + pScore)) return;
        Scores.Add(new KeyValuePair<string, long>(pBoard, pScore));
        Debug.Log("Game Center: score " + pScore + " on leaderboard " + pBoard);
    }

    public static void showAchievements() { Show("achievements"); }

    public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope pScope) { Show("leaderboards " + pScope); }

    private static void Show(string pScreen)
    {
        if (!Signed("show " + pScreen)) return;
        Screens.Add(pScreen);
        Debug.Log("Game Center: shows the " + pScreen + " (" + Achievements.Count + " achievements, " + Scores.Count + " scores)");
    }

    private static bool Signed(string pWhat)
    {
        if (!Authenticated) Debug.Log("Game Center: not signed in, " + pWhat + " dropped");
        return Authenticated;
    }
}
