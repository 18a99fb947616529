/*
 * Test helper: Start routes btn_hero's clicks to TestClick and caches the Umbrella child, and
 * TestClick unhides and replays that sprite only if it is hidden.
 */
using UnityEngine;

public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
		transform.Find("btn_hero").GetComponent<UIButton>().scriptWithMethodToInvoke=this;
		transform.Find("btn_hero").GetComponent<UIButton>().methodToInvoke="TestClick";
		
		FObj=transform.Find("Umbrella").gameObject;
	}
	
	private	GameObject FObj=null;
	
	private void TestClick ()
	{				
		if (FObj.GetComponent<PackedSprite>().IsHidden())
		{
			FObj.GetComponent<PackedSprite>().Hide(false);
			FObj.GetComponent<PackedSprite>().PlayAnim(0);
		}		
	}
}
