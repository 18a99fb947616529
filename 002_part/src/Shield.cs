/*
 * Keeps a fixed trigger shield whose life, set by SetData, drops by the power of each Rock that
 * hits it. SetAlpah sets the opacity to life / GameData.SHIELD_LV, so 3 of 5 gives 0.6. At 0 the
 * object is removed through GameControl, and each hit reports the remaining life through
 * SetGameLife(8, ...).
 */
using UnityEngine;

public class Shield: MonoBehaviour
{

	private int FLife;

	private Color FColor;
	//球殼狀碰撞模式器
    private SphereCollider FSC;
	private PackedSprite FPackedSprite;

	//更改顏色
    private void SetAlpah() {
		FColor.a = (float)FLife/(float)GameData.SHIELD_LV;
		FPackedSprite.SetColor(FColor);
    }

    //設置
    private void Awake() {
        gameObject.tag = "Shield";
        gameObject.layer = 15;
        transform.position = new Vector3(0, -2.6f, 205.95f);

        //球殼狀碰撞機制
        FSC = gameObject.AddComponent<SphereCollider>();
        FSC.transform.parent = transform;
        FSC.isTrigger = true;
        FSC.center = new Vector3(0, -1.7f, 0.0f);
        FSC.radius = 2.7f;

		FColor = Color.white;

		FPackedSprite = GetComponent<PackedSprite>();
    }


    //設置參數
    public void SetData(int pLife) {
        FLife = pLife;
		SetAlpah();
    }

	//扣生命
	public void DelLife(int pDelNum) {
		FLife -= pDelNum;
		
		if(FLife <= 0) {
			FLife = 0;
			GameControl.Instance().DelGameObject(gameObject);
		}
		else {	
			SetAlpah();
		}
		
		GameControl.Instance().SetGameLife(8, FLife);
	}
}
