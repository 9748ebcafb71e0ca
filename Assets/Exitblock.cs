/*
 * Slides the object w×32 units right (96 for w=3) over about 3.3 s, as t gains 0.3 per second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Exitblock : MonoBehaviour {
	public int w=3;
	
	public void Move(){
		StartCoroutine("MoveC");
	}
	
	public IEnumerator MoveC(){
		Vector3 initPos=transform.position;
		Vector3 goalPos=initPos+Vector3.right*w*32;
		float t=0;
		while (t<1){
			t+=Time.deltaTime*0.3f;
			transform.position=Vector3.Lerp(initPos,goalPos,t);
			yield return null;
		}
	}
}
