/*
 * Each test points PlayerPrefs.Folder at a new temporary folder, then builds GameInfo through
 * NewRun. A second NewRun over the same folder acts as a restart, so the later asserts see only
 * what was written to disk. Progress is set through GameStage's save methods and GameInfo's
 * setters, then read back through the stage, hidden-stage and social tables. Other tests check the
 * stage table built at start-up, season and stage stepping, star totals, hidden-stage unlocking,
 * and the language index that GameHost.Start picks.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameInfoTests
{
  /// <summary>
  /// DoInitialize must come before Load, and the instance is fetched only after both have run.
  /// </summary>
  private static GameInfo NewRun()
  {
    GameInfo.DoInitialize();
    GameInfo.Instance().Load();
    return GameInfo.Instance();
  }

  private static string NewFolder()
  {
    // The "N" format gives 32 hex digits with no hyphens, so each call names a different folder
    // under the temp path; the folder itself is not created here.
    return Path.Combine(Path.GetTempPath(), "gameinfo-" + Guid.NewGuid().ToString("N"));
  }

  [Fact]
  public void ProgressSurvivesARestart()
  {
    // Clears the engine's static scene before this test's folder and objects are set up.
    Engine.Reset();
    PlayerPrefs.Folder = NewFolder();
    GameInfo info = NewRun();
    // Season 0, stage 0, score 1200, time 80: the asserts below show this opens stage index 1 but
    // not 2, earns three stars, and feeds PlayTime and HighestScore.
    info.Stage.SaveStageData(0, 0, 1200, 80);
    // Stage 0's info lands in StageInfoAy[1], as the asserts show: the points and the ten crop
    // lives are what the following stage starts with.
    info.Stage.SaveStageInfo(0, 7, new int[] { 5, 4, 3, 2, 1, 0, 2, 1, 3, 1 });
    info.Stage.GameSocialData.ChallengeScore[2] = 3100;
    info.Stage.GameSocialData.SeasonClear[0] = true;
    // Only the given index is set; skill 3 and monster 4 read back false.
    info.SetIsSkill(2);
    info.SetIsMonster(5);
    info.SetGamePoints(4);
    // Bought points come back through Stage.BuyPoint, not through a getter on GameInfo.
    info.SetGameBuyPoints(30);
    // Saving a hidden stage's score writes all progress.
    info.Stage.SaveHideStage(0, 500);

    info = NewRun();
    Assert.True(info.Stage.StageDataAy[1].IsOpen);
    Assert.False(info.Stage.StageDataAy[2].IsOpen);
    Assert.Equal(1200, info.Stage.StageDataAy[0].MaxScore);
    Assert.Equal(80, info.Stage.StageDataAy[0].SpendTime);
    Assert.Equal(3, info.Stage.StageInfoAy[0].StarNum);
    Assert.True(info.Stage.StageInfoAy[1].IsSave);
    Assert.Equal(7, info.Stage.StageInfoAy[1].GamePoints);
    Assert.Equal(new int[] { 5, 4, 3, 2, 1, 0, 2, 1, 3, 1 }, info.Stage.StageInfoAy[1].GameLifeAy);
    Assert.True(info.Stage.HideStageAy[0].IsAddPoint);
    Assert.Equal(500, info.Stage.HideStageAy[0].GameScore);
    Assert.Equal(80, info.Stage.GameSocialData.PlayTime);
    Assert.Equal(1200, info.Stage.GameSocialData.HighestScore);
    Assert.Equal(3100, info.Stage.GameSocialData.ChallengeScore[2]);
    Assert.True(info.Stage.GameSocialData.SeasonClear[0]);
    Assert.True(info.GetIsSkill(2));
    Assert.False(info.GetIsSkill(3));
    Assert.True(info.GetIsMonster(5));
    Assert.False(info.GetIsMonster(4));
    Assert.Equal(4, info.GetGamePoints());
    Assert.Equal(30, info.Stage.BuyPoint);
  }

  [Fact]
  public void PurchaseSaveKeepsOnlyTheBoughtPoints()
  {
    Engine.Reset();
    PlayerPrefs.Folder = NewFolder();
    GameInfo info = NewRun();
    info.Stage.SaveStageData(0, 0, 1200, 80);
    info.Stage.BuyPoint = 60;
    // Stage 1 was opened in memory by the SaveStageData call, yet it reads back closed, so this
    // save stored BuyPoint but not the stage table.
    info.Save(1);

    info = NewRun();
    Assert.Equal(60, info.Stage.BuyPoint);
    Assert.False(info.Stage.StageDataAy[1].IsOpen);
  }

  [Fact]
  public void StageTableIsFilledAtStartUp()
  {
    Engine.Reset();
    PlayerPrefs.Folder = NewFolder();
    GameStage stage = NewRun().Stage;
    for (int i = 0; i < stage.StageDataAy.Length; i++)
    {
      GameStage.StageData data = stage.StageDataAy[i];
      Assert.Equal(i == 0, data.IsOpen);
      // Season is the integer quotient: with ten stages a season, as NextStage shows, index 13
      // gives season 1.
      Assert.Equal(i / GameData.STAGE_NUMBER, data.Season);
      Assert.NotEmpty(data.MonsterAy);
      // Entries are ground kinds or, from 4 on, fly kinds the notice and GameInfo know.
      Assert.All(data.MonsterAy, k => Assert.InRange(k, 0, GameData.MonsterDataAy.Length + GameData.FlyMonsterKindAy.Length - 1));
      // Strictly rising thresholds let a score earn zero to three stars.
      Assert.True(data.StarScoreAy[0] < data.StarScoreAy[1] && data.StarScoreAy[1] < data.StarScoreAy[2]);
      // Within a season each stage before the boss brings at least as many monsters.
      if (i % GameData.STAGE_NUMBER > 0 && i % GameData.STAGE_NUMBER < 9)
        Assert.True(data.MonsterNum >= stage.StageDataAy[i - 1].MonsterNum);
    }
  }

  [Fact]
  public void NextStageCrossesIntoTheNextSeasonAndStopsAtTheLast()
  {
    Engine.Reset();
    PlayerPrefs.Folder = NewFolder();
    GameInfo info = NewRun();
    info.SetSelSeason(0);
    info.SetSelStage(9);
    // Stage 9 is a season's last, so the step moves to stage 0 of the next season.
    info.NextStage();
    Assert.Equal(1, info.GetSelSeason());
    Assert.Equal(0, info.GetSelStage());

    info.SetSelSeason(3);
    info.SetSelStage(9);
    // Season 3 is the last, so stepping from its last stage leaves both values unchanged.
    info.NextStage();
    Assert.Equal(3, info.GetSelSeason());
    Assert.Equal(9, info.GetSelStage());
  }

  [Fact]
  public void SeasonStarsCountEachStagesBestStars()
  {
    Engine.Reset();
    PlayerPrefs.Folder = NewFolder();
    GameInfo info = NewRun();
    GameStage.StageData data = info.Stage.StageDataAy[10];
    // A score equal to a threshold earns that star: the second threshold gives stage 0 two stars,
    // and the third gives stage 3 three, for 5 in all.
    info.Stage.SaveStageData(1, 0, data.StarScoreAy[1], 60);
    info.Stage.SaveStageData(1, 3, info.Stage.StageDataAy[13].StarScoreAy[2], 60);
    // A lower score later keeps the stage's best stars.
    info.Stage.SaveStageData(1, 0, data.StarScoreAy[0], 60);

    Assert.Equal(5, info.GetSeasonStar(1));
    Assert.Equal(0, info.GetSeasonStar(0));
  }

  [Fact]
  public void HiddenStageOpensWithEnoughSeasonStarsOnceTheStageBeforeItIsCleared()
  {
    Engine.Reset();
    PlayerPrefs.Folder = NewFolder();
    GameStage stage = NewRun().Stage;
    // Twelve stars, stage 5 not cleared: hidden stage A stays locked.
    for (int i = 0; i < 4; i++)
      stage.SaveStageData(0, i, stage.StageDataAy[i].StarScoreAy[2], 60);
    Assert.False(stage.HideStageAy[0].IsOpen);
    // A score of 1 clears stage 4 but adds no star, as the twelve-star count below shows.
    stage.SaveStageData(0, 4, 1, 60);
    Assert.True(stage.HideStageAy[0].IsOpen);
    // Hidden stage B wants 25 stars: stage 10 cleared with twelve keeps it locked.
    stage.SaveStageData(0, 9, 1, 60);
    Assert.False(stage.HideStageAy[1].IsOpen);
  }

  // GameManager's Awake maps the device language to the tables' index (zh-hant 0, en 1, ja 2, ko 3,
  // zh-hans 4; Android reports Chinese as zh-hant); the buy-limit notice reads that index (iOS shows none).
  [Theory]
  [InlineData("android", "zh-hans", 0, "購買")]
  [InlineData("android", "ja", 2, "スキル")]
  [InlineData("iphone", "zh-hans", 4, null)]
  public void TheDeviceLanguagePicksTheLanguageIndex(string pPlatform, string pLanguage, int pIndex, string pNotice)
  {
    // The platform and language strings decide both the language index and whether a notice can
    // appear.
    GameHost.Start(pPlatform, pLanguage, 1, NewFolder());
    Assert.Equal(pIndex, GameInfo.Instance().Language);

    // 995 leaves too little room under the buy limit, so purchase 0 shows the limit notice rather
    // than buying.
    GameInfo.Instance().Stage.BuyPoint = 995;
    GameManager.Instance().BuyPoint(0);
    if (pNotice == null) Assert.Null(EtceteraAndroid.Current);
    else Assert.Contains(pNotice, EtceteraAndroid.Current.Message);
  }
}
