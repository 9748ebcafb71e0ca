/*
 * Makes the camera follow the player inside a dead zone, clamped to a stage of W × H tiles of 32
 * units. It records in Status which side the camera was last pushed from, and it damages the
 * player while they are outside the stage.
 */
using UnityEngine;

[System.Serializable]
public class CameraMove : MonoBehaviour {
	
	private GameObject player;
	private float DX = 240;
	private float DY = 160;
	public int W = 100;
	public int H = 50;
	
	// Use this for initialization
	public void Start () {
		player = GameObject.FindWithTag("Player");
		Vector3 pos = player.transform.position;
		// Snapping to a whole number minus 0.25 matches the snapping in LateUpdate. z = -500 keeps
		// the camera in front of the scene.
		transform.position = new Vector3(Mathf.Ceil(pos.x)-0.25f,Mathf.Ceil(pos.y)-0.25f,-500);
		Status.SetStandsideR(true);
	}
	
	public void FixedUpdate () {
		Vector3 pos = player.transform.position;
		// Sends 10 damage on every fixed step while the player is outside 0..W×32 by 0..H×32.
		if(pos.x < 0 || pos.x > W*32 || pos.y < 0 || pos.y > H*32) player.SendMessage("Damage",10);
	}
	
	// Update is called once per frame
	public void LateUpdate () {
		Vector3 camerapos = transform.position;
		Vector3 playerpos = player.transform.position;
		float x = camerapos.x;
		float y = camerapos.y;
		// The dead zone is ±240 units. For example, with the camera at 1000 and the player at
		// 1250, the gap is 250, so x becomes 1010.
		if(playerpos.x - camerapos.x >= DX) {
			Status.SetStandsideR(false);
			x = playerpos.x-DX;
		}
		else if(playerpos.x - camerapos.x <= -DX) {
			Status.SetStandsideR(true);
			x = playerpos.x+DX;
		}
		// Limits x to 640..W×32-640. With W = 100 that is 640..2560.
		if(x > W*32-640) x = W*32-640;
		else if(x < 640) x = 640;
		if(playerpos.y - camerapos.y >= DY) {
			y = playerpos.y-DY;
		}
		else if(playerpos.y - camerapos.y <= -DY) {
			y = playerpos.y+DY;
		}
		// Limits y to 360..H×32-360. With H = 50 that is 360..1240.
		if(y > H*32-360) y = H*32-360;
		else if(y < 360) y = 360;
		transform.position = new Vector3(Mathf.Ceil(x)-0.25f,Mathf.Ceil(y)-0.25f,-500);
	}
}
