/*
 * Checks the player's saved progress counters in GameInfo's GameSocialData against fixed threshold
 * tables and unlocks the matching achievement IDs through the shared SocialManager. Each met
 * condition adds one to FValue. When the social link is down, conditions are still counted but
 * nothing is unlocked. If the CGFacebook session is logged in, each milestone count reached in
 * AcmNumAy gets a localized wall post once, tracked by the IsSendFB flags. ChkSociaSubmit sends a
 * challenge score to one of three leaderboards. DoInitialize must run before Instance() returns
 * anything but null.
 */
using UnityEngine;

public class GameSocia
{
  /// <summary>
  /// AcmStringS and AcmStringE are parallel tables indexed by GameInfo.Instance().Language. A post
  /// reads start text + milestone count + end text, so both tables must keep the same language
  /// order and their five entries.
  /// </summary>
  private string[] AcmStringS = new string[]{ "在 Fruit Heroes 獲得 ", "Obtain ", 
                                              "「フルーツ　ヒーローズ」で ",
                                              "굿잡! Fruit Heroes 에서 ",
                                              "在 水果英雄 获得 "
                                            };

  /// <summary>
  /// End halves, matched by index to AcmStringS.
  /// </summary>
  private string[] AcmStringE = new string[]{ " 項成就，真是厲害啊!", " achivements in Fruit Heros, awesome!",
                                              " 個のトロフィーを取得しました。すごいです！",
                                              " 성취를 획득하셨습니다!",
                                              " 项成就，真是厉害啊！"
                                            };

  //失敗
  private int LossNum = 3;
  //殺怪數量
  public int[] KillMosNumAy = new int[]{ 1, 50, 500, 1000 };
  /// <summary>
  /// Every threshold is tested with &gt;=, so a count equal to a threshold qualifies. Entry j here
  /// selects column j of FMosAcmName, just as KillMosNumAy selects columns of MosAcmName.
  /// </summary>
  public int[] KillFlyMosNumAy = new int[]{ 1, 30, 50, 100 };
  //連續挑戰最高分
  private int[] ChallengeScoreAy = new int[]{ 2000, 3000, 4000 };
  //通關最高分
  private int[] HighestScoreAy = new int[]{ 1000, 3000, 5000 };
  //三星
  private int[] ThreeStarAy = new int[]{ 10, 30 };
  //全過
  private int[] AllStarAy = new int[]{ 30, 60, 90, 120 };
  //道具
  public int[] UmbrellaAy = new int[]{ 10, 30, 50 };
  //遊戲時間
  private int[] PlayTimeAy = new int[]{ 300, 600, 1800 };
  //要回傳FB的個數
  private int[] AcmNumAy = new int[]{ 1, 5, 30 };

  //殺怪成就
  private string[,] MosAcmName = new string[,]
  {
    { "1204032", "1204042", "1204052", "1204062" },
    { "1204072", "1204082", "1204092", "1204102" },
    { "1204122", "1204132", "1204142", "1204152" }
  };

  //殺飛怪成就
  private string[,] FMosAcmName = new string[,]
  {
    { "1204392", "1204402", "1204412", "1204422" },
    { string.Empty, string.Empty, string.Empty, string.Empty },
    { "1204222", "1204232", "1204262", "1204282" },
    { "1204162", "1204172", "1204182", "1204202" },
    { "1204332", "1204342", "1204372", "1204382" }
  };

  //連續挑戰最高分成就
  private string[,] ChaAcName = new string[,]
  {
    { "1203572", "1203582", "1203592" },
    { "1203702", "1203712", "1203732" },
    { "1203752", "1203762", "1203782" }
  };

  //通關最高分成就
  private string[] HigStageAcName = new string[]{ "1203442", "1203452", "1203462" };
  //三星成就
  private string[] TStarAcName = new string[]{ "1203422", "1203432" };
  //全過成就
  private string[] AStarAcName = new string[]{ "1203512", "1203522", "1203532", "1203542" };
  //開啟隱藏關卡成就
  private string[] HideOpenAcName = new string[]
  {
    "1203602", "1203612", "1203622", "1203632",
    "1203642", "1203662", "1203672", "1203682"
  };
  //季節通關成就
  private string[] SeaClearAcName = new string[]{ "1203472", "1203482", "1203492", "1203502" };
  //季節打怪成就
  private string[] KillBossAcName = new string[]{ "1204442", "1204462", "1204472", "1204482" };
  //道具成就
  private string[] UmbrellaAcName = new string[]{ "1203912", "1203922", "1203932" };
  //遊戲時間成就
  private string[] PlayTimeAcName = new string[]{ "1203362", "1203372", "1203382" };

  //===================================================================================================
  private static SocialManager FSocialMag;
  private static CGFacebook FCGFacebook;
  /// <summary>
  /// Recomputed on each call: true only on Android and iPhone players. Otherwise both entry points
  /// stop before touching SocialManager.
  /// </summary>
  private bool FIsChk;
  /// <summary>
  /// Holds whether SocialManager reported a link at the start of ChkSociaAchievement. When it is
  /// false, achievements are counted but UnlockAchievement is skipped.
  /// </summary>
  private bool FIsLink;
  /// <summary>
  /// Running count of earned achievements for one ChkSociaAchievement call, later compared with the
  /// AcmNumAy milestones.
  /// </summary>
  private int FValue;

  public GameSocia()
  { }

  //===================================================================================================
  private static GameSocia FInstance = null;

  //---------------------------------------------------------------------------------------------------
  public static void DoInitialize(ref SocialManager pSocialMag, ref CGFacebook pCGFacebook)
  {
    // Only the first call creates the instance and stores the static references. Later calls
    // return at once, so the first SocialManager and CGFacebook passed in stay in use.
    if (FInstance != null)
      return;
    FInstance = new GameSocia();

    FSocialMag = pSocialMag;
    FCGFacebook = pCGFacebook;
  }

  //---------------------------------------------------------------------------------------------------
  public static GameSocia Instance()
  {
    // Returns null until DoInitialize has run.
    return FInstance;
  }

  //---------------------------------------------------------------------------------------------------
  public void ChkSociaAchievement()
  {
    switch (Application.platform)
    {
      case RuntimePlatform.Android:
        FIsChk = true;
        break;
      case RuntimePlatform.IPhonePlayer:
        FIsChk = true;
        break;
      default:
        FIsChk = false;
        break;
    }

    // !FSocialMag uses UnityEngine.Object's bool conversion, so a destroyed SocialManager is
    // treated the same as a missing one.
    if (!FSocialMag || !FIsChk)
    {
      Debug.Log("SocialMag Error!");
      return;
    }
    if (!FSocialMag.GetIsLink())
    {
      FIsLink = false;
      Debug.Log("SocialMag Not Link!");
    }
    else
      FIsLink = true;

    // FValue restarts at 0, so it counts every condition currently met, not only new ones.
    // Example: MonsterAy[0] = 60 passes thresholds 1 and 50 and adds 2.
    FValue = 0;

    //殺怪成就
    for (int i = 0; i < GameData.MONSTER_NUMBER; i++)
    {
      for (int j = 0; j < KillMosNumAy.Length; j++)
      {
        // MosAcmName is indexed [monster type, threshold] and has 3 rows, so this loop needs
        // GameData.MONSTER_NUMBER to be at most 3.
        if (GameInfo.Instance().Stage.GameSocialData.MonsterAy[i] >= KillMosNumAy[j])
        {
          if (FIsLink)
            FSocialMag.UnlockAchievement(MosAcmName[i, j]);
          FValue++;
        }
      }
    }

    //殺飛怪成就
    for (int i = 0; i < GameData.FLYMONSTER_NUMBER; i++)
    {
      for (int j = 0; j < KillFlyMosNumAy.Length; j++)
      {
        // FMosAcmName has 5 rows of 4, so GameData.FLYMONSTER_NUMBER must be at most 5.
        if (GameInfo.Instance().Stage.GameSocialData.FlyMonsterAy[i] >= KillFlyMosNumAy[j])
        {
          if (FIsLink)
            FSocialMag.UnlockAchievement(FMosAcmName[i, j]);
          FValue++;
        }
      }
    }

    //連續挑戰季節最高分成就
    for (int i = 0; i < 3; i++)
    {
      for (int j = 0; j < ChallengeScoreAy.Length; j++)
      {
        // ChallengeScore holds one best score per challenge stage, matching the 3 rows of
        // ChaAcName. For example, a best of 3500 passes 2000 and 3000, unlocking the first two
        // names in that row.
        if (GameInfo.Instance().Stage.GameSocialData.ChallengeScore[i] >= ChallengeScoreAy[j])
        {
          if (FIsLink)
            FSocialMag.UnlockAchievement(ChaAcName[i, j]);
          FValue++;
        }
      }
    }

    //通關最高分成就
    for (int i = 0; i < HighestScoreAy.Length; i++)
    {
      if (GameInfo.Instance().Stage.GameSocialData.HighestScore >= HighestScoreAy[i])
      {
        if (FIsLink)
          FSocialMag.UnlockAchievement(HigStageAcName[i]);
        FValue++;
      }
    }

    //三星成就
    for (int i = 0; i < ThreeStarAy.Length; i++)
    {
      if (GameInfo.Instance().Stage.GameSocialData.ThreeStarNum >= ThreeStarAy[i])
      {
        if (FIsLink)
          FSocialMag.UnlockAchievement(TStarAcName[i]);
        FValue++;
      }
    }

    //全過成就
    for (int i = 0; i < AllStarAy.Length; i++)
    {
      if (GameInfo.Instance().Stage.GameSocialData.AllStarNum >= AllStarAy[i])
      {
        if (FIsLink)
          FSocialMag.UnlockAchievement(AStarAcName[i]);
        FValue++;
      }
    }

    //開啟隱藏關卡成就
    for (int i = 0; i < GameInfo.Instance().Stage.HideStageAy.Length; i++)
    {
      // Hidden stage index i picks HideOpenAcName[i], which has 8 names, so HideStageAy may hold
      // at most 8 entries.
      if (GameInfo.Instance().Stage.HideStageAy[i].IsOpen)
      {
        if (FIsLink)
          FSocialMag.UnlockAchievement(HideOpenAcName[i]);
        FValue++;
      }
    }

    //季節通關成就
    for (int i = 0; i < GameInfo.Instance().Stage.GameSocialData.SeasonClear.Length; i++)
    {
      // A cleared season grants two achievements at the same index, the season-clear one and the
      // boss one, so FValue rises by 2.
      if (GameInfo.Instance().Stage.GameSocialData.SeasonClear[i])
      {
        if (FIsLink)
        {
          FSocialMag.UnlockAchievement(SeaClearAcName[i]);
          FSocialMag.UnlockAchievement(KillBossAcName[i]);
        }
        FValue++;
        FValue++;
      }
    }

    //道具成就
    for (int i = 0; i < UmbrellaAy.Length; i++)
    {
      if (GameInfo.Instance().Stage.GameSocialData.UmbrellaNum >= UmbrellaAy[i])
      {
        if (FIsLink)
          FSocialMag.UnlockAchievement(UmbrellaAcName[i]);
        FValue++;
      }
    }

    //遊戲時間成就
    for (int i = 0; i < PlayTimeAy.Length; i++)
    {
      if (GameInfo.Instance().Stage.GameSocialData.PlayTime >= PlayTimeAy[i])
      {
        if (FIsLink)
          FSocialMag.UnlockAchievement(PlayTimeAcName[i]);
        FValue++;
      }
    }

    //失敗成就
    if (GameInfo.Instance().Stage.GameSocialData.LossNum >= LossNum)
    {
      if (FIsLink)
        FSocialMag.UnlockAchievement("1203792");
      FValue++;
    }

    //===================================================================================================
    if (!FCGFacebook.GetIsLoggedIn())
      return;

    // Being logged in is enough to set LinkFB. The block after it therefore runs whenever this
    // point is reached and adds one to FValue.
    if (!GameInfo.Instance().Stage.GameSocialData.LinkFB)
      GameInfo.Instance().Stage.GameSocialData.LinkFB = true;
    if (GameInfo.Instance().Stage.GameSocialData.LinkFB)
    {
      if (FIsLink)
        FSocialMag.UnlockAchievement("1203842");
      FValue++;
    }

    // The milestones are 1, 5 and 30 achievements. Each IsSendFB flag is set before the post call,
    // whatever the call's outcome, so each milestone is posted at most once per saved state.
    for (int i = 0; i < AcmNumAy.Length; i++)
    {
      if (FValue >= AcmNumAy[i] && !GameInfo.Instance().Stage.GameSocialData.IsSendFB[i])
      {
        GameInfo.Instance().Stage.GameSocialData.IsSendFB[i] = true;
        // The message uses the current language. For milestone 5 it is AcmStringS[Language] + "5"
        // + AcmStringE[Language].
        FCGFacebook.PostMessageOnWallDialog(string.Empty, "http://203.0.113.9/Fruitheroes/Fruit.jpg", "http://www.facebook.com/fruitheroes", "Fruit Heroes",
                                            AcmStringS[GameInfo.Instance().Language] + AcmNumAy[i] + AcmStringE[GameInfo.Instance().Language], string.Empty);
      }
    }
  }

  //---------------------------------------------------------------------------------------------------
  public void ChkSociaSubmit(int pKind, int pScore)
  {
    // Uses the same platform and SocialManager gate as ChkSociaAchievement, but makes no link
    // check before submitting.
    switch (Application.platform)
    {
      case RuntimePlatform.Android:
        FIsChk = true;
        break;
      case RuntimePlatform.IPhonePlayer:
        FIsChk = true;
        break;
      default:
        FIsChk = false;
        break;
    }
    
    if (!FSocialMag || !FIsChk)
    {
      Debug.Log("SocialMag Error!");
      return;
    }

    // pKind is the challenge stage index passed from GameStage.SaveChallengeStage and picks one of
    // three leaderboard IDs. Any other value submits nothing.
    switch (pKind)
    {
      case 0:
        FSocialMag.SubmitScore("889447", pScore);
        break;
      case 1:
        FSocialMag.SubmitScore("889457", pScore);
        break;
      case 2:
        FSocialMag.SubmitScore("889467", pScore);
        break;
    }
  }
}
