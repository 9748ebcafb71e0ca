/*
 * Leaves the camera fixed for the boss arena. It damages a player who leaves 0..1280 by -200..720
 * with 10 per fixed step. It updates Status.SetStandsideR once the player is 240 or more units to
 * either side of the camera.
 */
using UnityEngine;

[System.Serializable]
public class CameraMoveBoss : MonoBehaviour {
	
	private GameObject player;
	
	private float DX = 240;
	private float DY = 160;
	public int W = 100;
	public int H = 50;
	
	// Use this for initialization
	public void Start () {
		player = GameObject.FindWithTag("Player");
	}
	
	public void FixedUpdate () {
		Vector3 pos = player.transform.position;
		if(pos.x < 0 || pos.x > 1280 || pos.y < -200 || pos.y > 720) player.SendMessage("Damage",10);
	}
	
	// Update is called once per frame
	public void LateUpdate () {
		Vector3 camerapos = transform.position;
		Vector3 playerpos = player.transform.position;
		Vector3 kyori = playerpos - camerapos;
		if(kyori.x >= DX) {
			Status.SetStandsideR(false);
		}
		else if(kyori.x <= -DX) {
			Status.SetStandsideR(true);
		}
	}
}
