/*
 * Runs one flying monster as a small state machine keyed on FStatus. SetData fixes its kind,
 * collider, side and start position. Entering WALK builds a linear move clip toward a target
 * chosen for that kind, and animation events (WalkEnd, DamageEnd, DeathEnd) call back into this
 * class to move the state on. Reaching IDLE makes Update fire one attack: a spawned projectile, a
 * dive by the monster itself (kind 3), or a timed two-stage line effect for kind 4. Trigger hits
 * on crops or shields end the monster and hurt the target, while the GameControl and GameInfo
 * singletons supply attack slots, stage numbers and object bookkeeping.
 */
using System;
using UnityEngine;
public class FlyMonster : MonoBehaviour
{
	#region 實作消除
	//*****************************
	//實作消除
	//*****************************
	private void OnTriggerEnter(Collider collider)
	{
		// A crop hit always ends this monster with pKind 1, so the kill tally at the DEATH case is
		// skipped. The monster is also deregistered. The crop is then damaged while Crop.GetLife
		// with Data.Power returns above zero; otherwise it is sent to DEATH unless it is already
		// dead.
		if(collider.tag=="Crop")
		{
			SetActStatus(GameData.ActStatus.DEATH, 1);
			GameControl.Instance().DelFlyMonster(FKind, 0, Vector3.zero);
			Crop pCrop=collider.gameObject.GetComponent<Crop>();
			if(pCrop.GetLife(Data.Power)>0)
				pCrop.SetActStatus(GameData.ActStatus.DAMAGE);
			else
			{
				if(pCrop.GetStatus()!=GameData.ActStatus.DEATH)
					pCrop.SetActStatus(GameData.ActStatus.DEATH);
			}
		}
		else if(collider.tag=="Shield")
		{
			// Shield hits end the monster the same way and hand Data.Power to Shield.DelLife.
			SetActStatus(GameData.ActStatus.DEATH, 1);
			GameControl.Instance().DelFlyMonster(FKind, 0, Vector3.zero);
			Shield pShield=collider.gameObject.GetComponent<Shield>();
			pShield.DelLife(Data.Power);
		}
	}
	#endregion

	#region 物件初始化
	//物件初始化***********************
	const string WALK_CLIP="MonsterWalk";	//移動
	/// <summary>
	/// AnimationEvent calls handlers by functionName, so these strings must match the private
	/// methods below; if one side is renamed, the state machine silently stops advancing.
	/// </summary>
	const string WALK_EVENT="WalkEnd";
	const string DEATH_CLIP="MonsterDeath";	//死亡
	const string DEATH_EVENT="DeathEnd";
	const string ACT_CLIP="MonsterAct";		//動作
	const string ACT_EVENT="ActEnd";
	const string DAMAGE_CLIP="MonsterDamage";	//受害
	const string DAMAGE_EVENT="DamageEnd";
	
	//目前表演狀態
	GameData.ActStatus FStatus;
	//移動
	bool FIsRun;		//是否在移動
	/// <summary>
	/// Side index 0 or 1. It picks the row of FlyMonsterStrPosAy and whether the body is mirrored
	/// by 180 degrees.
	/// </summary>
	int FDir;			//左右移動
	bool FIsAck;		//是否作用
	/// <summary>
	/// Set when the walk target is an exit rather than an attack slot; WalkEnd then removes the
	/// monster instead of going IDLE.
	/// </summary>
	bool FIsDel;		//離開刪除
	/// <summary>
	/// True when SetCropUp gave a non-negative delay, which suppresses KillAllCrop in the strike
	/// stage.
	/// </summary>
	bool FIsKill;		//是否執行殺死
	//功能
	int FKind;			//類型
	/// <summary>
	/// Slot index from GetAckPos, with -1 meaning none; it is passed back to SetCropDown and
	/// SetCropUp.
	/// </summary>
	int FAckNum;		//鎖定測話
	/// <summary>
	/// Stage of the kind-4 attack as last set by Act: 1 is the warning, 2 is the strike.
	/// </summary>
	int FAckLv;			//攻擊等級
	//數值
	float FV;			//移動速度
	/// <summary>
	/// Countdown in seconds for the current kind-4 stage, reduced in Update.
	/// </summary>
	float FDeltaTime;	//延遲時間
	Vector3 FStartPos, FEndPos, FActPos;	//位置
	//動畫
	Animation FAni;		//表演控制
	//Collider
	SphereCollider FSC;	//collider
	Rigidbody FRB;		//重力
	//使用物件
	GameObject FUseObj;
	//PackedSprite
	PackedSprite FPackedSprite;
	//預碰撞線
	LineRenderer FPreLine;

	//屬性
	public GameData.MonsterData Data;		//目前怪物資料
	
	//初始化
	private void Awake()
	{
		// Starting in STOP keeps Update idle until a caller sets a status.
		FStatus=GameData.ActStatus.STOP;
		
		this.gameObject.tag="FlyMonster";
		this.gameObject.layer=14;
		
		// Clips are generated in code at runtime, so the Animation component starts empty.
		FAni=this.gameObject.AddComponent<Animation>();
		FAni.transform.parent=this.transform;
		
		FPackedSprite=this.GetComponent<PackedSprite>();
	}
	
	//更新
	private void Update()
	{
		// Only IDLE and ATTACK are polled here; walking, damage and death advance through
		// animation events.
		switch(FStatus)
		{
			case GameData.ActStatus.STOP:
				break;
			case GameData.ActStatus.IDLE:
				
				// FIsAck makes each IDLE entry fire exactly one attack. It is cleared again when
				// the attack object is gone or on DAMAGE.
				if(FIsAck==false)
				{
					Attack();
					FIsAck=true;
				}
				
				break;
			case GameData.ActStatus.ATTACK:
				
				// FUseObj is the attack in flight: a spawned object, or the monster's own object
				// for kind 4. Once it reads null, because it was destroyed or cleared by the
				// strike, DAMAGE or DEATH, the monster walks on. For example, a kind-4 strike
				// clears it in ActEnd, so on the next frame ATTACK turns into WALK.
				if(FUseObj==null)
				{
					FIsAck=false;
					SetActStatus(GameData.ActStatus.WALK);
				}
				else
				{
					if(FKind==4)
					{
						// Kind 4 timing: Act(1) sets 1 s, and its expiry runs ActEnd stage 1. That
						// calls Act(2), which sets 2 s or the SetCropUp delay, and its expiry runs
						// the strike.
						if(FDeltaTime>0)
							FDeltaTime -= Time.deltaTime;
						else
						{
							FDeltaTime = 0;
							ActEnd();
						}
					}
				}
				
				break;
		}
	}

	//設定資料******************************
	public void SetData(int pKind, int pDir)
	{
		FKind=pKind;
		FDir=pDir;
		FAckNum=-1;
		#region
		Data=GameData.FlyMonsterDataAy[FKind];
		switch(pKind)
		{
			case 0:
				FSC=this.gameObject.AddComponent<SphereCollider>();
				FSC.radius=0.3f;
				break;
			case 1:
				FSC=this.gameObject.AddComponent<SphereCollider>();
				FSC.radius=0.2f;
				FRB=this.gameObject.AddComponent<Rigidbody>();
				FRB.useGravity=false;
				break;
			case 2:
				FSC=this.gameObject.AddComponent<SphereCollider>();
				FSC.radius=0.4f;
				break;
			case 3:
				FSC=this.gameObject.AddComponent<SphereCollider>();
				FSC.radius=0.3f;
				FRB=this.gameObject.AddComponent<Rigidbody>();
				FRB.useGravity=false;
				break;
			case 4:
				FSC=this.gameObject.AddComponent<SphereCollider>();
				FSC.radius=0.4f;
				// On stage 9, kind 4 gets a single attack, because ActTime gates retargeting in
				// SetFlyMonsterWalk.
				if(GameInfo.Instance().GetSelStage()==9)
					Data.ActTime=1;
				break;
		}
		FSC.isTrigger=true;
		FSC.transform.parent=this.transform;
		#endregion
		// Kind 1 is the projectile spawned by kind 0. It keeps the pose it was instantiated with,
		// turned 270 degrees on z; every other kind jumps to the table start for its side.
		if(pKind!=1)
		{
			if(FDir==1)
				transform.collider.transform.rotation=Quaternion.Euler(0,180,0);
			FStartPos=GameData.FlyMonsterStrPosAy[FKind, FDir];
			transform.collider.transform.position=FStartPos;
		}
		else
		{
			if(FDir==1)
				transform.collider.transform.rotation=Quaternion.Euler(0,180,270);
			else
				transform.collider.transform.rotation=Quaternion.Euler(0,0,270);
			FStartPos=transform.collider.transform.position;
		}
	}
	#endregion
	
	#region 動畫狀態
	//目前動畫狀態
	public void SetActStatusTo(GameData.ActStatus pStatusFrom, GameData.ActStatus pStatusTo)
	{
		if(FStatus==pStatusFrom)
			SetActStatus(pStatusTo);
	}
	//設定動畫狀態
	public void SetActStatus(GameData.ActStatus pActStatus)
	{
		SetActStatus(pActStatus, 0);
	}
	//設定動畫狀態 pKind=動作
	public void SetActStatus(GameData.ActStatus pActStatus, int pKind)
	{
		// Re-entering the current status is ignored, so several DEATH triggers in a row neither
		// replay the fade nor count the kill twice.
		if(FStatus==pActStatus)
			return;
		
		FStatus=pActStatus;
		switch(FStatus)
		{
			case GameData.ActStatus.IDLE:
				break;
			case GameData.ActStatus.WALK:
				// Each walk leg starts from wherever the monster stands now.
				FStartPos=transform.collider.transform.position;
				Walk();
				break;
			case GameData.ActStatus.ATTACK: //遠端攻擊
				SetFlyMonsterAck(FKind);
				break;
			case GameData.ActStatus.DAMAGE:	//拍打
				switch(FKind)
				{
					case 2:
						GameManager.Instance().SetAudio("6050");
						break;
					case 4:
						// For kind 4, DAMAGE releases the targeted crop slot, collapses the line
						// to a point and clears FUseObj, which ends the attack.
						GameControl.Instance().SetCropDown(FAckNum);
						Debug.Log("CropDown");
						if(FIsAck)
						{
							FPreLine.SetPosition(0, this.transform.position);
							FPreLine.SetPosition(1, this.transform.position);
							FUseObj=null;
						}
						break;
				}
				// Clearing FIsAck lets the chain DamageEnd, WALK, WalkEnd, IDLE fire a fresh
				// attack.
				if(FIsAck)
					FIsAck=false;
				
				if(FKind==0||FKind==1)
					FPackedSprite.PlayAnim(1);
				else
					FPackedSprite.PlayAnim(2);
					
				DAMAGE();
				break;
			case GameData.ActStatus.DEATH:	//死亡
				switch(FKind)
				{
					case 2:
						GameManager.Instance().SetAudio("6050");
						break;
					case 3:
						if(pKind==0)
							GameManager.Instance().SetAudio("6044");
						else
							GameManager.Instance().SetAudio("6043");
						break;
					case 4:
						GameControl.Instance().SetCropDown(FAckNum);
						Debug.Log("CropDown");
						if(FPreLine)
						{
							FPreLine.SetPosition(0, this.transform.position);
							FPreLine.SetPosition(1, this.transform.position);
						}
						FUseObj=null;
						break;
				}
				// Trace: kind 0 always plays anim 1. Kind 1 plays 1 with pKind 0 and 2 with pKind
				// 1. Kinds 2 to 4 play 1 with pKind 1 and 2 with pKind 0.
				if(FKind==0||(FKind==1&&pKind==0))
					FPackedSprite.PlayAnim(1);
				else if((FKind!=1&&pKind!=0))
					FPackedSprite.PlayAnim(1);
				else
					FPackedSprite.PlayAnim(2);
				// Only pKind 0 deaths are tallied per kind; collisions and exits pass 1.
				if(pKind==0)
					GameInfo.Instance().Stage.GameSocialData.FlyMonsterAy[FKind]++;
                Death();
				break;
			case GameData.ActStatus.STOP:
				break;
		}
	}
	#endregion

	#region 訊息
	//移動結束
	private void WalkEnd()
	{
		if(FIsDel)
		{
			GameControl.Instance().DelFlyMonster(FKind, 0, Vector3.zero);
			// Kinds 1 and 3 fade out through DEATH when they leave, with pKind 1 so no kill is
			// counted. Other kinds are removed at once.
			if(FKind==1||FKind==3)
				SetActStatus(GameData.ActStatus.DEATH, 1);
			else
				GameControl.Instance().DelGameObject(this.gameObject);
		}
		else
		{
			// Reaching a real target stops the run, and IDLE then makes Update fire one attack.
			FIsRun=false;
			SetActStatus(GameData.ActStatus.IDLE);
		}
	}
	//開始表演
	private void ActEnd()
	{
		switch(FAckLv)
		{
			case 1:             //預警
				
				// The warning line runs straight down from the monster to y = -3.5.
				FPreLine.gameObject.active=true;
				Vector3 pStart=this.transform.position;
				Vector3 pEnd=this.transform.position;
				pEnd.y=-3.5f;
				FPreLine.SetPosition(0, pStart);
				FPreLine.SetPosition(1, pEnd);
				// The strike stage starts at once, with its own countdown.
				Act (2);
				break;
			case 2:             //實測
				FPackedSprite.PlayAnim(0);
				FPreLine.SetPosition(0, this.transform.position);
				FPreLine.SetPosition(1, this.transform.position);
				FUseObj=null;
				
				// Crops are killed here only when SetCropUp gave no delay.
				if(!FIsKill)
					GameControl.Instance().KillAllCrop(Data.Power);
				
				break;
		}
	}
	//結束受損
	private void DamageEnd()
	{
		FPackedSprite.PlayAnim(0);
		SetActStatus(GameData.ActStatus.WALK);
	}
	//死亡結束
	private void DeathEnd()
	{
		// Season 1, stage 9, kind 0: the boss minion count doubles and is capped at 10. For
		// example, 3 becomes 6, and 6 becomes 12, which is capped to 10.
		GameControl.Instance().DelGameObject(this.gameObject);
		//2011/9/19 進入第一關大魔王時在這邊就做出判斷 要放出兩倍小怪
		if(GameInfo.Instance().GetSelSeason()==1 && GameInfo.Instance().GetSelStage() == 9 && FKind == 0)
		{
			int pBossMosNum = GameControl.Instance().GetBossMosNum();
			pBossMosNum = pBossMosNum << 1;
			if(pBossMosNum > 10)
				pBossMosNum = 10;
			GameControl.Instance().SetBossMos(true, pBossMosNum);
		}
	}
	#endregion
	
	#region 動作
	//移動
	public void Walk()
	{
		// A new target is chosen only when not already running. Kind 3's dive sets FIsRun and its
		// target before entering WALK, so that target is kept.
		if(!FIsRun)
			SetFlyMonsterWalk(FKind);
		
		float pDistance;
		float pTime;
		// Distance uses x and y only, and the duration is distance*100/FV. For example, 3 units at
		// FV 150 gives 2 s.
		pDistance=Mathf.Sqrt(Mathf.Pow(FStartPos.x-FEndPos.x, 2)+Mathf.Pow(FStartPos.y-FEndPos.y, 2));
		pTime=pDistance*100/FV;
		
		AnimationClip pClip=null;
		AnimationEvent pEvent=null;
		AnimationCurve pCx;
		AnimationCurve pCy;
		AnimationCurve pCz;
		
		// The clip is rebuilt on every leg because its endpoints change; the old clip is removed
		// first so the name can be reused.
		if(FAni.GetClip(WALK_CLIP)!=null)
			FAni.RemoveClip(WALK_CLIP);
		pClip=new AnimationClip();
		pClip.ClearCurves();
		pCx=AnimationCurve.Linear(0f, FStartPos.x, pTime, FEndPos.x);
		pCy=AnimationCurve.Linear(0f, FStartPos.y, pTime, FEndPos.y);
		pCz=AnimationCurve.Linear(0f, GameData.GAME_Z, pTime, GameData.GAME_Z);
		pClip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", pCx);
		pClip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", pCy);
		pClip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", pCz);
		pEvent=new AnimationEvent();
		pEvent.functionName=WALK_EVENT;
		// The event sits at the last frame, so WalkEnd runs exactly on arrival.
		pEvent.time=pTime;
		pClip.AddEvent(pEvent);

		FAni.AddClip(pClip, WALK_CLIP);
		FAni.Play(WALK_CLIP);
	}
	//表演	pKind=1 預警 pKind=2 實測
	public void Act(int pKind)
	{
		switch(pKind)
		{
			case 1:
				FDeltaTime=1.0f;
				GameManager.Instance().SetAudio("6055");
				break;
			case 2:
				//追蹤判斷 有懸崖就無法進行追蹤
				if(GameInfo.Instance().GetSelStage()==9)
				{
					FIsKill=false;
					// On stage 9, a negative SetCropUp result falls back to 2 s with KillAllCrop
					// still pending. Otherwise the returned delay is used and FIsKill blocks
					// KillAllCrop.
					FDeltaTime=GameControl.Instance().SetCropUp(FAckNum, this.transform.position);
					if(FDeltaTime<0)
						FDeltaTime=2.0f;
					else
						FIsKill=true;
				}
				else
					FDeltaTime=2.0f;
				GameManager.Instance().SetAudio("6056");
				break;
		}
		// The stage is recorded last so ActEnd knows which stage just expired.
		FAckLv=pKind;
	}
	//受害
	public void DAMAGE()
	{
		// The clip carries no curves; it exists only to call DamageEnd after 0.5 s.
		AnimationClip pClip=null;
		AnimationEvent pEvent=null;
		
		if(FAni.GetClip(DAMAGE_CLIP)!=null)
			FAni.RemoveClip(DAMAGE_CLIP);
		pClip=new AnimationClip();
		pEvent=new AnimationEvent();
		pEvent.functionName=DAMAGE_EVENT;
		pEvent.time=0.5f;
		pClip.AddEvent(pEvent);

		FAni.AddClip(pClip, DAMAGE_CLIP);
		FAni.Play(DAMAGE_CLIP);
	}
	//死亡
	public void Death()
	{
		bool pIs;
		AnimationClip pClip=null;
		AnimationCurve pCa;
		AnimationEvent pEvent=null;
		
		// The death clip is reused if present. Its curves are cleared, and it fades the sprite
		// alpha from 1 to 0 over 2 s before DeathEnd removes the object.
		pClip=FAni.GetClip(DEATH_CLIP);
		pIs=false;
		if(pClip==null)
		{
			pIs=true;
			pClip=new AnimationClip();
		}
		pClip.ClearCurves();
		pCa=AnimationCurve.Linear(0, 1, 2, 0);
		pEvent=new AnimationEvent();
		pEvent.functionName=DEATH_EVENT;
		pEvent.time=2.0f;
		pClip.AddEvent(pEvent);
		pClip.SetCurve(string.Empty, typeof(PackedSprite), "SpriteRoot.color.a", pCa);

		if(pIs)
			FAni.AddClip(pClip, DEATH_CLIP);
		FAni.Play(DEATH_CLIP);
	}
	//攻擊
	public void Attack()
	{
		SetActStatus(GameData.ActStatus.ATTACK);
	}
	public void StopAni()
	{
		// STOP freezes Update after the animation halts.
		FAni.Stop();
		SetActStatus(GameData.ActStatus.STOP);
	}
	#endregion
	
	#region 公用方法
	//怪物被攻擊
	public int GetLife(int pDecLife)
	{
		// Subtracts from Data.Life and returns what remains, which can go below zero.
		return Data.Life -= pDecLife;
	}
	public int GetKind()
	{
		return FKind;
	}
	#endregion
	
	#region 雷射實作

	/// <summary>
	/// 置換成FlyMonsterData  設定飛行怪物動作內容
	/// </summary>
	private void SetFlyMonsterWalk(int pKind)
	{
		// Chooses FEndPos and FV for a walk leg. Kinds 0, 2 and 4 ask for an attack slot. With a
		// slot and ActTime left, they fly to it at a random height chosen by Version; otherwise
		// FIsDel is set and they head for the opposite side's start, so dir 0 goes to
		// FlyMonsterStrPosAy[kind,1].
		switch(pKind)
		{
			case 0:	//雷射
				// Kind 0 passes its own side and x to GetAckPos; kinds 2 and 4 pass fixed
				// arguments 2 and 0.
				FAckNum=GameControl.Instance().GetAckPos(FDir, transform.collider.transform.position.x);
				if(FAckNum>=0 && Data.ActTime>0)
				{
					FEndPos=GameData.MonsterAckPosAy[FAckNum];
					if(GameInfo.Instance().Version == 0)
						FEndPos.y=UnityEngine.Random.Range(0.8f, 2.5f);
					else if(GameInfo.Instance().Version == 1)
						FEndPos.y=UnityEngine.Random.Range(0.0f, 1.3f);
					else
						FEndPos.y=UnityEngine.Random.Range(0.5f, 2f);
				}
				else
				{
					FIsDel=true;
					if(FDir==0)
						FEndPos=GameData.FlyMonsterStrPosAy[pKind, 1];
					else
						FEndPos=GameData.FlyMonsterStrPosAy[pKind, 0];
				}
				FEndPos.z=GameData.GAME_Z;
				FV=150.0f;
				break;
			case 1:	//飛釘
				// Kind 1 always ends in removal. It drops vertically, keeping its x, to the height
				// of slot 0.
				FIsDel=true;
				FEndPos=GameData.MonsterAckPosAy[0]; 
				FEndPos.x=FStartPos.x;
				FEndPos.z=GameData.GAME_Z;
				FV=150.0f;
				break;
			case 2:	//石頭
				FAckNum=GameControl.Instance().GetAckPos(2, 0);
				if(FAckNum>=0 && Data.ActTime>0)
				{
					FEndPos=GameData.MonsterAckPosAy[FAckNum];
					if(GameInfo.Instance().Version == 0)
						FEndPos.y=UnityEngine.Random.Range(0.8f, 2.5f);
					else if(GameInfo.Instance().Version == 1)
						FEndPos.y=UnityEngine.Random.Range(0.0f, 1.3f);
					else
						FEndPos.y=UnityEngine.Random.Range(0.5f, 2f);
				}
				else
				{
					FIsDel=true;
					if(FDir==0)
						FEndPos=GameData.FlyMonsterStrPosAy[pKind, 1];
					else
						FEndPos=GameData.FlyMonsterStrPosAy[pKind, 0];
				}
				FEndPos.z=GameData.GAME_Z;
				FV=150.0f;
				break;
			case 3:	//大怪物飛釘
				// Kind 3 ends 0.5 to 1 unit beyond slot 0 for dir 0, or beyond slot 5 for dir 1.
				if(FDir==0)
				{
					FEndPos=GameData.MonsterAckPosAy[0];
					FEndPos.x=FEndPos.x-1+UnityEngine.Random.Range(0, 0.5f);
				}
				else
				{
					FEndPos=GameData.MonsterAckPosAy[5];
					FEndPos.x=FEndPos.x+1-UnityEngine.Random.Range(0, 0.5f);
				}
				if(GameInfo.Instance().Version == 1)
					FEndPos.y=1.3f;
				FEndPos.y=FStartPos.y;
				FEndPos.z=GameData.GAME_Z;
				FV=120.0f;
				break;
			case 4:	//雷射(有范圍)
				FAckNum=GameControl.Instance().GetAckPos(2, 0);
				if(FAckNum>=0 && Data.ActTime>0)
				{
					FEndPos=GameData.MonsterAckPosAy[FAckNum];
					if(GameInfo.Instance().Version == 0)
						FEndPos.y=UnityEngine.Random.Range(0.8f, 2.5f);
					else if(GameInfo.Instance().Version == 1)
						FEndPos.y=UnityEngine.Random.Range(0.0f, 1.3f);
					else
						FEndPos.y=UnityEngine.Random.Range(0.5f, 2f);
				}
				else
				{
					FIsDel=true;
					if(FDir==0)
						FEndPos=GameData.FlyMonsterStrPosAy[pKind, 1];
					else
						FEndPos=GameData.FlyMonsterStrPosAy[pKind, 0];
				}
				FEndPos.z=GameData.GAME_Z;
				FV=150.0f;
				break;
		}
		// With FIsRun set, later WALK entries keep this target until WalkEnd clears it.
		FIsRun=true;
	}

	private void SetFlyMonsterAck(int pKind)
	{
		switch(pKind)
		{
			case 0:	//雷射
				// Kind 0 spends one ActTime and spawns a kind-1 monster at its own pose with a
				// random side. Walk is called directly, so the child moves while its status stays
				// STOP.
				--Data.ActTime;
				FUseObj=(GameObject)Instantiate(GameControl.Instance().FlyMonsterPrefabAy[1],
					transform.collider.transform.position, transform.collider.transform.rotation);
				FlyMonster pFlyMon=FUseObj.GetComponent<FlyMonster>();
				pFlyMon.SetData(1, UnityEngine.Random.Range(0, 2));
				pFlyMon.Walk();
				GameControl.Instance().AddGameObject(ref FUseObj);
				break;
			case 1:	//飛釘
				// Kind 1 has no attack.
				break;
			case 2:	//石頭
				--Data.ActTime;
				FPackedSprite.PlayAnim(1);
				FUseObj=(GameObject)Instantiate(GameControl.Instance().RockPrefab, 
					transform.collider.transform.position, transform.collider.transform.rotation);
				// The rock gets fixed setup values 4 and 2 plus this monster's Power.
				FUseObj.GetComponent<Rock>().SetData(4, 2);
				FUseObj.GetComponent<Rock>().SetPower(Data.Power);
				GameControl.Instance().AddGameObject(ref FUseObj);
				GameManager.Instance().SetAudio("6054");
				break;
			case 3:	//大怪物飛釘
				// Kind 3 dives itself at speed 200 toward a slot or the opposite exit, always
				// marked for removal. FIsRun is set before WALK so this target is kept, and the
				// body tilts -45 degrees on z, mirrored for dir 1.
				FAckNum=GameControl.Instance().GetAckPos(FDir, transform.collider.transform.position.x);
				if(FAckNum>=0)
				{
					FIsDel=true;
					FEndPos=GameData.MonsterAckPosAy[FAckNum];
				}
				else
				{
					FIsDel=true;
					if(FDir==0)
						FEndPos=GameData.FlyMonsterStrPosAy[pKind, 1];
					else
						FEndPos=GameData.FlyMonsterStrPosAy[pKind, 0];
				}
				FEndPos.z=GameData.GAME_Z;
				FV=200.0f;
				FIsRun=true;
				SetActStatus(GameData.ActStatus.WALK);
				if(FDir==0)
					rigidbody.MoveRotation(Quaternion.Euler(0f, 0f, -45f));
				else
					rigidbody.MoveRotation(Quaternion.Euler(0f, 180f, -45f));
				break;
			case 4:	//雷射(有范圍)
				--Data.ActTime;
				FPackedSprite.PlayAnim(1);
				// The line renderer is created once and reused by later attacks.
				if(FPreLine==null)
				{
					Color startcolor = Color.yellow;
					Color endcolor = Color.red;
					FPreLine=this.gameObject.AddComponent<LineRenderer>();
					FPreLine.transform.parent=this.transform;
					FPreLine.material=Resources.Load("6.Material/UFO", typeof(Material)) as Material;
					FPreLine.SetColors(startcolor, endcolor);
					FPreLine.SetWidth(0.15f, 0.8f);
					FPreLine.SetVertexCount(2);
				}
				// Pointing FUseObj at this object keeps the monster in ATTACK until the strike,
				// DAMAGE or DEATH clears it.
				FUseObj=FPreLine.gameObject;
				Act(1);
				break;
		}
	}

	#endregion
	public GameData.ActStatus GetStatus()
	{
		return FStatus;
	}
}
