using UnityEngine;

/// <summary>
/// Game-service facade: OpenFeint on Android, Game Center on iOS. Other platforms have no service,
/// so every call does nothing there and GetIsLink is false.
/// </summary>
public class SocialManager : MonoBehaviour
{
    // OpenFeint's id for this game, set in the scene.
    public string OPENFEINT_ID = string.Empty;

    #region Game service calls

    /// <summary>
    /// Signs the player in to the platform's service.
    /// </summary>
    public void Init()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                GameCenterBinding.authenticateLocalPlayer();
                break;
            case RuntimePlatform.Android:
                OpenFeintAndroid.init(OPENFEINT_ID);
                break;
        }
    }

    public bool GetIsLink()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                return GameCenterBinding.isPlayerAuthenticated();
            case RuntimePlatform.Android:
                return OpenFeintAndroid.isUserLoggedIn();
        }
        return false;
    }

    public void UnlockAchievement(string pID)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                // Game Center takes a percentage; 100 unlocks.
                GameCenterBinding.reportAchievement(pID, 100.0f);
                break;
            case RuntimePlatform.Android:
                OpenFeintAndroid.unlockAchievement(pID);
                break;
        }
    }

    public void SubmitScore(string pBoard, int pScore)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                GameCenterBinding.reportScore(pScore, pBoard);
                break;
            case RuntimePlatform.Android:
                OpenFeintAndroid.submitScore(pBoard, pScore);
                break;
        }
    }

    public void LaunchAchievements()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                GameCenterBinding.showAchievements();
                break;
            case RuntimePlatform.Android:
                OpenFeintAndroid.launchDashboardWithAchievementsPage();
                break;
        }
    }

    /// <summary>
    /// OpenFeint lists every leaderboard and has no time scope, so pScope is used on iOS only.
    /// </summary>
    public void LaunchLeaderboards(GameCenterLeaderboardTimeScope pScope)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                GameCenterBinding.showLeaderboardWithTimeScope(pScope);
                break;
            case RuntimePlatform.Android:
                OpenFeintAndroid.launchDashboardWithListLeaderboardsPage();
                break;
        }
    }

    /// <summary>
    /// Game Center has no dashboard; iOS shows the all-time leaderboards instead.
    /// </summary>
    public void LaunchDashboard()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.AllTime);
                break;
            case RuntimePlatform.Android:
                OpenFeintAndroid.launchDashboard();
                break;
        }
    }

    #endregion
}
