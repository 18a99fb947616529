/*
 * Shows a monster notice in which the picture and name sprites each play a frame chosen from
 * pKind.
 */
using UnityEngine;

public class StageAddMonster : MonoBehaviour {

	private PackedSprite FMonster;
	private PackedSprite FName;

	private void Awake(){
		FMonster = transform.Find("Notice_M").GetComponent<PackedSprite>();
		FName = transform.Find("Notice_MN").GetComponent<PackedSprite>();
	}

	private void Start(){
		transform.Find("btn_yes").gameObject.layer = 19;
	}

	public void ShowAddMonster(int pKind){
		int show = 0;
		switch(pKind){
			case 4:
				show = 6;
				break;
			case 5:
				show = 4;
				break;
			case 6:
				show = 5;
				break;
			default:
				show = pKind;
				break;
		}
		// Name frames come in blocks of seven per language, so language 1 with kind 4 plays name
		// frame 11 while the picture plays frame 6.
		pKind += GameInfo.Instance().Language*7;
		FMonster.PlayAnim(show);
		FName.PlayAnim(pKind);
	}
}
