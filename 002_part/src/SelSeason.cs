/*
 * Runs a menu with two states: choosing one of four seasons, then choosing a stage within it. In
 * the season state, OnGUI keeps the current GUI event and Update turns it into a click on the
 * central picture, which opens the stage panel through LoadStageUI. Next and Back page through the
 * seasons, and SetUIPic with SetSeasonData redraws the picture and its star count. SelStage fills
 * the stage arrays and then calls SetStageData to draw locks, stars and hidden-stage totals. The
 * handlers SelStage and SelHideStage highlight a stage on the first click and start it on a second
 * click of the same one.
 */
using UnityEngine;

public class SelSeason:MonoBehaviour {
	//狀態列舉
	private enum SelUIStatus {
		SEL_SEASON,
		SEL_STAGE
	}
	
	//關卡種類圖片名稱
	private string[] FPicNameAy ={"SS_UI01", "SS_UI02", "SS_UI03", "SS_UI04"};
	//按鈕名稱
	private string[] FObjNameAy ={"SS_back", "SS_next", "SS_return", "SS_title"};
	
	//場景的所有物件名稱
	public string[] FStageNameAy ={"StageSelect_WM_1", "StageSelect_WM_2", "StageSelect_WM_3", "StageSelect_WM_4", "StageSelect_WM_5", "StageSelect_WM_6", "StageSelect_WM_7", "StageSelect_WM_8", "StageSelect_WM_9", "StageSelect_WM_10"};
	//隱藏關卡的所有物件名稱 
	public string[] FHideStageNameAy ={"StageSelect_CM_A", "StageSelect_CM_B"};
	//星星名稱
	private string[] FStarNameAy ={"StageSelect_Star_01", "StageSelect_Star_02", "StageSelect_Star_03"};

	//設置開始
	private bool FIsStart = false;

	//存取關卡種類選圖片物件
	private GameObject[] FSeasonPicAy = new GameObject[4];
	//存取關卡種類選按鈕物件
	private GameObject[] FSeasonObjAy = new GameObject[4];
	
	//存取普通關卡物件
	public GameObject[] FStageAy = new GameObject[10];
	//存取隱藏關卡物件
	public GameObject[] FHideStageAy = new GameObject[2];
	
	//存取UIPanel
	private UIPanel FUIPanel;

	//選取按鈕
	private bool FIsSel = false;
	//Unity事件結構
	private Event e;
	//記錄點選的座標
	private Vector3 FChkPos;
	//選取的季節號碼
	private int FSelSeasonNum = -1;
	//狀態
	private SelUIStatus FStatus;
	//選取的關卡號碼
	private int FSelStageNum = -1;
	
	//是否重新讀取
	private bool FIsLoad = false;
	
	//存取選取的ScriptStage
	private SelStage FSelStage;
	
	//存取遊戲資訊
	private GameStage.StageInfo FInfo;
	//存取關卡資料
	private GameStage.StageData FData;
	//存取隱藏關卡資料
	private GameStage.HideStage FHide;
	
	//設置圖片
	private void SetUIPic() {
		// Only the picture of the selected season stays active; FSelSeasonNum must already be
		// between 0 and 3 here.
		for(int i = 0; i < FSeasonPicAy.Length; i++) {
			FSeasonPicAy[i].SetActiveRecursively(i == FSelSeasonNum);
		}
		
		SetSeasonData();
	}
	
	//讀取關卡介面
	private void LoadStageUI() {
		FStatus = SelUIStatus.SEL_STAGE;
		
		// The season picture itself stays on; only its SS_UI overlay and the four page buttons are
		// turned off while the stage panel is up.
		FSeasonPicAy[FSelSeasonNum].transform.Find("SS_UI").gameObject.SetActiveRecursively(false);
		
		for(int i = 0; i < FSeasonObjAy.Length; i++) {
			FSeasonObjAy[i].active = false;
		}
		
		// The flag is false only while the stage panel is open; SelStageReturn and starting a
		// stage set it back to true.
		FUIPanel.deactivateAllOnDismiss = false;
		
		GameManager.Instance().GetUIPanelMag().BringIn(3);
		
		// FIsLoad turns true only inside SetStageData, which SelStage.Start calls first; until
		// then the refresh is skipped, and after that every opening redraws the stage data.
		if(FIsLoad == true) {
			SetStageData();
		}
	}
	
	
	//檢查選取範圍
	private bool ChackRange(float pX, float pY) {
		// The click area is the world-space rectangle with x in (-3.2, 3.2) and y in (-1.9, 1.9),
		// bounds excluded, so a point at x = 3.2 is outside.
		if(pX > -3.2f && pX < 3.2f && pY > -1.9f && pY < 1.9f) {
			return true;
		}
		return false;
	}
	
	
	//檢查關卡號碼
	private int ChackStage(UIButton pObj) {
		int ret_num = 0;
		
        // Returns the index of the first name equal to the button's name; with no match the count
        // runs up to the array length, 10.
        for(int i = 0; i < FStageNameAy.Length; i++) {
            if(FStageNameAy[i] == pObj.name) {
                break;
            }
			ret_num++;
        }
		
		return ret_num;
	}
	
	//檢查隱藏關卡號碼
	private int ChackHideStage(UIButton pObj) {
		int ret_num = 0;
		
		// Same lookup for hidden stages: 0 for the first name, 1 for the second, 2 with no match.
		for(int i = 0; i < FHideStageNameAy.Length; i++) {
			if(FHideStageNameAy[i] == pObj.name) {
				break;
			}
			ret_num++;
		}
		
		return ret_num;
	}
	
	
	void Start() {
		FStatus = SelUIStatus.SEL_SEASON;
		
		FUIPanel = GetComponent<UIPanel>();
		
		for(int i = 0; i < FSeasonPicAy.Length; i++) {
			FSeasonPicAy[i] = GameObject.Find(FPicNameAy[i]).gameObject;
			FSeasonPicAy[i].transform.Find("SS_UI").Find("SS_UI_Num_03").GetComponent<PackedSprite>().PlayAnim(3);
			FSeasonPicAy[i].transform.Find("SS_UI").Find("SS_UI_Num_04").GetComponent<PackedSprite>().PlayAnim(0);
		}
		
		for(int i = 0; i < FSeasonObjAy.Length; i++) {
			FSeasonObjAy[i] = GameObject.Find(FObjNameAy[i]).gameObject;
		}
	}
	
	//OnGUI事件監聽時呼叫
	void OnGUI() {
		// Events are captured only in the season state; Update reads the last captured one on its
		// next frame.
		if(FStatus == SelUIStatus.SEL_SEASON) {
			e = Event.current;	
		}
	}
	
	void Update() {
		switch(FStatus) {
		case SelUIStatus.SEL_SEASON:         //種類的點擊事件
			if(FIsStart == true) {
				// SetStart only raises the flag; the redraw happens here on the next Update in the
				// season state.
				SetUIPic();
				FIsStart = false;
			}
			
			if(e != null) {
				FChkPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				
				if(e.type == EventType.mouseDown) {
					// A press records whether it started inside the rectangle; a release opens the
					// stage panel only when both the press and the release were inside.
					FIsSel = ChackRange(FChkPos.x, FChkPos.y);
				}

				if(FIsSel == true && e.type == EventType.mouseUp && ChackRange(FChkPos.x, FChkPos.y) == true) {
					FIsSel = false;
					LoadStageUI();
				}
			}
			break;
		case SelUIStatus.SEL_STAGE:          //關卡的點擊事件
			break;
		}
	}
	
	//開始
	public void SetStart() {
		// A negative stored season is clamped to 0 so the season arrays can be indexed.
		FSelSeasonNum = GameInfo.Instance().GetSelSeason();
		if(FSelSeasonNum < 0) {
			FSelSeasonNum = 0;
		}
		
		FIsStart = true;
	}
	
	//下一頁
	public void Next() {
		// Paging forward makes the back button (index 0) visible again; SetSeasonData hides the
		// next button when the last season, 3, is reached.
		if(FSeasonObjAy[0].active == false) {
			FSeasonObjAy[0].SetActiveRecursively(true);
		}
		
		FSelSeasonNum ++;
		
		if(FSelSeasonNum >= 3) {
			FSelSeasonNum = 3;
		}
		
		SetUIPic();		
	}
	
	//上一頁
	public void Back() {
		// Mirror of Next: shows the next button (index 1) and stops at season 0, where
		// SetSeasonData hides the back button.
		if(FSeasonObjAy[1].active == false) {
			FSeasonObjAy[1].SetActiveRecursively(true);
		}
		
		FSelSeasonNum --;		
		
		if(FSelSeasonNum <= 0) {
			FSelSeasonNum = 0;
		}
		
		SetUIPic();
	}
	
	//回主畫面
	public void SelStageReturn() {
		FStatus = SelUIStatus.SEL_SEASON;
		
		GameManager.Instance().GetUIPanelMag().BringIn(2);
		// Undoes LoadStageUI: the overlay and all four buttons come back, then the edge button for
		// season 0 or 3 is hidden again.
		FSeasonPicAy[FSelSeasonNum].transform.Find("SS_UI").gameObject.SetActiveRecursively(true);
		
		for(int i = 0; i < FSeasonObjAy.Length; i++) {
			FSeasonObjAy[i].active = true;
		}
		
		if(FSelSeasonNum == 0) {
			FSeasonObjAy[0].active = false;
		}
		else if(FSelSeasonNum == 3) {
			FSeasonObjAy[1].active = false;
		}
		
		FUIPanel.deactivateAllOnDismiss = true;
	}

	
	//選取關卡完成訊號
	public void SelStage(IUIObject pObj) {
		int stage_num = ChackStage((UIButton)pObj);
		
		// Stage data is laid out season by season, so the entry is FSelSeasonNum *
		// GameData.STAGE_NUMBER + stage_num.
		FData = GameInfo.Instance().Stage.StageDataAy[FSelSeasonNum * GameData.STAGE_NUMBER + stage_num];
		if(!GameInfo.Instance().FTestGame && !FData.IsOpen) {
			return;
		}
		
		// FSelStageNum holds the highlighted stage: 0–9 for normal stages, 10 and up for hidden
		// ones, -1 for none. A click on a different stage moves the highlight; a click on the
		// highlighted one starts it.
		if(FSelStageNum < 0 || FSelStageNum != stage_num) {
			if(FSelStageNum >= 0) {
				if(FSelStageNum < 10) {
					// The previous highlight is reset to frame 0; stage index 9 uses two digit
					// sprites and all others use one.
					FStageAy[FSelStageNum].transform.Find("StageSelect_WM").GetComponent<PackedSprite>().PlayAnim(0);
					
					if(FSelStageNum != 9) {
						FStageAy[FSelStageNum].transform.Find("StageSelect_Num").GetComponent<PackedSprite>().PlayAnim(0);
					}
					else {
						FStageAy[FSelStageNum].transform.Find("StageSelect_Num_0").GetComponent<PackedSprite>().PlayAnim(0);
						FStageAy[FSelStageNum].transform.Find("StageSelect_Num_1").GetComponent<PackedSprite>().PlayAnim(0);
					}
				}
				else {
					FHideStageAy[FSelStageNum - 10].transform.Find("StageSelect_CM").GetComponent<PackedSprite>().PlayAnim(0);
				}
			}
			
			FSelStageNum = stage_num;
			
			FStageAy[FSelStageNum].transform.Find("StageSelect_WM").GetComponent<PackedSprite>().PlayAnim(1);
			if(FSelStageNum != 9) {
				FStageAy[FSelStageNum].transform.Find("StageSelect_Num").GetComponent<PackedSprite>().PlayAnim(1);
			}
			else {
				FStageAy[FSelStageNum].transform.Find("StageSelect_Num_0").GetComponent<PackedSprite>().PlayAnim(1);
				FStageAy[FSelStageNum].transform.Find("StageSelect_Num_1").GetComponent<PackedSprite>().PlayAnim(1);
			}
			
			GameManager.Instance().BtnAudio();
		}
		else {
			// Starting a stage returns the menu to its season state and deactivates this whole
			// panel before GameManager.Stage is called.
			FStatus = SelUIStatus.SEL_SEASON;		
			
			FUIPanel.deactivateAllOnDismiss = true;
			
			FUIPanel.gameObject.SetActiveRecursively(false);
			
			GameManager.Instance().Stage(FSelSeasonNum, stage_num);
		}
	}
	
	//選取隱藏關卡完成訊號
	public void SelHideStage(IUIObject pObj) {
		int stage_num = ChackHideStage((UIButton)pObj);
		
		// Hidden-stage data has two entries per season, so the entry is FSelSeasonNum * 2 +
		// stage_num.
		FHide = GameInfo.Instance().Stage.HideStageAy[FSelSeasonNum * 2 + stage_num];
		if(!GameInfo.Instance().FTestGame && !FHide.IsOpen) {
			return;
		}
		// The offset of 10 keeps hidden selections from matching a normal stage index in
		// FSelStageNum; index 10 maps back to FHideStageAy[0].
		stage_num += 10;
				
		if(FSelStageNum < 0 || FSelStageNum != stage_num) {
			if(FSelStageNum >= 0) {
				if(FSelStageNum < 10) {
					FStageAy[FSelStageNum].transform.Find("StageSelect_WM").GetComponent<PackedSprite>().PlayAnim(0);
					
					if(FSelStageNum != 9) {
						FStageAy[FSelStageNum].transform.Find("StageSelect_Num").GetComponent<PackedSprite>().PlayAnim(0);
					}
					else {
						FStageAy[FSelStageNum].transform.Find("StageSelect_Num_0").GetComponent<PackedSprite>().PlayAnim(0);
						FStageAy[FSelStageNum].transform.Find("StageSelect_Num_1").GetComponent<PackedSprite>().PlayAnim(0);
					}
				}
				else {
					FHideStageAy[FSelStageNum - 10].transform.Find("StageSelect_CM").GetComponent<PackedSprite>().PlayAnim(0);
				}			
			}
			
			FSelStageNum = stage_num;
			
			FHideStageAy[FSelStageNum - 10].transform.Find("StageSelect_CM").GetComponent<PackedSprite>().PlayAnim(1);
			
			GameManager.Instance().BtnAudio();
		}
		else {
			FStatus = SelUIStatus.SEL_SEASON;	
			
			FUIPanel.deactivateAllOnDismiss = true;
			
			FUIPanel.gameObject.SetActiveRecursively(false);
			
			if(stage_num == 10) { //隱藏A
				GameManager.Instance().StageWatering(0);
			}
			else {
				GameManager.Instance().StageHarvest(0);
			}
		}
	}
	
	//設置季節
	public void SetSeasonData() {
		GameInfo.Instance().SetSelSeason(FSelSeasonNum);
		
		int star_num = GameInfo.Instance().GetSeasonStar(FSelSeasonNum);
		
		if(FSelSeasonNum == 0) {
			FSeasonObjAy[0].active = false;
		}
		else if(FSelSeasonNum == 3) {
			FSeasonObjAy[1].active = false;
		}
		
		// The season's star total is shown as two digits: 27 gives 7 on Num_02 and 2 on Num_01,
		// and hundreds are dropped.
		FSeasonPicAy[FSelSeasonNum].transform.Find("SS_UI").Find("SS_UI_Num_02").GetComponent<PackedSprite>().PlayAnim(star_num % 10);
		FSeasonPicAy[FSelSeasonNum].transform.Find("SS_UI").Find("SS_UI_Num_01").GetComponent<PackedSprite>().PlayAnim((star_num / 10) % 10);
	}
	
	//設置關卡資料
	public void SetStageData() {
		int i, j;
		bool chk = false;
		
		int star_value = 0;
		int total_value = 0;
		int total_star = 0;
		
		GameObject obj = null;
		
		FIsLoad = true;
		// Redrawing clears the highlight, so the first click on an open stage afterwards
		// highlights it rather than starting it.
		FSelStageNum = -1;
		
		//關卡是否開啟、顯示分數
		for(i = 0; i < FStageNameAy.Length; i++) {
			FData = GameInfo.Instance().Stage.StageDataAy[i + FSelSeasonNum * GameData.STAGE_NUMBER];
			FInfo = GameInfo.Instance().Stage.StageInfoAy[i + FSelSeasonNum * GameData.STAGE_NUMBER];
			
			//是否開啟
			obj = FStageAy[i].transform.Find("StageSelect_Lock").gameObject;
			// Open stages get frame 0 and a hidden lock; closed ones get frame 2 and a visible
			// lock.
			if(FData.IsOpen) {
				FStageAy[i].transform.Find("StageSelect_WM").GetComponent<PackedSprite>().PlayAnim(0);
				
				obj.GetComponent<PackedSprite>().Hide(true);
				
				if(i != 9) {
					FStageAy[i].transform.Find("StageSelect_Num").GetComponent<PackedSprite>().PlayAnim(0);
				}
				else {
					FStageAy[i].transform.Find("StageSelect_Num_0").GetComponent<PackedSprite>().PlayAnim(0);
					FStageAy[i].transform.Find("StageSelect_Num_1").GetComponent<PackedSprite>().PlayAnim(0);
				}
			}
			else {
				FStageAy[i].transform.Find("StageSelect_WM").GetComponent<PackedSprite>().PlayAnim(2);
				
				obj.GetComponent<PackedSprite>().Hide(false);
				
				if(i != 9) {
					FStageAy[i].transform.Find("StageSelect_Num").GetComponent<PackedSprite>().PlayAnim(2);
				}
				else {
					FStageAy[i].transform.Find("StageSelect_Num_0").GetComponent<PackedSprite>().PlayAnim(2);
					FStageAy[i].transform.Find("StageSelect_Num_1").GetComponent<PackedSprite>().PlayAnim(2);
				}
			}
			
			//顯示星星
			for(j = 0; j < 3; j++) {
				// A star needs a score strictly above its threshold: with thresholds of 100, 200
				// and 300 and a score of 200, only the first star shows.
				chk = FInfo.GameScore > FData.StarScoreAy[j];
				obj = FStageAy[i].transform.Find(FStarNameAy[j]).gameObject;
				obj.GetComponent<PackedSprite>().Hide(!chk);
				//統計星星數量
				if(chk) {
					star_value++;
					total_star++;
				}
			}
		}
		
		//隱藏關卡是否開啟
		for(i = 0; i < FHideStageNameAy.Length; i++) {
			FHide = GameInfo.Instance().Stage.HideStageAy[FSelSeasonNum * 2 + i];
			
			//Lock是否開啟
			obj = FHideStageAy[i].transform.Find("StageSelect_Lock").gameObject;
			if(FHide.IsOpen) {
				FHideStageAy[i].transform.Find("StageSelect_CM").GetComponent<PackedSprite>().PlayAnim(0);
				
				obj.GetComponent<PackedSprite>().Hide(true);
			}
			else {
				FHideStageAy[i].transform.Find("StageSelect_CM").GetComponent<PackedSprite>().PlayAnim(2);
				
				obj.GetComponent<PackedSprite>().Hide(false);
			}

			//通關印章
			if(FHide.IsAddPoint) {
				// The first time a cleared hidden stage is drawn, the stamp is activated and
				// IsShowPass is set; later draws jump the PassA or PassB clip to 1 s.
				if(!GameInfo.Instance().Stage.HideStageAy[FSelSeasonNum * 2 + i].IsShowPass) {
					FHideStageAy[i].transform.Find("Pass").gameObject.SetActiveRecursively(true);
					GameInfo.Instance().Stage.HideStageAy[FSelSeasonNum * 2 + i].IsShowPass = true;
				}
				else {
					FHideStageAy[i].transform.Find("Pass").gameObject.SetActiveRecursively(true);
					if(i == 0) {
						FHideStageAy[i].transform.Find("Pass").GetComponent<Animation>()["PassA"].time = 1;
					}
					else {
						FHideStageAy[i].transform.Find("Pass").GetComponent<Animation>()["PassB"].time = 1;
					}
				}
			}
			else {
				FHideStageAy[i].transform.Find("Pass").gameObject.SetActiveRecursively(false);
			}
			
			//顯示分數
			if(i == 0) {
				// Hidden A shows star_value and hidden B shows total_star. Both are star counts
				// over this season's ten stages.
				total_value = star_value;
			}
			else {
				total_value = total_star;
			}
			
			// The total is stored through SetHideStar and shown as two digits, the same way as the
			// season total.
			GameInfo.Instance().SetHideStar(i, total_value);
			FHideStageAy[i].transform.Find("StageSelect_Num_D_02").GetComponent<PackedSprite>().PlayAnim(total_value % 10);
			FHideStageAy[i].transform.Find("StageSelect_Num_D_01").GetComponent<PackedSprite>().PlayAnim((total_value / 10) % 10);
		}
	}
}
