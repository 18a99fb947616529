/*
 * Runs a stationary cannon. Awake builds hidden child objects (smoke, star, one model per level)
 * and loads the projectile prefabs. SetData places the cannon at its side's start and shows the
 * model for its life level, and Update then counts time in IDLE to fire periodically. Each shot
 * passes through SetActStatus(ATTACK), which spawns a projectile for FKind and falls straight back
 * to IDLE. DAMAGE shows the star and re-selects the visible model from FLife, which GetLife
 * lowers, clamps at zero and reports to GameControl.
 */
using System;
using UnityEngine;

public class Fort : MonoBehaviour
{
	#region 初始化
	const string WALK_CLIP="FortWalk";	//移動
	const string DEATH_CLIP="FortDeath";	//死亡
	
	//目前表演狀態
	GameData.ActStatus FStatus;
	//功能
	int FKind;			//類型
	int FLv;			//等級
	//移動
	int FDir;			//左右移動
	//功能
	int FLife;			//生命
	float FActTime;		//動作時間
	float FRunTime;		//動作時間
	Vector3 FStartPos, FEndPos;	//位置
	//動畫
	Animation FAni;		//表演控制
	//Smoke
	GameObject FSmokePrefab;//魔煙
	GameObject FStarPrefab;	//星星
	
	//炮彈
	GameObject FBombPrefab;
	GameObject FRockPrefab;
	GameObject FCropPrefab;
	

	//型態對應
	static string[] FORT_KIND= new string[] {"Lv1", "Lv2", "Lv3", "Lv4", "Lv5", "Lv6"};
	/// <summary>
	/// One model instance per level; index i is shown when FLife equals i+1.
	/// </summary>
	GameObject[] FFortKindAy=new GameObject[GameData.FORT_LV];
	
	//增加砲彈(應  2011.09.13  改)
	private void AddBomb()
	{
		// The same smoke child is reactivated and replayed on every shot.
		FSmokePrefab.active = true;
		FSmokePrefab.GetComponent<PackedSprite>().Hide(false);
		FSmokePrefab.GetComponent<PackedSprite>().PlayAnim(0);
	
		GameObject pGameObj = null;
        Vector3 pPos =this.transform.position;
		Bomb bomb = null;
		// The spawn offset's x is negated for dir 1, mirroring the muzzle position.
		if(FDir==0)
			pPos.x+=GameData.FortObjPosAy[0].x;
		else
			pPos.x+=-GameData.FortObjPosAy[0].x;
		pPos.y+=GameData.FortObjPosAy[0].y;
		// Kind 0 is registered with GameControl, while kinds 1 and 2 go to GameChallenge. Any
		// other kind spawns nothing but still plays the sound.
		switch(FKind)
		{
			
			case 0:	//炸彈
 			    pGameObj = (GameObject)Instantiate(FBombPrefab,pPos, this.transform.rotation);
				bomb=pGameObj.GetComponent<Bomb>();
				bomb.Fire(FDir);
				GameControl.Instance().AddGameObject(ref pGameObj);
			    break;

			case 1:	//石頭
				pGameObj = (GameObject)Instantiate(FRockPrefab,pPos, this.transform.rotation);
				bomb=pGameObj.GetComponent<Bomb>();
				bomb.Fire(FDir,FKind);
				GameChallenge.Instance().AddGameObject(ref pGameObj);
			    break;
			case 2:	//作物
				pGameObj = (GameObject)Instantiate(FCropPrefab,pPos, this.transform.rotation);
				bomb=pGameObj.GetComponent<Bomb>();
				bomb.Fire(FDir,FKind);
				GameChallenge.Instance().AddGameObject(ref pGameObj);
			    break;
		}
		GameManager.Instance().SetAudio("6035");
	}

	#endregion
	
	#region 表演結束
	//開始時的表演判斷暫時不用
	private void WalkEnd()
	{
		// Raised by the Walk clip's event at 3 s; entering IDLE starts the firing timer.
		SetActStatus(GameData.ActStatus.IDLE);
	}
	#endregion
	
	//初始化
	private void Awake()
	{
		FStatus=GameData.ActStatus.STOP;
		
		this.gameObject.tag="Fort";
		this.gameObject.layer=15;
		
		FAni=this.gameObject.AddComponent<Animation>();
		FAni.transform.parent=this.transform;
		
		SphereCollider pSC=this.gameObject.AddComponent<SphereCollider>();
		pSC.isTrigger=true;
		pSC.radius=0.5f;
		
		FSmokePrefab=(GameObject)Resources.Load("1.Prefabs/Scenes/Obj/Fort/Smoke", typeof(GameObject));
		// The loaded prefab reference is replaced by its instance, which stays hidden until
		// AddBomb.
		FSmokePrefab=(GameObject)Instantiate(FSmokePrefab, GameData.FortObjPosAy[1], this.transform.rotation);
		FSmokePrefab.transform.parent=this.transform;
		FSmokePrefab.active=false;
		
		FStarPrefab=(GameObject)Resources.Load("1.Prefabs/Scenes/Obj/Fort/Star", typeof(GameObject));
		FStarPrefab=(GameObject)Instantiate(FStarPrefab, GameData.FortObjPosAy[2], this.transform.rotation);
		FStarPrefab.transform.parent=this.transform;
		FStarPrefab.active=false;
		
		FBombPrefab=(GameObject)Resources.Load("1.Prefabs/Scenes/Obj/Fort/Bomb", typeof(GameObject));		//炸彈
		FRockPrefab=(GameObject)Resources.Load("1.Prefabs/Scenes/Obj/Fort/Rock", typeof(GameObject));		//石頭
		FCropPrefab=(GameObject)Resources.Load("1.Prefabs/Scenes/Harvest/HarvestCrop", typeof(GameObject));	//作物
		
		//型演
		for(int i=0; i<FFortKindAy.Length; i++)
		{
			// The loop reads FORT_KIND[i], so FORT_KIND needs at least FORT_LV entries.
			FFortKindAy[i]=(GameObject)Resources.Load("1.Prefabs/Scenes/Obj/Fort/"+FORT_KIND[i], typeof(GameObject));
			FFortKindAy[i]=(GameObject)Instantiate(FFortKindAy[i], GameData.FortLvPosAy[i], this.transform.rotation);
			FFortKindAy[i].transform.parent=this.transform;
			FFortKindAy[i].active=false;
		}
	}
	//重設型態
	private void ReSetLv()
	{
		for(int i=0; i<FFortKindAy.Length; i++)
		{
			// Shows model FLife-1 only. For example, FLife 3 shows index 2, and FLife 0 shows
			// none.
			if(i==FLife-1)
				FFortKindAy[i].active=true;
			else
				FFortKindAy[i].active=false;
		}
	}
	
	//更新
	private void Update()
	{
		switch(FStatus)
		{
			case GameData.ActStatus.STOP:
				break;
			case GameData.ActStatus.IDLE:
				// When the accumulated time passes FActTime, the timer resets and the next
				// interval is drawn: 2.75 to 3.25 s for kind 1, otherwise 5 to 7 s. The first
				// interval is the pTime given to SetData.
				if(FRunTime>FActTime)
				{
					FRunTime=0;
					if(FKind==1)
						FActTime=UnityEngine.Random.Range(2.75f, 3.25f);
					else
						FActTime=UnityEngine.Random.Range(5.0f, 7.0f);
					
					SetActStatus(GameData.ActStatus.ATTACK);
				}
				else
					FRunTime += Time.deltaTime;
				break;
		}
	}
	
	#region 設定資料
	public void SetData(int pDir, int pLife, int pKind, float pTime)
	{
		FDir=pDir;
		FLife=pLife;
		FKind=pKind;
		
		gameObject.transform.position=GameData.FortStrPosAy[FDir];

		if(pDir!=0)
			gameObject.transform.rotation=Quaternion.Euler(0, 180, 0);
		
		FActTime=pTime;
		// pLife must be between 1 and FORT_LV to index a model.
		FFortKindAy[pLife-1].active=true;
	}
	
	//設定資料後為了避免相容問題以下保留
	/// <param name="pDir">砲塔位置(左右)</param>
	/// <param name="pLife">砲塔級別</param>
	public void SetData(int pDir, int pLife, int pKind)
	{
		// This overload draws the first firing interval from 5 to 7 s.
		SetData(pDir, pLife, pKind, UnityEngine.Random.Range(5.0f, 7.0f));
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
		// Re-entering the current status is ignored.
		if(FStatus==pActStatus)
			return;
		
		FStatus=pActStatus;
		switch(FStatus)
		{
			case GameData.ActStatus.IDLE:   //等待此狀態會準備切到攻擊
				break;
			case GameData.ActStatus.WALK:
				break;
			case GameData.ActStatus.ATTACK:
				// ATTACK lasts only for this call: it fires once and returns to IDLE.
				AddBomb();
				SetActStatus(GameData.ActStatus.IDLE);
				break;
			case GameData.ActStatus.DAMAGE:
				FStarPrefab.active=true;
				FStarPrefab.GetComponent<PackedSprite>().Hide(false);
				FStarPrefab.GetComponent<PackedSprite>().PlayAnim(0);
				// ReSetLv reads FLife, so the model reflects damage only if GetLife has already
				// run.
				ReSetLv();
				SetActStatus(GameData.ActStatus.IDLE);
				GameManager.Instance().SetAudio("6036");
				break;
			case GameData.ActStatus.DEATH:
				GameControl.Instance().DelGameObject(this.gameObject);
				GameManager.Instance().SetAudio("6036");
				break;
		}
	}
	#endregion

	#region 砲塔移動
	//移動
	public void Walk()
	{
		bool pIs;
		AnimationClip pClip=null;
		AnimationCurve pCx;
		AnimationCurve pCy;
		AnimationCurve pCz;
		
		// FStatus is assigned directly, bypassing SetActStatus side effects; Update does nothing
		// while in WALK.
		FStatus=GameData.ActStatus.WALK;
		
		pClip=FAni.GetClip(WALK_CLIP);
		pIs=false;
		if(pClip==null)
		{
			pIs=true;
			pClip=new AnimationClip();
		}
		pClip.ClearCurves();
		FStartPos=GameData.FortStrPosAy[FDir];
		FEndPos=GameData.FortEndPosAy[FDir];
		// A 3-second linear move from FortStrPosAy to FortEndPosAy for this side.
		pCx=AnimationCurve.Linear(0f, FStartPos.x, 3f, FEndPos.x);
		pCy=AnimationCurve.Linear(0f, FStartPos.y, 3f, FEndPos.y);
		pCz=AnimationCurve.Linear(0f, GameData.GAME_Z, 3f, GameData.GAME_Z);
		AnimationEvent pEvent=new AnimationEvent();
		pEvent.functionName="WalkEnd";
		pEvent.time=3f;
		pClip.AddEvent(pEvent);
		pClip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", pCx);
		pClip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", pCy);
		pClip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", pCz);
		
		if(pIs)
			FAni.AddClip(pClip, WALK_CLIP);
		FAni.Play(WALK_CLIP);
	}
	#endregion
	
	#region 公用方法
	//砲塔被怪物撞
	public int GetLife(int pDecLife)
	{
		FLife-=pDecLife;
		if(FLife<=0)
			FLife=0;
		// The level is reported under FDir+6, so sides 0 and 1 map to keys 6 and 7.
		GameControl.Instance().SetGameLife(FDir+6, FLife);
		return FLife;
	}
	public GameData.ActStatus GetStatus()
	{
		return FStatus;
	}
	#endregion
}
