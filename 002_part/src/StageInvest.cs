using UnityEngine;

/// <summary>
/// Screen for spending points between stages. Slots 0–5 are crops, whose picture follows their life
/// count. Slots 6–9 are skills, mapped to skill index i-6.
/// </summary>
public class StageInvest : MonoBehaviour
{	private int	FPoint;
	private int	FBuyPoint;
	
	//由fla得來
	private string[] FInvestObjNameAy = new string[] {"btn_Stage_V04","btn_Stage_V03","btn_Stage_V01",
													  "btn_Stage_V05","btn_Stage_V06","btn_Stage_V02",
													  "btn_Stage_W01","btn_Stage_W04","btn_Stage_W02","btn_Stage_W03"
													  };
	
	/// <summary>
	/// The digit sprite arrays below are filled in Awake in this name order. Index 0 is always the
	/// ones digit.
	/// </summary>
	private string[] FStageNumNameAy	= {"Sum_NumA_A_01","Sum_NumA_B_01","Sum_NumA_B_02"};
	private string[] FPointNumNameAy	= {"Stage_Num_SK_03","Stage_Num_SK_02","Stage_Num_SK_01"};
	private string[] FBuyPointNumNameAy	= {"Stage_BuyNum_03","Stage_BuyNum_02","Stage_BuyNum_01"};
	
	private GameObject[] FInvestObjAy	= new GameObject[10];
	private UIButton[] FInvestBtnAy		= new UIButton[10];
	private PackedSprite[] FInvestPicAy	= new PackedSprite[10];//投資的圖片
	private PackedSprite[] FInvestNumAy	= new PackedSprite[10];//投資的秒數
	
	private PackedSprite[] FStageNumAy	= new PackedSprite[3];
	private PackedSprite[] FPointNumAy	= new PackedSprite[3];
	private PackedSprite[] FBuyPointNumAy	= new PackedSprite[3];
	
	private int[] FLifeAy;
	
	/// <summary>
	/// Slot 0 shows the season. For stage 9, slot 1 shows 0 and slot 2 is shown with 9. For other
	/// stages, slot 1 shows the stage and slot 2 is hidden.
	/// </summary>
	private void SetStageNum()
	{
		int i=GameInfo.Instance().GetSelStage();
		
		for (int j=0;j<FStageNumAy.Length;j++)
		{
			switch (j)
			{
				case 0:
					FStageNumAy[j].PlayAnim(GameInfo.Instance().GetSelSeason());
					break;
				case 1:
					if (i==9)
						FStageNumAy[j].PlayAnim(0);
					else
						FStageNumAy[j].PlayAnim(GameInfo.Instance().GetSelStage());
					break;
				case 2:
					if (i==9)
					{
						FStageNumAy[j].Hide(false);
						FStageNumAy[j].PlayAnim(9);
					}
					else
						FStageNumAy[j].Hide(true);						
					break;				
			}			
		}
	}
	
	/// <summary>
	/// Draws each point total as three digits, lowest first. For example, 125 plays 5, 2, 1. Only
	/// the lowest three digits are ever shown.
	/// </summary>
	private void SetPointNum()
	{
		int	iVal	= FPoint;

		int iNum=0;
		for (int i=0;i<FPointNumAy.Length;i++)
		{
			iNum	= iVal % 10;
			
			FPointNumAy[i].PlayAnim(iNum);
			
			iVal	/= 10;
		}
		
		iVal	= FBuyPoint;

		iNum=0;
		for (int i=0;i<FBuyPointNumAy.Length;i++)
		{
			iNum	= iVal % 10;
			
			FBuyPointNumAy[i].PlayAnim(iNum);
			
			iVal	/= 10;
		}
	}
	
	/// <summary>
	/// In test games, a slot rises without spending points but is still capped at MaxPointNum.
	/// Otherwise a skill slot needs its skill unlocked, and the price must be covered by both point
	/// pools together.
	/// </summary>
	private void	ClickBtn(IUIObject	pObj)
	{		
		int iNum=ChackClickNum((UIButton)pObj);

		if (iNum>=0 && GameInfo.Instance().FTestGame) //測試
		{
			if (FLifeAy[iNum]>=GameData.MaxPointNum[iNum])
				return;
			
			GameManager.Instance().BtnAudio();
			
			FInvestObjAy[iNum].transform.Find("Stage_plus").GetComponent<PackedSprite>().Hide(false);
			FInvestObjAy[iNum].transform.Find("Stage_plus").GetComponent<PackedSprite>().PlayAnim(0);
			
			FLifeAy[iNum]++;
			
			FInvestNumAy[iNum].PlayAnim(FLifeAy[iNum]);
			
			//換圖
			if (iNum<6)
			{
				if (FLifeAy[iNum]==0)
					FInvestPicAy[iNum].PlayAnim(2);
				else if (FLifeAy[iNum]==GameData.CROP_MAXLIFE)
					FInvestPicAy[iNum].PlayAnim(0);
				else
					FInvestPicAy[iNum].PlayAnim(1);
			}
		}
		else if (iNum>=0 && FLifeAy[iNum]<GameData.MaxPointNum[iNum])
		{
			// Skill slots map to skill index iNum-6.
			if (iNum>5 && !GameInfo.Instance().GetIsSkill(iNum-6))//如果沒禁用此技能就跳開
				return;
			
			// ChkPoint must pass before DelPoint runs, so that the buy points never go below zero.
			if (!ChkPoint(iNum))
				return;

			GameManager.Instance().BtnAudio();
			
			FInvestObjAy[iNum].transform.Find("Stage_plus").GetComponent<PackedSprite>().Hide(false);
			FInvestObjAy[iNum].transform.Find("Stage_plus").GetComponent<PackedSprite>().PlayAnim(0);
			
			DelPoint(GameData.SpendPointNum[iNum]);
			SetPointNum();
			
			FLifeAy[iNum]++;
			
			FInvestNumAy[iNum].PlayAnim(FLifeAy[iNum]);
			
			//換圖
			if (iNum<6)
			{
				if (FLifeAy[iNum]==0)
					FInvestPicAy[iNum].PlayAnim(2);
				else if (FLifeAy[iNum]==GameData.CROP_MAXLIFE)
					FInvestPicAy[iNum].PlayAnim(0);
				else
					FInvestPicAy[iNum].PlayAnim(1);
			}
		}				
	}
	
	private void ClickNext(IUIObject	pObj)
	{
		// Points are written back before leaving, because SetInvestData reads them again on the
		// next visit.
		SavePoint();
		
		GameManager.Instance().BtnAudio();
		
		if (GameInfo.Instance().GetSelStage()==9)
			GameManager.Instance().SetMusic(GameData.StageMusicNameAy[4]);			

		GameControl.Instance().SetLifeAy(FLifeAy);
		GameManager.Instance().GetUIPanelMag().BringIn(4);
		GameManager.Instance().SetCameraMask(18);//分2層才有Line 36

		GameControl.Instance().ReadRules(true);//回明說明檔		
	}
	
	//回HOME
	private void ClickHome(IUIObject	pObj)
	{
		GameManager.Instance().BtnAudio();
		
		GameManager.Instance().ClickHome();		
		GameManager.Instance().SetCameraMask(18);//分2層才有Line 36		
	}	
	
	private void SavePoint()
	{
		GameInfo.Instance().SetGamePoints(FPoint);
		GameInfo.Instance().SetGameBuyPoints(FBuyPoint);
	}
	
	/// <summary>
	/// Earned points are spent first, and the rest comes from bought points. For example, FPoint 3,
	/// FBuyPoint 10 and a cost of 5 gives FPoint 0 and FBuyPoint 8.
	/// </summary>
	private void DelPoint(int pNum)
	{
		FPoint-=pNum;
		
		if (FPoint<0)
		{
			FBuyPoint	+= FPoint;
			FPoint=0;
		}
	}
	
	//檢查扣分
	private bool	ChkPoint(int	pNum)
	{
		if ((FPoint+FBuyPoint)>=GameData.SpendPointNum[pNum])
			return true;
		
		return false;
	}
	
	//取得點選物件
	private	int	ChackClickNum(UIButton	pBtn)
	{
		// Buttons are matched by name, so the investment buttons need distinct names. Returns -1
		// for any other button.
		for (int i=0;i<FInvestBtnAy.Length;i++)
		{
			if (pBtn.name==FInvestBtnAy[i].name)
				return i;
		}
		
		return -1;
	}
	
	void Awake()
	{		
		//回首頁
		GameObject	tmpObj	= transform.FindChild("btn_home").gameObject;
		UIButton	tmpBtn	= tmpObj.GetComponent<UIButton>();
		tmpBtn.SetValueChangedDelegate(ClickHome);
				
		//下一關
		tmpObj				= transform.FindChild("btn_next").gameObject;
		tmpBtn				= tmpObj.GetComponent<UIButton>();
		tmpBtn.SetValueChangedDelegate(ClickNext);
		
		for (int i=0;i<FInvestObjAy.Length;i++)
		{
			// GameObject.Find searches the whole scene, so these names must be unique there.
			FInvestObjAy[i]		= GameObject.Find(FInvestObjNameAy[i]).gameObject;
			FInvestBtnAy[i]		= FInvestObjAy[i].GetComponent<UIButton>();
			FInvestBtnAy[i].SetValueChangedDelegate(ClickBtn);
			
			FInvestPicAy[i]		= FInvestObjAy[i].transform.Find("Stage").GetComponent<PackedSprite>();
			FInvestNumAy[i]		= FInvestObjAy[i].transform.Find("SS_UI_Num/SS_UI_NUM_01").GetComponent<PackedSprite>();			
		}
		
		//找出關卡數字
		for (int i=0;i<FStageNumNameAy.Length;i++)
		{
			FStageNumAy[i]		= transform.Find("Sum_Stage_Num").transform.Find(FStageNumNameAy[i]).GetComponent<PackedSprite>();			
		}
		
		//找出點數
		for (int i=0;i<FPointNumNameAy.Length;i++)
		{
			FPointNumAy[i]		= transform.Find("Stage_SK_WM").transform.Find(FPointNumNameAy[i]).GetComponent<PackedSprite>();			
		}
		
		//找購買的點數
		for (int i=0;i<FPointNumNameAy.Length;i++)
		{
			FBuyPointNumAy[i]		= transform.Find("Stage_Buy_WM").transform.Find(FBuyPointNumNameAy[i]).GetComponent<PackedSprite>();			
		}
	}
	
	void Start ()
	{
		//設定ui所用layer 19
		transform.FindChild("btn_home").gameObject.layer		= 19;
		transform.FindChild("btn_next").gameObject.layer		= 19;
		transform.FindChild("btn_Store").gameObject.layer		= 19;
		
		for (int i=0;i<FInvestObjAy.Length;i++)
		{
			FInvestObjAy[i].layer	=	19;
			
			// Slot 9 shows a fixed 0 and 2 on its two price digits instead of SpendPointNum.
			FInvestObjAy[i].transform.Find("SS_UI_Num/SS_UI_NUM_02").GetComponent<PackedSprite>().PlayAnim(GameData.MaxPointNum[i]);
			
			if (i!=9)
				FInvestObjAy[i].transform.Find("Stage_hami_Num/Stage_Num_R_01").GetComponent<PackedSprite>().PlayAnim(GameData.SpendPointNum[i]);
			else
			{
				FInvestObjAy[i].transform.Find("Stage_hami_Num/Stage_Num_R_02").GetComponent<PackedSprite>().PlayAnim(0);
				FInvestObjAy[i].transform.Find("Stage_hami_Num/Stage_Num_R_01").GetComponent<PackedSprite>().PlayAnim(2);
			}
		}
		
	}
	
	/// <summary>
	/// Returns false when this visit unlocks a skill and CallAddItem is raised, and true otherwise.
	/// Points are read on entry so the totals match what was saved.
	/// </summary>
	public bool SetInvestData()
	{
		bool bol=true;
		int iSeason=GameInfo.Instance().GetSelSeason();
		int iStage=GameInfo.Instance().GetSelStage();
		
        //進來再抓分數 結算程式才會是正確的
		FPoint			= GameInfo.Instance().GetGamePoints();
		FBuyPoint		= GameInfo.Instance().Stage.BuyPoint;
		FLifeAy				= GameControl.Instance().GetLifeAy();
		
		//秘密關卡增加分數
		if (iStage==5)
		{
			// Each season has two hidden stages. Stage 5 uses index season*2 and stage 8 uses
			// season*2+1, so season 1, stage 8 reads index 3.
			if (GameInfo.Instance().Stage.HideStageAy[iSeason*2].IsAddPoint)
				FPoint+=GameData.HIDESTAGE_ADDPOINT[0];
		}
		else if (iStage==8)//B-3
		{
			if (GameInfo.Instance().Stage.HideStageAy[iSeason*2+1].IsAddPoint)
				FPoint+=GameData.HIDESTAGE_ADDPOINT[1];
		}
		
		SetStageNum();
		SetPointNum();
		
		//解禁技能
		if (GameInfo.Instance().GetSelSeason()==0)
		{
			switch (GameInfo.Instance().GetSelStage())
			{
				case 2:
					if (!GameInfo.Instance().GetIsSkill(0))//A-2解禁技能
					{
						GameInfo.Instance().SetIsSkill(0);
						GameInfo.Instance().SetIsSkill(1);
						
						GameManager.Instance().CallAddItem(1);
						bol=false;
					}
					break;
				case 3:
					if (!GameInfo.Instance().GetIsSkill(2))//A-3解禁技能
					{
						GameInfo.Instance().SetIsSkill(2);
						GameManager.Instance().CallAddItem(2);
						bol=false;
					}
					break;
				case 6:
					if (!GameInfo.Instance().GetIsSkill(3))//A-6解禁技能
					{
						GameInfo.Instance().SetIsSkill(3);
						GameManager.Instance().CallAddItem(0);
						bol=false;
					}
					break;
			}
		}			
		
		//設定投資畫面資料 FLifeAy
        for (int i=0;i<FInvestObjAy.Length;i++)
		{
			if (i<6)
			{
				if (FLifeAy[i]==0)
					FInvestPicAy[i].PlayAnim(2);
				else if (FLifeAy[i]==GameData.CROP_MAXLIFE)
					FInvestPicAy[i].PlayAnim(0);
				else
					FInvestPicAy[i].PlayAnim(1);
			}
			else
			{
				if (GameInfo.Instance().GetIsSkill(i-6))
					FInvestPicAy[i].PlayAnim(1);
				else
					FInvestPicAy[i].PlayAnim(0);
			}
			
			FInvestNumAy[i].PlayAnim(FLifeAy[i]);			
		}
		
		return bol;		
	}
	
	//增加點數
	public void	ReSetPoint(int pNum)
	{
		// Capped at 999 because only three digits are drawn.
		FBuyPoint+=pNum;
		
		if (FBuyPoint>999)
		FBuyPoint=999;
		
		SetPointNum();
	}
}
