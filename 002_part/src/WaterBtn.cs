/*
 * A watering target. Awake adds a trigger BoxCollider and caches three sprites, and SetData gives
 * the kind, tag and layer. ClickBtn plays the effects, picks a score from FIsClick and the game
 * kind, and reports the kind to GameChallenge. In HideWatering, GetScore also advances the catch
 * count, so every call has that side effect.
 */
using UnityEngine;

public class WaterBtn : MonoBehaviour
{
	private PackedSprite FVFX,FFinger,FPackedSprite;
	
	private bool FIsClick;//是否點下來的...
	
	private int FKind;//種類
	private int FScore=0;//給分

	private int	FCatchNum=0;//抓幾隻青蛙了
	private int	FMaxCatchNum=0;//最多可抓幾隻青蛙
	
	private BoxCollider FBC;

	void Awake()
	{
		FBC				= gameObject.AddComponent<BoxCollider>();
		FBC.center		= new Vector3(0f,0.18f,0f);
		FBC.size		= new Vector3(0.6f,0.15f,1);
		FBC.isTrigger	= true;
		FBC.transform.parent	= transform;
		
		FPackedSprite	= GetComponent<PackedSprite>();
		FVFX			= transform.Find("VFX_watering").GetComponent<PackedSprite>();
		FFinger			= transform.Find("Btn_finger").GetComponent<PackedSprite>(); 
	}

	//設定種類
	public void SetData(int pKind)
	{
		FKind=pKind;
		
		gameObject.tag	= "WaterBtn";
		gameObject.layer= 14;//忽略所有 xz物理碰撞
	}
	
	public void	SetClick(bool	pBol)
	{
		if (GameManager.Instance().GetGameKind()==GameData.GameKind.Watering)
		{
			FFinger.Hide(!pBol);
		}
		
		FIsClick=pBol;
	}
	
	public void ClickBtn()//點下來...
	{
		FVFX.Hide(false);
		FVFX.PlayAnim(0);
		FPackedSprite.PlayAnim(1);
		
		//給分
		if (FIsClick) 
		{
			// Scoring: 50 when flagged clickable, 10 in Watering mode, otherwise 0.
			FScore=50;
		}
		else if(GameManager.Instance().GetGameKind()==GameData.GameKind.Watering) 
		{
			FScore=10;
		}
		else
		{
			FScore=0;
		}
		
		//挑戰呼叫函示
		GameChallenge.Instance().AddWaterFall(FKind);		
	}
	
	//設定分數,和可以抓最大幾隻
	public void	SetShowNum(int pNum,int PNum2)
	{
		// A negative argument leaves its field unchanged, so callers can update just one value.
		if (pNum>=0)
			FCatchNum=pNum;
		
		if (PNum2>=0)
			FMaxCatchNum=PNum2;			
	}	
	
	public	bool	GetIsFull()
	{
		// Tests equality, so the button is full only at exactly FMaxCatchNum.
		return FCatchNum==FMaxCatchNum;
	}
	
	public	int	GetCatchNum()
	{
		return FCatchNum;
	}
	
	public	int	GetScore()
	{
		if (GameManager.Instance().GetGameKind()==GameData.GameKind.HideWatering && FScore>0)
		{
			// Each call with a positive score counts one catch, clamped at FMaxCatchNum.
			if (++FCatchNum>FMaxCatchNum)
				FCatchNum=FMaxCatchNum;
		}
		
		return FScore;
	}
}
