using UnityEngine;

/// <summary>
/// Constants, enums and tables of the game. Counts, array lengths and enum members follow how the
/// code uses them. Chosen values (the code gives none): GAME_Z, line lengths, ScoreRange, point
/// tables, hidden-stage figures, music and store names, every position table, the monster, boss
/// and fly-monster data and the stage table.
/// </summary>
public class GameData
{
  #region Enum
  public enum GameKind { Stage, Hero, Watering, HideWatering, Harvest, HideHarvest }

  public enum GameUIStatus { Logo, Main, StagePlay }

  public enum ActStatus { STOP, IDLE, WALK, ATTACK, DAMAGE, DEATH, SKILL }

  //---------------------------------------------------------------------------------------------------
  /// <summary>
  /// A struct, so each creature gets its own copy to spend. ActTime: seconds between attacks
  /// (ground monsters, bosses) or attacks left (fly monsters); SkillTime: seconds of a skill step.
  /// </summary>
  public struct MonsterData
  {
    public int Life;
    public int Power;
    public int Score;
    public float ActTime;
    public float SkillTime;

    public MonsterData(int pLife, int pPower, int pScore, float pActTime, float pSkillTime)
    {
      Life = pLife;
      Power = pPower;
      Score = pScore;
      ActTime = pActTime;
      SkillTime = pSkillTime;
    }
  }
  #endregion

  #region Count
  public const int SEASON_NUMBER = 4;
  public const int STAGE_NUMBER = 10;
  // Ground kinds counted for achievements (kind 3 is not counted); MonsterDataAy holds kinds 0-3.
  public const int MONSTER_NUMBER = 3;
  public const int FLYMONSTER_NUMBER = 5;
  // Monster slots: even ones on the left (direction 0), odd ones on the right (direction 1).
  public const int MONSTERPOS_NUMBER = 6;
  public const int FORT_LV = 6;
  public const int CROP_MAXLIFE = 5;
  public const int SHIELD_LV = 5;

  // Depth of the play plane (the camera looks from z 0).
  public const float GAME_Z = 206.0f;
  public const float MinLineLength = 0.5f;
  public const float MaxLineLength = 2.0f;
  // Score factor by the line a rock crossed: 0 mid-length, 1 short, 2 long.
  public static float[] ScoreRange = new float[]{ 1.0f, 1.5f, 0.5f };
  #endregion

  #region Point
  // Invest slots: 0-5 crops, 6-7 forts, 8 shield, 9 skill uses.
  public static int[] MaxPointNum = new int[]{ CROP_MAXLIFE, CROP_MAXLIFE, CROP_MAXLIFE, CROP_MAXLIFE, CROP_MAXLIFE, CROP_MAXLIFE,
                                               FORT_LV, FORT_LV, SHIELD_LV, 3 };
  // Slot 9 costs 20: StageInvest draws its price as the two digits 2 and 0.
  public static int[] SpendPointNum = new int[]{ 1, 1, 1, 1, 1, 1, 2, 2, 2, 20 };

  public static string[] StorePointAy = new string[]{ "point_010", "point_030", "point_060", "point_150", "point_300" };
  public static int[] BuyPointAy = new int[]{ 10, 30, 60, 150, 300 };
  #endregion

  #region Hide Stage
  // Season stars that open hidden stage A (once stage index 4 is cleared) and B (index 9).
  public static int[] HIDESTAGE_OPENNUMAY = new int[]{ 10, 25 };
  // Target score of each hidden stage, index season * 2 (+1 for harvest).
  public static int[] HIDESTAGE_ADDSCORE = new int[]{ 450, 400, 600, 550, 750, 700, 900, 850 };
  // Points added on stage index 5 once A is passed, and on index 8 once B is.
  public static int[] HIDESTAGE_ADDPOINT = new int[]{ 5, 10 };
  // Seconds: 0 hidden stages, 1 timed challenges and hero mode.
  public static float[] HIDESTAGE_TIME = new float[]{ 60.0f, 90.0f };
  #endregion

  #region Music
  // Main menu, season select, win, loss, all completed.
  public static string[] MusicUINameAy = new string[]{ "Main", "SelSeason", "Win", "Lose", "Completed" };
  // Seasons 0-3, boss, hero mode and challenges.
  public static string[] StageMusicNameAy = new string[]{ "Season1", "Season2", "Season3", "Season4", "Boss", "Challenge" };
  #endregion

  #region Position
  private static Vector3 Pos(float pX, float pY)
  {
    return new Vector3(pX, pY, GAME_Z);
  }

  // Crop layouts (index = crop kind): small (PosKind 0), medium (PosKind 1), watering.
  public static Vector3[] SCropPosAy = new Vector3[]{ Pos(-1.5f, -2.9f), Pos(-0.9f, -2.9f), Pos(-0.3f, -2.9f), Pos(0.3f, -2.9f), Pos(0.9f, -2.9f), Pos(1.5f, -2.9f) };
  public static Vector3[] MCropPosAy = new Vector3[]{ Pos(-2.0f, -2.9f), Pos(-1.2f, -2.9f), Pos(-0.4f, -2.9f), Pos(0.4f, -2.9f), Pos(1.2f, -2.9f), Pos(2.0f, -2.9f) };
  public static Vector3[] WaterCropPosAy = new Vector3[]{ Pos(-2.5f, -2.9f), Pos(-1.5f, -2.9f), Pos(-0.5f, -2.9f), Pos(0.5f, -2.9f), Pos(1.5f, -2.9f), Pos(2.5f, -2.9f) };
  public static Vector3[] CropLifeBarPosAy = new Vector3[]{ Pos(-1.75f, -2.35f), Pos(-1.05f, -2.35f), Pos(-0.35f, -2.35f), Pos(0.35f, -2.35f), Pos(1.05f, -2.35f), Pos(1.75f, -2.35f) };
  // Fly-monster targets, one per crop, left to right.
  public static Vector3[] MonsterAckPosAy = new Vector3[]{ Pos(-1.75f, -2.9f), Pos(-1.05f, -2.9f), Pos(-0.35f, -2.9f), Pos(0.35f, -2.9f), Pos(1.05f, -2.9f), Pos(1.75f, -2.9f) };

  // [kind, slot]: walk in from off screen to the slot.
  public static Vector3[,] MonsterStrPosAy = new Vector3[,]
  {
    { Pos(-5.8f, -1.7f), Pos(5.8f, -1.7f), Pos(-5.8f, -0.7f), Pos(5.8f, -0.7f), Pos(-5.8f, 0.3f), Pos(5.8f, 0.3f) },
    { Pos(-5.8f, -1.7f), Pos(5.8f, -1.7f), Pos(-5.8f, -0.7f), Pos(5.8f, -0.7f), Pos(-5.8f, 0.3f), Pos(5.8f, 0.3f) },
    { Pos(-5.8f, -1.7f), Pos(5.8f, -1.7f), Pos(-5.8f, -0.7f), Pos(5.8f, -0.7f), Pos(-5.8f, 0.3f), Pos(5.8f, 0.3f) },
    { Pos(-4.8f, 2.8f), Pos(4.8f, 2.8f), Pos(-4.2f, 2.8f), Pos(4.2f, 2.8f), Pos(-4.8f, 2.8f), Pos(4.8f, 2.8f) }
  };
  public static Vector3[,] MonsterEndPosAy = new Vector3[,]
  {
    { Pos(-4.1f, -1.7f), Pos(4.1f, -1.7f), Pos(-3.5f, -0.7f), Pos(3.5f, -0.7f), Pos(-4.1f, 0.3f), Pos(4.1f, 0.3f) },
    { Pos(-4.1f, -1.7f), Pos(4.1f, -1.7f), Pos(-3.5f, -0.7f), Pos(3.5f, -0.7f), Pos(-4.1f, 0.3f), Pos(4.1f, 0.3f) },
    { Pos(-4.1f, -1.7f), Pos(4.1f, -1.7f), Pos(-3.5f, -0.7f), Pos(3.5f, -0.7f), Pos(-4.1f, 0.3f), Pos(4.1f, 0.3f) },
    { Pos(-4.1f, -1.7f), Pos(4.1f, -1.7f), Pos(-3.5f, -0.7f), Pos(3.5f, -0.7f), Pos(-4.1f, 0.3f), Pos(4.1f, 0.3f) }
  };
  // [boss kind - 10, slot]; boss 12 also dashes in from its side's start (slot 0 or 1).
  public static Vector3[,] BossStrPosAy = new Vector3[,]
  {
    { Pos(-6.0f, -1.5f), Pos(6.0f, -1.5f), Pos(-6.0f, -0.5f), Pos(6.0f, -0.5f), Pos(-6.0f, 0.5f), Pos(6.0f, 0.5f) },
    { Pos(-6.0f, -1.5f), Pos(6.0f, -1.5f), Pos(-6.0f, -0.5f), Pos(6.0f, -0.5f), Pos(-6.0f, 0.5f), Pos(6.0f, 0.5f) },
    { Pos(-6.0f, -1.5f), Pos(6.0f, -1.5f), Pos(-6.0f, -0.5f), Pos(6.0f, -0.5f), Pos(-6.0f, 0.5f), Pos(6.0f, 0.5f) },
    { Pos(-6.0f, -1.5f), Pos(6.0f, -1.5f), Pos(-6.0f, -0.5f), Pos(6.0f, -0.5f), Pos(-6.0f, 0.5f), Pos(6.0f, 0.5f) }
  };
  public static Vector3[,] BossEndPosAy = new Vector3[,]
  {
    { Pos(-3.7f, -1.5f), Pos(3.7f, -1.5f), Pos(-3.4f, -0.5f), Pos(3.4f, -0.5f), Pos(-3.7f, 0.5f), Pos(3.7f, 0.5f) },
    { Pos(-3.7f, -1.5f), Pos(3.7f, -1.5f), Pos(-3.4f, -0.5f), Pos(3.4f, -0.5f), Pos(-3.7f, 0.5f), Pos(3.7f, 0.5f) },
    { Pos(-3.7f, -1.5f), Pos(3.7f, -1.5f), Pos(-3.4f, -0.5f), Pos(3.4f, -0.5f), Pos(-3.7f, 0.5f), Pos(3.7f, 0.5f) },
    { Pos(-3.7f, -1.5f), Pos(3.7f, -1.5f), Pos(-3.4f, -0.5f), Pos(3.4f, -0.5f), Pos(-3.7f, 0.5f), Pos(3.7f, 0.5f) }
  };
  // [fly kind, direction]: direction 0 starts on the left, 1 on the right.
  public static Vector3[,] FlyMonsterStrPosAy = new Vector3[,]
  {
    { Pos(-5.6f, 1.5f), Pos(5.6f, 1.5f) },
    { Pos(-5.6f, 1.5f), Pos(5.6f, 1.5f) },
    { Pos(-5.6f, 1.2f), Pos(5.6f, 1.2f) },
    { Pos(-5.6f, 1.0f), Pos(5.6f, 1.0f) },
    { Pos(-5.6f, 1.7f), Pos(5.6f, 1.7f) }
  };

  // Forts (and heroes' first spot) by direction; the slide goes from start to end.
  public static Vector3[] FortStrPosAy = new Vector3[]{ Pos(-5.6f, -2.7f), Pos(5.6f, -2.7f) };
  public static Vector3[] FortEndPosAy = new Vector3[]{ Pos(-3.2f, -2.7f), Pos(3.2f, -2.7f) };
  // Offsets from the fort: 0 muzzle, 1 smoke, 2 damage stars.
  public static Vector3[] FortObjPosAy = new Vector3[]{ new Vector3(0.4f, 0.3f, 0.0f), new Vector3(0.4f, 0.3f, -0.1f), new Vector3(0.0f, 0.5f, -0.1f) };
  public static Vector3[] FortLvPosAy = new Vector3[]{ Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };

  // Heroes by slot (parity = side).
  public static Vector3[] HeroStrPosAy = new Vector3[]{ Pos(-5.6f, -2.6f), Pos(5.6f, -2.6f), Pos(-5.6f, -1.6f), Pos(5.6f, -1.6f), Pos(-5.6f, -0.6f), Pos(5.6f, -0.6f) };
  public static Vector3[] HeroEndPosAy = new Vector3[]{ Pos(-4.2f, -2.6f), Pos(4.2f, -2.6f), Pos(-3.8f, -1.6f), Pos(3.8f, -1.6f), Pos(-4.2f, -0.6f), Pos(4.2f, -0.6f) };

  // Challenges: taps, their water falls (3 above the crops) and buckets.
  public static Vector3[] WateringBtnPosAy = new Vector3[]{ Pos(-2.5f, 1.0f), Pos(-1.5f, 1.0f), Pos(-0.5f, 1.0f), Pos(0.5f, 1.0f), Pos(1.5f, 1.0f), Pos(2.5f, 1.0f) };
  public static Vector3[] WaterFallPosAy = new Vector3[]{ Pos(-2.5f, 0.1f), Pos(-1.5f, 0.1f), Pos(-0.5f, 0.1f), Pos(0.5f, 0.1f), Pos(1.5f, 0.1f), Pos(2.5f, 0.1f) };
  public static Vector3[] HarvestBucketPosAy = new Vector3[]{ Pos(-2.5f, -2.9f), Pos(-1.5f, -2.9f), Pos(-0.5f, -2.9f), Pos(0.5f, -2.9f), Pos(1.5f, -2.9f), Pos(2.5f, -2.9f) };
  #endregion

  #region Monster
  // Life, Power, Score, ActTime, SkillTime. Kinds 0 and 1 carry umbrellas, 2 throws rocks when
  // hit, 3 leaves after a while.
  public static MonsterData[] MonsterDataAy = new MonsterData[]
  {
    new MonsterData(1, 1, 100, 3.0f, 0.0f),
    new MonsterData(2, 1, 150, 3.0f, 0.0f),
    new MonsterData(2, 1, 200, 3.5f, 1.5f),
    new MonsterData(1, 1, 300, 2.5f, 1.5f)
  };
  // Boss life 10 fills the life bar; one rock per attack.
  public static MonsterData[] BossDataAy = new MonsterData[]
  {
    new MonsterData(10, 1, 100, 3.0f, 3.0f),
    new MonsterData(10, 1, 100, 3.0f, 1.0f),
    new MonsterData(10, 1, 100, 3.0f, 1.0f),
    new MonsterData(10, 1, 100, 3.0f, 1.0f)
  };
  // ActTime = attacks before leaving. Kind 1 is the spike kind 0 drops.
  public static MonsterData[] FlyMonsterDataAy = new MonsterData[]
  {
    new MonsterData(1, 1, 150, 2.0f, 0.0f),
    new MonsterData(1, 1, 50, 0.0f, 0.0f),
    new MonsterData(2, 1, 200, 2.0f, 0.0f),
    new MonsterData(2, 1, 250, 1.0f, 0.0f),
    new MonsterData(3, 1, 300, 2.0f, 0.0f)
  };
  #endregion

  #region Stage
  // Fly-monster kind of each stage monster entry from 4 on (notice kinds 4-6): the rock thrower,
  // the spike-dropping bird, the laser.
  public static int[] FlyMonsterKindAy = new int[]{ 2, 0, 4 };

  /// <summary>
  /// One row a stage, season by season. Ground: monster kinds 0..n-1 come; Fly: stage monster
  /// entries 4..3+n (see FlyMonsterKindAy). The boss (kind 10 + season) is the last stage's own.
  /// Fly1-Fly2: seconds between fly monsters (random in range). Time - DelTime x seconds is the
  /// time bonus.
  /// </summary>
  private static int[,] StageTableAy = new int[,]
  {
    // Ground Fly Num Pos AddTime Max FlyNum Fly1 Fly2 FlyMax Time DelTime Star1 Star2 Star3
    {  1,  0,  6,  0,  5,  2,  0,  0,  0,  0, 1000,    5,  500,  700,  950 },
    {  1,  0,  7,  0,  5,  2,  0,  0,  0,  0, 1000,    5,  500,  800, 1050 },
    {  2,  0,  8,  0,  5,  2,  0,  0,  0,  0, 1000,    5,  650,  950, 1300 },
    {  2,  0,  9,  0,  4,  3,  0,  0,  0,  0, 1000,    5,  700, 1050, 1400 },
    {  2,  1, 10,  0,  4,  3,  1,  9, 14,  1, 1000,    5,  800, 1200, 1600 },
    {  3,  1, 11,  1,  4,  3,  2,  9, 14,  1, 1000,    5, 1050, 1550, 2100 },
    {  3,  1, 12,  1,  3,  4,  2,  8, 13,  1, 1000,    5, 1100, 1650, 2200 },
    {  3,  2, 13,  1,  3,  4,  3,  8, 13,  1, 1000,    5, 1250, 1850, 2450 },
    {  4,  2, 14,  1,  3,  4,  3,  8, 13,  1, 1000,    5, 1500, 2250, 3000 },
    {  4,  3,  6,  1,  4,  2,  2,  7, 12,  1, 1000,    5, 1250, 1850, 2450 },
    {  3,  2,  9,  0,  5,  2,  3,  9, 14,  1, 1250,    6, 1050, 1600, 2100 },
    {  3,  2, 10,  0,  5,  2,  3,  9, 14,  1, 1250,    6, 1100, 1650, 2250 },
    {  3,  2, 11,  0,  5,  2,  4,  9, 14,  1, 1250,    6, 1250, 1850, 2500 },
    {  4,  2, 12,  0,  4,  3,  4,  8, 13,  1, 1250,    6, 1500, 2250, 3000 },
    {  4,  2, 13,  0,  4,  3,  5,  8, 13,  1, 1250,    6, 1650, 2450, 3250 },
    {  4,  3, 14,  1,  4,  3,  5,  8, 13,  1, 1250,    6, 1700, 2550, 3400 },
    {  4,  3, 15,  1,  3,  4,  6,  7, 12,  2, 1250,    6, 1850, 2800, 3700 },
    {  4,  3, 16,  1,  3,  4,  6,  7, 12,  2, 1250,    6, 1950, 2900, 3850 },
    {  4,  3, 17,  1,  3,  4,  7,  7, 12,  2, 1250,    6, 2100, 3100, 4150 },
    {  4,  3,  8,  1,  4,  2,  3,  6, 11,  2, 1250,    6, 1500, 2250, 3050 },
    {  4,  3, 12,  0,  4,  3,  4,  8, 13,  2, 1500,    7, 1550, 2300, 3100 },
    {  4,  3, 13,  0,  4,  3,  4,  8, 13,  2, 1500,    7, 1600, 2450, 3250 },
    {  4,  3, 14,  0,  4,  3,  5,  8, 13,  2, 1500,    7, 1750, 2650, 3550 },
    {  4,  3, 15,  0,  3,  4,  5,  7, 12,  2, 1500,    7, 1850, 2750, 3700 },
    {  4,  3, 16,  0,  3,  4,  6,  7, 12,  2, 1500,    7, 2000, 3000, 4000 },
    {  4,  3, 17,  1,  3,  4,  6,  7, 12,  2, 1500,    7, 2050, 3100, 4150 },
    {  4,  3, 18,  1,  2,  5,  7,  6, 11,  3, 1500,    7, 2200, 3300, 4450 },
    {  4,  3, 19,  1,  2,  5,  7,  6, 11,  3, 1500,    7, 2300, 3450, 4600 },
    {  4,  3, 20,  1,  2,  5,  8,  6, 11,  3, 1500,    7, 2450, 3650, 4850 },
    {  4,  3, 10,  1,  4,  3,  4,  5, 10,  3, 1500,    7, 1800, 2700, 3600 },
    {  4,  3, 15,  0,  4,  3,  5,  7, 12,  2, 1750,    8, 1900, 2850, 3800 },
    {  4,  3, 16,  0,  4,  3,  5,  7, 12,  2, 1750,    8, 2000, 2950, 3950 },
    {  4,  3, 17,  0,  4,  3,  6,  7, 12,  2, 1750,    8, 2150, 3200, 4250 },
    {  4,  3, 18,  0,  3,  4,  6,  6, 11,  2, 1750,    8, 2200, 3300, 4400 },
    {  4,  3, 19,  0,  3,  4,  7,  6, 11,  2, 1750,    8, 2350, 3500, 4700 },
    {  4,  3, 20,  1,  3,  4,  7,  6, 11,  2, 1750,    8, 2400, 3650, 4850 },
    {  4,  3, 21,  1,  2,  5,  8,  5, 10,  3, 1750,    8, 2550, 3850, 5150 },
    {  4,  3, 22,  1,  2,  5,  8,  5, 10,  3, 1750,    8, 2650, 3950, 5300 },
    {  4,  3, 23,  1,  2,  5,  9,  5, 10,  3, 1750,    8, 2800, 4200, 5600 },
    {  4,  3, 12,  1,  4,  3,  5,  5,  9,  3, 1750,    8, 2100, 3100, 4150 }
  };

  //---------------------------------------------------------------------------------------------------
  /// <summary>
  /// Fills the stage data from the table; only the first stage starts open.
  /// </summary>
  public static void SetStageData(GameStage.StageData[] pDataAy)
  {
    for (int i = 0; i < pDataAy.Length; i++)
    {
      pDataAy[i].Season = i / STAGE_NUMBER;
      pDataAy[i].Lv = i % STAGE_NUMBER;
      pDataAy[i].MonsterAy = new int[StageTableAy[i, 0] + StageTableAy[i, 1]];
      for (int j = 0; j < pDataAy[i].MonsterAy.Length; j++)
        pDataAy[i].MonsterAy[j] = (j < StageTableAy[i, 0]) ? j : MonsterDataAy.Length + j - StageTableAy[i, 0];
      pDataAy[i].MonsterNum = StageTableAy[i, 2];
      pDataAy[i].PosKind = StageTableAy[i, 3];
      pDataAy[i].AddMonsterTime = StageTableAy[i, 4];
      pDataAy[i].MaxMonster = StageTableAy[i, 5];
      pDataAy[i].FlyMonsterNum = StageTableAy[i, 6];
      pDataAy[i].AddFlyMonster1 = StageTableAy[i, 7];
      pDataAy[i].AddFlyMonster2 = StageTableAy[i, 8];
      pDataAy[i].MaxFlyMonster = StageTableAy[i, 9];
      pDataAy[i].TimeScore = StageTableAy[i, 10];
      pDataAy[i].DelTimeScore = StageTableAy[i, 11];
      pDataAy[i].StarScoreAy = new int[]{ StageTableAy[i, 12], StageTableAy[i, 13], StageTableAy[i, 14] };
      pDataAy[i].IsOpen = (i == 0);
    }
  }
  #endregion
}
