/*
 * Fills SelSeason's stage and hidden-stage arrays by looking up each listed name. For each hidden
 * stage it writes the open threshold from GameData.HIDESTAGE_OPENNUMAY as two digits, tens on D_03
 * and ones on D_04. It then calls SetStageData, which does the first redraw and sets FIsLoad.
 */
using UnityEngine;

public class SelStage:MonoBehaviour {
	//连到SelSeason
	private SelSeason FSelSeason;
	
	void Start () {
		FSelSeason = GameObject.Find("SelSeason(Clone)").GetComponent<SelSeason>();
		
		for(int i = 0; i < FSelSeason.FStageNameAy.Length; i++) {
			FSelSeason.FStageAy[i] = GameObject.Find(FSelSeason.FStageNameAy[i]).gameObject;
		}
		
		for(int i = 0; i < FSelSeason.FHideStageNameAy.Length; i++) {
			FSelSeason.FHideStageAy[i] = GameObject.Find(FSelSeason.FHideStageNameAy[i]).gameObject;	//取得隱藏關卡，並且設置隱藏星星開啟門檻
			FSelSeason.FHideStageAy[i].transform.Find("StageSelect_Num_D_03").GetComponent<PackedSprite>().PlayAnim((GameData.HIDESTAGE_OPENNUMAY[i] / 10) % 10);
			FSelSeason.FHideStageAy[i].transform.Find("StageSelect_Num_D_04").GetComponent<PackedSprite>().PlayAnim(GameData.HIDESTAGE_OPENNUMAY[i] % 10);
		}
		
		FSelSeason.SetStageData();
	}
}
