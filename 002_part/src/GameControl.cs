using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives a story stage or the hero mode: GameStart reads the stage and opens the rules or the
/// invest screen, ReadRules starts the round, and Update then draws lines and brings in monsters
/// until the round ends.
/// </summary>
public class GameControl : MonoBehaviour {

    #region Field
    private static GameControl FInstance = null;

    // The skill object rises this far over this many seconds, then leaves.
    const float SKILL_TIME = 2.0f;
    const float SKILL_HEIGHT = 6.0f;

    string[] FScoreNameAy = new string[] { "Num_S_05", "Num_S_04", "Num_S_03", "Num_S_02", "Num_S_01" };

    /// <summary>
    /// Life slots: 0-5 crops, 6-7 fort levels (left, right), 8 shield, 9 skill uses. FStartLifeAy
    /// keeps the slots a round began with, for ReTry.
    /// </summary>
    int[] FLifeAy = new int[10];
    int[] FStartLifeAy = new int[10];

    bool[] FIsCropAy = new bool[6];
    bool[] FIsMonsterPosAy = new bool[GameData.MONSTERPOS_NUMBER];

    GameObject[] FCropAy = new GameObject[6];
    GameObject[] FScenceAy = new GameObject[4];
    Number[] FScoreAy = new Number[5];

    List<GameObject> FGameList = new List<GameObject>();
    List<int> FMonsterKindList = new List<int>();
    List<int> FFlyKindList = new List<int>();

    GameStage.StageData FData;

    bool FIsStart;
    bool FIsEnd;
    bool FIsWait;
    bool FIsWin;
    bool FIsHero;
    bool FIsBoss;

    int FSeason;
    int FStage;
    int FScore;
    int FMonsterCount;
    int FNowMonster;
    int FBossMosNum;
    int FFlyCount;
    int FNowFly;

    /// <summary>
    /// Story rounds count FRunTime up (seconds played); hero rounds count it down from FGameTime.
    /// </summary>
    float FRunTime;
    float FGameTime;
    float FMonsterTime;
    float FFlyTime;

    //Line
    bool FIsDrawLine;
    int FNowLineNum;
    LineRenderer FPreLine;
    Vector3 FStartPos;
    Vector3 FEndPos;

    Event e;

    GameObject FTitle;
    GameObject FAddTime;
    GameObject FSkillBtn;
    LifeBar FBar;

    //Prefab
    public GameObject TitlePrefab;
    public GameObject[] CropPrefabAy;
    public GameObject LinePrefab;
    public GameObject FortPrefab;
    public GameObject ShieldPrefab;
    public GameObject WallsPrefab;
    public GameObject SkillPrefab;
    public GameObject RockPrefab;
    public GameObject[] MonsterPrefabAy;
    public GameObject[] BossPrefabAy;
    public GameObject[] FlyMonsterPrefabAy;
    public GameObject[] GameScenesPrefabAy;
    #endregion

    #region Round
    /// <summary>
    /// Picks a random free monster slot and returns -1 when all are taken.
    /// </summary>
    private int GetMonsterPosNum()
    {
        int FCount = 0;
        int[] FNum = new int[FIsMonsterPosAy.Length];

        for (int i = 0; i < FIsMonsterPosAy.Length; i++)
        {
            if (!FIsMonsterPosAy[i])
            {
                FNum[FCount] = i;
                FCount++;
            }
        }
        return (FCount > 0) ? FNum[Random.Range(0, FCount)] : -1;
    }

    /// <summary>
    /// A summoned monster of the boss comes before the stage's own, and does not count toward
    /// MonsterNum.
    /// </summary>
    private void AddMonster()
    {
        int FPos = GetMonsterPosNum();
        if ((FPos < 0) || (FMonsterKindList.Count == 0))
        {
            return;
        }
        int FKind = FMonsterKindList[Random.Range(0, FMonsterKindList.Count)];
        FIsMonsterPosAy[FPos] = true;

        GameObject FObject = (GameObject)Instantiate(MonsterPrefabAy[FKind]);
        AddGameObject(ref FObject);
        Monster FMonster = FObject.GetComponent<Monster>();
        FMonster.SetData(FKind, FPos);
        FMonster.Walk();

        if (FBossMosNum > 0)
        {
            FBossMosNum--;
        }
        else
        {
            FMonsterCount++;
        }
        FNowMonster++;
    }

    /// <summary>
    /// The season's boss is kind 10 + season.
    /// </summary>
    private void AddBoss()
    {
        GameObject FObject = (GameObject)Instantiate(BossPrefabAy[FSeason]);
        AddGameObject(ref FObject);
        Monster FMonster = FObject.GetComponent<Monster>();
        FMonster.SetData(10 + FSeason, Random.Range(0, GameData.MONSTERPOS_NUMBER));
        FMonster.Walk();
        FIsBoss = true;
    }

    private void AddFlyMonster()
    {
        if (FFlyKindList.Count == 0)
        {
            return;
        }
        int FKind = FFlyKindList[Random.Range(0, FFlyKindList.Count)];

        GameObject FObject = (GameObject)Instantiate(FlyMonsterPrefabAy[FKind]);
        AddGameObject(ref FObject);
        FlyMonster FFly = FObject.GetComponent<FlyMonster>();
        FFly.SetData(FKind, Random.Range(0, 2));
        FFly.Walk();
        FFlyCount++;
        FNowFly++;
    }

    private void AddFort(int pDir, int pLife)
    {
        GameObject FObject = (GameObject)Instantiate(FortPrefab, FortPrefab.transform.position, FortPrefab.transform.rotation);
        Fort FFort = FObject.GetComponent<Fort>();
        FFort.SetData(pDir, pLife, 0);
        FFort.Walk();
        AddGameObject(ref FObject);
    }

    /// <summary>
    /// Clears what the last round made and lays out the new one from FData and FLifeAy. Entries
    /// of the stage's MonsterAy below the ground kinds' count are Monster kinds; the others name a
    /// FlyMonster kind through GameData.FlyMonsterKindAy.
    /// </summary>
    private void StartRound()
    {
        StopAllCoroutines();
        DelAllGameObject();

        FIsStart = true;
        FIsEnd = false;
        FIsWait = false;
        FIsBoss = false;
        FScore = 0;
        FNowLineNum = 0;
        FMonsterCount = 0;
        FNowMonster = 0;
        FBossMosNum = 0;
        FFlyCount = 0;
        FNowFly = 0;
        FMonsterTime = 0;
        FFlyTime = Random.Range((float)FData.AddFlyMonster1, (float)FData.AddFlyMonster2);
        FGameTime = FIsHero ? GameData.HIDESTAGE_TIME[1] : 0;
        FRunTime = FGameTime;
        AddScore(0, 0, Vector3.zero);
        System.Array.Copy(FLifeAy, FStartLifeAy, FLifeAy.Length);

        FMonsterKindList.Clear();
        FFlyKindList.Clear();
        for (int i = 0; i < FData.MonsterAy.Length; i++)
        {
            if (FData.MonsterAy[i] < GameData.MonsterDataAy.Length)
            {
                FMonsterKindList.Add(FData.MonsterAy[i]);
            }
            else
            {
                FFlyKindList.Add(GameData.FlyMonsterKindAy[FData.MonsterAy[i] - GameData.MonsterDataAy.Length]);
            }
        }
        for (int i = 0; i < FIsMonsterPosAy.Length; i++)
        {
            FIsMonsterPosAy[i] = false;
        }

        // A crop with no life left is not laid out.
        for (int i = 0; i < FCropAy.Length; i++)
        {
            FIsCropAy[i] = FLifeAy[i] > 0;
            if (FIsCropAy[i])
            {
                FCropAy[i] = (GameObject)Instantiate(CropPrefabAy[i]);
                AddGameObject(ref FCropAy[i]);
                FCropAy[i].GetComponent<Crop>().SetData(FData.PosKind, i, FLifeAy[i]);
            }
        }
        for (int i = 0; i < 2; i++)
        {
            if (FLifeAy[6 + i] > 0)
            {
                AddFort(i, FLifeAy[6 + i]);
            }
        }
        if (FLifeAy[8] > 0)
        {
            GameObject FObject = (GameObject)Instantiate(ShieldPrefab);
            FObject.GetComponent<Shield>().SetData(FLifeAy[8]);
            AddGameObject(ref FObject);
        }
        if ((!FIsHero) && (FStage == GameData.STAGE_NUMBER - 1))
        {
            AddBoss();
        }

        FSkillBtn.SetActiveRecursively(FLifeAy[9] > 0);
        FTitle.transform.Find("LifeBar").gameObject.SetActiveRecursively(FIsHero);
        FAddTime.SetActiveRecursively(false);
        for (int i = 0; i < FScenceAy.Length; i++)
        {
            FScenceAy[i].SetActiveRecursively(i == FSeason);
        }

        if (FIsHero)
        {
            GameManager.Instance().SetMusic(GameData.StageMusicNameAy[5]);
        }
        else
        {
            GameManager.Instance().SetMusic(GameData.StageMusicNameAy[(FStage == GameData.STAGE_NUMBER - 1) ? 4 : FSeason]);
        }
    }

    private void EndGame(bool pIsWin)
    {
        if ((!FIsStart) || FIsEnd)
        {
            return;
        }
        FIsWin = pIsWin;
        StartCoroutine(GameEnd(1));
    }

    /// <summary>
    /// Marks the round ended at once, so Update stops gameplay, but it holds GameOver back until
    /// waitTime seconds pass, letting the final frame be seen.
    /// </summary>
    private IEnumerator GameEnd(float waitTime)
    {
        FIsEnd = true;
        FIsWait = true;
        yield return new WaitForSeconds(waitTime);
        FIsWait = false;
    }

    /// <summary>
    /// Ends the round once and saves it. A won story stage adds the time bonus to the score; the
    /// points are the stars, the crops alive and the points carried into the stage.
    /// </summary>
    private void GameOver()
    {
        FIsStart = false;
        StopAllCoroutines();
        DelAllGameObject();

        GameStage FGameStage = GameInfo.Instance().Stage;
        if (FIsHero)
        {
            GameManager.Instance().GameEnd(FIsWin ? 21 : 20, FScore, -1, -1, false);
            FGameStage.SaveChallengeStage(0, FScore);
            GameInfo.Instance().Save(0);
            GameSocia.Instance().ChkSociaAchievement();
            return;
        }

        int FTime = (int)FRunTime;
        int FKind = 0;
        int FPoint = GameInfo.Instance().GetGamePoints();
        int FStageNo = FSeason * GameData.STAGE_NUMBER + FStage;

        if (FIsWin)
        {
            FScore += Mathf.Max(0, FData.TimeScore - FData.DelTimeScore * FTime);
            // 1 a stage, 2 a season's last stage that opens the next season, 3 the last season's.
            if (FStage < GameData.STAGE_NUMBER - 1)
            {
                FKind = 1;
            }
            else
            {
                FKind = (FSeason < GameData.SEASON_NUMBER - 1) ? 2 : 3;
            }
            // A star needs a score above its threshold, as the end screen shows it.
            for (int i = 0; i < FData.StarScoreAy.Length; i++)
            {
                if (FScore > FData.StarScoreAy[i])
                {
                    FPoint++;
                }
            }
            for (int i = 0; i < FIsCropAy.Length; i++)
            {
                if (FIsCropAy[i])
                {
                    FPoint++;
                }
            }

            FGameStage.SaveStageData(FSeason, FStage, FScore, FTime);
            FGameStage.SaveStageInfo(FStageNo, FPoint, FLifeAy);
            if (FScore > FGameStage.StageInfoAy[FStageNo].GameScore)
            {
                FGameStage.StageInfoAy[FStageNo].GameScore = FScore;
            }
            if (FKind > 1)
            {
                FGameStage.GameSocialData.SeasonClear[FSeason] = true;
            }
            FGameStage.GameSocialData.AllStarNum = 0;
            FGameStage.GameSocialData.ThreeStarNum = 0;
            for (int i = 0; i < FGameStage.StageInfoAy.Length; i++)
            {
                FGameStage.GameSocialData.AllStarNum += FGameStage.StageInfoAy[i].StarNum;
                if (FGameStage.StageInfoAy[i].StarNum >= 3)
                {
                    FGameStage.GameSocialData.ThreeStarNum++;
                }
            }
        }
        else
        {
            // SaveStageData counts the play time of a win.
            FGameStage.GameSocialData.PlayTime += FTime;
        }

        // StageEnd counts a loss as it shows it, so the save and the check come after it.
        GameManager.Instance().GameEnd(FKind, FScore, FTime, FPoint, false);
        GameInfo.Instance().Save(0);
        GameSocia.Instance().ChkSociaAchievement();
    }
    #endregion

    #region Line
    private float GetLineLength(float pX, float pY, float pX2, float pY2)
    {
        return Mathf.Sqrt(Mathf.Pow(pX - pX2, 2) + Mathf.Pow(pY - pY2, 2));
    }

    /// <summary>
    /// pKind 1 starts a stroke, 3 drags it, and 2 releases it. Only a release commits a line; the
    /// green preview line shows the stroke until then.
    /// </summary>
    private void DrawLine(int pKind, float pX, float pY)
    {
        float FLength = 0;
        Vector3 FPos = Camera.main.ScreenToWorldPoint(new Vector3(pX, pY, 0));
        FPos.z = GameData.GAME_Z;

        switch (pKind)
        {
            case 1:
                if (!FIsDrawLine)
                {
                    FIsDrawLine = true;
                    FStartPos = FPos;
                    FPreLine.SetPosition(0, FStartPos);
                    FPreLine.SetPosition(1, FStartPos);
                }
                break;
            case 2:
                if (!FIsDrawLine)
                {
                    return;
                }
                // At most three lines at once; a release that never passed the minimum length
                // leaves FEndPos at zero and adds none.
                if ((FNowLineNum < 3) && (FEndPos.x != 0) && (FEndPos.y != 0))
                {
                    FLength = GetLineLength(FStartPos.x, FStartPos.y, FEndPos.x, FEndPos.y);
                    AddLine(FLength, FStartPos.x, FStartPos.y, FEndPos.x, FEndPos.y);
                    FNowLineNum++;
                }
                FIsDrawLine = false;
                FStartPos = Vector3.zero;
                FEndPos = Vector3.zero;
                FPreLine.SetPosition(0, FStartPos);
                FPreLine.SetPosition(1, FEndPos);
                break;
            case 3:
                if (FIsDrawLine)
                {
                    FLength = GetLineLength(FStartPos.x, FStartPos.y, FPos.x, FPos.y);
                    if (FLength < GameData.MinLineLength)
                    {
                        return;
                    }
                    // Clamps the end point along the same direction.
                    if (FLength > GameData.MaxLineLength)
                    {
                        FPos.x = FStartPos.x + (FPos.x - FStartPos.x) * (GameData.MaxLineLength / FLength);
                        FPos.y = FStartPos.y + (FPos.y - FStartPos.y) * (GameData.MaxLineLength / FLength);
                    }
                    FEndPos = FPos;
                    FPreLine.SetPosition(1, FEndPos);
                }
                break;
        }
    }

    private void AddLine(float pLength, float pX, float pY, float pX2, float pY2)
    {
        GameObject FObject = (GameObject)Instantiate(LinePrefab);
        FObject.transform.parent = transform;
        FObject.GetComponent<Line>().AddLine(pLength, pX, pY, pX2, pY2, 0);
        AddGameObject(ref FObject);
    }
    #endregion

    #region Skill
    /// <summary>
    /// The skill button throws the skill object up across the field; rocks and bombs it meets leave
    /// play (layer 21) and go when it does.
    /// </summary>
    private void ClickSkill()
    {
        if ((!FIsStart) || FIsEnd || (FLifeAy[9] <= 0))
        {
            return;
        }
        FLifeAy[9]--;
        FSkillBtn.SetActiveRecursively(FLifeAy[9] > 0);

        GameObject FObject = (GameObject)Instantiate(SkillPrefab, SkillPrefab.transform.position, SkillPrefab.transform.rotation);
        AddGameObject(ref FObject);
        float FY = FObject.transform.position.y;
        AnimationClip FClip = new AnimationClip();
        FClip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", AnimationCurve.Linear(0, FY, SKILL_TIME, FY + SKILL_HEIGHT));
        Animation FAni = FObject.AddComponent<Animation>();
        FAni.AddClip(FClip, "Skill");
        FAni.Play("Skill");
        StartCoroutine(SkillEnd(FObject));
    }

    private IEnumerator SkillEnd(GameObject pObj)
    {
        yield return new WaitForSeconds(SKILL_TIME);
        for (int i = FGameList.Count - 1; i >= 0; i--)
        {
            if (FGameList[i].layer == 21)
            {
                DelGameObject(FGameList[i]);
            }
        }
        DelGameObject(pObj);
    }
    #endregion

    #region Awake & Update
    /// <summary>
    /// Builds the HUD, walls, preview line and scenes once; each round's objects go into FGameList.
    /// </summary>
    private void Awake()
    {
        FInstance = this;
        FTitle = (GameObject)Instantiate(TitlePrefab);
        FTitle.transform.parent = transform;

        FBar = FTitle.transform.Find("LifeBar").Find("UI_Blood_Full").GetComponent<LifeBar>();
        FAddTime = FTitle.transform.Find("AddTime").gameObject;

        UIButton FButton = FTitle.transform.Find("btn_Pause").GetComponent<UIButton>();
        FButton.scriptWithMethodToInvoke = this;
        FButton.methodToInvoke = "ClickPause";

        FSkillBtn = FTitle.transform.Find("btn_Skill").gameObject;
        FButton = FSkillBtn.GetComponent<UIButton>();
        FButton.scriptWithMethodToInvoke = this;
        FButton.methodToInvoke = "ClickSkill";

        for (int i = 0; i < FScoreAy.Length; i++)
        {
            FScoreAy[i] = FTitle.transform.Find("Score").Find(FScoreNameAy[i]).GetComponent<Number>();
        }

        GameObject FWalls = (GameObject)Instantiate(WallsPrefab);
        FWalls.transform.parent = transform;

        FPreLine = gameObject.AddComponent<LineRenderer>();
        FPreLine.material = Resources.Load("6.Material/Line", typeof(Material)) as Material;
        FPreLine.SetColors(Color.green, Color.green);
        FPreLine.SetWidth(0.05f, 0.05f);

        for (int i = 0; i < FScenceAy.Length; i++)
        {
            FScenceAy[i] = (GameObject)Instantiate(GameScenesPrefabAy[i], GameScenesPrefabAy[i].transform.position, GameScenesPrefabAy[i].transform.rotation);
            FScenceAy[i].transform.parent = transform;
        }
    }

    private void Update()
    {
        if (!FIsStart) return;
        if (!FIsEnd)
        {
            //drawLine
            if (e != null)
            {
                if ((!FIsDrawLine) && (e.type == EventType.mouseDown))
                {
                    DrawLine(1, Input.mousePosition.x, Input.mousePosition.y);
                }
                else if (e.type == EventType.mouseDrag)
                {
                    DrawLine(3, Input.mousePosition.x, Input.mousePosition.y);
                }
                else if (e.type == EventType.mouseUp)
                {
                    DrawLine(2, Input.mousePosition.x, Input.mousePosition.y);
                }
            }

            if (FIsHero)
            {
                FRunTime -= Time.deltaTime;
                // Time running out ends the hero round as survived.
                if (FBar.SetLife(Mathf.Min(FRunTime / FGameTime, 1)))
                {
                    EndGame(true);
                    return;
                }
            }
            else
            {
                FRunTime += Time.deltaTime;
            }

            // Hero rounds have no monster totals.
            if ((FMonsterTime += Time.deltaTime) >= FData.AddMonsterTime)
            {
                FMonsterTime = 0;
                if ((FNowMonster < FData.MaxMonster) && ((FBossMosNum > 0) || FIsHero || (FMonsterCount < FData.MonsterNum)))
                {
                    AddMonster();
                }
            }
            if ((FFlyTime -= Time.deltaTime) <= 0)
            {
                FFlyTime = Random.Range((float)FData.AddFlyMonster1, (float)FData.AddFlyMonster2);
                if ((FNowFly < FData.MaxFlyMonster) && (FIsHero || (FFlyCount < FData.FlyMonsterNum)))
                {
                    AddFlyMonster();
                }
            }

            // Won when all MonsterNum monsters have come and gone, with the boss and its summons.
            if ((!FIsHero) && (FMonsterCount >= FData.MonsterNum) && (FNowMonster == 0) && (FBossMosNum == 0) && (!FIsBoss))
            {
                EndGame(true);
            }
        }
        else
        {
            if (!FIsWait)
            {
                GameOver();
            }
        }
    }

    /// <summary>
    /// Keeps the latest IMGUI event for Update, because Event.current is only meant to be read
    /// inside OnGUI.
    /// </summary>
    private void OnGUI()
    {
        e = Event.current;
    }
    #endregion

    #region Public
    public static GameControl Instance()
    {
        return FInstance;
    }

    /// <summary>
    /// Reads the selected stage and its carried slots, then opens the rules (first stage, hero
    /// mode) or the invest screen. Hero mode plays a random season's last stage before the boss
    /// with every slot at its maximum.
    /// </summary>
    public void GameStart()
    {
        FIsStart = false;
        StopAllCoroutines();
        DelAllGameObject();
        FIsHero = GameManager.Instance().GetGameKind() == GameData.GameKind.Hero;
        if (FIsHero)
        {
            FSeason = Random.Range(0, GameData.SEASON_NUMBER);
            FStage = -1;
            // Monsters drop the rocks of the selected season.
            GameInfo.Instance().SetSelSeason(FSeason);
            FData = GameInfo.Instance().Stage.StageDataAy[FSeason * GameData.STAGE_NUMBER + GameData.STAGE_NUMBER - 2];
            System.Array.Copy(GameData.MaxPointNum, FLifeAy, FLifeAy.Length);
            GameManager.Instance().CallRules(8);
            return;
        }

        FSeason = GameInfo.Instance().GetSelSeason();
        FStage = GameInfo.Instance().GetSelStage();
        FData = GameInfo.Instance().Stage.GetNowStageData();
        GameStage.StageInfo FInfo = GameInfo.Instance().Stage.GetNowStageInfo();
        // A stage reached by a win carries the slots saved then; otherwise crops start full.
        for (int i = 0; i < FLifeAy.Length; i++)
        {
            FLifeAy[i] = FInfo.IsSave ? FInfo.GameLifeAy[i] : ((i < 6) ? GameData.CROP_MAXLIFE : 0);
        }
        GameInfo.Instance().SetGamePoints(FInfo.GamePoints);

        if ((FSeason == 0) && (FStage == 0))
        {
            GameManager.Instance().CallRules(8);
        }
        else
        {
            GameManager.Instance().CallInvestUI();
        }
    }

    /// <summary>
    /// With pIsChk, a monster kind of the stage the player has not met is shown first, once; the
    /// notice's button comes back here. Then the round starts.
    /// </summary>
    public void ReadRules(bool pIsChk)
    {
        if (pIsChk && (!FIsHero))
        {
            for (int i = 0; i < FData.MonsterAy.Length; i++)
            {
                if (!GameInfo.Instance().GetIsMonster(FData.MonsterAy[i]))
                {
                    GameInfo.Instance().SetIsMonster(FData.MonsterAy[i]);
                    GameManager.Instance().CallAddMonster(FData.MonsterAy[i]);
                    return;
                }
            }
        }
        StartRound();
    }

    /// <summary>
    /// After Next moved the selection, the new stage starts from GameStart; otherwise the same
    /// round starts again with the slots it began with.
    /// </summary>
    public void ReTry()
    {
        if ((!FIsHero) && ((FSeason != GameInfo.Instance().GetSelSeason()) || (FStage != GameInfo.Instance().GetSelStage())))
        {
            GameStart();
            return;
        }
        System.Array.Copy(FStartLifeAy, FLifeAy, FLifeAy.Length);
        ReadRules(false);
    }

    public int[] GetLifeAy()
    {
        return FLifeAy;
    }

    public void SetLifeAy(int[] pLifeAy)
    {
        System.Array.Copy(pLifeAy, FLifeAy, FLifeAy.Length);
    }

    public void SetGameLife(int pIndex, int pLife)
    {
        FLifeAy[pIndex] = pLife;
    }

    /// <summary>
    /// Parents the object and tracks it so that it is destroyed when the round ends.
    /// </summary>
    public void AddGameObject(ref GameObject pObj)
    {
        pObj.transform.parent = transform;
        FGameList.Add(pObj);
    }

    public void DelGameObject(GameObject pObj)
    {
        FGameList.Remove(pObj);
        Destroy(pObj);
    }

    public void DelLine()
    {
        FNowLineNum--;
    }

    public void DelAllGameObject()
    {
        for (int i = 0; i < FGameList.Count; i++)
        {
            Destroy(FGameList[i]);
        }
        FGameList.Clear();

        FIsDrawLine = false;
        FStartPos = Vector3.zero;
        FEndPos = Vector3.zero;
        FPreLine.SetPosition(0, FStartPos);
        FPreLine.SetPosition(1, FEndPos);
    }

    /// <summary>
    /// Adds the score, shows it rising from pPos (pKind 1 small, 2 large) and redraws five digits,
    /// the lowest first.
    /// </summary>
    public void AddScore(int pKind, int pScore, Vector3 pPos)
    {
        FScore += pScore;
        if (pScore > 0)
        {
            GameManager.Instance().ShowAddScore(pKind, pPos, pScore);
        }
        pScore = FScore;
        for (int i = 0; i < FScoreAy.Length; i++)
        {
            FScoreAy[i].SetNumber(pScore % 10);
            pScore = pScore / 10;
        }
    }

    /// <summary>
    /// A monster is gone: killed (scored) or, for kind 3, left. pPos frees its slot; a beaten boss
    /// summons no more.
    /// </summary>
    public void DelMonster(bool pIsBoss, bool pIsKill, int pPos, int pScore, Vector3 pWorldPos)
    {
        if (pIsBoss)
        {
            FIsBoss = false;
            FBossMosNum = 0;
        }
        else
        {
            FNowMonster--;
            FIsMonsterPosAy[pPos] = false;
        }
        if (pIsKill)
        {
            AddScore(pIsBoss ? 2 : 1, pScore, pWorldPos);
        }
    }

    /// <summary>
    /// Kind 1 is the spike a kind 0 drops, not one of the stage's fly monsters, so it only scores.
    /// </summary>
    public void DelFlyMonster(int pKind, int pScore, Vector3 pPos)
    {
        if ((pKind != 1) && (FNowFly > 0))
        {
            FNowFly--;
        }
        if (pScore > 0)
        {
            AddScore(1, pScore, pPos);
        }
    }

    /// <summary>
    /// A crop is gone; with none left the round is lost.
    /// </summary>
    public void DelCrop(int pKind)
    {
        FIsCropAy[pKind] = false;
        FLifeAy[pKind] = 0;
        for (int i = 0; i < FIsCropAy.Length; i++)
        {
            if (FIsCropAy[i])
            {
                return;
            }
        }
        EndGame(false);
    }

    public void KillAllCrop(int pPower)
    {
        for (int i = 0; i < FCropAy.Length; i++)
        {
            if ((!FIsCropAy[i]) || (!FCropAy[i]))
            {
                continue;
            }
            Crop FCrop = FCropAy[i].GetComponent<Crop>();
            if (FCrop.GetLife(pPower) > 0)
            {
                FCrop.SetActStatus(GameData.ActStatus.DAMAGE);
            }
            else if (FCrop.GetStatus() != GameData.ActStatus.DEATH)
            {
                FCrop.SetActStatus(GameData.ActStatus.DEATH);
            }
        }
    }

    /// <summary>
    /// Returns the attack slot (crop index, GameData.MonsterAckPosAy) of an alive crop: pDir 0 the
    /// nearest right of pX, 1 the nearest left of pX, 2 any at random; -1 when none.
    /// </summary>
    public int GetAckPos(int pDir, float pX)
    {
        int Result = -1;
        int FCount = 0;
        int[] FNum = new int[FIsCropAy.Length];

        for (int i = 0; i < FIsCropAy.Length; i++)
        {
            if (!FIsCropAy[i])
            {
                continue;
            }
            float FX = GameData.MonsterAckPosAy[i].x;
            switch (pDir)
            {
                case 0:
                    if ((FX > pX) && ((Result < 0) || (FX < GameData.MonsterAckPosAy[Result].x)))
                    {
                        Result = i;
                    }
                    break;
                case 1:
                    if ((FX < pX) && ((Result < 0) || (FX > GameData.MonsterAckPosAy[Result].x)))
                    {
                        Result = i;
                    }
                    break;
                default:
                    FNum[FCount] = i;
                    FCount++;
                    break;
            }
        }
        if (FCount > 0)
        {
            Result = FNum[Random.Range(0, FCount)];
        }
        return Result;
    }

    /// <summary>
    /// A fly monster carries crop pNum off to pPos; returns the flight time, or -1 when there is no
    /// such crop or it is already flying.
    /// </summary>
    public float SetCropUp(int pNum, Vector3 pPos)
    {
        if ((pNum < 0) || (!FIsCropAy[pNum]) || (!FCropAy[pNum]))
        {
            return -1;
        }
        return FCropAy[pNum].GetComponent<Crop>().CropUp(pPos);
    }

    public void SetCropDown(int pNum)
    {
        if ((pNum >= 0) && FIsCropAy[pNum] && FCropAy[pNum])
        {
            FCropAy[pNum].GetComponent<Crop>().CropDown();
        }
    }

    /// <summary>
    /// The boss summons pNum monsters, which come before the stage's own; pIsMos false cancels them.
    /// </summary>
    public void SetBossMos(bool pIsMos, int pNum)
    {
        FBossMosNum = pIsMos ? pNum : 0;
    }

    public int GetBossMosNum()
    {
        return FBossMosNum;
    }

    /// <summary>
    /// Hero mode: more time, shown by the AddTime pop-up, whose clip hides it at its end.
    /// </summary>
    public void AddHeroTime(float pTime)
    {
        FRunTime += pTime;
        FAddTime.SetActiveRecursively(true);
        FAddTime.GetComponent<Animation>().Play();
    }

    public void ClickPause()
    {
        if (GameManager.Instance().GamePause())
        {
            gameObject.BroadcastMessage("PauseAnim");
        }
        else
        {
            gameObject.BroadcastMessage("UnpauseAnim");
        }
    }
    #endregion
}
