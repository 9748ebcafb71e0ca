/*
 * Moves the object back and forth along x by w*32 units. Move1 and Move2 start each other after a
 * 2 second pause at each end.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class MoveH : MonoBehaviour{
	public int w=5;
	Vector3 initPos;
	Vector3 goalPos;
	public void Start(){
		initPos=transform.position;
		goalPos=initPos+Vector3.right*w*32;
		StartCoroutine("Move1");
	}
	public IEnumerator Move1(){
		float t=0;
		while (true){
			transform.position=Vector3.Lerp(initPos,goalPos,t);
			// t rises 0.3 per second, so each leg takes about 3.3 seconds.
			t+=Time.deltaTime*0.3f;
			if (t>=1){
				yield return new WaitForSeconds(2);
				StartCoroutine("Move2");
				break;
			}
			yield return null;
		}
	}
	public IEnumerator Move2(){
		float t=0;
		while (true){
			transform.position=Vector3.Lerp(goalPos,initPos,t);
			t+=Time.deltaTime*0.3f;
			if (t>=1){
				yield return new WaitForSeconds(2);
				StartCoroutine("Move1");
				break;
			}
			yield return null;
		}
	}
}
