/*
 * Moves a CharacterController sideways at 50 units per second with gravity and variable-height
 * jumps, riding blocks tagged movingblock by parenting to them.
 */
using UnityEngine;

[System.Serializable]
public class PlayerControllerCC2 : MonoBehaviour{
	CharacterController cc;
	float dy=0;
	public void Start(){
		cc=GetComponent<CharacterController>();
	}
	public void OnControllerColliderHit(ControllerColliderHit hit){
		if (hit.gameObject.tag=="movingblock"){
			if (hit.normal.y>0.8f) 
				transform.parent=hit.gameObject.transform;
			}
	}
	public void Update(){
		float dx=Input.GetAxisRaw("Horizontal");
		dx=dx*50*Time.deltaTime;
		// Gravity lowers dy by 3 per second, so a jump of 1 stops rising after about a third of a
		// second.
		dy-=3*Time.deltaTime;
		if (cc.isGrounded){
			dy=0;
			if (Input.GetButton("Jump")){
				dy=1f;
			}
		}else{
			if (Input.GetButtonUp("Jump")&&(dy>0)) dy*=0.2f;
			if ((cc.collisionFlags&CollisionFlags.Above)!=0){ // 上が何かにあたっていたら
				if (dy>0)dy*=-1f; // 投げ出しジャンプ
			}
			if (transform.parent!=null) //ブロックの上から降りた
				transform.parent=null;
		}
		
		// The parent is dropped before Move, and a top-side hit during Move re-parents, so the
		// block carries the player until the next frame.
		transform.parent=null;
		cc.Move(new Vector3(dx,dy*60*Time.deltaTime,0)); // dy は 60fps の 1 フレームあたり
	}
}
