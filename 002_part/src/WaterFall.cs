/*
 * A timed watering drop. SetKind starts a 1.35 s countdown that Update decrements. On expiry,
 * WaterEnd fetches the kind's score from GameChallenge and, if it is positive, calls CropUp, shows
 * the score 3 units below and adds it. This happens once per SetKind.
 */
using UnityEngine;

public class WaterFall : MonoBehaviour
{
	private int FKind=-1;
	private int FScore;
	
	private bool IsRun=false;

	private float FTime;

	void WaterEnd()
	{
		IsRun=false;
		FTime=0;
					
		// The score is fetched before CropUp, as the inline note requires.
		FScore		= GameChallenge.Instance().GetWScore(FKind);//一定要先算.在給型態...
		FEndPos		= transform.position;
		FEndPos.y  += -3;
		
		if (FScore>0)
		{
			Debug.Log("++");
			//先(++)或(FPlantCount++)讓挑戰有數值！
			GameChallenge.Instance().CropUp(FKind);
			
			//射向上動由天而降,沒分的不飄...
			GameManager.Instance().ShowAddScore(1,FEndPos,FScore);			

			GameChallenge.Instance().AddScore(FScore);
		}		
	}
	
	private Vector3 FEndPos;
	
	void Update ()
	{
        if (IsRun)
		{
			if ((FTime-=Time.deltaTime)<0)
				WaterEnd();
		}
	}
	
	public void SetKind(int pKind)
	{
		IsRun=true;
		
		FTime=1.35f;
		
		FKind=pKind;
	}
}
