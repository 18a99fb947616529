/*
 * Shows one pooled floating score. Show splits the score into digit sprites, then builds and plays
 * a movement clip whose end event calls OneEnd or AllEnd by name. Those handlers clear FIsShow and
 * deactivate the object, and IsShow reports that flag so a pool can reuse the object. A Show call
 * made while the object is still showing is ignored.
 */
using UnityEngine;

public class ShowScore : MonoBehaviour {

	private const float W = 0.2f; //WIDTH;
	/// <summary>
	/// The event strings must match the handler method names below, because the clip events call
	/// those methods by name.
	/// </summary>
	private const string SHOW_ALL = "ShowAll";
	private const string SHOW_ONE = "ShowOne";
	private const string ALL_EVENT = "AllEnd";
	private const string ONE_EVENT = "OneEnd";

	private string[] NumberNameAy = new string[]{"Number_01","Number_02","Number_03","Number_04"};
	private bool FIsShow;
	private int[] FValueAy = new int[4];
	private int FCount;
	private GameObject[] FNumAy = new GameObject[4];
	private Animation FAni;
	private Vector3 FScale = Vector3.one;

	private float mTime;
	private AnimationClip clip;
	private AnimationCurve curveX;
	private AnimationCurve curveY;
	private AnimationCurve curveZ;
	private AnimationCurve curveSx;
	private AnimationCurve curveSy;
	private AnimationEvent animationPickupEvent;

	private void AllEnd(){
		FIsShow = false;
		gameObject.SetActiveRecursively(FIsShow);
	}

	private void OneEnd(){
		FIsShow = false;
		gameObject.SetActiveRecursively(FIsShow);
	}
	
	private void Awake(){
		FAni = gameObject.AddComponent<Animation>();
		FAni.transform.parent = transform;
		for(int A=0;A<FNumAy.Length;A++){
			FNumAy[A] = transform.Find(NumberNameAy[A]).gameObject;
		}
	}

	public void Show(int pKind,Vector3 pPos,int pScore){
		if(FIsShow) return;
		FIsShow = true;
		gameObject.SetActiveRecursively(FIsShow);
		// Digits are stored least significant first. Slots past the last digit stay -1 and mark
		// hidden sprites, so a score of 0 shows no digits and a larger score keeps only its lowest
		// four digits.
		FCount = 0;
		for(int A=0;A<FNumAy.Length;A++){
			FValueAy[A] = -1;
			if(pScore!=0){
				FValueAy[FCount++] = pScore%10;
				pScore /= 10;
			}
		}
		// Reading from the top slot down writes the most significant digit to Number_01. Score 42
		// gives values [2,4,-1,-1], so Number_01 plays 4, Number_02 plays 2, and slots 3 and 4 are
		// hidden.
		int AyIndex = 0;
		for(int A=FNumAy.Length-1;A>=0;A--){
			if(FValueAy[A]>=0){
				FNumAy[AyIndex++].GetComponent<PackedSprite>().PlayAnim(FValueAy[A]);
			}else{
				FNumAy[A].active = false;
			}
		}
		switch(pKind){
			case 1:
				// Shifts x by the width of the unused slots; ++FCount adds one first, so 2 digits
				// give (5-3)*0.2 = 0.4.
				pPos.x += (5 - ++FCount) * W;
				pPos.z = 199;
				// Scale is reset here because this clip does not animate scale, and a previous
				// kind 2 run leaves it at 1.5.
				transform.localScale = FScale;
				if(FAni.GetClip(SHOW_ONE)!=null) FAni.RemoveClip(SHOW_ONE);
				mTime = 0.5f;
				clip = new AnimationClip();
				curveX = AnimationCurve.Linear(0f, pPos.x, mTime, pPos.x);
				curveY = AnimationCurve.Linear(0f, pPos.y, mTime, pPos.y+0.5f);				
				curveZ = AnimationCurve.Linear(0f, pPos.z, mTime, pPos.z);
				clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curveX);
				clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curveY);
				clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curveZ);
				animationPickupEvent = new AnimationEvent();
				animationPickupEvent.functionName = ONE_EVENT;
				animationPickupEvent.time = mTime;
				clip.AddEvent(animationPickupEvent);
				FAni.AddClip(clip, SHOW_ONE);
				FAni.Play(SHOW_ONE);
				break;
			case 2:
				// Kind 2 starts two units lower, rises 2.5 over one second and grows x and y scale
				// from 1 to 1.5 before calling AllEnd. Other pKind values start no clip, so
				// nothing clears FIsShow.
				pPos.x += (5 - ++FCount) * W;
				pPos.y -= 2;
				pPos.z = 199;
				if(FAni.GetClip(SHOW_ALL)!=null) FAni.RemoveClip(SHOW_ALL);
				mTime = 1f;
				clip = new AnimationClip();
				curveX = AnimationCurve.Linear(0f, pPos.x, mTime, pPos.x);
				curveY = AnimationCurve.Linear(0f, pPos.y, mTime, pPos.y+2.5f);				
				curveZ = AnimationCurve.Linear(0f, pPos.z, mTime, pPos.z);
				curveSx = AnimationCurve.Linear(0f, 1, mTime, 1.5f);				
				curveSy = AnimationCurve.Linear(0f, 1, mTime, 1.5f);
				clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curveX);
				clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curveY);
				clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curveZ);
				clip.SetCurve(string.Empty, typeof(Transform), "localScale.x", curveSx);
				clip.SetCurve(string.Empty, typeof(Transform), "localScale.y", curveSy);
				animationPickupEvent = new AnimationEvent();
				animationPickupEvent.functionName = ALL_EVENT;
				animationPickupEvent.time = mTime;
				clip.AddEvent(animationPickupEvent);
				FAni.AddClip(clip, SHOW_ALL);
				FAni.Play(SHOW_ALL);
				break;
		}
	}

	public bool IsShow(){
		return FIsShow;
	}
}
