/*
 * Runs one thrown rock from launch to removal. SetData has to run before Start, which reads the
 * direction and either pushes the body sideways with random force or drops it, using the
 * Rigidbody, collider and Animation that Awake added. Update moves the rock onto layer 9 once it
 * starts to fall, and wakes a sleeping body, launching it again if it is on layer 9. The collision
 * and trigger handlers branch on the other object's tag and damage or score it through its
 * component and GameControl. They then call Death, which fades the sprite out over half a second
 * and removes the object through DeathEnd.
 */
using UnityEngine;

public class Rock: MonoBehaviour
{
	//死亡動畫名稱
    private const string DEATH_CLIP = "RockDeath";
	//死亡動畫結束的事件名稱
	private const string DEATH_EVENT = "DeathEnd";
	
    //招式編號
	private int FPower = 1;
	//是否下降中
	private bool FDown = false;
	//死亡後進入死亡動畫
	private bool FIsBoom = false;
	//方向
	private int FDir;
	//類型
	private int FKind;
	//分數等級
	private int FScoreLv;
	
	/// <summary>
	/// Highest y seen while rising; Update compares each frame's height with it, and the first
	/// frame lower than it counts as the start of the fall.
	/// </summary>
	private float FValue;
	
    //動畫元件
    private Animation FAni;
    //球殼狀碰撞模式器
    private SphereCollider FSC;
	//鋼體元件
	private Rigidbody FRB;
	//紙娃娃模組
	private PackedSprite FPackedSprite;

	//碰撞到障礙物時呼叫
	private void OnCollisionEnter(Collision collision) {
		if(collision.collider.tag == "Wall") {                //撞到邊界
			Death();
		}
		else if(collision.collider.tag == "Line") {           //撞到分割線
	        // The line's score level is kept and later used as the index into GameData.ScoreRange
	        // whenever this rock scores a monster.
	        Line objScript = collision.gameObject.GetComponent<Line>();
	        FScoreLv = objScript.GetScoreLv();

			gameObject.layer = 13;
			GameManager.Instance().SetAudio("0043");
		}
		else if(collision.collider.tag == "Skill") {         //大招
			// A rock slept on layer 21 is woken by Update but gets no new force, since only layer
			// 9 rocks are launched again.
			gameObject.layer = 21;
	        FRB.Sleep();
		}
		else if(collision.collider.tag == "Rock") {           //球撞到球
			Death();
			Rock objScript = collision.gameObject.GetComponent<Rock>();
			objScript.Death();
		}
	}

	//碰撞到物件時呼叫
	private void OnTriggerEnter(Collider collider) {
		// A rock fading out after Death hits nothing more.
		if(FIsBoom) {
			return;
		}
		if(collider.tag == "Monster") {          //怪物
			Monster objScript = collider.gameObject.GetComponent<Monster>();
			if(objScript.GetStatus() == GameData.ActStatus.DEATH) {
				return;
			}

            //如果怪物損血中或是技能中的子彈怪物
			if(objScript.GetStatus() == GameData.ActStatus.DAMAGE || (objScript.GetStatus() == GameData.ActStatus.SKILL && objScript.GetKind() >= 10)) {
                Death();               
			}
			else {
				// A positive result means the monster survived the hit; -10 is handled on its own;
				// anything else counts as a kill.
				int ret_num = objScript.GetLife(true, FPower);

				if(ret_num > 0) {        //沒死
					Death();
					objScript.SetActStatus(GameData.ActStatus.DAMAGE);
	
					if(objScript.GetKind() >= 10) {
   						// Score is the monster's base score times the multiplier for this rock's
   						// score level, truncated to int; for example a base of 100 with a
   						// multiplier of 1.5 gives 150.
   						GameControl.Instance().AddScore(1, (int)(objScript.Data.Score*GameData.ScoreRange[FScoreLv]), objScript.transform.position);
					}
				}
				else if(ret_num == -10) {      //金克木
					// Here the rock is not destroyed: it goes to layer 9 and sleeps, so the next
					// Update wakes it and launches it again by FDir.
					GameManager.Instance().SetAudio("6046");
					
					if(FDir == 0) {
						gameObject.layer = 9;
                        FRB.Sleep();
					}
					else {
						gameObject.layer = 9;
                        FRB.Sleep();
					}
				}
				else if(objScript.GetStatus() != GameData.ActStatus.DEATH) {       //被殺死
					Death();
					if(GameManager.Instance().GetGameKind() == GameData.GameKind.Hero) {
						if(objScript.GetKind() == 3) {
							GameControl.Instance().AddHeroTime(10);      //如果是blue加時間
						}
					}
					GameControl.Instance().DelMonster(objScript.GetKind()>=10, true, objScript.GetPos(), (int)(objScript.Data.Score*GameData.ScoreRange[FScoreLv]), objScript.transform.position);
					objScript.SetActStatus(GameData.ActStatus.DEATH);
				}
			}
		}
		else if(collider.tag == "FlyMonster") {                 //飛行類怪物
			FlyMonster objScript = collider.gameObject.GetComponent<FlyMonster>();
			if(objScript.GetStatus() == GameData.ActStatus.DEATH) {
				return;
			}
			
			if(objScript.GetStatus() == GameData.ActStatus.DAMAGE) {
				Death();               
			}
			else {
				// Unlike the Monster branch, the rock dies here before the damage is applied.
				Death();

				int ret_num = objScript.GetLife(FPower);
				if(ret_num > 0) {        //沒死
					objScript.SetActStatus(GameData.ActStatus.DAMAGE);
				}
				else if(objScript.GetStatus() != GameData.ActStatus.DEATH) {       //被殺死
					GameControl.Instance().DelFlyMonster(objScript.GetKind(), (int)(objScript.Data.Score*GameData.ScoreRange[FScoreLv]), objScript.transform.position);
					objScript.SetActStatus(GameData.ActStatus.DEATH);
				}
			}
		}
		else if(collider.tag == "Crop") {            //蔬果
			Crop objScript = collider.gameObject.GetComponent<Crop>();
			 
			if(objScript.GetStatus() == GameData.ActStatus.DAMAGE) {
				Death();               
			}
			else {
				Death();
				
				int ret_num = objScript.GetLife(FPower);
				if(ret_num > 0) {        //沒死
					objScript.SetActStatus(GameData.ActStatus.DAMAGE);
				}
				else if(objScript.GetStatus() != GameData.ActStatus.DEATH) {       //被殺死
					objScript.SetActStatus(GameData.ActStatus.DEATH);
				}
			}
		}
		else if(collider.tag == "Shield") {            //護盾
			Death();
			Shield objScript = collider.gameObject.GetComponent<Shield>();
			// The shield loses as much life as this rock's power, which is 1 unless SetPower
			// changed it.
			objScript.DelLife(FPower);
		}
		else if(collider.tag == "Fort") {              //水龍頭

			Death();
			Fort objScript = collider.gameObject.GetComponent<Fort>();
				
			int ret_num = objScript.GetLife(FPower);
			if(ret_num > 0) {        //沒死
				objScript.SetActStatus(GameData.ActStatus.DAMAGE);
			}
			else if(objScript.GetStatus() != GameData.ActStatus.DEATH) {       //被殺死
				objScript.SetActStatus(GameData.ActStatus.DEATH);
			}
		}
	}
	
	
	//死亡
	public void Death() {
		//播音效
		switch(FKind) {
		case 0:     //Rock
			GameManager.Instance().SetAudio("6041");
			break;
		case 1:     //Redrock
			GameManager.Instance().SetAudio("6039");
			break;
	    case 2:     //Yellowrock
	        GameManager.Instance().SetAudio("6040");
	        break;
		case 3:     //Bluerock
			GameManager.Instance().SetAudio("6042");
			break;
		case 4:     //Greenrock
			GameManager.Instance().SetAudio("6042");
			break;
		}
		
        bool chk;
        AnimationClip objClip = null;
        AnimationCurve curve = null;
        AnimationEvent aniEvent = null;

        //建立新的動畫物件
        objClip = FAni.GetClip(DEATH_CLIP);
        // chk records whether the clip had to be created, so that it is registered with the
        // Animation only once; a clip that is found again is reused with its curves cleared.
        chk = objClip == null;
        if(chk) {
            objClip = new AnimationClip();
        }

        objClip.ClearCurves();
        // Alpha goes linearly from 1 at 0 s to 0 at 0.5 s on the PackedSprite color, and the event
        // at 0.5 s calls DeathEnd, so the rock is removed right as the fade ends.
        curve = AnimationCurve.Linear(0.0f, 1.0f, 0.5f, 0.0f);
        aniEvent = new AnimationEvent();
        aniEvent.functionName = DEATH_EVENT;         //當播放動畫到0.5秒時，呼叫DeathEnd事件
        aniEvent.time = 0.5f;
        objClip.AddEvent(aniEvent);
        objClip.SetCurve("", typeof(PackedSprite), "color.a", curve);

        //chk值判斷是否需要添加動畫剪輯
        if(chk) {
            FAni.AddClip(objClip, DEATH_CLIP);
        }

        FAni.Play(DEATH_CLIP);
		FPackedSprite.PlayAnim(1);
        FRB.Sleep();

		// Setting this stops further trigger hits and keeps Update from waking the rock again.
		FIsBoom = true;
	}

	//死亡後被踢走
	private void DeathEnd() {
		GameControl.Instance().DelGameObject(gameObject);
	}

    //設置
    private void Awake() {
        gameObject.tag = "Rock";
        //動畫元件屬性
        FAni = gameObject.AddComponent<Animation>();
        FAni.transform.parent = transform;

        //球殼狀碰撞機制
        FSC = gameObject.AddComponent<SphereCollider>();
		FSC.material = Resources.Load("5.PhyMaterial/Rock", typeof(PhysicMaterial)) as PhysicMaterial;
        FSC.radius = 0.2f;
        FSC.transform.parent = transform;

		//鋼體
		FRB = gameObject.AddComponent<Rigidbody>();
        FRB.transform.parent = transform;
		
		//紙娃娃圖片模組
		FPackedSprite = GetComponent<PackedSprite>();
    }

    private void Start() {
		FValue = transform.position.y;
        
        switch(FDir) {
        case 0:       //右方    
            // Random.Range with ints excludes the maximum, so the sideways force is 75 to 170 in
            // steps of 5 and the upward force is 150 to 190 in steps of 10.
            FRB.AddForce(Random.Range(15, 35)*5, Random.Range(15, 20)*10, 0);
            break;
        case 1:       //左方
            FRB.AddForce(Random.Range(-15, -35)*5, Random.Range(15, 20)*10, 0);
            break;
        case 2:       //下方
        	// Downward rocks start on layer 12 with FDown already set, so the apex check in Update
        	// never moves them to layer 9.
        	gameObject.layer = 12;
            FDown = true;
            break;
		case 3:       //金克木
			gameObject.layer = 9;
			FDown = true;
			// Only a sideways push between -100 and 95 is given; with no upward force the rock
			// falls from its start.
			FRB.AddForce(Random.Range(-20, 20)*5, 0, 0);
			break;
        }
    }

    private void Update() {
    	if(!FIsBoom) {
    		// A live rock is woken whether its body went to sleep after settling or was slept by
    		// the collision code.
    		if(FRB.IsSleeping()) {
	            FRB.WakeUp();

   				if(gameObject.layer == 9) {
		            switch(FDir) {
		            case 0:       //右方    
		                FRB.AddForce(Random.Range(15, 35)*5, Random.Range(15, 20)*10, 0);
		                break;
		            default:      //左方
		                FRB.AddForce(Random.Range(-15, -35)*5, Random.Range(15, 20)*10, 0);
		                break;
		            }
	            }
    		}
    	}
			
		// FDown is never reset, so the switch to layer 9 happens at most once per rock here.
		if(!FDown) {
			if(FValue > transform.position.y) {
				FDown = true;
				gameObject.layer = 9;
			}
			else {
				FValue = transform.position.y;
			}
		}
	}

    //設置參數
    public void SetData(int pKind, int pDir) {
        // Kind picks the sound in Death; direction is read in Start and again whenever Update
        // launches the rock again.
        FKind = pKind;
		FDir = pDir;
    }

    //設置分數等級
	public void SetScosreLv(int pLv) {
		FScoreLv = pLv;
	}

    //設置力道
    public void SetPower(int pPower) {
        FPower = pPower;
    }

    //Sleep
    public void Sleep() {
        FRB.Sleep();
    }
}
