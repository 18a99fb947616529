/*
 * Holds each stage's level data (StageDataAy), the player's per-stage progress (StageInfoAy), the
 * hidden stages and the counters that GameSocia reads for achievements. Per-stage arrays use the
 * flat index season * STAGE_NUMBER + stage. SaveStageData records a finished stage: best score and
 * stars, best time, total play time, opening the next stage, and possibly opening a season's
 * hidden stages by star total. SaveStageInfo writes carried points and lives into the next stage's
 * entry. SaveHideStage and SaveChallengeStage keep best scores, the former also saving via
 * GameInfo and the latter submitting through GameSocia. All data types are structs, so the getters
 * return copies and changes must be written through the arrays.
 */
using UnityEngine;

public class GameStage
{
  /// <summary>
  /// Player progress for one stage, kept in StageInfoAy at the flat stage index.
  /// </summary>
  public struct StageInfo
  {
    public bool IsSave;
    public bool IsOpen;
    public int StarNum;
    public int GamePoints;
    public int GameScore;
    public int GameTime;
    public int[] GameLifeAy;

    /// <summary>
    /// pValue is not read. The constructor gives every field a start value and allocates GameLifeAy
    /// with 10 zeroed slots. A default StageInfo leaves GameLifeAy null, so entries must be built
    /// this way before SaveStageInfo copies into them.
    /// </summary>
    public StageInfo(int pValue)
    {
      IsSave = false;
      IsOpen = false;
      StarNum = 0;
      GamePoints = 0;
      GameScore = 0;
      GameTime = 0;
      GameLifeAy = new int[10];
      for (int i = 0; i < GameLifeAy.Length; i++)
        GameLifeAy[i] = 0;
    }
  }

  //--------------------------------------------------------------------------------------------------
  public struct HideStage
  {
    public bool IsOpen;
    /// <summary>
    /// Set once a hidden stage score reaches its GameData.HIDESTAGE_ADDSCORE value. Nothing here
    /// clears it.
    /// </summary>
    public bool IsAddPoint;
    public bool IsShowPass;
    public int GameTime;
    public int GameScore;

    public HideStage(int pValue)
    {
      IsOpen = false;
      IsAddPoint = false;
      IsShowPass = false;
      GameTime = 0;
      GameScore = 0;
    }
  }

  //--------------------------------------------------------------------------------------------------
  public struct SocialData
  {
    public bool LinkFB;
    public int HighestScore;
    public int ThreeStarNum;
    public int AllStarNum;
    public int UmbrellaNum;
    public int PlayTime;
    public int AcmNum;
    public int LossNum;
    public bool[] SeasonClear;
    public bool[] IsSendFB;
    public int[] MonsterAy;
    public int[] FlyMonsterAy;
    public int[] ChallengeScore;

    /// <summary>
    /// pValue is not read. IsSendFB and ChallengeScore get 3 slots each, matching the three
    /// AcmNumAy milestones and the three challenge leaderboards in GameSocia.
    /// </summary>
    public SocialData(int pValue)
    {
      LinkFB = false;
      HighestScore = 0;
      ThreeStarNum = 0;
      AllStarNum = 0;
      UmbrellaNum = 0;
      PlayTime = 0;
      AcmNum = 0;
      LossNum = 0;
      SeasonClear = new bool[GameData.SEASON_NUMBER];
      for (int i = 0; i < SeasonClear.Length; i++)
        SeasonClear[i] = false;
      IsSendFB = new bool[3];
      for (int i = 0; i < IsSendFB.Length; i++)
        IsSendFB[i] = false;
      MonsterAy = new int[GameData.MONSTER_NUMBER];
      for (int i = 0; i < MonsterAy.Length; i++)
        MonsterAy[i] = 0;
      FlyMonsterAy = new int[GameData.FLYMONSTER_NUMBER];
      for (int i = 0; i < FlyMonsterAy.Length; i++)
        FlyMonsterAy[i] = 0;
      ChallengeScore = new int[3];
      for (int i = 0; i < ChallengeScore.Length; i++)
        ChallengeScore[i] = 0;
    }
  }
  
  //---------------------------------------------------------------------------------------------------
  public struct StageData
  {
    public int Season;
    public int Lv;
    public int MonsterNum;
    public int[] MonsterAy;
    public int PosKind;
    public int AddMonsterTime;
    public int MaxMonster;
    public int FlyMonsterNum;
    public int AddFlyMonster1;
    public int AddFlyMonster2;
    public int MaxFlyMonster;

    public bool IsOpen;
    public int TimeScore;
    public int DelTimeScore;
    /// <summary>
    /// Best score so far. A value above 0 also tells SaveStageData that a stage has been cleared
    /// when it decides on hidden stages.
    /// </summary>
    public int MaxScore;
    /// <summary>
    /// Fastest completion time. 0 means no time has been recorded yet.
    /// </summary>
    public int SpendTime;
    /// <summary>
    /// Star thresholds. SaveStageData counts how many of them the best score reaches.
    /// </summary>
    public int[] StarScoreAy;
  }

  //===================================================================================================
  public StageData[] StageDataAy = new StageData[GameData.SEASON_NUMBER * GameData.STAGE_NUMBER];
  public StageInfo[] StageInfoAy = new StageInfo[GameData.SEASON_NUMBER * GameData.STAGE_NUMBER];
  /// <summary>
  /// Two hidden stages per season: index season*2 depends on the season's 5th stage and season*2+1
  /// on its 10th.
  /// </summary>
  public HideStage[] HideStageAy = new HideStage[GameData.SEASON_NUMBER * 2];
  public int BuyPoint;
  public SocialData GameSocialData;

  //---------------------------------------------------------------------------------------------------
  public StageData GetNowStageData()
  {
    // Returns a copy of the struct, so editing its fields leaves StageDataAy unchanged. Index
    // example: if STAGE_NUMBER were 10, season 1 stage 3 gives 13.
    return StageDataAy[(GameInfo.Instance().GetSelSeason() * GameData.STAGE_NUMBER) + GameInfo.Instance().GetSelStage()];
  }

  //---------------------------------------------------------------------------------------------------
  public StageInfo GetNowStageInfo()
  {
    return StageInfoAy[(GameInfo.Instance().GetSelSeason() * GameData.STAGE_NUMBER) + GameInfo.Instance().GetSelStage()];
  }

  //---------------------------------------------------------------------------------------------------
  public HideStage GetNowHideStage(int pNum)
  {
    return HideStageAy[pNum];
  }

  //---------------------------------------------------------------------------------------------------
  public void SaveStageData(int pSeason, int pStage, int pScore, int pTime)
  {
    int StarNum = 0;
    // Flat index into StageDataAy and StageInfoAy for this season and stage.
    int StageNum = (pSeason * GameData.STAGE_NUMBER) + pStage;

    //最高分成就
    if (pScore > GameInfo.Instance().Stage.GameSocialData.HighestScore)
      GameSocialData.HighestScore = pScore;

    //目前最高分
    if (pScore > StageDataAy[StageNum].MaxScore)
    {
      // Stars are recomputed only when the stage's best score improves, so a weaker replay keeps
      // the earlier star count.
      StageDataAy[StageNum].MaxScore = pScore;
      //最高的星星數量
      for (int i = 0; i < StageDataAy[StageNum].StarScoreAy.Length; i++)
      {
        // One star per StarScoreAy threshold reached, e.g. thresholds 100, 200, 300 with score 250
        // give 2 stars.
        if (pScore >= StageDataAy[StageNum].StarScoreAy[i])
          StarNum++;
      }

      StageInfoAy[StageNum].StarNum = StarNum;
    }

    //最快完成時間
    if (StageDataAy[StageNum].SpendTime == 0 ||
        pTime < StageDataAy[StageNum].SpendTime)
      StageDataAy[StageNum].SpendTime = pTime;

    //玩遊戲的時間
    GameSocialData.PlayTime += pTime;

    // Opens the next stage in flat order, so a season's last stage opens the first stage of the
    // next season. The final stage has no successor.
    if (StageNum + 1 < GameData.SEASON_NUMBER * GameData.STAGE_NUMBER)
      StageDataAy[StageNum + 1].IsOpen = true;

    //第一個隱藏版面
    if (StageDataAy[(pSeason * GameData.STAGE_NUMBER) + 4].MaxScore > 0 && !HideStageAy[(pSeason * 2)].IsOpen)
    {
      // Runs only once the season's 5th stage has a score and the first hidden stage is still
      // closed. It sums the stars of all the season's stages and compares the total with
      // HIDESTAGE_OPENNUMAY[0].
      StarNum = 0;
      for (int i = 0; i < GameData.STAGE_NUMBER; i++)
        StarNum += StageInfoAy[(pSeason * GameData.STAGE_NUMBER) + i].StarNum;
      if (StarNum >= GameData.HIDESTAGE_OPENNUMAY[0])
        HideStageAy[(pSeason * 2)].IsOpen = true;
    }

    //第二個隱藏版面
    if (StageDataAy[(pSeason * GameData.STAGE_NUMBER) + 9].MaxScore > 0 && !HideStageAy[(pSeason * 2) + 1].IsOpen)
    {
      // Same check for the second hidden stage, gated on the season's 10th stage and compared with
      // HIDESTAGE_OPENNUMAY[1].
      StarNum = 0;
      for (int i = 0; i < GameData.STAGE_NUMBER; i++)
        StarNum += StageInfoAy[(pSeason * GameData.STAGE_NUMBER) + i].StarNum;
      if (StarNum >= GameData.HIDESTAGE_OPENNUMAY[1])
        HideStageAy[(pSeason * 2) + 1].IsOpen = true;
    }
  }

  //---------------------------------------------------------------------------------------------------
  public void SaveStageInfo(int pStageNo, int pPoints, int[] pLifeAy)
  {
    // Points and lives go to the following stage's entry. The last stage has no next entry, so the
    // call is skipped there.
    if (pStageNo + 1 >= GameData.SEASON_NUMBER * GameData.STAGE_NUMBER)
      return;

    StageInfoAy[pStageNo + 1].IsSave = true;
    StageInfoAy[pStageNo + 1].GamePoints = pPoints;
    // Copies as many values as GameLifeAy holds (10), so pLifeAy needs at least that many.
    for (int i = 0; i < StageInfoAy[pStageNo + 1].GameLifeAy.Length; i++)
      StageInfoAy[pStageNo + 1].GameLifeAy[i] = pLifeAy[i];
  }

  //---------------------------------------------------------------------------------------------------
  public void SaveHideStage(int pStageNo, int pScore)
  {
    if (pStageNo >= GameData.SEASON_NUMBER * 2)
      return;

    if (pScore > HideStageAy[pStageNo].GameScore)
      HideStageAy[pStageNo].GameScore = pScore;

    // IsAddPoint only ever moves from false to true here.
    if (pScore >= GameData.HIDESTAGE_ADDSCORE[pStageNo] && !HideStageAy[pStageNo].IsAddPoint)
      HideStageAy[pStageNo].IsAddPoint = true;

    // Save(0) runs on every accepted call, even when nothing improved.
    GameInfo.Instance().Save(0);
  }

  //---------------------------------------------------------------------------------------------------
  public void SaveChallengeStage(int pStageNo, int pScore)
  {
    // pStageNo indexes the 3-slot ChallengeScore and also becomes the leaderboard kind in
    // ChkSociaSubmit. Only an improved score is stored and submitted.
    if (pScore > GameSocialData.ChallengeScore[pStageNo])
    {
      GameSocialData.ChallengeScore[pStageNo] = pScore;
      GameSocia.Instance().ChkSociaSubmit(pStageNo, pScore);
    }
  }
}
