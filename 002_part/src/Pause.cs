/*
 * On Start, moves the three named button children of this object onto layer 19.
 */
using UnityEngine;

public class Pause : MonoBehaviour {
	void Start () {
        // 버튼 3개
        transform.Find("SP_home").gameObject.layer = 19;
        transform.Find("SP_retry").gameObject.layer = 19;
        transform.Find("SP_return").gameObject.layer = 19;
	}
}
