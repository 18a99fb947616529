/*
 * Keeps a pool of ten score popups instantiated from a Resources prefab and hands each Show
 * request to the first one not showing. When all ten are busy, the request is dropped.
 */
using UnityEngine;

public class ShowScoreMag : MonoBehaviour {

	private GameObject[] ScoreAy = new GameObject[10];

	private int GetUse(){
		for(int A=0;A<ScoreAy.Length;A++){
			if(!ScoreAy[A].GetComponent<ShowScore>().IsShow()) return A;
		}
		return -1;
	}

	private void Awake(){
		GameObject tObj = Resources.Load("1.Prefabs/Scenes/Obj/Score/AddScore", typeof(GameObject)) as GameObject;
		for(int A=0;A<ScoreAy.Length;A++){
			ScoreAy[A] = (GameObject)Instantiate(tObj);
			ScoreAy[A].transform.parent = transform;
			ScoreAy[A].SetActiveRecursively(false);	
		}
	}	

	public void Show(int pKind,Vector3 pPos,int pScore){
		int index = GetUse();
		if(index<0) return;
		ScoreAy[index].GetComponent<ShowScore>().Show(pKind,pPos,pScore);
	}	
}
