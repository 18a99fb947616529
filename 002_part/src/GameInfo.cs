using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton holding the player's selection, language and version, and the progress in Stage,
/// saved to and loaded from PlayerPrefs.
/// </summary>
public class GameInfo
{
  private const string SAVE_KEY = "GameSave";
  private const string BUYPOINT_KEY = "BuyPoint";

  public GameStage Stage;
  // 0 iPad (IOS), 1 Android, 2 iPhone (IOS_phone); set by GameManager.
  public int Version;
  // Index into the language tables: 0 zh-hant, 1 en, 2 ja, 3 ko, 4 zh-hans.
  public int Language = 1;
  // 2 would be a paid key that hides the ads; nothing sets it.
  public int GameKey;
  // Opens locked stages and keeps crops alive; false in every build.
  public bool FTestGame = false;

  private int FSelSeason = -1;
  private int FSelStage = -1;
  private int FGamePoints;
  private bool[] FIsSkillAy = new bool[4];
  // Monster kinds (stage entries: ground 0-3, fly 4-6) the player has been shown.
  private bool[] FIsMonsterAy = new bool[GameData.MonsterDataAy.Length + GameData.FlyMonsterKindAy.Length];
  private int[] FHideStarAy = new int[2];

  // Save walks every value once: written to FSaveList, or read from FLoadAy.
  private bool FIsSave;
  private List<string> FSaveList = new List<string>();
  private string[] FLoadAy;
  private int FLoadNum;

  public GameInfo()
  {
    Stage = new GameStage();
    GameData.SetStageData(Stage.StageDataAy);
    for (int i = 0; i < Stage.StageInfoAy.Length; i++)
      Stage.StageInfoAy[i] = new GameStage.StageInfo(0);
    for (int i = 0; i < Stage.HideStageAy.Length; i++)
      Stage.HideStageAy[i] = new GameStage.HideStage(0);
    Stage.GameSocialData = new GameStage.SocialData(0);
  }

  //===================================================================================================
  private static GameInfo FInstance = null;

  //---------------------------------------------------------------------------------------------------
  /// <summary>
  /// Starts a fresh instance (a new run); Load then brings back the saved progress.
  /// </summary>
  public static void DoInitialize()
  {
    FInstance = new GameInfo();
  }

  //---------------------------------------------------------------------------------------------------
  public static GameInfo Instance()
  {
    return FInstance;
  }

  #region Selection
  //---------------------------------------------------------------------------------------------------
  public int GetSelSeason()
  {
    return FSelSeason;
  }

  //---------------------------------------------------------------------------------------------------
  public void SetSelSeason(int pSeason)
  {
    FSelSeason = pSeason;
  }

  //---------------------------------------------------------------------------------------------------
  public int GetSelStage()
  {
    return FSelStage;
  }

  //---------------------------------------------------------------------------------------------------
  public void SetSelStage(int pStage)
  {
    FSelStage = pStage;
  }

  //---------------------------------------------------------------------------------------------------
  /// <summary>
  /// Selects the following stage, crossing into the next season; the last stage stays selected.
  /// </summary>
  public void NextStage()
  {
    int StageNum = (FSelSeason * GameData.STAGE_NUMBER) + FSelStage + 1;
    if (StageNum >= GameData.SEASON_NUMBER * GameData.STAGE_NUMBER)
      return;
    FSelSeason = StageNum / GameData.STAGE_NUMBER;
    FSelStage = StageNum % GameData.STAGE_NUMBER;
  }
  #endregion

  #region Progress
  //---------------------------------------------------------------------------------------------------
  public int GetSeasonStar(int pSeason)
  {
    int StarNum = 0;
    for (int i = 0; i < GameData.STAGE_NUMBER; i++)
      StarNum += Stage.StageInfoAy[(pSeason * GameData.STAGE_NUMBER) + i].StarNum;
    return StarNum;
  }

  //---------------------------------------------------------------------------------------------------
  // The season's star count the stage screen shows beside hidden stage pNum.
  public void SetHideStar(int pNum, int pStar)
  {
    FHideStarAy[pNum] = pStar;
  }

  //---------------------------------------------------------------------------------------------------
  // Skills 0-3 (invest slots 6-9) once unlocked.
  public bool GetIsSkill(int pNum)
  {
    return FIsSkillAy[pNum];
  }

  //---------------------------------------------------------------------------------------------------
  public void SetIsSkill(int pNum)
  {
    FIsSkillAy[pNum] = true;
  }

  //---------------------------------------------------------------------------------------------------
  public bool GetIsMonster(int pKind)
  {
    return FIsMonsterAy[pKind];
  }

  //---------------------------------------------------------------------------------------------------
  public void SetIsMonster(int pKind)
  {
    FIsMonsterAy[pKind] = true;
  }

  //---------------------------------------------------------------------------------------------------
  // Earned points carried into the invest screen.
  public int GetGamePoints()
  {
    return FGamePoints;
  }

  //---------------------------------------------------------------------------------------------------
  public void SetGamePoints(int pPoints)
  {
    FGamePoints = pPoints;
  }

  //---------------------------------------------------------------------------------------------------
  public void SetGameBuyPoints(int pPoints)
  {
    Stage.BuyPoint = pPoints;
  }
  #endregion

  #region Save
  //---------------------------------------------------------------------------------------------------
  /// <summary>
  /// Kind 1 (a purchase) writes the bought points only; any other kind writes all progress.
  /// </summary>
  public void Save(int pKind)
  {
    PlayerPrefs.SetInt(BUYPOINT_KEY, Stage.BuyPoint);
    if (pKind != 1)
    {
      FIsSave = true;
      FSaveList.Clear();
      SyncAll();
      PlayerPrefs.SetString(SAVE_KEY, string.Join(",", FSaveList.ToArray()));
    }
    PlayerPrefs.Save();
  }

  //---------------------------------------------------------------------------------------------------
  public void Load()
  {
    Stage.BuyPoint = PlayerPrefs.GetInt(BUYPOINT_KEY, 0);
    if (!PlayerPrefs.HasKey(SAVE_KEY))
      return;
    FIsSave = false;
    FLoadAy = PlayerPrefs.GetString(SAVE_KEY).Split(',');
    FLoadNum = 0;
    SyncAll();
  }

  //---------------------------------------------------------------------------------------------------
  private int Sync(int pValue)
  {
    if (FIsSave)
    {
      FSaveList.Add(pValue.ToString());
      return pValue;
    }
    return int.Parse(FLoadAy[FLoadNum++]);
  }

  private bool Sync(bool pValue)
  {
    return Sync(pValue ? 1 : 0) != 0;
  }

  private void Sync(int[] pAy)
  {
    for (int i = 0; i < pAy.Length; i++)
      pAy[i] = Sync(pAy[i]);
  }

  private void Sync(bool[] pAy)
  {
    for (int i = 0; i < pAy.Length; i++)
      pAy[i] = Sync(pAy[i]);
  }

  //---------------------------------------------------------------------------------------------------
  /// <summary>
  /// Every saved value in a fixed order: each stage's progress and resume data, the hidden stages,
  /// the social data, the carried points, the skills and the monsters shown.
  /// </summary>
  private void SyncAll()
  {
    for (int i = 0; i < Stage.StageDataAy.Length; i++)
    {
      Stage.StageDataAy[i].IsOpen = Sync(Stage.StageDataAy[i].IsOpen);
      Stage.StageDataAy[i].MaxScore = Sync(Stage.StageDataAy[i].MaxScore);
      Stage.StageDataAy[i].SpendTime = Sync(Stage.StageDataAy[i].SpendTime);
      Stage.StageInfoAy[i].IsSave = Sync(Stage.StageInfoAy[i].IsSave);
      Stage.StageInfoAy[i].IsOpen = Sync(Stage.StageInfoAy[i].IsOpen);
      Stage.StageInfoAy[i].StarNum = Sync(Stage.StageInfoAy[i].StarNum);
      Stage.StageInfoAy[i].GamePoints = Sync(Stage.StageInfoAy[i].GamePoints);
      Stage.StageInfoAy[i].GameScore = Sync(Stage.StageInfoAy[i].GameScore);
      Stage.StageInfoAy[i].GameTime = Sync(Stage.StageInfoAy[i].GameTime);
      Sync(Stage.StageInfoAy[i].GameLifeAy);
    }

    for (int i = 0; i < Stage.HideStageAy.Length; i++)
    {
      Stage.HideStageAy[i].IsOpen = Sync(Stage.HideStageAy[i].IsOpen);
      Stage.HideStageAy[i].IsAddPoint = Sync(Stage.HideStageAy[i].IsAddPoint);
      Stage.HideStageAy[i].IsShowPass = Sync(Stage.HideStageAy[i].IsShowPass);
      Stage.HideStageAy[i].GameTime = Sync(Stage.HideStageAy[i].GameTime);
      Stage.HideStageAy[i].GameScore = Sync(Stage.HideStageAy[i].GameScore);
    }

    Stage.GameSocialData.LinkFB = Sync(Stage.GameSocialData.LinkFB);
    Stage.GameSocialData.HighestScore = Sync(Stage.GameSocialData.HighestScore);
    Stage.GameSocialData.ThreeStarNum = Sync(Stage.GameSocialData.ThreeStarNum);
    Stage.GameSocialData.AllStarNum = Sync(Stage.GameSocialData.AllStarNum);
    Stage.GameSocialData.UmbrellaNum = Sync(Stage.GameSocialData.UmbrellaNum);
    Stage.GameSocialData.PlayTime = Sync(Stage.GameSocialData.PlayTime);
    Stage.GameSocialData.AcmNum = Sync(Stage.GameSocialData.AcmNum);
    Stage.GameSocialData.LossNum = Sync(Stage.GameSocialData.LossNum);
    Sync(Stage.GameSocialData.SeasonClear);
    Sync(Stage.GameSocialData.IsSendFB);
    Sync(Stage.GameSocialData.MonsterAy);
    Sync(Stage.GameSocialData.FlyMonsterAy);
    Sync(Stage.GameSocialData.ChallengeScore);

    FGamePoints = Sync(FGamePoints);
    Sync(FIsSkillAy);
    Sync(FIsMonsterAy);
  }
  #endregion
}
