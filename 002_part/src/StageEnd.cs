/*
 * Drives the end-of-stage summary panel. SetEnd picks the win or lose art, hides or shows number
 * groups and buttons for the result kind, and writes the stage, score, time and point digits; it
 * also arms the star reveal that Update then runs frame by frame. The three buttons, wired in
 * Awake, restore camera mask 18 and then return home, retry the current mode, or move on according
 * to the kind stored by SetEnd.
 */
using UnityEngine;

public class StageEnd : MonoBehaviour {

	/// <summary>
	/// Star reveal state read by Update: whether a reveal is running, the next star index, and the
	/// seconds until that star appears.
	/// </summary>
	private bool FIsShowStar = false;
	/// <summary>
	/// FKind is scratch for one digit inside the Set*Num methods; FEndKind keeps SetEnd's pKind for
	/// ClickNext.
	/// </summary>
	private int FKind, FEndKind,FShowStarNum;
	private float FShowStarTime;
	private string[] FStarNameAy = new string[]{"Star_01","Star_02","Star_03"};
	private string[] FStageNumNameAy = new string[]{"Sum_NumA_A_01","Sum_NumA_B_01","Sum_NumA_B_02"};
	/// <summary>
	/// Digit sprites are ordered ones first, so index 0 is Sum_NumB_05 and receives the ones digit.
	/// </summary>
	private string[] FScoreNumNameAy = new string[]{"Sum_NumB_05","Sum_NumB_04","Sum_NumB_03","Sum_NumB_02","Sum_NumB_01"};
	private string[] FTimeNumNameAy = new string[]{"Sum_NumB_04","Sum_NumB_03","Sum_NumB_02","Sum_NumB_01"};
	private string[] FPointNumNameAy = new string[]{"Sum_NumB_03","Sum_NumB_02","Sum_NumB_01"};
	private bool[] FStarAy = new bool[3];
	private GameObject FHomeBtn,FRetryBtn,FNextBtn;
	private GameObject FObj;
	private UIButton FBtn;
	private PackedSprite[] FEndStarAy = new PackedSprite[3];
	private PackedSprite[] FEndStageNumAy = new PackedSprite[3];
	private PackedSprite[] FEndScoreNumAy = new PackedSprite[5];
	private PackedSprite[] FEndTimeNumAy = new PackedSprite[4];
	private PackedSprite[] FEndPointNumAy = new PackedSprite[3];
	private PackedSprite FEndPic,FEndPic2;
	private string[] FObjNameAy = new string[]{"Sum_score","Sum_time","Sum_skpoints","Sum_words"};
	private PackedSprite[] FEndObjAy = new PackedSprite[4];
	private Vector3 FScorePos;
	/// <summary>
	/// Vertical position of Sum_ShowScore: entry 0 is used for stage results and entry 1 for
	/// challenge results, plus an offset picked by GameInfo Version. A challenge result with
	/// Version 1 gives -0.9 + -0.84 = -1.74.
	/// </summary>
	private float[] FShowScorePosAy = new float[]{0f,-0.9f};
	private float[] FShowScorePosAy2 = new float[]{0f,-0.84f,-0.41f};
	/// <summary>
	/// Stage data is read only when pKind is below 10; the star thresholds in cases 1 to 3 come
	/// from it.
	/// </summary>
	private GameStage.StageData FData;

	private void ClickHome(IUIObject pObj){
		GameManager.Instance().BtnAudio();
		GameManager.Instance().ClickHome();
        GameManager.Instance().SetCameraMask(18);
	}

	/// <summary>
	/// Restarts the same mode. Stage and Hero go through panel 4 and GameControl, while the four
	/// watering and harvest kinds go through panel 10 and GameChallenge. Hero, Watering and Harvest
	/// use music entry 5, and the others use the selected season's music.
	/// </summary>
	private void ClickReTry(IUIObject pObj){
		GameManager.Instance().BtnAudio();
        GameManager.Instance().SetCameraMask(18);
		switch(GameManager.Instance().GetGameKind()){
			case GameData.GameKind.Stage:
				GameManager.Instance().GetUIPanelMag().BringIn(4);
				GameManager.Instance().SetMusic(GameData.StageMusicNameAy[GameInfo.Instance().GetSelSeason()]);
				GameControl.Instance().ReTry();
				break;
			case GameData.GameKind.Hero:
				GameManager.Instance().GetUIPanelMag().BringIn(4);
				GameManager.Instance().SetMusic(GameData.StageMusicNameAy[5]);
				GameControl.Instance().ReTry();
				break;
			case GameData.GameKind.HideWatering:
				GameManager.Instance().GetUIPanelMag().BringIn(10);
				GameManager.Instance().SetMusic(GameData.StageMusicNameAy[GameInfo.Instance().GetSelSeason()]);
				GameChallenge.Instance().ReTry();
				break;
			case GameData.GameKind.Watering:
				GameManager.Instance().GetUIPanelMag().BringIn(10);
				GameManager.Instance().SetMusic(GameData.StageMusicNameAy[5]);
				GameChallenge.Instance().ReTry();
				break;
			case GameData.GameKind.HideHarvest:
				GameManager.Instance().GetUIPanelMag().BringIn(10);
				GameManager.Instance().SetMusic(GameData.StageMusicNameAy[GameInfo.Instance().GetSelSeason()]);
				GameChallenge.Instance().ReTry();
				break;
			case GameData.GameKind.Harvest:
				GameManager.Instance().GetUIPanelMag().BringIn(10);
				GameManager.Instance().SetMusic(GameData.StageMusicNameAy[5]);
				GameChallenge.Instance().ReTry();
				break;
		}
	}

	/// <summary>
	/// FEndKind 3 goes to CallCompleted and 11 starts Stage(season, 5). Any other kind advances the
	/// stage, and the season is read after NextStage so the music follows the new selection.
	/// </summary>
	private void ClickNext(IUIObject pObj){
		GameManager.Instance().BtnAudio();
        GameManager.Instance().SetCameraMask(18);
		if(FEndKind==3){
			GameManager.Instance().CallCompleted();
		}else if(FEndKind==11){
			GameManager.Instance().HideStageVisible(false);
			GameManager.Instance().Stage(GameInfo.Instance().GetSelSeason(),5);
		}else{
			GameInfo.Instance().NextStage();
			GameManager.Instance().SetMusic(GameData.StageMusicNameAy[GameInfo.Instance().GetSelSeason()]);
			GameControl.Instance().ReTry();
		}
	}

	/// <summary>
	/// Slot 0 shows the season. For stage index 9, slot 1 plays frame 0 and the third sprite is
	/// shown with frame 9; otherwise the third sprite is hidden and slot 1 plays the stage index.
	/// </summary>
	private void SetStageNum(){
		int tmp = GameInfo.Instance().GetSelStage();
		for(int A=0;A<FEndStageNumAy.Length;A++){
			switch(A){
				case 0:
					FEndStageNumAy[A].PlayAnim(GameInfo.Instance().GetSelSeason());
					break;
				case 1:
					if(tmp==9){
						FEndStageNumAy[A].PlayAnim(0);
					}else{
						FEndStageNumAy[A].PlayAnim(GameInfo.Instance().GetSelStage());
					}
					break;
				case 2:
					FEndStageNumAy[A].gameObject.active = tmp==9;
					if(tmp==9){
						FEndStageNumAy[A].PlayAnim(9);
					}
					break;
			}
		}
	}

	/// <summary>
	/// Writes exactly five digits with leading zeros and keeps only the lowest five, so 1234 puts 4
	/// on Sum_NumB_05 down to 0 on Sum_NumB_01. SetTimeNum and SetPointNum do the same with four
	/// and three digits.
	/// </summary>
	private void SetScoreNum(int pScore){
		FKind = 0;
		for(int A=0;A<FScoreNumNameAy.Length;A++){
			FKind = pScore%10;
			FEndScoreNumAy[A].PlayAnim(FKind);
			pScore /= 10;
		}
	}

	private void SetTimeNum(int pTime){
		FKind = 0;
		for(int A=0;A<FEndTimeNumAy.Length;A++){
			FKind = pTime%10;
			FEndTimeNumAy[A].PlayAnim(FKind);
			pTime /= 10;
		}
	}

	private void SetPointNum(int pPoint){
		FKind = 0;
		for(int A=0;A<FEndPointNumAy.Length;A++){
			FKind = pPoint%10;
			FEndPointNumAy[A].PlayAnim(FKind);
			pPoint /= 10;
		}
	}

	/// <summary>
	/// Wires the three buttons, caches every sprite by child path, and resets stars and digits to
	/// frame 0. The score digits and score label are found under Sum_ShowScore, so they move with
	/// it when SetEnd repositions that group.
	/// </summary>
	private void Awake(){
		FHomeBtn = transform.Find("btn_home").gameObject;
		FBtn = FHomeBtn.GetComponent<UIButton>();
		FBtn.SetValueChangedDelegate(ClickHome);

		FRetryBtn = transform.Find("btn_retry").gameObject;
		FBtn = FRetryBtn.GetComponent<UIButton>();
		FBtn.SetValueChangedDelegate(ClickReTry);

		FNextBtn = transform.Find("btn_next").gameObject;
		FBtn = FNextBtn.GetComponent<UIButton>();
		FBtn.SetValueChangedDelegate(ClickNext);

		FEndPic = transform.Find("Sum_win_n_lose").gameObject.GetComponent<PackedSprite>();
		FEndPic.PlayAnim(1);
		FEndPic2 = transform.Find("Watering_win").gameObject.GetComponent<PackedSprite>();

		for(int A=0;A<FStageNumNameAy.Length;A++){
			FObj = transform.Find("Sum_Stage_Num/"+FStageNumNameAy[A]).gameObject;
			FEndStageNumAy[A] = FObj.GetComponent<PackedSprite>();
		}
		for(int A=0;A<FStarNameAy.Length;A++){
			FEndStarAy[A] = transform.Find("Stars/"+FStarNameAy[A]).gameObject.GetComponent<PackedSprite>();
			FEndStarAy[A].PlayAnim(0);
		}
		for(int A=0;A<FScoreNumNameAy.Length;A++){
			FEndScoreNumAy[A] = transform.Find("Sum_ShowScore").Find("Sum_Score_Num/"+FScoreNumNameAy[A]).gameObject.GetComponent<PackedSprite>();
			FEndScoreNumAy[A].PlayAnim(0);
		}
		for(int A=0;A<FTimeNumNameAy.Length;A++){
			FEndTimeNumAy[A] = transform.Find("Sum_Time_Num/"+FTimeNumNameAy[A]).gameObject.GetComponent<PackedSprite>();
			FEndTimeNumAy[A].PlayAnim(0);
		}
		for(int A=0;A<FPointNumNameAy.Length;A++){
			FEndPointNumAy[A] = transform.Find("Sum_SP_Num/"+FPointNumNameAy[A]).gameObject.GetComponent<PackedSprite>();
			FEndPointNumAy[A].PlayAnim(0);
		}
		for(int A=0;A<FObjNameAy.Length;A++){
			if(A==0){
				FEndObjAy[A] = transform.Find("Sum_ShowScore").Find(FObjNameAy[A]).gameObject.GetComponent<PackedSprite>();
			}else{
				FEndObjAy[A] = transform.Find(FObjNameAy[A]).gameObject.GetComponent<PackedSprite>();
			}
		}
	}	

	/// <summary>
	/// Buttons go to layer 19, the same number SetEnd passes to SetCameraMask; each button handler
	/// passes 18 instead.
	/// </summary>
	private void Start(){
		FHomeBtn = transform.Find("btn_home").gameObject;
		FHomeBtn.layer = 19;

		FRetryBtn = transform.Find("btn_retry").gameObject;
		FRetryBtn.layer = 19;

		FNextBtn = transform.Find("btn_next").gameObject;
		FNextBtn.layer = 19;
	}

	/// <summary>
	/// Reveals one star every 0.5 seconds in order and stops at the first star not earned, so
	/// earned flags [true,false,true] show only the first star.
	/// </summary>
	private void Update(){
		if(FIsShowStar){
			if(FShowStarTime>0){
				FShowStarTime -= Time.deltaTime;
			}else{
				if(FShowStarNum<FStarAy.Length){
					if(FStarAy[FShowStarNum]){
						FEndStarAy[FShowStarNum].gameObject.SetActiveRecursively(true);
						FShowStarNum++;
						FShowStarTime = 0.5f;
					}else{
						FIsShowStar = false;
					}
				}else{
					FIsShowStar = false;
				}
			}
		}
	}

	/// <summary>
	/// A pKind below 10 is a stage result (0 loss, 1 to 3 win) that shows stage, time and point
	/// numbers; 10 and above is a challenge result that keeps only the score digits. pBol matters
	/// only for kind 11 in the Hide challenge modes, where it shows the words label.
	/// </summary>
	public void SetEnd(int pKind,int pScore,int pTime,int pPoint,bool pBol){
        GameManager.Instance().SetCameraMask(19);
		if(pKind<10){
			FData = GameInfo.Instance().Stage.GetNowStageData();
			FEndPic.gameObject.SetActiveRecursively(true);
			FEndPic2.gameObject.SetActiveRecursively(false);

			FScorePos = transform.Find("Sum_ShowScore").transform.position;
			FScorePos.y = FShowScorePosAy[0]+FShowScorePosAy2[GameInfo.Instance().Version];
			transform.Find("Sum_ShowScore").transform.position = FScorePos;
		}else{
			FEndPic.gameObject.SetActiveRecursively(false);
			FEndPic2.gameObject.SetActiveRecursively(true);

			FScorePos = transform.Find("Sum_ShowScore").transform.position;
			FScorePos.y = FShowScorePosAy[1]+FShowScorePosAy2[GameInfo.Instance().Version];
			transform.Find("Sum_ShowScore").transform.position = FScorePos;
		}
		// All stars are hidden first so none from an earlier result stay visible; Update turns
		// earned ones back on.
		FIsShowStar = false;
		FShowStarNum = 0;
		for(int A=0;A<FEndStarAy.Length;A++){
			FEndStarAy[A].gameObject.SetActiveRecursively(false);
		}		
		switch(pKind){
			case 0:
				FEndPic.PlayAnim(1);
				FNextBtn.active = false;
				for(int A=0;A<FEndStarAy.Length;A++){
					FEndStarAy[A].gameObject.active = false;
				}
				// Only kind 0 counts a loss in the social data.
				GameInfo.Instance().Stage.GameSocialData.LossNum++;
				break;
			case 1:
				FEndPic.PlayAnim(0);
				FNextBtn.active = true;
				FIsShowStar = true;
				FShowStarTime = 0.5f;
				for(int A=0;A<FStarAy.Length;A++){
					// A star needs a score strictly above its threshold, so with a threshold of
					// 1000 a score of 1000 earns nothing.
					FStarAy[A] = pScore>FData.StarScoreAy[A];
				}
				break;
			case 2:
				FEndPic.PlayAnim(0);
				FNextBtn.active = false;
				FIsShowStar = true;
				FShowStarTime = 0.5f;
				for(int A=0;A<FStarAy.Length;A++){
					FStarAy[A] = pScore>FData.StarScoreAy[A];
				}
				break;
			case 3:
				FEndPic.PlayAnim(0);
				// Kinds 1 and 3 differ only through FEndKind in ClickNext, where 3 calls
				// CallCompleted.
				FNextBtn.active = true;
				FIsShowStar = true;
				FShowStarTime = 0.5f;
				for(int A=0;A<FStarAy.Length;A++){
					FStarAy[A] = pScore>FData.StarScoreAy[A];
				}
				break;
			case 10:
				break;
			case 11:
				break;
			case 20:
				break;
			case 21:
				break;
		}
		if(pKind<10){
			FEndKind = pKind;
			// Labels 1 and 2 (time and skill points) are shown and label 3 (words) is hidden;
			// label 0 is left as it is in both branches.
			for(int A=1;A<FObjNameAy.Length;A++){
				FEndObjAy[A].gameObject.active = A<3;
			}
			transform.Find("Sum_Stage_Num").gameObject.SetActiveRecursively(true);
			transform.Find("Sum_Time_Num").gameObject.SetActiveRecursively(true);
			transform.Find("Sum_SP_Num").gameObject.SetActiveRecursively(true);
			SetStageNum();
			SetScoreNum(pScore);
			SetTimeNum(pTime);
			SetPointNum(pPoint);
		}else{
			FEndKind = pKind;
			// Challenge results never show stars or Next, except that Next returns for kind 11 in
			// HideWatering.
			FNextBtn.active = false;
			for(int A=0;A<FEndStarAy.Length;A++){
				FEndStarAy[A].gameObject.active = false;
			}
			for(int A=1;A<FObjNameAy.Length;A++){
				FEndObjAy[A].gameObject.active = false;
			}
			if(FEndKind==11&&GameManager.Instance().GetGameKind()==GameData.GameKind.HideWatering){
				FNextBtn.active = true;
			}
			if(FEndKind==11){
				if(GameManager.Instance().GetGameKind()==GameData.GameKind.HideWatering||GameManager.Instance().GetGameKind()==GameData.GameKind.HideHarvest){
					if(pBol){
						FEndObjAy[3].gameObject.active = true;
					}
				}
			}
			transform.Find("Sum_Stage_Num").gameObject.SetActiveRecursively(false);
			transform.Find("Sum_Time_Num").gameObject.SetActiveRecursively(false);
			transform.Find("Sum_SP_Num").gameObject.SetActiveRecursively(false);
			SetScoreNum(pScore);
		}
	}
}
