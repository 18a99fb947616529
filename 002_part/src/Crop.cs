/*
 * Models a crop with a life counter and a life-bar sprite, which SetData places at a table
 * position chosen by level and kind. Hits go through GetLife, which lowers life, redraws the bar
 * and reports to GameControl. SetActStatus(DEATH) tells GameControl and starts a one-second timer,
 * after which Update deletes the crop. CropUp and CropDown build animation clips at runtime that
 * lift the crop while shrinking it, or return it to its MCropPosAy spot at full scale. Their
 * events call UpEnd, which drains 5 life and deletes the crop, or DownEnd, which restores layer
 * 15. CropDown acts only after CropUp has set FIsFly.
 */
using UnityEngine;

public class Crop : MonoBehaviour
{
	private const string DEATH_CLIP = "CropDeath";

	private const string DEATH_EVENT = "DeathEnd";

	private bool FIsDeath;

	private bool FIsFly;

	private int FLv;

	private int FKind;

	private int FLife;

	private float FDeathTime;

	private Animation FAni;

	private GameObject FLifeBar;

	private GameData.ActStatus FStatus;

	private PackedSprite FPackedSprite;

	private PackedSprite FPackedSpriteLife;

	private void SetPos()
	{
		switch (FLv)
		{
		case 0:
			gameObject.transform.position = GameData.SCropPosAy[FKind];
			break;
		case 1:
			gameObject.transform.position = GameData.MCropPosAy[FKind];
			break;
		case 2:
			gameObject.transform.position = GameData.WaterCropPosAy[FKind];
			break;
		}
	}

	private void DeathEnd()
	{
		GameControl.Instance().DelGameObject(gameObject);
	}

	private void Death()
	{
		Debug.Log("Kill : " + FKind);
		GameControl.Instance().DelCrop(FKind);
		FIsDeath = true;
		FDeathTime = 1f;
	}

	private void UpEnd()
	{
		// Being carried off costs 5 life and deletes at once, unlike DEATH's one-second delay.
		GetLife(5);
		GameControl.Instance().DelCrop(FKind);
		DeathEnd();
	}

	private void DownEnd()
	{
		gameObject.layer = 15;
		FIsFly = false;
	}

	private void Awake()
	{
		FStatus = GameData.ActStatus.STOP;
		FAni = GetComponent<Animation>();
		FPackedSprite = GetComponent<PackedSprite>();
		// The loaded prefab reference is replaced by an instance parented to this crop, which
		// stays hidden until SetData.
		FLifeBar = (GameObject)Resources.Load("1.Prefabs/Scenes/Obj/Bar/CropLifeBar", typeof(GameObject));
		FLifeBar = (GameObject)Instantiate(FLifeBar);
		FLifeBar.transform.parent = transform;
		FLifeBar.active = false;
		FPackedSpriteLife = FLifeBar.GetComponent<PackedSprite>();
	}

	private void Update()
	{
		if (FIsDeath)
		{
			if (FDeathTime > 0f)
			{
				FDeathTime -= Time.deltaTime;
				return;
			}
			FIsDeath = false;
			FDeathTime = 0f;
			DeathEnd();
		}
		else if (FStatus == GameData.ActStatus.DAMAGE)
		{
			// DAMAGE lasts only until the next frame. IDLE itself starts no animation.
			SetActStatus(GameData.ActStatus.IDLE);
		}
	}

	public void SetData(int pLv, int pKind, int pLife)
	{
		FLv = pLv;
		FKind = pKind;
		if (!FLifeBar.active)
		{
			FLifeBar.active = true;
		}
		// Life of 0 or less deletes the crop instead of placing it. Full life starts IDLE, and
		// anything less starts DAMAGE.
		if (pLife > 0)
		{
			if (pLife == GameData.CROP_MAXLIFE)
			{
				SetActStatus(GameData.ActStatus.IDLE);
			}
			else
			{
				SetActStatus(GameData.ActStatus.DAMAGE);
			}
			FLife = pLife;
			SetPos();
			FLifeBar.transform.position = GameData.CropLifeBarPosAy[FKind];
			// The bar frame is CROP_MAXLIFE minus life, so full life shows frame 0 and each lost
			// point advances one frame.
			FPackedSpriteLife.PlayAnim(GameData.CROP_MAXLIFE - FLife);
		}
		else
		{
			GameControl.Instance().DelGameObject(gameObject);
		}
	}

	public void SetActStatusTo(GameData.ActStatus pStatusFrom, GameData.ActStatus pStatusTo)
	{
		// Changes status only from the given state, e.g. SetActStatusTo(IDLE, DAMAGE) leaves a
		// DEATH crop alone.
		if (FStatus == pStatusFrom)
		{
			SetActStatus(pStatusTo);
		}
	}

	public void SetActStatus(GameData.ActStatus pActStatus)
	{
		// Repeating the current status does nothing, so Death and its DelCrop run once per death.
		if (FStatus != pActStatus)
		{
			FStatus = pActStatus;
			switch (FStatus)
			{
			case GameData.ActStatus.DAMAGE:
				FPackedSprite.PlayAnim(1);
				break;
			case GameData.ActStatus.DEATH:
				FPackedSprite.PlayAnim(2);
				Death();
				break;
			}
		}
	}

	public void SetKind(int pKind)
	{
		FKind = pKind;
	}

	public void CropDown()
	{
		if (!FIsFly)
		{
			return;
		}
		// Both flights reuse the DEATH_CLIP name, so the old clip is removed before adding the
		// new one.
		if (FAni.GetClip(DEATH_CLIP) != null)
		{
			FAni.RemoveClip(DEATH_CLIP);
		}
		AnimationClip animationClip = new AnimationClip();
		animationClip.ClearCurves();
		// The duration in seconds equals the drop in height, so the crop falls one unit per
		// second, e.g. from y 4 to y 1 takes 3 s.
		float time = transform.position.y - GameData.MCropPosAy[FKind].y;
		AnimationCurve curveX = AnimationCurve.Linear(0f, transform.position.x, time, GameData.MCropPosAy[FKind].x);
		AnimationCurve curveY = AnimationCurve.Linear(0f, transform.position.y, time, GameData.MCropPosAy[FKind].y);
		AnimationCurve curveZ = AnimationCurve.Linear(0f, transform.position.z, time, GameData.MCropPosAy[FKind].z);
		AnimationCurve curveScaleX = AnimationCurve.Linear(0f, transform.localScale.x, time, 1f);
		AnimationCurve curveScaleY = AnimationCurve.Linear(0f, transform.localScale.y, time, 1f);
		AnimationEvent animationEvent = new AnimationEvent();
		// At the end of the clip, DownEnd clears FIsFly so the crop can be lifted again.
		animationEvent.functionName = "DownEnd";
		animationEvent.time = time;
		animationClip.AddEvent(animationEvent);
		animationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curveX);
		animationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curveY);
		animationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curveZ);
		animationClip.SetCurve(string.Empty, typeof(Transform), "localScale.x", curveScaleX);
		animationClip.SetCurve(string.Empty, typeof(Transform), "localScale.y", curveScaleY);
		FAni.AddClip(animationClip, DEATH_CLIP);
		FAni.Play(DEATH_CLIP);
	}

	/// <summary>
	/// Returns -1 if already flying. Otherwise it returns the clip length, equal to the rise, e.g.
	/// from y 1 to pPos.y 6 it returns 5. X and z are held while scale shrinks from 1 to 0.
	/// </summary>
	public float CropUp(Vector3 pPos)
	{
		if (FIsFly)
		{
			return -1f;
		}
		FIsFly = true;
		if (FAni.GetClip(DEATH_CLIP) != null)
		{
			FAni.RemoveClip(DEATH_CLIP);
		}
		AnimationClip animationClip = new AnimationClip();
		animationClip.ClearCurves();
		float time = pPos.y - transform.position.y;
		AnimationCurve curveX = AnimationCurve.Linear(0f, transform.position.x, time, transform.position.x);
		AnimationCurve curveY = AnimationCurve.Linear(0f, transform.position.y, time, pPos.y);
		AnimationCurve curveZ = AnimationCurve.Linear(0f, transform.position.z, time, transform.position.z);
		AnimationCurve curveScaleX = AnimationCurve.Linear(0f, 1f, time, 0f);
		AnimationCurve curveScaleY = AnimationCurve.Linear(0f, 1f, time, 0f);
		AnimationEvent animationEvent = new AnimationEvent();
		animationEvent.functionName = "UpEnd";
		animationEvent.time = time;
		animationClip.AddEvent(animationEvent);
		animationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curveX);
		animationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curveY);
		animationClip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curveZ);
		animationClip.SetCurve(string.Empty, typeof(Transform), "localScale.x", curveScaleX);
		animationClip.SetCurve(string.Empty, typeof(Transform), "localScale.y", curveScaleY);
		FAni.AddClip(animationClip, DEATH_CLIP);
		FAni.Play(DEATH_CLIP);
		// The crop stays on layer 0 while flying, and DownEnd restores layer 15.
		gameObject.layer = 0;
		return time;
	}

	public int GetLife(int pDecLife)
	{
		// In test games life never drops and GameControl is not updated.
		if (GameInfo.Instance().FTestGame)
		{
			return FLife;
		}
		FLife -= pDecLife;
		// Life clamps at 0 and hides the bar. GameControl receives the new value in either case,
		// and status is left to the caller.
		if (FLife <= 0)
		{
			FLife = 0;
			FPackedSpriteLife.gameObject.active = false;
		}
		else
		{
			FPackedSpriteLife.PlayAnim(GameData.CROP_MAXLIFE - FLife);
		}
		GameControl.Instance().SetGameLife(FKind, FLife);
		return FLife;
	}

	public int GetKind()
	{
		return FKind;
	}

	public bool GetIsFly()
	{
		return FIsFly;
	}

	public GameData.ActStatus GetStatus()
	{
		return FStatus;
	}
}
