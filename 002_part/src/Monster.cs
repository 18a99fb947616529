/*
 * Runs one monster or boss as a status machine driven by animation clips built at runtime. SetData
 * picks the data row and the kind's collider, effects and life bar. Walk() then builds a clip that
 * slides the object between table slots, and Unity's animation events call WalkEnd, SkillEnd and
 * DeathEnd by name when clips finish. Update advances timers per status: kinds 0–3 drop rocks and
 * use small skills, while kinds 10–13 start multi-step skills as their life crosses thresholds
 * checked in SetActStatus. FTime, FActTime, FNum, FDir and FPos are shared by all these methods,
 * and SetData must run after Awake and before Walk().
 */
#region Header
using UnityEngine;
using System.Collections;
#endregion
#region Monster
public class Monster : MonoBehaviour {
    #region Field
    //애니메이션 클립 Walk
    const string WALK_CLIP = "MonsterWalk";
    /// <summary>
    /// Each event string must equal the name of a callback method below (WalkEnd, DeathEnd,
    /// SkillEnd), because Unity finds and invokes that method by name when a clip reaches the event
    /// time; renaming a method silently stops the callback.
    /// </summary>
    const string WALK_EVENT = "WalkEnd";
    const string DEATH_CLIP = "MonsterDeath";
    const string DEATH_EVENT = "DeathEnd";
    const string SKILL_CLIP = "MonsterSkill";
    const string SKILL_EVENT = "SkillEnd";
    
    //보스패턴 체크용
    bool FUseSkill;
    /// <summary>
    /// FSkillEnd is set once the kind 10 return jump has started, so the timer branch in Update
    /// cannot start it a second time; FUseSkill, set on entering SKILL, makes the first Update of a
    /// skill run its setup step.
    /// </summary>
    bool FSkillEnd;
    /// <summary>
    /// For kind 3, FIsBack marks the walk back to the start slot; for kind 12, it marks the wait
    /// after a skill, counted down with FBossTime in the IDLE case.
    /// </summary>
    bool FIsBack;
    
    //이동방향체크, 출발좌표체크, 종류체크
    int FDir, FPos, FKind;
    
    //랜덤 고비용 체크
    int FRePos, FNum, FValue;

    //보스 스킬 종류
    int FSkillKind;

    // 보스 스킬 체크용
    float FBossTime;

    // 몬스터 동작 대기 시간
    float FActTime;
    /// <summary>
    /// FTime accumulates Time.deltaTime and is compared with FActTime in IDLE and SKILL; the strict
    /// "&gt;" test means the action fires on the first frame after FTime passes FActTime.
    /// </summary>
    float FTime;
    /// <summary>
    /// Kind 3 countdown: WalkEnd sets it to 10 seconds, and Update starts the walk back once it
    /// drops below zero.
    /// </summary>
    float FReWalkTime;

    // 출발 좌표, 도달 좌표, 스킬 이팩트 좌표
    Vector3 FStartPos, FEndPos, FSkillPos;
    
    // 락 프리팹 명, 스킬 이팩트 오브젝트, 라이프 삭감 바, 해당 몬스터 에니매이션
    string[] FRockNameAy = { "Rock1", "Rock2", "Rock3", "Rock4" };
    /// <summary>
    /// FSkillObj holds the current effect child: "VFX_Trans" for kind 11 from SetData; for kinds 10
    /// and 12, SkillEnd looks it up again each time.
    /// </summary>
    GameObject FSkillObj, FLifeBar;
    /// <summary>
    /// Indexed by the selected season in AddRock, so the season value has to stay within 0–3; Awake
    /// fills the array in the same order as FRockNameAy.
    /// </summary>
    GameObject[] FRockPrefabAy = new GameObject[4];
    Animation FAni;
    SphereCollider FSC;
    /// <summary>
    /// FRB is created only in SetData for kind 10; the code that touches it (SkillEnd for kind 10
    /// and BossSkill1) relies on that kind.
    /// </summary>
    Rigidbody FRB;
    
    // 보스 색상
    Color FColor = Color.white;
    
    // 몬스터 상태 정보
    GameData.ActStatus FStatus;
    /// <summary>
    /// PlayAnim indexes used here: Walk plays 0, ATTACK 1, DAMAGE and DEATH 2, and SKILL 3.
    /// </summary>
    PackedSprite FPackedSprite;
    /// <summary>
    /// Created only for kind 12: a two-point line whose point 0 is the start of a move and whose
    /// point 1 follows the current position each frame.
    /// </summary>
    LineRenderer FPreLine;
    
    // 몬스터 데이터
    public GameData.MonsterData Data;
    #endregion
    /// <summary>
    /// Spawns rocks at an offset from the monster, using the current season's prefab. Kinds 0–3
    /// spawn one rock and play a sound, and bosses spawn Data.Power rocks at one spot. Each rock
    /// gets the season and a direction through Rock.SetData.
    /// </summary>
    void AddRock() {
        int lCount = 1;
        int lDir = FDir;
        // Used directly as the index into FRockPrefabAy below.
        int lSelSeason = GameInfo.Instance().GetSelSeason();
        
        // 낙석 생성 좌표 설정 후 오디오 재생
        Vector3 lPos = transform.position;
        switch (FKind) {
            case 0 :
                lPos.y += 0.5f;
                GameManager.Instance().SetAudio("6051");
                break;
            case 1 :
                lPos.y += 0.5f;
                GameManager.Instance().SetAudio("6051");
                break;
            case 2 :
                lPos.y += 0.5f;
                GameManager.Instance().SetAudio("6051");
                break;
            case 3 :
                lPos.y += 0.5f;
                GameManager.Instance().SetAudio("6051");
                break;
            case 10 :
                // While kind 10 is in SKILL, rocks drop from below the boss with direction 3
                // instead of FDir.
                if (FStatus == GameData.ActStatus.SKILL) {
                    lPos.y--;
                    lDir = 3;
                }
                else {
                    lPos.y++;
                }
                // All Data.Power rocks start at the same lPos; for example, with Power 3 the loop
                // spawns three rocks on one point.
                lCount = Data.Power;
                break;
            case 11 :
                lPos.y++;
                lCount = Data.Power;
                break;
            case 12 :
                // Offsets toward the facing side: FDir 0 gives x + 0.5, and 1 gives x − 0.5.
                if (FDir == 0) {
                    lPos.x += 0.5f;
                }
                else {
                    lPos.x -= 0.5f;
                }
                lPos.y -= 0.5f;
                lCount = Data.Power;
                break;
            case 13 :
                lPos.y++;
                lCount = Data.Power;
                break;
            // Any other kind gets the normal offset and one rock, with no sound.
            default :
                lPos.y += 0.5f;
                break;
        }
        
        // 낙석 생성
        for (int i = 0; i <lCount; i++) {
            GameObject lPrefab = (GameObject)Instantiate(FRockPrefabAy[lSelSeason], lPos, transform.rotation);
            Rock lRock = lPrefab.GetComponent<Rock>();
            lRock.SetData(lSelSeason, lDir);
            GameControl.Instance().AddGameObject(ref lPrefab);
        }
    }
    
    /// <summary>
    /// Called by the WALK_CLIP event when a move ends. Kind 3 either finishes its walk back and is
    /// removed, or arms its return timer. Outside SKILL the monster goes IDLE. During a kind 12
    /// skill, the FNum count decides whether another dash follows or the skill ends.
    /// </summary>
    void WalkEnd() {
        // 참새 예외 처리
        if (FKind == 3) {
            if (FIsBack) {
                GameControl.Instance().DelMonster(false, false, FPos, 0, transform.position);
                // DEATH starts the fade clip, whose event later calls DeathEnd to remove the
                // object.
                SetActStatus(GameData.ActStatus.DEATH);
                return;
            }
            else {
                // Update counts this down only while kind 3 is not in WALK, DEATH or STOP.
                FReWalkTime = 10;
            }
        }
        
        // 몬스터 일반 동작이 끝났을 경우
        if (FStatus != GameData.ActStatus.SKILL) {
            FPackedSprite.StopAnim();
            // Layer 14 is the value restored after states that move the object to the Default
            // layer or layer 22.
            gameObject.layer = 14;
            SetActStatus(GameData.ActStatus.IDLE);
        }
        
        // 몬스터가 스킬 동작시 예외 처리
        if (FStatus == GameData.ActStatus.SKILL) {
            // 여우 보스는 스킬 사용시 계속해서 이동
            if (FKind == 12) {
                // BossSkill3(1) sets FNum to 1. At the first walk end, --FNum gives 0, so a second
                // dash follows after 0.5 s; at the next walk end it gives −1, so SkillEnd runs.
                // That makes two moves per skill.
                if ((--FNum) >= 0) {
                    StartCoroutine(WaitAndSkill(0.5f));
                }
                else {
                    SkillEnd();
                }
            }
        }
    }
    
    /// <summary>
    /// Called by the DEATH_CLIP event one second into the fade.
    /// </summary>
    void DeathEnd() {
        GameControl.Instance().DelGameObject(gameObject);
    }
    
    /// <summary>
    /// Undoes each kind's skill changes, then resets the sprite and returns to IDLE. Kind 10 runs
    /// twice per skill: after the outward jump (FSkillKind 1) it plays the smoke effect and returns
    /// early, and after the return jump (FSkillKind 2) it restores collisions.
    /// </summary>
    void SkillEnd() {
        switch (FKind) {
            case 0 :
                break;
            case 1 :
                break;
            case 10 :
                // 다람쥐 보스는 도토리 굴러가는 이팩트를 찾아 이동시킴
                if (FSkillKind == 1) {
                    FSkillObj = transform.Find("VFX_Smoky").gameObject;
                    
                    // 도토리 이팩트는 오브젝트 풀에서 빌려 사용 => 좌표 이동
                    FSkillPos = transform.position;
                    FSkillPos.x -= 0.16f;
                    FSkillPos.y -= 0.86f;
                    FSkillPos.z -= 0.1f;
                    FSkillObj.transform.position = FSkillPos;
                    FSkillObj.GetComponent<PackedSprite>().Hide(false);
                    FSkillObj.GetComponent<PackedSprite>().PlayAnim(0);
                    GameControl.Instance().KillAllCrop(1);
                    iPhoneUtils.Vibrate();
                    // The early return keeps the status SKILL, so Update's kind 10 branch can
                    // start the return jump; that jump's event calls SkillEnd again with
                    // FSkillKind 2.
                    return;
                }
                // 착지 후 충돌 처리 복구
                else if (FSkillKind == 2) {
                    if (FDir == 0) {
                        // The collider's transform is this object's own transform, so this turns
                        // the whole monster back to its facing; the life bar is then set to 0 so
                        // it stays unmirrored.
                        gameObject.collider.transform.rotation = Quaternion.Euler(0, 180.0f, 0);
                        FLifeBar.transform.rotation = Quaternion.Euler(0, 0, 0);
                    }
                    else {
                        gameObject.collider.transform.rotation = Quaternion.Euler(0, 0.0f, 0);
                        FLifeBar.transform.rotation = Quaternion.Euler(0, 0, 0);
                    }
                    // Restores the radius from SetData and undoes the 0.1 radius and lowered
                    // center set on entering SKILL, then turns back on the collisions that
                    // BossSkill1(2) turned off.
                    FSC.radius = 0.9f;
                    FSC.center = Vector3.zero;
                    FRB.detectCollisions = true;
                }
                break;
            case 11 :
                // Returns kind 11 to full opacity after BossSkill2(1) made it half transparent.
                FColor.a = 1.0f;
                FPackedSprite.SetColor(FColor);
                FSkillObj.SetActiveRecursively(false);
                break;
            case 12 :
                // 여우 보스는 숲 이팩트를 찾아 이동시킴
                FSkillObj = transform.Find("VFX_leaf").gameObject;
                
                // 숲 이팩트는 오브젝트 풀에서 빌려 사용 => 좌표 이동
                FSkillPos = transform.position;
                FSkillPos.x = FSkillPos.x;
                FSkillPos.y = FSkillPos.y;
                FSkillPos.z -= 0.1f;
                FSkillObj.transform.position = FSkillPos;
                
                FSkillObj.GetComponent<PackedSprite>().Hide(false);
                FSkillObj.GetComponent<PackedSprite>().PlayAnim(0);
                // Starts a 3-second wait handled in Update's IDLE case, which then restores layer
                // 14 and hides the leaf effect; that is why layer 14 is skipped for kind 12 below.
                FIsBack = true;
                FBossTime = 3;
                break;
            case 13 :
                transform.Find("VFX_Bear").gameObject.SetActiveRecursively(false);
                break;
        }
        // 몬스터가 스킬 동작시 예외 처리
        FPackedSprite.PlayAnim(0);
        FPackedSprite.StopAnim();
        // Entering IDLE also resets FTime to 0 and FActTime to Data.ActTime.
        SetActStatus(GameData.ActStatus.IDLE);
        if (FKind != 12) {
            gameObject.layer = 14;
        }
    }
    
    /// <summary>
    /// Umbrella skill for kinds 0 and 1: with FActTime 0.5, Update's SKILL branch calls SkillEnd
    /// about half a second later. The use is counted in the stage's social data.
    /// </summary>
    void MonsterSkill() {
        FTime = 0;
        FActTime = 0.5f;
        GameInfo.Instance().Stage.GameSocialData.UmbrellaNum++;
        transform.Find("Umbrella").GetComponent<PackedSprite>().Hide(false);
        transform.Find("Umbrella").GetComponent<PackedSprite>().PlayAnim(0);
    }
    
    /// <summary>
    /// Builds a 3-second jump clip for kind 10 and fires SkillEnd at its end. pKind 1 jumps from
    /// the current slot to a fixed point and picks a return slot on the other side. pKind 2 jumps
    /// from wherever the boss is to that slot, with collisions off.
    /// </summary>
    void BossSkill1 (int pKind) {
        float lTime = 3.0f;
        
        // 다람쥐 보스 애니매이션 생성
        AnimationClip lClip = null;
        AnimationCurve lCurX = null, lCurY = null, lCurZ = null;
        AnimationEvent lEvent = null;
        
        // 애니메이션 삭제
        if (FAni.GetClip(SKILL_CLIP) != null) {
            FAni.RemoveClip(SKILL_CLIP);
        }
        
        lClip = new AnimationClip();
        lClip.ClearCurves();
        
        FSkillKind = pKind;
        switch (pKind) {
            case 1 :
                // 도토리 점프
                if (FDir == 0) {
                    // Random.Range(0, 3) gives 0–2, so FDir 0 picks slot 1, 3 or 5 and FDir 1
                    // picks 0, 2 or 4. Slot parity matches the flipped FDir, as in SetData's FPos
                    // % 2.
                    FRePos = Random.Range(0, 3) * 2 + 1;
                    FDir = 1;
                }
                else {
                    FRePos = Random.Range(0, 3) * 2;
                    FDir = 0;
                }
                // The row is FKind − 10, so kind 10 reads row 0; FPos is still the old slot here,
                // since it is overwritten below.
                FStartPos = GameData.BossEndPosAy[FKind - 10, FPos];
                FEndPos = new Vector3(0, -2.68f, GameData.GAME_Z);
                break;
            case 2 :
                // 충돌 무시 후 원래 자리로 복귀
                FRB.detectCollisions = false;
                
                FStartPos = transform.position;
                FEndPos = GameData.BossEndPosAy[FKind - 10, FRePos];
                break;
        }
        
        // In both cases FPos becomes the return slot, even though for pKind 1 the boss only
        // reaches it after the second jump.
        FPos = FRePos;
        lCurX = AnimationCurve.Linear(0, FStartPos.x, lTime, FEndPos.x);
        lCurY = AnimationCurve.EaseInOut(0.0f, FStartPos.y, lTime, FEndPos.y);
        
        // 다람쥐 보스의 경우 도토리 점프
        lCurY.AddKey(new Keyframe(lTime / 2, Mathf.Max(FStartPos.y, FEndPos.y) + 2.0f));
        lCurZ = AnimationCurve.Linear(0, FStartPos.z, lTime, FEndPos.z);
        // An empty path with Transform animates this object's own local position.
        lClip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", lCurX);
        lClip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", lCurY);
        lClip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", lCurZ);
        lEvent = new AnimationEvent();
        lEvent.functionName = SKILL_EVENT;
        lEvent.time = lTime;
        lClip.AddEvent(lEvent);
        FAni.AddClip(lClip, SKILL_CLIP);
        FAni.Play(SKILL_CLIP);
    }
    
    /// <summary>
    /// Kind 11 skill steps. pKind 1 starts the skill with FNum 4, half opacity and the effect
    /// shown. pKind 2 teleports to a random slot on the other side, flips FDir and turns the object
    /// to match.
    /// </summary>
    void BossSkill2 (int pKind) {
        switch (pKind) {
            case 1 :
                // 스킬 사용시 투명해짐
                FNum = 4;
                FColor.a = 0.5f;
                FPackedSprite.SetColor(FColor);
                FSkillObj.SetActiveRecursively(true);
                break;
            case 2 :
                if (FDir == 0) {
                    FRePos = Random.Range(0, 3) * 2 + 1;
                    transform.position = GameData.BossEndPosAy[FKind - 10, FRePos];
                    FDir = 1;
                    // FDir 1 faces 0° and FDir 0 faces 180°; the life bar is kept at 0 so its
                    // display is not mirrored.
                    transform.rotation = Quaternion.Euler(0, 0, 0);
                    FLifeBar.transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                else {
                    FRePos = Random.Range(0, 3) * 2;
                    transform.position = GameData.BossEndPosAy[FKind - 10, FRePos];
                    FDir = 0;
                    transform.rotation = Quaternion.Euler(0, 180.0f, 0);
                    FLifeBar.transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                break;
        }
    }
    
    /// <summary>
    /// Kind 12 skill steps, using row 2 (kind 12 − 10) of the tables. pKind 1 walks for 1 s to the
    /// start slot on the current side. pKind 2 switches sides, snaps to that side's start and
    /// dashes for 1 s to a random end slot.
    /// </summary>
    void BossSkill3 (int pKind) {
        switch (pKind) {
            case 1 :
                // 여우 보스 이동, 사용
                FNum = 1;
                FStartPos = transform.position;
                FEndPos = GameData.BossStrPosAy[2, FDir];
                Walk(FStartPos, FEndPos, 1.0f);
                break;
            case 2 :
                if (FDir == 0) {
                    FDir = 1;
                    // Collider and life bar rotations follow the new FDir, as in BossSkill2.
                    FStartPos = transform.position = GameData.BossStrPosAy[2, FDir];
                    gameObject.collider.transform.rotation = Quaternion.Euler(0, 0, 0);
                    FLifeBar.transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                else {
                    FDir = 0;
                    FStartPos = transform.position = GameData.BossStrPosAy[2, FDir];
                    gameObject.collider.transform.rotation = Quaternion.Euler(0, 180.0f, 0);
                    FLifeBar.transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                // Random.Range(0, 3) * 2 + FDir gives even slots for FDir 0 and odd slots for FDir
                // 1, keeping the parity rule.
                FEndPos = GameData.BossEndPosAy[2, Random.Range(0, 3) * 2 + FDir];
                // Update moves point 1 to the current position each frame, so the line trails the
                // dash from here.
                FPreLine.SetPosition(0, FStartPos);
                Walk(FStartPos, FEndPos, 1.0f);
                break;
        }
    }
    
    /// <summary>
    /// Kind 13 skill steps, in the same pattern as BossSkill2: pKind 1 sets FNum 4 and shows the
    /// bear effect instead of fading; pKind 2 teleports to the other side and flips facing.
    /// </summary>
    void BossSkill4 (int pKind) {
        switch (pKind) {
            case 1 :
                // 곰 보스 체력 감소시 요리 불능
                FNum = 4;
                transform.Find("VFX_Bear").gameObject.SetActiveRecursively(true);
                break;
            case 2 :
                if (FDir == 0) {
                    FRePos = Random.Range(0, 3) * 2 + 1;
                    transform.position = GameData.BossEndPosAy[FKind - 10, FRePos];
                    FDir = 1;
                    transform.rotation = Quaternion.Euler(0, 0, 0);
                    FLifeBar.transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                else {
                    FRePos = Random.Range(0, 3) * 2;
                    transform.position = GameData.BossEndPosAy[FKind - 10, FRePos];
                    FDir = 0;
                    transform.rotation = Quaternion.Euler(0, 180.0f, 0);
                    FLifeBar.transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                break;
        }
    }
    #region Main Method
    // 몬스터 생성시 기본 오브젝트와 에니매이션 초기화
    void Awake() {
        // Update has no STOP case, so the monster stays still until SetData and Walk() run.
        FStatus = GameData.ActStatus.STOP;
        gameObject.tag = "Monster";
                
        FSC = gameObject.AddComponent<SphereCollider>();
        // The trigger collider reports overlaps without a physical push.
        FSC.isTrigger = true;
        FSC.transform.parent = transform;
        
        FAni = gameObject.AddComponent<Animation>();
        FAni.transform.parent = transform;

        for (int i = 0; i < FRockPrefabAy.Length; i++) {
            // Loads the four rock prefabs by name from Resources, in the same order as
            // FRockNameAy.
            FRockPrefabAy[i] = Resources.Load("1.Prefabs/Scenes/Obj/Rock/" + FRockNameAy[i], typeof(GameObject)) as GameObject;
        }
        // PackedSprite must already be on the prefab; it is fetched here, not added.
        FPackedSprite = GetComponent<PackedSprite>();
    }
    
    /// <summary>
    /// Per-frame state machine. Kind 3 first runs its return timer (held while stopped), then the
    /// current status is handled.
    /// </summary>
    void Update () {
        // 참새 이동
        if ((FKind == 3) && (FStatus != GameData.ActStatus.WALK) && (FStatus != GameData.ActStatus.DEATH) && (FStatus != GameData.ActStatus.STOP)) {
            // The countdown also runs while the default FReWalkTime is 0, before WalkEnd has set
            // it to 10.
            if (FReWalkTime >= 0) {
                FReWalkTime -= Time.deltaTime;
            }
            else if ((!FIsBack) && (FReWalkTime < 0)) {
                // Runs once: FIsBack stops this branch from firing again.
                FReWalkTime = 0;
                FIsBack = true;
                if (FDir == 1) {
                    gameObject.collider.transform.rotation = Quaternion.Euler(0, 180.0f, 0);
                }
                else {
                    gameObject.collider.transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                // The Default layer and the flipped facing last through the walk back; the
                // reversed table lookups make it go from end slot to start slot in 3 s.
                gameObject.layer = LayerMask.NameToLayer("Default");
                Walk(GameData.MonsterEndPosAy[FKind, FPos], GameData.MonsterStrPosAy[FKind, FPos], 3.0f);
                // Walk keeps SKILL if the monster was in it, so this line forces WALK, letting
                // WalkEnd take the removal branch.
                FStatus = GameData.ActStatus.WALK;
            }
        }
        
        // 몬스터 상태별 업데이트 메서드
        switch (FStatus) {
            case GameData.ActStatus.IDLE :
                // 몬스터 기본 상태, 일반 몬스터는 공격, 보스 몬스터는 대기
                if (FTime > FActTime) {
                    FTime = 0;
                    SetActStatus(GameData.ActStatus.ATTACK);
                }
                else {
                    FTime += Time.deltaTime;
                }
                
                // 여우 보스 스킬 후 대기 시간이 지나면 원래 상태로 복귀
                if ((FKind == 12) && (FIsBack)) {
                    if (FBossTime > 0) {
                        FBossTime -= Time.deltaTime;
                    }
                    else {
                        FIsBack = false;
                        FBossTime = 0;
                        gameObject.layer = 14;
                        transform.Find("VFX_leaf").gameObject.GetComponent<PackedSprite>().Hide(true);
                    }
                }
                break;
            case GameData.ActStatus.WALK :
                if (FKind == 12) {
                    FPreLine.SetPosition(1, transform.position);
                }
                break;
            // Only kinds 10–13 remain in DAMAGE, because SetActStatus moves every other kind on to
            // IDLE or SKILL at once; FBossTime 1 gives a 1-second hit pause.
            case GameData.ActStatus.DAMAGE :
                // 몬스터 데미지 처리
                if (FBossTime > 0) {
                    FBossTime -= Time.deltaTime;
                }
                else {
                    FBossTime = 0;
                    FPackedSprite.PlayAnim(1);
                    FPackedSprite.StopAnim();
                    SetActStatus(GameData.ActStatus.IDLE);
                }
                break;
            case GameData.ActStatus.SKILL :
                // 몬스터 스킬 동작
                switch (FKind) {
                    case 0 :
                        // FActTime is 0.5 here, set by MonsterSkill.
                        if (FTime > FActTime) {
                            SkillEnd();
                        }
                        else {
                            FTime += Time.deltaTime;
                        }
                        break;
                    
                    case 1 :
                        if (FTime > FActTime) {
                            SkillEnd();
                        }
                        else {
                            FTime += Time.deltaTime;
                        }
                        break;
                    
                    case 2 :
                        // The hit set FTime and FActTime both to Data.SkillTime, so the first rock
                        // drops one frame later, then one every SkillTime. For example, with
                        // SkillTime 2, rocks come at about 0, 2, 4 s. Nothing here ends the skill.
                        if (FTime > FActTime) {
                            FPackedSprite.PlayAnim(3);
                            FTime = 0;
                            AddRock();
                        }
                        else {
                            FTime += Time.deltaTime;
                        }
                        break;
                    
                    case 3 :
                        if (FTime > FActTime) {
                            FPackedSprite.PlayAnim(3);
                            FTime = 0;
                            AddRock();
                        }
                        else {
                            FTime += Time.deltaTime;
                        }
                        break;
                    
                    case 10 :
                        // 다람쥐 보스 스킬
                        if (FUseSkill) {
                            BossSkill1(1);
                            FSkillEnd = false;
                            FUseSkill = false;
                        }
                        else if ((!FSkillEnd) && (FTime > FActTime)) {
                            FTime = 0;
                            FSkillEnd = true;
                            // Hides the smoke effect that SkillEnd showed after the outward jump.
                            FSkillObj.GetComponent<PackedSprite>().Hide(true);
                            BossSkill1(2);
                        }
                        else {
                            FTime += Time.deltaTime;
                        }
                        break;

                    case 11 :
                        // 멧돼지 보스 스킬
                        if (FUseSkill) {
                            BossSkill2(1);
                            FUseSkill = false;
                        }
                        else {
                            if (FTime > FActTime) {
                                if ((--FNum) > 0) {
                                    FTime = 0;
                                    BossSkill2(2);
                                    AddRock();
                                }
                                else {
                                    SkillEnd();
                                }
                            }
                            else {
                                FTime += Time.deltaTime;
                            }
                        }
                        break;

                    case 12 :
                        // 여우 보스 스킬
                        if (FUseSkill) {
                            BossSkill3(1);
                            FUseSkill = false;
                        }
                        FPreLine.SetPosition(1, transform.position);
                        break;

                    case 13 :
                        // 곰 보스 스킬
                        if (FUseSkill) {
                            BossSkill4(1);
                            FUseSkill = false;
                        }
                        else if (FTime > FActTime) {
                            if ((--FNum) > 0) {
                                FTime = 0;
                                BossSkill4(2);
                                AddRock();
                            }
                            else {
                                SkillEnd();
                            }
                        }
                        else {
                            FTime += Time.deltaTime;
                        }
                        break;
                }
                break;
        }
    }
    #endregion
    #region Public Method
    /// <summary>
    /// Selects the data row (MonsterDataAy for kinds below 10, BossDataAy[kind − 10] otherwise),
    /// stores kind, slot and facing, and sets each kind's collider, effects and life bar.
    /// </summary>
    public void SetData(int pKind, int pPos) {
        // 몬스터 데이터 설정
        if (pKind < 10) {
            Data = GameData.MonsterDataAy[pKind];
        }
        else {
            Data = GameData.BossDataAy[pKind - 10];
        }
        
        FKind = pKind;
        FPos = pPos;
        // Slot parity is the facing: for example, pPos 3 gives FDir 1 and pPos 4 gives FDir 0,
        // which turns the object 180° below.
        FDir = FPos % 2;
        FActTime = Data.ActTime;
        
        if (FDir == 0) {
            gameObject.collider.transform.rotation = Quaternion.Euler(0, 180.0f, 0);
        }
        
        // 종류별 몬스터 Sphere Collider, Rigidbody 설정 변경
        switch (pKind) {
            case 0 :
                FSC.radius = 0.4f;
                
                // 우산 좌표 Z 축 보정
                FSkillPos = transform.Find("Umbrella").gameObject.transform.position;
                FSkillPos.z = transform.position.z - 0.1f;
                transform.Find("Umbrella").gameObject.transform.position = FSkillPos;
                break;
            case 1 :
                // Vector2 converts to Vector3 with z 0.
                FSC.center = new Vector2(0, -0.05f);

                // 우산 좌표 Z 축 보정
                FSkillPos = transform.Find("Umbrella").gameObject.transform.position;
                FSkillPos.z = transform.position.z - 0.1f;
                transform.Find("Umbrella").gameObject.transform.position = FSkillPos;
                FSC.radius = 0.4f;
                break;
            case 2 :
                FSC.center = new Vector2(0, -0.1f);
                FSC.radius = 0.4f;
                break;
            case 3 :
                FSC.center = new Vector2(0, -0.1f);
                FSC.radius = 0.4f;
                break;
            case 10 :
                FSC.radius = 0.9f;
                // FValue is the number of life thresholds left that can start a skill on a hit;
                // SetActStatus's DAMAGE case uses it.
                FValue = 3;
                // The gravity-free Rigidbody exists for the detectCollisions switch used during
                // the kind 10 jump.
                FRB = gameObject.AddComponent<Rigidbody>();
                FRB.useGravity = false;
                FLifeBar = transform.Find("LifeBar").gameObject;
                if (FDir == 0) {
                    // Keeps the life bar unrotated when the object has just been turned 180°.
                    FLifeBar.transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                break;
            case 11 :
                FSC.radius = 0.9f;
                FValue = 3;
                FSkillObj = transform.Find("VFX_Trans").gameObject;
                FSkillObj.SetActiveRecursively(false);
                FLifeBar = transform.Find("LifeBar").gameObject;
                if (FDir == 0) {
                    FLifeBar.transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                break;
            case 12 :
                FSC.radius = 0.9f;
                FValue = 4;
                transform.Find("VFX_leaf").gameObject.GetComponent<PackedSprite>().Hide(true);
                // The null check stops a second LineRenderer from being added if SetData runs
                // again on this object.
                if (FPreLine == null) {
                    Color lColor = Color.white;
                    FPreLine = gameObject.AddComponent<LineRenderer>();
                    FPreLine.transform.parent = transform;
                    FPreLine.material = Resources.Load("6.Material/Boss", typeof(Material)) as Material;
                    FPreLine.SetColors(lColor, lColor);
                    FPreLine.SetWidth(0.05f, 0.05f);
                    FPreLine.SetVertexCount(2);
                }
                FLifeBar = transform.Find("LifeBar").gameObject;
                if (FDir == 0) {
                    FLifeBar.transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                break;
            case 13 :
                FSC.radius = 1.0f;
                FValue = 2;
                transform.Find("VFX_Bear").gameObject.SetActiveRecursively(false);
                FLifeBar = transform.Find("LifeBar").gameObject;
                if (FDir == 0) {
                    FLifeBar.transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                break;
        }
    }
    
    // 몬스터 상태 설정
    public void SetActStatusTo(GameData.ActStatus pStatusFrom, GameData.ActStatus pStatusTo) {
        // Changes status only out of the expected state, so a request does nothing once the
        // monster has moved to another status.
        if (FStatus == pStatusFrom) {
            SetActStatus(pStatusTo);
        }
    }
    
    /// <summary>
    /// Runs the entry action for a new status. ATTACK and most DAMAGE cases chain straight into
    /// another status in the same call.
    /// </summary>
    public void SetActStatus(GameData.ActStatus pActStatus) {
        // Setting the current status again does nothing, so entry actions such as the IDLE timer
        // reset are not rerun.
        if (FStatus == pActStatus) {
            return;
        }
        FStatus = pActStatus;
        switch (FStatus) {
            case GameData.ActStatus.IDLE :
                FUseSkill = false;
                FTime = 0;
                FActTime = Data.ActTime;
                break;
            case GameData.ActStatus.WALK :
                break;
            case GameData.ActStatus.ATTACK :
                // ATTACK is passed through in this one call, so Update never sees it.
                FPackedSprite.PlayAnim(1);
                AddRock();
                SetActStatus(GameData.ActStatus.IDLE);
                break;
            case GameData.ActStatus.DAMAGE :
                // 종류별 몬스터 데미지 처리
                switch (FKind) {
                    case 2 :
                        // 타격시 스킬 동작으로 전환
                        FTime = Data.SkillTime;
                        FActTime = Data.SkillTime;
                        GameManager.Instance().SetAudio("6048");
                        SetActStatus(GameData.ActStatus.SKILL);
                        break;
                    case 3 :
                        // 타격시 스킬 동작으로 전환
                        FTime = Data.SkillTime;
                        FActTime = Data.SkillTime;
                        GameManager.Instance().SetAudio("6048");
                        SetActStatus(GameData.ActStatus.SKILL);
                        break;
                    case 10 :
                        // 다람쥐 보스 체력이 줄때마다 굴림
                        if (Data.Life < 10) {
                            // Below life 10, every hit on kind 10 makes this call again.
                            GameControl.Instance().SetBossMos(true, 2);
                        }
                        
                        // With FValue 3, 2, 1 the thresholds are life 7, 4 and 1. A hit from 8 to
                        // 3 crosses two of them but starts only one skill; the next hit at life ≤
                        // 4 starts the next one.
                        if (Data.Life <= FValue * 3 - 2) {
                            FValue--;
                            FTime = 0;
                            FActTime = Data.SkillTime;
                            SetActStatus(GameData.ActStatus.SKILL);
                        }
                        else {
                            FPackedSprite.PlayAnim(2);
                            FBossTime = 1;
                        }
                        break;
                    case 11 :
                        // 멧돼지 보스 체력이 줄때마다 뒤로 물러남
                        if (Data.Life <= FValue * 3 - 2) {
                            if (FValue == 3) {
                                GameControl.Instance().SetBossMos(true, 1);
                            }
                            FValue--;
                            FTime = 0;
                            FActTime = Data.SkillTime;
                            SetActStatus(GameData.ActStatus.SKILL);
                        }
                        else {
                            FPackedSprite.PlayAnim(2);
                            FBossTime = 1;
                        }
                        break;
                    case 12 :
                        // 여우 보스 체력이 줄때마다 이동
                        if (Data.Life <= FValue * 2) {
                            FValue--;
                            GameControl.Instance().SetBossMos(true, 4 - FValue);
                            FTime = 0;
                            FActTime = Data.SkillTime;
                            SetActStatus(GameData.ActStatus.SKILL);
                        }
                        else {
                            FPackedSprite.PlayAnim(2);
                            FBossTime = 1;
                        }
                        break;
                    case 13 :
                        // 곰 보스 체력이 낮을때 요리 실패하기 시작
                        if (Data.Life < 10) {
                            GameControl.Instance().SetBossMos(true, 1);
                            FTime = 0;
                            FActTime = Data.SkillTime;
                            SetActStatus(GameData.ActStatus.SKILL);
                        }
                        else {
                            FPackedSprite.PlayAnim(2);
                            FBossTime = 1;
                        }
                        break;
                    default :
                        // 몬스터 데미지 타격시 잠깐 멈춤
                        FPackedSprite.PlayAnim(2);
                        // Going to IDLE resets the attack timer, so a hit delays the next rock.
                        SetActStatus(GameData.ActStatus.IDLE);
                        break;
                }
                break;
            case GameData.ActStatus.DEATH :
                // 몬스터 데몬들때 보스만 LifeBar 0으로 초기화
                switch (FKind) {
                    // Kinds 0–2 add to the kill counter at their own index; kind 3 only plays the
                    // sound.
                    case 0 :
                        GameManager.Instance().SetAudio("6048");
                        GameInfo.Instance().Stage.GameSocialData.MonsterAy[0]++;
                        break;
                    case 1 :
                        GameManager.Instance().SetAudio("6048");
                        GameInfo.Instance().Stage.GameSocialData.MonsterAy[1]++;
                        break;
                    case 2 :
                        GameManager.Instance().SetAudio("6048");
                        GameInfo.Instance().Stage.GameSocialData.MonsterAy[2]++;
                        break;
                    case 3 :
                        GameManager.Instance().SetAudio("6048");
                        break;
                }
                if (FKind >= 10) {
                    FLifeBar.transform.Find("UI_Blood_Full").GetComponent<LifeBar>().SetLife(0.001f);
                }
                FPackedSprite.PlayAnim(2);
                
                // Death() fades the object out over one second, and its event then calls DeathEnd.
                Death();
                break;
            case GameData.ActStatus.SKILL :
                // Makes the first SKILL frame in Update run the boss's setup step.
                FUseSkill = true;
                switch (FKind) {
                    case 0 :
                        MonsterSkill();
                        break;
                    
                    case 1 :
                        MonsterSkill();
                        break;
                    
                    // 보스 몬스터 스킬별 성질 변경
                    case 10 :
                        FPackedSprite.PlayAnim(3);
                        // During the kind 10 jump, layer 22 and a small, lowered collider are
                        // used; SkillEnd restores the radius and center after the return jump and
                        // sets layer 14.
                        gameObject.layer = 22;
                        FSC.radius = 0.1f;
                        FSC.center = new Vector3(0, -0.8f, 0);
                        break;
                    
                    case 11 :
                        FPackedSprite.PlayAnim(3);
                        gameObject.layer = LayerMask.NameToLayer("Default");
                        break;
                    
                    case 12 :
                        FPackedSprite.PlayAnim(3);
                        gameObject.layer = LayerMask.NameToLayer("Default");
                        break;
                    
                    case 13 :
                        FPackedSprite.PlayAnim(3);
                        gameObject.layer = LayerMask.NameToLayer("Default");
                        break;
                }
                break;
        }
    }
    
    /// <summary>
    /// Entry walk from the table slot FPos to its end slot over 3 s. Kind 12 also collapses its
    /// line onto the start point.
    /// </summary>
    public void Walk() {
        // 몬스터 출발지, 도착지 좌표
        if (FKind < 10) {
            FStartPos = GameData.MonsterStrPosAy[FKind, FPos];
            FEndPos = GameData.MonsterEndPosAy[FKind, FPos];
        }
        else {
            FStartPos = GameData.BossStrPosAy[FKind - 10, FPos];
            FEndPos = GameData.BossEndPosAy[FKind - 10, FPos];
            if (FKind == 12) {
                FPreLine.SetPosition(0, FStartPos);
                FPreLine.SetPosition(1, FStartPos);
            }
        }
        Walk(FStartPos, FEndPos, 3.0f);
    }
    
    /// <summary>
    /// Builds a linear move clip of pTime seconds that fires WalkEnd at its end. Status becomes
    /// WALK unless the monster is in SKILL, so kind 12 skill dashes stay in SKILL and WalkEnd takes
    /// the skill branch.
    /// </summary>
    public void Walk(Vector3 pStrPos, Vector3 pEndPos, float pTime) {
        // 애니메이션 생성
        AnimationClip lClip = null;
        AnimationCurve lCurX = null, lCurY = null, lCurZ = null;
        AnimationEvent lEvent = null;
        
        // 몬스터 스킬 동작시 몬스터 워크 생략
        if (FStatus != GameData.ActStatus.SKILL) {
            FStatus = GameData.ActStatus.WALK;
        }
        
        // 애니메이션 삭제
        if (FAni.GetClip(WALK_CLIP) != null) {
            FAni.RemoveClip(WALK_CLIP);
        }
        
        lClip = new AnimationClip();
        lClip.ClearCurves();
        
        lCurX = AnimationCurve.Linear(0, pStrPos.x, pTime, pEndPos.x);
        lCurY = AnimationCurve.Linear(0, pStrPos.y, pTime, pEndPos.y);
        lCurZ = AnimationCurve.Linear(0, pStrPos.z, pTime, pEndPos.z);
        lEvent = new AnimationEvent();
        lEvent.functionName = WALK_EVENT;
        lEvent.time = pTime;
        lClip.AddEvent(lEvent);
        lClip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", lCurX);
        lClip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", lCurY);
        lClip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", lCurZ);

        // 애니메이션 붙임
        FAni.AddClip(lClip, WALK_CLIP);
        
        // 애니메이션 사용
        FAni.Play(WALK_CLIP);
        FPackedSprite.PlayAnim(0);
    }
    
    /// <summary>
    /// Fades the material's "Tex_ST.a" curve from 1 to 0 over one second and fires DeathEnd at 1.0
    /// s. The clip is reused once it exists, with its curves cleared.
    /// </summary>
    public void Death() {
        // 애니메이션 생성
        bool lNew;
        AnimationClip lClip = null;
        AnimationCurve lCur = null;
        AnimationEvent lEvent = null;
        
        lClip = FAni.GetClip(DEATH_CLIP);
        lNew = (lClip == null);
        if (lNew) {
            lClip = new AnimationClip();
        }
        lClip.ClearCurves();
        
        lCur = AnimationCurve.Linear(0, 1, 1, 0);
        lEvent = new AnimationEvent();
        lEvent.functionName = DEATH_EVENT;
        lEvent.time = 1.0f;
        lClip.AddEvent(lEvent);
        lClip.SetCurve(string.Empty, typeof(Material), "Tex_ST.a", lCur);

        // 애니메이션 붙임
        if (lNew) {
            FAni.AddClip(lClip, DEATH_CLIP);
        }
        
        // 애니메이션 사용
        FAni.Play(DEATH_CLIP);
    }
    
    // 몬스터 움직임 멈춤
    public void StopAni() {
        // Stopping the Animation also stops any pending WalkEnd or SkillEnd event; STOP then makes
        // Update idle.
        FAni.Stop();
        SetActStatus(GameData.ActStatus.STOP);
    }
    
    // 몬스터 초기 생성 위치 변경
    public void SetPos(int pPos) {
        // Only the slot changes; the next Walk() reads it.
        FPos = pPos;
    }
    
    // 다람쥐 보스 점프 중지
    public void ReSetJump(){
        // Public path to the kind 10 return jump; setting FSkillEnd keeps Update's timer branch
        // from starting a second one.
        FSkillEnd = true;
        BossSkill1(2);
    }
    
    // 몬스터 데미지 타격시 체력 설정
    public int GetLife(bool pUseSkill, int pDecLife) {
        // 일반 몬스터 우산 스킬 사용
        if (pUseSkill) {
            // From stage 5, kinds 0 and 1 may block a hit with the umbrella while they have life
            // left.
            if ((FKind == 0) || (FKind == 1)) {
                if ((Data.Life > 0) && (GameInfo.Instance().GetSelStage() >= 5)) {
                    // Random.Range(0, 10) returns 0–9, so only 6–9 pass: a 40% chance.
                    bool lUseSkill = (Random.Range(0, 10) > 5);
                    if (lUseSkill) {
                        SetActStatus(GameData.ActStatus.SKILL);
                        // −10 reports a blocked hit; life stays unchanged.
                        return -10;
                    }
                }
            }
        }
        
        // Life is clamped at 0 when the damage exceeds it.
        if ((Data.Life -= pDecLife) < 0) {
            Data.Life = 0;
        }
        
        // 보스는 destroy 하지 않으므로 체력 직접 감소
        if (FKind >= 10) {
            // The bar's fill is life / 10; for example, life 7 shows 0.7.
            FLifeBar.transform.Find("UI_Blood_Full").GetComponent<LifeBar>().SetLife((float)Data.Life / 10);
        }
        return Data.Life;
    }
    
    // 몬스터 종류 반환
    public int GetKind() {
        return FKind;
    }
    
    // 몬스터 좌표 반환
    public int GetPos() {
        return FPos;
    }
    
    // 몬스터 상태 반환
    public GameData.ActStatus GetStatus() {
        return FStatus;
    }
    #endregion
    #region Cycle Method
    /// <summary>
    /// Waits 0.5 s, then starts the next kind 12 dash; WalkEnd starts it while FNum stays at 0 or
    /// above.
    /// </summary>
    IEnumerator WaitAndSkill(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        BossSkill3(2);
    }
    #endregion
}
#endregion
