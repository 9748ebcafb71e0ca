/*
 * vel holds how far the object moved during the last physics step, not per second.
 */
using UnityEngine;

[System.Serializable]
public class MovingBlock : MonoBehaviour{
	public Vector3 vel=Vector3.zero;
	Vector3 oldPos=Vector3.zero;
	public void Start(){
		oldPos=transform.position;
	}
	public void FixedUpdate(){
		vel=transform.position-oldPos;
		oldPos=transform.position;
	}
}
