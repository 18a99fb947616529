/*
 * Plays frame pKind of the Notice_Hero sprite and moves the btn_yes child to layer 20 at start.
 */
using UnityEngine;

public class StageAddItem : MonoBehaviour {

	private PackedSprite FItem;

	private void Awake(){
		FItem = transform.Find("Notice_Hero").GetComponent<PackedSprite>();
	}

	private void Start(){
		transform.Find("btn_yes").gameObject.layer = 20;
	}

	public void ShowAddItem(int pKind){
		FItem.PlayAnim(pKind);
	}
}
