/*
 * Puts the btn_skip child on layer 19 when the object starts.
 */
using UnityEngine;

//遊戲規則
public class Rules:MonoBehaviour {
	
	void Start() {
		//設定層數
		transform.Find("btn_skip").gameObject.layer = 19;
	}
}
