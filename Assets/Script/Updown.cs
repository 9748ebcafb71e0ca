/*
 * Bobs the object 100 units above and below its starting height, one cycle every 2π seconds.
 */
using UnityEngine;

[System.Serializable]
public class Updown : MonoBehaviour{
	float startY=0;
	public void Start(){
		startY=transform.position.y;
	}
	public void FixedUpdate(){
		Vector3 pos=transform.position;
		pos.y=startY+Mathf.Sin(Time.time)*100;
		transform.position=pos;
	}
}
