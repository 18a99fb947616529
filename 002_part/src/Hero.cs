/*
 * Runs a hero sprite that, while IDLE, waits a random time and then attacks by spawning a crop
 * bomb fired in its facing direction. Walk builds a runtime AnimationClip that moves the hero in a
 * straight line from HeroStrPosAy to HeroEndPosAy. An animation event at the end calls WalkEnd to
 * enter IDLE. The PackedSprite completion delegate, ActEnd, decides whether another throw follows
 * or the hero goes back to IDLE. SetData must run before Walk so FPos and the facing are set.
 */
using UnityEngine;

public class Hero : MonoBehaviour
{
  private const string WALK_CLIP = "HeroWalk";

  private int FPos;
  /// <summary>
  /// -1 until SetData runs, so the first SetDir always applies. 1 leaves the sprite unrotated; any
  /// other value turns it 180° around y.
  /// </summary>
  private int FDir = -1;
  /// <summary>
  /// Throws left in the current attack. Update sets it to 1, so ActEnd's decrement reaches 0 and
  /// each attack throws one crop.
  /// </summary>
  private int FNum = -1;

  /// <summary>
  /// Scratch buffer for GetPos, sized to the attack position table.
  /// </summary>
  private int[] mNumAy = new int[GameData.MonsterAckPosAy.Length];

  private float FActTime;
  private float FRunTime;
  private Vector3 FStartPos;
  private Vector3 FEndPos;
  private Animation FAni;
  private GameObject FBombPrefab;
  private PackedSprite FPackedSprite;
  private GameData.ActStatus FStatus;

  //---------------------------------------------------------------------------------------------------
  private void AddCrop()
  {
    Bomb SBomb = null;
    GameObject FObj = null;

    Vector3 SPos = transform.position;
    // The crop spawns one unit above the hero.
    SPos.y += 1.0f;
    FObj = (GameObject)Instantiate(FBombPrefab, SPos, transform.rotation);
    SBomb = FObj.GetComponent<Bomb>();
    SBomb.Fire(FDir, 2);

    GameChallenge.Instance().AddGameObject(ref FObj);
  }

  //---------------------------------------------------------------------------------------------------
  private void WalkEnd()
  {
    SetActStatus(GameData.ActStatus.IDLE);
    FPackedSprite.StopAnim();
  }

  //---------------------------------------------------------------------------------------------------
  private void ActEnd(SpriteBase sprite)
  {
    // Resets the sprite to clip 0 before deciding on another throw.
    FPackedSprite.PlayAnim(0);
    FPackedSprite.StopAnim();
    if (--FNum > 0)
    {
      FPackedSprite.PlayAnim(1);
      AddCrop();
    }
    else
      SetActStatus(GameData.ActStatus.IDLE);
  }
  
  //---------------------------------------------------------------------------------------------------
  private void SetDir(int pKind)
  {
    if (FDir == pKind)
      return;

    FDir = pKind;

    if (FDir != 1)
      gameObject.transform.rotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
    else
      gameObject.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
  }

  //---------------------------------------------------------------------------------------------------
  private int GetPos()
  {
    float FPosX = transform.position.x;
    int r = 0;

    for (int i = 0; i < GameData.MonsterAckPosAy.Length; i++)
    {
      mNumAy[i] = 0;
      // Collects the indexes of attack positions whose x differs from the hero's, then picks one
      // at random. If all match, r stays 0, Random.Range(0, 0) returns 0 and the result is 0.
      if (FPosX != GameData.MonsterAckPosAy[i].x)
      {
        mNumAy[r] = i;
        r++;
      }
    }

    return mNumAy[Random.Range(0, r)];
  }

  //---------------------------------------------------------------------------------------------------
  private void Awake()
  {
    FStatus = GameData.ActStatus.STOP;
    gameObject.tag = "Hero";
    gameObject.layer = 15;
    
    // Legacy Animation component that Walk uses to play its generated clip.
    FAni = gameObject.AddComponent<Animation>();
    FAni.transform.parent = transform;
    FBombPrefab = (GameObject)Resources.Load("1.Prefabs/Scenes/Harvest/HarvestCrop", typeof(GameObject));

    FPackedSprite = GetComponent<PackedSprite>();
    FPackedSprite.SetAnimCompleteDelegate(ActEnd);
  }

  //---------------------------------------------------------------------------------------------------
  void Update()
  {
    switch (FStatus)
    {
      case GameData.ActStatus.IDLE:
        // The first wait is 0–1 s from SetData; after each attack it is 1.5–2 s.
        if (FRunTime > FActTime)
        {
          FNum = 1;
          FRunTime = 0.0f;
          FActTime = Random.Range(1.5f, 2.0f);
          SetActStatus(GameData.ActStatus.ATTACK);
        }
        else
          FRunTime += Time.deltaTime;
        break;
    }
  }

  //---------------------------------------------------------------------------------------------------
  public void SetData(int pPos, int pKind)
  {
    FPos = pPos;
    // For non-negative pPos, pPos % 2 gives facing 0 or 1, which also indexes FortStrPosAy.
    SetDir(pPos % 2);
    gameObject.transform.position = GameData.FortStrPosAy[FDir];
    FActTime = Random.Range(0.0f, 1.0f);
  }

  //---------------------------------------------------------------------------------------------------
  public void SetActStatusTo(GameData.ActStatus pStatusFrom, GameData.ActStatus pStatusTo)
  {
    if (FStatus == pStatusFrom)
      SetActStatus(pStatusTo);
  }
  
  //---------------------------------------------------------------------------------------------------
  public void SetActStatus(GameData.ActStatus pActStatus)
  {
    // A request for the current state is ignored, so setting ATTACK twice does not spawn a second
    // crop.
    if (FStatus == pActStatus)
      return;

    FStatus = pActStatus;
    switch (FStatus)
    {
      case GameData.ActStatus.IDLE:
        break;
      case GameData.ActStatus.WALK:
        FPackedSprite.PlayAnim(0);
        break;
      case GameData.ActStatus.ATTACK:
        FPackedSprite.PlayAnim(1);
        AddCrop();
        break;
      case GameData.ActStatus.DAMAGE:
        break;
      case GameData.ActStatus.DEATH:
        break;
    }
  }

  //---------------------------------------------------------------------------------------------------
  public void Walk()
  {
    float FTime = 0.0f;
    AnimationClip FClip = null;
    AnimationCurve FCurveX = null, FCurveY = null, FCurveZ = null;
    AnimationEvent FAE = null;

    // Sets FStatus directly rather than through SetActStatus, so PlayAnim(0) is not called here.
    FStatus = GameData.ActStatus.WALK;
    // Any earlier walk clip is removed before a new one is added under the same name.
    if (FAni.GetClip(WALK_CLIP))
      FAni.RemoveClip(WALK_CLIP);

    FClip = new AnimationClip();
    FClip.ClearCurves();

    FStartPos = GameData.HeroStrPosAy[FPos];
    FEndPos = GameData.HeroEndPosAy[FPos];

    // Duration in seconds equals the straight-line distance. For example, (0,0) to (3,4) takes 5
    // s, and WalkEnd fires at that same time.
    FTime = Mathf.Sqrt(Mathf.Pow(FStartPos.x - FEndPos.x, 2) + Mathf.Pow(FStartPos.y - FEndPos.y, 2)) * 100 / 100;
    FCurveX = AnimationCurve.Linear(0, FStartPos.x, FTime, FEndPos.x);
    FCurveY = AnimationCurve.Linear(0, FStartPos.y, FTime, FEndPos.y);
    FCurveZ = AnimationCurve.Linear(0, GameData.GAME_Z, FTime, GameData.GAME_Z);

    FAE = new AnimationEvent();
    FAE.functionName = "WalkEnd";
    FAE.time = FTime;
    FClip.AddEvent(FAE);

    // The empty path makes the curves drive this object's own localPosition; z is held at GAME_Z.
    FClip.SetCurve("", typeof(Transform), "localPosition.x", FCurveX);
    FClip.SetCurve("", typeof(Transform), "localPosition.y", FCurveY);
    FClip.SetCurve("", typeof(Transform), "localPosition.z", FCurveZ);

    FAni.AddClip(FClip, WALK_CLIP);
    FAni.Play(WALK_CLIP);
  }

  //---------------------------------------------------------------------------------------------------
  public GameData.ActStatus GetStatus()
  {
    return FStatus;
  }
}
