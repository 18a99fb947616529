/*
 * Runs one round of a watering or harvest mini-game in four variants (Watering, HideWatering,
 * Harvest, HideHarvest), chosen by the game kind that GameManager reports. Awake builds the title
 * bar, scenes, crops, water buttons, buckets and a line preview once. LoadGame flags Init to run
 * on the next Update, which resets state and shows the pieces for the current kind; StartGame then
 * spawns forts or heroes and sets the round time. Each frame, Update turns mouse events captured
 * in OnGUI into drawn lines and either advances timed levels or checks whether all shown slots are
 * full. After the GameEnd delay it calls GameOver once to report and save the score, and spawned
 * objects are parented here and tracked in a list so they can be destroyed together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameChallenge : MonoBehaviour {

    /// <summary>
    /// Awake overwrites this, so Instance() returns the most recently awakened object.
    /// </summary>
    private static GameChallenge FInstance = null;

    /// <summary>
    /// Scratch fields shared by ShowTitleScore, AddScore, SetNumberShow and StartGame; each of
    /// these sets them before reading.
    /// </summary>
    private int FCount;
    private int FCount2;
    private Number FNum;

    /// <summary>
    /// Number of crop slots revealed in the hidden modes, indexed by the selected season;
    /// SetNumberShow turns on that many of the six slots.
    /// </summary>
    int[] FShowNum = new int[] { 3, 4, 5, 6 };
    /// <summary>
    /// Score panel x position: index 0 for Watering and Harvest, index 1 for the hidden modes,
    /// which also show a target score.
    /// </summary>
    float[] FTitlePosX = new float[] { 0, -3 };

    /// <summary>
    /// Child names under the crop object in slot order 0..5, the same index CropUp uses for the
    /// crop and its water button.
    /// </summary>
    string[] FCropNameAy = new string[] { "Watering_PF", "Watering_WFl", "Watering_P", "Watering_V", "Watering_C", "Watering_TM" };
    /// <summary>
    /// Child names of the five digit sprites; entry i shows the 10^i digit, so the first name holds
    /// the ones digit.
    /// </summary>
    string[] FScoreNameAy = new string[] { "Num_S_05", "Num_S_04", "Num_S_03", "Num_S_02", "Num_S_01" };
    /// <summary>
    /// Animation children replayed when AddWaterFall reuses an existing waterfall.
    /// </summary>
    string[] FAniNameAy = new string[] { "Watering_FH", "Watering_FH02", "Watering_WF", "Watering_WF02", "Watering_WF03" };

    /// <summary>
    /// Which of the six slots are in play this round; ChkAllFull only tests shown slots.
    /// </summary>
    bool[] FIsShow = new bool[6];
    /// <summary>
    /// Occupied hero positions; GetHeroPosNum picks a random free one and AddHero marks it.
    /// </summary>
    bool[] FIsHeroPosAy = new bool[GameData.MONSTERPOS_NUMBER];
    /// <summary>
    /// Hero types already spawned; its length of 3 also caps the Harvest level in Update.
    /// </summary>
    bool[] FIsHeroAy = new bool[3];

    /// <summary>
    /// Permutation buffer for ShowWaterFinger's partial shuffle, refilled with 0..5 on each call.
    /// </summary>
    int[] FVNumAy = new int[] { 0, 1, 2, 3, 4, 5 };

    GameObject[] FScenceAy = new GameObject[4];
    GameObject[] FCropAy = new GameObject[6];
    GameObject[] FCropNumAy = new GameObject[6];
    GameObject[] FWaterBtnAy = new GameObject[6];
    GameObject[] FBucketAy = new GameObject[6];
    GameObject[] FWaterFallAy = new GameObject[6];

    PackedSprite[] FScoreAy = new PackedSprite[5];
    PackedSprite[] FShowScoreAy = new PackedSprite[5];

    /// <summary>
    /// Every object passed to AddGameObject, kept so DelAllGameObject can destroy them together.
    /// </summary>
    List<GameObject> FGameList = new List<GameObject>();

    /// <summary>
    /// FIsLoad asks Update to run Init, FIsStart gates all per-frame play, FIsEnd stops play once
    /// the round is over, FIsWait holds GameOver back until the GameEnd delay passes, and FIsChk
    /// limits ShowWaterFinger to one call per ten-second stretch.
    /// </summary>
    bool FIsLoad;
    bool FIsStart;
    bool FIsEnd;
    bool FIsWait;
    bool FIsChk;

    int FScore;
    int FGameLv;

    /// <summary>
    /// FGameTime is the full round length and FRunTime the time left; their ratio drives the life
    /// bar in the timed modes.
    /// </summary>
    float FRunTime;
    float FGameTime;

    //Line
    bool FIsDrawLine;
    /// <summary>
    /// Lines currently on screen; DrawLine commits one only while this is below 3, and DelLine
    /// lowers it.
    /// </summary>
    int FNowLineNum;
    /// <summary>
    /// Preview drawn from FStartPos to FEndPos while dragging; setting both points to zero hides
    /// it.
    /// </summary>
    LineRenderer FPreLine;

    /// <summary>
    /// Working values for ShowWaterFinger's shuffle.
    /// </summary>
    int FVCount;
    int FVNum;

    Vector3 FTitlePos;
    Vector3 FStartPos;
    Vector3 FEndPos;

    /// <summary>
    /// Last GUI event stored by OnGUI and read in the next Update.
    /// </summary>
    Event e;

    GameObject FTitle;
    GameObject FCrop;
    GameObject FWalls;

    GameObject FBar;
    GameObject FAddTime;
    GameObject FWaterTube;
    GameObject FWaterSpray;

    //Prefab
    public GameObject TitlePrefab;
    public GameObject CropPrefab;
    public GameObject LinePrefab;
    public GameObject FortPrefab;
    public GameObject WallsPrefab;
    public GameObject WaterTubePrefab;
    public GameObject WaterSprayPrefab;
    public GameObject WaterFallPrefab;
    /// <summary>
    /// One prefab per slot; Awake instantiates as many as this holds, and FWaterBtnAy fits at most
    /// six.
    /// </summary>
    public GameObject[] WaterBtnPrefabAy;
    public GameObject BucketPrefab;
    /// <summary>
    /// Indexed by the hero type from GetHero, so this needs at least three entries.
    /// </summary>
    public GameObject[] HarvestHeroAy;

    /// <summary>
    /// Awake instantiates the first four of these, and Init activates one of them.
    /// </summary>
    public GameObject[] GameScenesPrefabAy;

    //Init & Awake
    private bool ChkAllFull()
    {
        // Returns false as soon as a shown slot's WaterBtn (HideWatering) or Bucket (HideHarvest)
        // is not full. Unshown slots are skipped, so any other game kind, or a round with no shown
        // slots, yields true.
        switch (GameManager.Instance().GetGameKind())
        {
            case GameData.GameKind.HideWatering:
                for (int i = 0; i < FWaterBtnAy.Length; i++)
                {
                    if ((FIsShow[i]) && (!FWaterBtnAy[i].GetComponent<WaterBtn>().GetIsFull()))
                    {
                        return false;
                    }
                }
                break;
            case GameData.GameKind.HideHarvest:
                for (int i = 0; i < FBucketAy.Length; i++)
                {
                    if ((FIsShow[i]) && (!FBucketAy[i].GetComponent<Bucket>().GetIsFull()))
                    {
                        return false;
                    }
                }
                break;
        }
        return true;
    }
    /// <summary>
    /// Collects the indices of free hero positions into a local array and returns one at random, or
    /// -1 when every position is taken. Example: with positions 1 and 3 free, the array holds {1,
    /// 3} and Random.Range(0, 2) picks one of them.
    /// </summary>
    private int GetHeroPosNum()
    {
        int Result = -1;
        // These locals shadow the FCount and FNum fields, which stay untouched.
        int FCount = 0;
        int[] FNum = new int[GameData.MONSTERPOS_NUMBER];


        for (int i = 0; i < FIsHeroPosAy.Length; i++)
        {
            if (!FIsHeroPosAy[i])
            {
                FNum[FCount] = i;
                FCount++;
                
            }
        }

        if (FCount > 0)
        {
            Result = FNum[Random.Range(0, FCount)];
        }

        return Result;

    }

    /// <summary>
    /// Marks the round over at once so Update stops play, then keeps FIsWait set for waitTime
    /// seconds; Update calls GameOver only after the flag clears.
    /// </summary>
    private IEnumerator GameEnd(float waitTime) {
        FIsEnd = true;
        FIsWait = true;
        yield return new WaitForSeconds(waitTime);
        FIsWait = false;
    }

    //draw line
    private float GetLineLength(float pX, float pY, float pX2, float pY2)
    {
        // Euclidean distance between the two points in the xy plane.
        return Mathf.Sqrt(Mathf.Pow(pX - pX2, 2) + Mathf.Pow(pY - pY2, 2));
    }

    /// <summary>
    /// Handles one pointer phase: pKind 1 is press, 3 is drag and 2 is release. The screen point is
    /// converted to world space and placed at GAME_Z.
    /// </summary>
    private void DrawLine(int pKind, float pX, float pY)
    {
        float FLength = 0;
        Vector3 FPos = Camera.main.ScreenToWorldPoint(new Vector3(pX, pY, 0));
        FPos.z = GameData.GAME_Z;

        switch (pKind)
        {
            case 1:
                // A press while a line is already being drawn is ignored; a new press collapses
                // the preview to a single point at the start.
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

                // A line is committed only while fewer than three are live and a drag has set an
                // end point. FEndPos is zeroed on every release, so a press and release without a
                // long enough drag commits nothing; the check needs both end coordinates to be
                // nonzero.
                if ((FNowLineNum < 3) && (FEndPos.x != 0) && (FEndPos.y != 0))
                {
                    FLength = GetLineLength(FStartPos.x, FStartPos.y, FEndPos.x, FEndPos.y);
                    AddLine(FLength, FStartPos.x, FStartPos.y, FEndPos.x, FEndPos.y);
                    FNowLineNum++;
                }

                // Whether or not a line was added, drawing stops and the preview is reset to zero
                // points.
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

                    // Drags shorter than MinLineLength leave the previous end point in place.
                    if (FLength < GameData.MinLineLength)
                    {
                        return;
                    }

                    // Longer drags are scaled back along the same direction to MaxLineLength.
                    // Example: start (0,0) and pointer (6,8) give length 10; with a maximum of 5
                    // the end becomes (3,4).
                    if (FLength > GameData.MaxLineLength)
                    {
                        FPos.x = FStartPos.x + (FPos.x - FStartPos.x) * (GameData.MaxLineLength / FLength);
                        FPos.y = FStartPos.y + (FPos.y - FStartPos.y) * (GameData.MaxLineLength / FLength);
                    }
                    FEndPos = FPos;
                    FPreLine.SetPosition(1, FEndPos);
                }
                break;
            default:
                break;
        }
    }

    private void AddLine(float pLength, float pX, float pY, float pX2, float pY2)
    {
        // Committed lines are parented here and tracked in FGameList, so DelAllGameObject removes
        // them.
        GameObject FObject = (GameObject)Instantiate(LinePrefab);
        FObject.transform.parent = transform;
        Line FLine = FObject.GetComponent<Line>();
        FLine.AddLine(pLength, pX, pY, pX2, pY2, 1);
        AddGameObject(ref FObject);
    }

    private void AddFort(int pDir, int pLife, int pKind, float pTime)
    {
        // Spawns at the prefab's own position and rotation, applies the settings through SetData
        // and starts it with Walk before tracking it.
        GameObject FObject = (GameObject)Instantiate(FortPrefab, FortPrefab.transform.position, FortPrefab.transform.rotation);
        Fort FFort = FObject.GetComponent<Fort>();
        FFort.SetData(pDir, pLife, pKind, pTime);
        FFort.Walk();
        AddGameObject(ref FObject);
    }

    private void AddHero()
    {
        // Claims the next free hero type through GetHero and a random free position through
        // GetHeroPosNum, marks the position taken, then spawns, configures and starts that hero.
        // When all three types are in use, nothing is spawned.
        int Result = GetHero();
        int FPos = GetHeroPosNum();
        if (Result == -1)
        {
            return;
        }

        FIsHeroPosAy[FPos] = true;

        GameObject FObject = (GameObject)Instantiate(HarvestHeroAy[Result], FortPrefab.transform.position, FortPrefab.transform.rotation);
        Hero FHero = FObject.GetComponent<Hero>();
        FHero.SetData(FPos, Result);
        FHero.Walk();
        AddGameObject(ref FObject);

    }

    private void ReSetData()
    {
        // Returns round state to its start: hero types and positions freed, waterfalls destroyed,
        // level 1, score 0 and no live lines. AddScore(0) only refreshes the digits to zeros.
        for (int i = 0; i < FIsHeroAy.Length; i++)
        {
            FIsHeroAy[i] = false;
        }
        for (int i = 0; i < FWaterFallAy.Length; i++)
        {
            if (FWaterFallAy[i])
            {
                Destroy(FWaterFallAy[i]);
            }
        }
        for (int i = 0; i < FIsHeroPosAy.Length; i++)
        {
            FIsHeroPosAy[i] = false;
        }
        FGameLv = 1;
        FScore = 0;
        FNowLineNum = 0;
        AddScore(FScore);

    }

    private void GameOver()
    {
        // Runs once per round, because clearing FIsStart makes Update return early afterwards. It
        // destroys tracked objects, then reports and saves the score for the current kind.
        FIsStart = false;
        DelAllGameObject();

        //score
        switch (GameManager.Instance().GetGameKind())
        {
            case GameData.GameKind.Watering:
                GameManager.Instance().GameEnd(11, FScore);
                GameInfo.Instance().Stage.SaveChallengeStage(1, FScore);
                break;
            case GameData.GameKind.HideWatering:
                // Hidden stages are indexed season*2 for watering and season*2+1 for harvest.
                // Reaching that stage's HIDESTAGE_ADDSCORE threshold reports code 11 with a flag
                // that is true when the stage's IsAddPoint is not yet set; falling short reports
                // 10. IsAddPoint is read before SaveHideStage runs for that index.
                if (FScore >= GameData.HIDESTAGE_ADDSCORE[GameInfo.Instance().GetSelSeason() * 2])
                {
                    GameManager.Instance().GameEnd(11, FScore, !GameInfo.Instance().Stage.HideStageAy[GameInfo.Instance().GetSelSeason() * 2].IsAddPoint);
                }
                else
                {
                    GameManager.Instance().GameEnd(10, FScore);
                }
                GameInfo.Instance().Stage.SaveHideStage(GameInfo.Instance().GetSelSeason() * 2, FScore);
                break;
            case GameData.GameKind.Harvest:
                GameManager.Instance().GameEnd(11, FScore);
                GameInfo.Instance().Stage.SaveChallengeStage(2, FScore);
                break;
            case GameData.GameKind.HideHarvest:
                // Same rule as HideWatering, using the odd index season*2+1.
                if (FScore >= GameData.HIDESTAGE_ADDSCORE[GameInfo.Instance().GetSelSeason() * 2 + 1])
                {
                    GameManager.Instance().GameEnd(11, FScore, !GameInfo.Instance().Stage.HideStageAy[GameInfo.Instance().GetSelSeason() * 2 + 1].IsAddPoint);
                }
                else
                {
                    GameManager.Instance().GameEnd(10, FScore);
                }
                GameInfo.Instance().Stage.SaveHideStage(GameInfo.Instance().GetSelSeason() * 2 + 1, FScore);
                break;
            default:
                break;
        }

    }

    private void ShowWaterFinger(int pNum)
    {
        // Makes exactly pNum distinct water buttons clickable and the rest not, for pNum from 0 to
        // 6. A partial Fisher–Yates shuffle moves a random remaining index into position i on each
        // pass.
        FVCount = 0;
        FVNum = 0;

        int[] FNum = new int[pNum];

        for (int i = 0; i < FVNumAy.Length; i++)
        {
            FVNumAy[i] = i;
        }

        for (int i = 0; i < pNum; i++)
        {
            // Picks from positions i..5 (FVCount equals i here), then swaps the pick into position
            // i. Example with pNum 2: picks 4 then 1 turn {0,1,2,3,4,5} into {4,1,2,3,0,5}, so
            // FNum is {4,1}.
            FVNum = Random.Range(FVCount, 6);

            FNum[i] = FVNumAy[FVNum];
            FVNumAy[FVNum] = FVNumAy[i];
            FVNumAy[i] = FNum[i];
            FVCount++;
        }

        // Positions pNum..5 of FVNumAy hold the indices not picked, so every button is set exactly
        // once.
        for (int i = 0; i < FWaterBtnAy.Length; i++)
        {
            if (i < pNum)
            {
                FWaterBtnAy[FNum[i]].GetComponent<WaterBtn>().SetClick(true);
            }
            else
            {
                FWaterBtnAy[FVNumAy[i]].GetComponent<WaterBtn>().SetClick(false);
            }
        }
    }

    private void ShowTitleScore(int pScore)
    {
        // Writes pScore into the target-score digit sprites, least significant digit first; only
        // the lowest five digits appear. Example: 1234 sets the digits 4, 3, 2, 1, 0.
        FCount = 0;
        FNum = null;

        for (int i = 0; i < FShowScoreAy.Length; i++)
        {
            FCount = pScore % 10;
            FNum = FShowScoreAy[i].GetComponent<Number>();
            FNum.SetNumber(FCount);
            pScore = pScore / 10;
        }
    }

    private void Init() {
        // Resets round state, then shows and hides the pieces for the current game kind and
        // activates the one scene whose index is FSenceNum. The hidden modes keep the selected
        // season as the scene and show that stage's target score; the timed modes pick one of four
        // scenes at random.
        ReSetData();
        int FSenceNum = GameInfo.Instance().GetSelSeason();

        switch (GameManager.Instance().GetGameKind())
        {
            case GameData.GameKind.Watering:
                FSenceNum = Random.Range(0, 4);
                FTitle.transform.Find("CM_UI_modes").GetComponent<PackedSprite>().PlayAnim(0);
                FTitle.transform.Find("Score").Find("ShowScore").gameObject.SetActiveRecursively(false);
                FTitle.transform.Find("LifeBar").gameObject.SetActiveRecursively(true);
                FTitlePos = FTitle.transform.Find("Score").transform.position;
                FTitlePos.x = FTitlePosX[0];
                FTitle.transform.Find("Score").transform.position = FTitlePos;
                // FBucketAy and FWaterBtnAy both hold six entries, so either length bounds these
                // loops.
                for (int i = 0; i < FWaterBtnAy.Length; i++)
                {
                    FBucketAy[i].SetActiveRecursively(false);
                }
                for (int i = 0; i < FWaterBtnAy.Length; i++)
                {
                    FWaterBtnAy[i].GetComponent<WaterBtn>().SetData(i);
                    FWaterBtnAy[i].GetComponent<PackedSprite>().PlayAnim(0);
                }
                // All six slots are in play in Watering.
                for (int i = 0; i < FIsShow.Length; i++)
                {
                    FIsShow[i] = true;
                    
                }
                FCrop.SetActiveRecursively(true);
                for (int i = 0; i < FCropAy.Length; i++)
                {
                    FCropAy[i].GetComponent<PackedSprite>().PlayAnim(0);
                    FCropNumAy[i].SetActiveRecursively(false);
                }
                
                break;
            case GameData.GameKind.HideWatering:
                FTitle.transform.Find("CM_UI_modes").GetComponent<PackedSprite>().PlayAnim(0);
                FTitle.transform.Find("Score").Find("ShowScore").gameObject.SetActiveRecursively(true);
                FTitle.transform.Find("LifeBar").gameObject.SetActiveRecursively(false);
                FTitlePos = FTitle.transform.Find("Score").transform.position;
                FTitlePos.x = FTitlePosX[1];
                FTitle.transform.Find("Score").transform.position = FTitlePos;

                ShowTitleScore(GameData.HIDESTAGE_ADDSCORE[FSenceNum * 2]);

                for (int i = 0; i < FWaterBtnAy.Length; i++)
                {
                    FBucketAy[i].SetActiveRecursively(false);
                }
                for (int i = 0; i < FWaterBtnAy.Length; i++)
                {
                    FWaterBtnAy[i].GetComponent<WaterBtn>().SetData(i);
                    FWaterBtnAy[i].GetComponent<PackedSprite>().PlayAnim(0);
                }
                // Slots must be cleared before SetNumberShow, which only turns slots on.
                for (int i = 0; i < FIsShow.Length; i++)
                {
                    FIsShow[i] = false;

                }
                SetNumberShow();
                // Only revealed slots get a crop, a clickable button and a number display.
                for (int i = 0; i < FCropAy.Length; i++)
                {
                    FCropAy[i].SetActiveRecursively(FIsShow[i]);
                    FWaterBtnAy[i].GetComponent<WaterBtn>().SetClick(FIsShow[i]);
                    if (FIsShow[i])
                    {
                        FCropAy[i].GetComponent<PackedSprite>().PlayAnim(0);
                        FCropNumAy[i].SetActiveRecursively(true);
                        FCropNumAy[i].transform.Find("Num_01").GetComponent<PackedSprite>().PlayAnim(0);
                        FCropNumAy[i].transform.Find("Num_02").GetComponent<PackedSprite>().PlayAnim(3);
                        FWaterBtnAy[i].GetComponent<WaterBtn>().SetShowNum(0, 3);
                    }
                    
                }

                break;
            case GameData.GameKind.Harvest:
                FSenceNum = Random.Range(0, 4);
                FTitle.transform.Find("CM_UI_modes").GetComponent<PackedSprite>().PlayAnim(1);
                FTitle.transform.Find("Score").Find("ShowScore").gameObject.SetActiveRecursively(false);
                FTitle.transform.Find("LifeBar").gameObject.SetActiveRecursively(true);
                FTitlePos = FTitle.transform.Find("Score").transform.position;
                FTitlePos.x = FTitlePosX[0];
                FTitle.transform.Find("Score").transform.position = FTitlePos;

                // Harvest hides the watering pieces and uses buckets for all six slots.
                FWaterTube.SetActiveRecursively(false);
                FWaterSpray.SetActiveRecursively(false);

                for (int i = 0; i < FWaterBtnAy.Length; i++)
                {
                    FWaterBtnAy[i].SetActiveRecursively(false);
                }

                FCrop.SetActiveRecursively(false);

                for (int i = 0; i < FIsShow.Length; i++)
                {
                    FIsShow[i] = true;
                }

                for (int i = 0; i < FWaterBtnAy.Length; i++)
                {
                    FBucketAy[i].SetActiveRecursively(true);
                    FBucketAy[i].GetComponent<Bucket>().SetData(i);
                    FBucketAy[i].GetComponent<Bucket>().SetBucketNum(false, 0, 0);
                }

                break;
            case GameData.GameKind.HideHarvest:
                FTitle.transform.Find("CM_UI_modes").GetComponent<PackedSprite>().PlayAnim(1);
                FTitle.transform.Find("Score").Find("ShowScore").gameObject.SetActiveRecursively(true);
                FTitle.transform.Find("LifeBar").gameObject.SetActiveRecursively(false);
                FTitlePos = FTitle.transform.Find("Score").transform.position;
                FTitlePos.x = FTitlePosX[1];
                FTitle.transform.Find("Score").transform.position = FTitlePos;

                ShowTitleScore(GameData.HIDESTAGE_ADDSCORE[FSenceNum * 2 + 1]);

                FWaterTube.SetActiveRecursively(false);
                FWaterSpray.SetActiveRecursively(false);

                for (int i = 0; i < FWaterBtnAy.Length; i++)
                {
                    FWaterBtnAy[i].SetActiveRecursively(false);
                }

                FCrop.SetActiveRecursively(false);

                // As in HideWatering, slots are cleared first so that buckets appear only for the
                // slots SetNumberShow reveals.
                for (int i = 0; i < FIsShow.Length; i++)
                {
                    FIsShow[i] = false;
                }

                SetNumberShow();

                for (int i = 0; i < FWaterBtnAy.Length; i++){
                    if (FIsShow[i])
                    {
                        FBucketAy[i].SetActiveRecursively(true);
                        FBucketAy[i].GetComponent<Bucket>().SetData(i);
                        FBucketAy[i].GetComponent<Bucket>().SetBucketNum(true, 0, 3);
                    }
                    else
                    {
                        FBucketAy[i].SetActiveRecursively(false);
                    }


                }

                break;
            default:
                break;
        }

        FAddTime.SetActiveRecursively(false);

        for (int i = 0; i < FScenceAy.Length; i++)
        {
            FScenceAy[i].SetActiveRecursively(i == FSenceNum);
        }
    }

    private void SetNumberShow()
    {
        // Turns on FShowNum[season] of the six slots at random by walking the free slots and
        // stopping at the FCount-th one. FCount is drawn from 0 up to 4 - FCount2. Example: with
        // slots 0 and 2 already shown and FCount 1, the loop skips 0, passes 1, skips 2 and turns
        // on 3.
        int FShowCount = FShowNum[GameInfo.Instance().GetSelSeason()];
        FCount2 = 0;

        for (int i = 0; i < FShowCount; i++)
        {
            FCount = Random.Range(0, 5 - FCount2);
            for (int j = 0; j < FIsShow.Length; j++)
            {
                if (FIsShow[j])
                {
                    continue;
                }

                if (FCount > 0)
                {
                    FCount--;
                }
                else
                {
                    FIsShow[j] = true;
                    FCount2++;
                    break;
                }

            }
        }
    }

    
    private void Awake()
    {
        // The latest Awake sets the instance returned by Instance(); Init and StartGame rely on
        // the references built below.
        FInstance = this;
        FTitle = (GameObject)Instantiate(TitlePrefab);
        FTitle.transform.parent = transform;

        FBar = FTitle.transform.Find("LifeBar").Find("UI_Blood_Full").gameObject;
        FAddTime = FTitle.transform.Find("AddTime").gameObject;
        GameObject FBtnPause = FTitle.transform.Find("btn_Pause").gameObject;

        // The pause button calls ClickPause by method name.
        UIButton FButton = FBtnPause.GetComponent<UIButton>();
        FButton.scriptWithMethodToInvoke = this;
        FButton.methodToInvoke = "ClickPause";

        FWaterTube = (GameObject)Instantiate(WaterTubePrefab);
        FWaterTube.transform.parent = transform;
        FWaterSpray = (GameObject)Instantiate(WaterSprayPrefab);
        FWaterSpray.transform.parent = transform;


        FCrop = (GameObject)Instantiate(CropPrefab);
        FCrop.transform.parent = transform;

        FWalls = (GameObject)Instantiate(WallsPrefab);
        FWalls.transform.parent = transform;

        // The preview is a LineRenderer on this object itself, drawn green and 0.05 units wide
        // with a material loaded from Resources.
        FPreLine = gameObject.AddComponent<LineRenderer>();
        FPreLine.transform.parent = transform;
        FPreLine.material = Resources.Load("6.Material/Line", typeof(Material)) as Material;
        FPreLine.SetColors(Color.green, Color.green);
        FPreLine.SetWidth(0.05f, 0.05f);

        // FScoreAy shows the running score, and FShowScoreAy shows the target score in the hidden
        // modes.
        for (int i = 0; i < FScoreAy.Length; i++)
        {
            FScoreAy[i] = FTitle.transform.Find("Score").Find(FScoreNameAy[i]).GetComponent<PackedSprite>();
            FShowScoreAy[i] = FTitle.transform.Find("Score").Find("ShowScore").Find(FScoreNameAy[i]).GetComponent<PackedSprite>();

        }
        for (int i = 0; i < FScenceAy.Length; i++)
        {
            FScenceAy[i] = (GameObject)Instantiate(GameScenesPrefabAy[i], GameScenesPrefabAy[i].transform.position, GameScenesPrefabAy[i].transform.rotation);
            FScenceAy[i].transform.parent = transform;
        }

        for (int i = 0; i < FCropAy.Length; i++)
        {
            FCropAy[i] = FCrop.transform.Find(FCropNameAy[i]).gameObject;
            FCropNumAy[i] = FCropAy[i].transform.Find("ShowNum").gameObject;
        }

        // Water buttons and buckets are placed at the GameData positions for each slot index.
        for (int i = 0; i < WaterBtnPrefabAy.Length; i++)
        {
            FWaterBtnAy[i] = (GameObject)Instantiate(WaterBtnPrefabAy[i], GameData.WateringBtnPosAy[i], WaterBtnPrefabAy[i].transform.rotation);
            FWaterBtnAy[i].transform.parent = transform;
        }

        for (int i = 0; i < FBucketAy.Length; i++)
        {
            FBucketAy[i] = (GameObject)Instantiate(BucketPrefab, GameData.HarvestBucketPosAy[i], BucketPrefab.transform.rotation);
            FBucketAy[i].transform.parent = transform;
        }
    }

    //Update & OnGUI
    private void Update()
    {
        // LoadGame only sets FIsLoad; Init runs on the following Update, and the flag is then
        // cleared.
        if (FIsLoad)
        {
            Init();
            FIsLoad = !FIsLoad;
        }

        if (!FIsStart) return;
        // While the round runs, mouse input and the mode's rules are processed; once FIsEnd is
        // set, Update only waits for FIsWait to clear and then calls GameOver.
        if (!FIsEnd)
        {
            //drawLine
            if (e != null)
            {
                // Takes the event type from the stored GUI event but the pointer position from
                // Input; a press starts a line only when none is being drawn.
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


            switch (GameManager.Instance().GetGameKind())
            {
                // The life bar shows the remaining fraction, and the round ends after a one-second
                // wait when SetLife returns true.
                case GameData.GameKind.Watering://關卡模式-使用者觀看編號，並按下對應水管者
                    FRunTime -= Time.deltaTime;
                    if (FBar.GetComponent<LifeBar>().SetLife(FRunTime / FGameTime))
                    {
                        StartCoroutine(GameEnd(1));
                        return;
                    }

                    // Each time the score exceeds 300 times the level, the level rises by one,
                    // capped at 6. Example: level 1 and score 301 give level 2, and the next rise
                    // needs more than 600.
                    if (FScore > 300 * FGameLv)
                    {
                        if ((FGameLv += 1) > 6)
                        {
                            FGameLv = 6;
                        }
                        
                    }



                    // The cast truncates the remaining seconds, so new clickable buttons appear
                    // when the whole-second count ends in 0, and FIsChk blocks repeats until the
                    // count ends in 9. Example: at 49.7 the count is 49 and the flag clears; at
                    // 40.2 it is 40 and ShowWaterFinger runs once with the current level.
                    if (((int)FRunTime % 10 == 0) && (!FIsChk))
                    {
                        FIsChk = true;
                        ShowWaterFinger(FGameLv);
                    }
                    else if (((int)FRunTime % 10 == 9) && (FIsChk) )
                    {
                        FIsChk = false;
                    }
                    break;
                case GameData.GameKind.HideWatering:
                    // Hidden modes have no countdown here; the round ends once every shown slot is
                    // full, and FIsEnd keeps GameEnd from starting again.
                    if (ChkAllFull())
                    {
                        StartCoroutine(GameEnd(1));
                    }
                    break;
                case GameData.GameKind.Harvest:
                    FRunTime -= Time.deltaTime;
                    if (FBar.GetComponent<LifeBar>().SetLife(FRunTime / FGameTime))
                    {
                        StartCoroutine(GameEnd(1));
                        return;
                    }

                    // Each time the score exceeds 1000 times the level, the level rises and
                    // another hero is added, up to the three hero types; past that, the level is
                    // held at 3. Example: level 1 and score 1001 give level 2 and a second hero.
                    if (FScore > 1000 * FGameLv)
                    {
                        if ((FGameLv += 1) <= FIsHeroAy.Length)
                        {
                            AddHero();
                        }
                        else
                        {
                            FGameLv = FIsHeroAy.Length;
                        }

                    }
                    break;
                case GameData.GameKind.HideHarvest:
                    if (ChkAllFull())
                    {
                        StartCoroutine(GameEnd(1));
                    }
                    break;
                default:
                    break;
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

    private void OnGUI()
    {
        // OnGUI can run several times a frame, so Update sees the last event stored.
        e = Event.current;
    }


    //Public
    public static GameChallenge Instance()
    {
        // Returns null until an instance has run Awake.
        return FInstance;
    }

    public void LoadGame()
    {
        // Defers Init to the next Update.
        FIsLoad = true;
    }

    public void StartGame()
    {
        
        // Init must have run first, since Watering uses the FGameLv it sets. Watering kinds spawn
        // two forts in directions 0 and 1, with a coin flip choosing which one gets the final
        // argument 2; harvest kinds add the first hero. Timed modes use HIDESTAGE_TIME[1] and
        // hidden modes HIDESTAGE_TIME[0].
        FCount = 0;
        FIsStart = true;
        FIsEnd = false;
        int FDirNum = Random.Range(0, 2);


        switch (GameManager.Instance().GetGameKind())
        {
            case GameData.GameKind.Watering:

                if (FDirNum == 0)
                {
                    AddFort(0, 1, 1, 2);
                    AddFort(1, 1, 1, 0);
                }
                else
                {
                    AddFort(0, 1, 1, 0);
                    AddFort(1, 1, 1, 2);
                }
                FGameTime = GameData.HIDESTAGE_TIME[1];
                FRunTime = FGameTime;
                // Shows the first clickable buttons at once instead of waiting for a count ending
                // in 0.
                ShowWaterFinger(FGameLv);
                break;
            case GameData.GameKind.HideWatering:

                if (FDirNum == 0)
                {
                    AddFort(0, 1, 1, 2);
                    AddFort(1, 1, 1, 0);
                }
                else
                {
                    AddFort(0, 1, 1, 0);
                    AddFort(1, 1, 1, 2);
                }                
                FGameTime = GameData.HIDESTAGE_TIME[0];
                FRunTime = FGameTime;
                break;
            case GameData.GameKind.Harvest:
                AddHero();
                FGameTime = GameData.HIDESTAGE_TIME[1];
                FRunTime = FGameTime;

                break;
            case GameData.GameKind.HideHarvest:
                AddHero();
                FGameTime = GameData.HIDESTAGE_TIME[0];
                FRunTime = FGameTime;
                break;
            default:
                break;
        }

        

    }

    public void AddGameObject(ref GameObject pObj)
    {
        // Parents the object here and tracks it; it stays in FGameList until DelGameObject or
        // DelAllGameObject.
        pObj.transform.parent = transform;

        FGameList.Add(pObj);
    }

    public void DelGameObject(GameObject pObj)
    {
        // Removes the object from tracking before destroying it.
        FGameList.Remove(pObj);
        Destroy(pObj);
    }

    public void DelLine()
    {
        // Lowers the live line count, which lets DrawLine commit another line.
        FNowLineNum--;
    }

    public void DelAllGameObject()
    {
        // Destroys every tracked object and cancels any line being drawn. The live line count is
        // not reset here; ReSetData does that.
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

    public void AddWaterFall(int pKind)
    {
        // Creates the slot's waterfall on first use, or reuses it and replays its named
        // animations. Unity's null check treats a destroyed object as null, so a waterfall
        // destroyed by DelAllGameObject or ReSetData is rebuilt here. The sound id goes straight
        // to SetAudio.
        GameManager.Instance().SetAudio("6038");
        if (FWaterFallAy[pKind] == null)
        {
            FWaterFallAy[pKind] = (GameObject)Instantiate(WaterFallPrefab);
            FWaterFallAy[pKind].transform.parent = transform;
            FWaterFallAy[pKind].transform.position = GameData.WaterFallPosAy[pKind];
            FWaterFallAy[pKind].GetComponent<WaterFall>().SetKind(pKind);
            AddGameObject(ref FWaterFallAy[pKind]);
        }
        else
        {
            FWaterFallAy[pKind].GetComponent<WaterFall>().SetKind(pKind);
            for (int i = 0; i < FAniNameAy.Length; i++)
            {
                FWaterFallAy[pKind].transform.Find(FAniNameAy[i]).GetComponent<Animation>().Play();
            }
        }
    }
    public void AddScore(int pScore)
    {
        // Adds pScore, which may be negative, to the running total, clamps the total at 0 and
        // writes its lowest five digits, ones digit first. Example: a total of 40 plus -55 becomes
        // 0.
        pScore = FScore += pScore;
        if (pScore < 0)
        {
            pScore = FScore = 0;
        }
        FCount = 0;
        FNum = null;

        for (int i = 0; i < FScoreAy.Length; i++)
        {
            FCount = pScore % 10;
            FNum = FScoreAy[i].GetComponent<Number>();
            FNum.SetNumber(FCount);
            pScore = pScore / 10;
        }
    }

    public void CropUp(int pKind)
    {
        // Switches the crop sprite to animation 1; in HideWatering the first number display also
        // shows the button's catch count as its frame index.
        FCropAy[pKind].GetComponent<PackedSprite>().PlayAnim(1);
        if (GameManager.Instance().GetGameKind() == GameData.GameKind.HideWatering)
        {
            FCropNumAy[pKind].transform.Find("Num_01").GetComponent<PackedSprite>().PlayAnim(FWaterBtnAy[pKind].GetComponent<WaterBtn>().GetCatchNum());
        }
    }

    public void ClickPause()
    {
        // GamePause's result picks the message. BroadcastMessage reaches this object and every
        // child, including all objects parented here by AddGameObject.
        if (GameManager.Instance().GamePause())
        {
            gameObject.BroadcastMessage("PauseAnim");
        }
        else
        {
            gameObject.BroadcastMessage("UnpauseAnim");
        }
    }

    public void ReTry()
    {
        // Clears spawned objects, resets and lays out the scene, then starts a new round at once;
        // this order matters because StartGame needs the state Init sets.
        DelAllGameObject();
        Init();
        StartGame();
    }

    public int GetHero()
    {
        // Claims and returns the lowest unused hero type, or -1 when all three are taken; the
        // claim lasts until ReSetData.
        for (int i = 0; i < FIsHeroAy.Length; i++)
        {
            if (!FIsHeroAy[i])
            {
                FIsHeroAy[i] = true;
                return i;
            }
        }
        return -1;
    }

    public int GetWScore(int pKind)
    {
        // Reads the score held by the water button in slot pKind.
        return FWaterBtnAy[pKind].GetComponent<WaterBtn>().GetScore();
    }
}
