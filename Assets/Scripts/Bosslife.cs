/*
 * Each frame, sets this sprite's width to five times Status.bosslife, keeping its height.
 */
using UnityEngine;

public class Bosslife : MonoBehaviour {
	exSprite exSP;

	public void Start () {
		exSP = GetComponent<exSprite>();
	}

	public void Update () {
		exSP.scale = new Vector2(Status.bosslife * 5, exSP.scale.y);
	}
}
