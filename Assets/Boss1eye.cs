/*
 * Passes hits from shot-tagged objects on to boss as a Hit message carrying damage, but only while
 * the eye is open: OpenEye opens it for t seconds and plays its default sprite animation until it
 * closes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Boss1eye : MonoBehaviour {

	public GameObject boss;
	public int damage = 3;
	
	private exSpriteAnimation exSA;
	private bool Fopen;
	
	public void Start () {
		exSA = GetComponent<exSpriteAnimation>();
	}
	
	public void OnTriggerEnter(Collider other) {
		if(Fopen && other.gameObject.tag == "shot") boss.SendMessage("Hit",damage);
	}
	
	public void OnCollisionEnter(Collision collision) {
		if(Fopen && collision.gameObject.tag == "shot") boss.SendMessage("Hit",damage);
	}
	
	public void OpenEye(float t) {
		StartCoroutine("OpenEyeC",t);
	}
	
	public IEnumerator OpenEyeC(float t) {
		Fopen = true;
		exSA.PlayDefault();
		yield return new WaitForSeconds(t);
		exSA.Stop();
		Fopen = false;
	}
}
