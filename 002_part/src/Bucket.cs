/*
 * Acts as a target that a Bomb strikes through ClickBucket, passing its power as a crop kind.
 * SetData tags the bucket and maps a slot index through FCropNumAy to the kind it accepts. A match
 * scores 50 and, in HideHarvest, advances a capped catch counter shown by SetBucketNum. Power 6
 * costs 30, and other mismatches score 0 in HideHarvest and 10 otherwise. Positive scores start a
 * one-second shake run by Update, which then restores the saved rotation.
 */
using UnityEngine;

public class Bucket : MonoBehaviour
{
	/// <summary>
	/// Maps slot index to accepted kind, e.g. SetData(2) accepts kind 2, and SetData(4) accepts
	/// kind 0.
	/// </summary>
	private int[] FCropNumAy = new int[6] { 1, 5, 2, 4, 0, 3 };

	private bool FIsShake;

	private int FKind = -1;

	private int FScore;

	private int FCatchNum;

	private int FMaxCatchNum;

	private float FShakeTime = 1f;

	private BoxCollider FBC;

	private Quaternion OldQuaternion;

	private GameObject FShowNum;

	private PackedSprite FPackedSprite;

	private void Shake()
	{
		// Each shaking frame picks a new random tilt from −5 to 4 degrees, since the integer Range
		// excludes 5.
		gameObject.collider.transform.rotation = Quaternion.Euler(0f, 0f, Random.Range(-5, 5));
	}

	private void Awake()
	{
		FBC = gameObject.AddComponent<BoxCollider>();
		FBC.isTrigger = true;
		FBC.size = new Vector3(0.8f, 0.6f, 1f);
		FBC.transform.parent = transform;
		FShowNum = transform.Find("ShowNum").gameObject;
		OldQuaternion = transform.rotation;
		FPackedSprite = GetComponent<PackedSprite>();
	}

	private void Update()
	{
		if (FIsShake)
		{
			if (FShakeTime > 0f)
			{
				Shake();
				FShakeTime -= Time.deltaTime;
				return;
			}
			transform.rotation = OldQuaternion;
			FIsShake = false;
			FShakeTime = 1f;
		}
	}

	public void SetData(int pKind)
	{
		gameObject.tag = "Bucket";
		gameObject.layer = 14;
		FKind = FCropNumAy[pKind];
		FPackedSprite.PlayAnim(FKind);
	}

	public void ClickBucket(int pKind)
	{
		if (FKind == pKind)
		{
			FScore = 50;
			if (GameManager.Instance().GetGameKind() == GameData.GameKind.HideHarvest)
			{
				// The counter is capped at FMaxCatchNum, so GetIsFull stays true once it is
				// reached.
				if (++FCatchNum > FMaxCatchNum)
				{
					FCatchNum = FMaxCatchNum;
				}
				SetBucketNum(true, FCatchNum, -1);
			}
		}
		else if (pKind == 6)
		{
			FScore = -30;
		}
		else if (GameManager.Instance().GetGameKind() == GameData.GameKind.HideHarvest)
		{
			FScore = 0;
		}
		else
		{
			FScore = 10;
		}
		GameChallenge.Instance().AddScore(FScore);
		if (FScore > 0)
		{
			FIsShake = true;
			GameManager.Instance().ShowAddScore(1, transform.position, FScore);
			GameManager.Instance().SetAudio("6037");
		}
		else
		{
			GameManager.Instance().SetAudio("6040");
		}
	}

	public void SetBucketNum(bool pBol, int pNum, int pNum2)
	{
		// A negative pNum or pNum2 leaves that digit and its stored count unchanged.
		FShowNum.SetActiveRecursively(pBol);
		if (!pBol)
		{
			return;
		}
		if (pNum >= 0)
		{
			FShowNum.transform.Find("Num_01").GetComponent<PackedSprite>().PlayAnim(pNum);
			FCatchNum = pNum;
		}
		if (pNum2 >= 0)
		{
			FShowNum.transform.Find("Num_02").GetComponent<PackedSprite>().PlayAnim(pNum2);
			FMaxCatchNum = pNum2;
		}
	}

	public bool GetIsFull()
	{
		return FCatchNum == FMaxCatchNum;
	}
}
