/*
 * Runs the boss fight. Start picks a scripted attack loop by Status.gameMode, and that loop
 * commands the eye and four part objects through SendMessage. Hit subtracts life and applies a 0.4
 * s invulnerability window. It also plays a sound, broadcasts Damage to this object and its
 * children, and mirrors life into Status.bosslife. When life reaches zero, BossDead stops the
 * script, notifies the manager and kills the children, warm heads and all "enemy"-tagged objects.
 * It then shakes the boss and destroys it. Fdead and Fnohit are the two flags that make Hit ignore
 * calls.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Boss3 : MonoBehaviour {

	public GameObject boss1eye;
	public GameObject boss1pL;
	public GameObject boss1pR;
	public GameObject boss2pL;
	public GameObject boss2pR;
	private bool Fdead;
	
	public int life = 10;
	private bool Fnohit;
	
	public GameObject manager;
	
	private Sound sound;
	
	public void Start () {
		sound = GameObject.FindWithTag("sound").GetComponent<Sound>();
		// Set true here and cleared in BossDead.
		Status.Fbossliving = true;
		// Mode 0 gets State1E, which uses smaller shot counts.
		if(Status.gameMode == 0) StartCoroutine("State1E");
		else   StartCoroutine("State1");
	}
	
	public IEnumerator State1() {
		yield return new WaitForSeconds(3f);
		boss1pR.SendMessage("Shot",25);
		boss1pL.SendMessage("Shot",25);
		boss2pR.SendMessage("Shot",25);
		boss2pL.SendMessage("Shot",25);
		yield return new WaitForSeconds(3f);
		// One pass of this loop takes 8 + 2.5 + 2.5 + 14 + 7 + 18 + 10 = 62 s and repeats until
		// BossDead stops it.
		for(;;) {
			boss1eye.SendMessage("OpenEye",2f);
			boss2pL.SendMessage("Warm");
			boss1pR.SendMessage("Warm");
			yield return new WaitForSeconds(8f);
			boss1pR.SendMessage("Shot",20);
			boss2pR.SendMessage("Shot",20);
			yield return new WaitForSeconds(2.5f);
			boss1eye.SendMessage("OpenEye",2f);
			yield return new WaitForSeconds(2.5f);
			boss1pL.SendMessage("Warm");
			boss2pR.SendMessage("Warm");
			yield return new WaitForSeconds(14f);
			boss1pL.SendMessage("Shot",15);
			boss2pL.SendMessage("Shot",15);
			yield return new WaitForSeconds(7f);
			boss1eye.SendMessage("OpenEye",4f);
			boss1pL.SendMessage("Warm");
			boss1pR.SendMessage("Warm");
			boss2pL.SendMessage("Warm");
			boss2pR.SendMessage("Warm");
			yield return new WaitForSeconds(18f);
			boss1eye.SendMessage("OpenEye",4f);
			boss1pR.SendMessage("Shot",10);
			boss2pR.SendMessage("Shot",10);
			boss1pL.SendMessage("Shot",10);
			boss2pL.SendMessage("Shot",10);
			yield return new WaitForSeconds(10f);
		}
	}	
	
	public IEnumerator State1E() {
		yield return new WaitForSeconds(3f);
		boss1pR.SendMessage("Shot",15);
		boss1pL.SendMessage("Shot",15);
		boss2pR.SendMessage("Shot",15);
		boss2pL.SendMessage("Shot",15);
		yield return new WaitForSeconds(3f);
		// This loop follows the same timing as State1, with fewer shots. The four-part Warm is
		// split into two pairs 8 s apart, so one pass takes 60 s.
		for(;;) {
			boss1eye.SendMessage("OpenEye",2f);
			boss2pL.SendMessage("Warm");
			boss1pR.SendMessage("Warm");
			yield return new WaitForSeconds(8f);
			boss1pR.SendMessage("Shot",10);
			boss2pR.SendMessage("Shot",10);
			yield return new WaitForSeconds(2.5f);
			boss1eye.SendMessage("OpenEye",2f);
			yield return new WaitForSeconds(2.5f);
			boss1pL.SendMessage("Warm");
			boss2pR.SendMessage("Warm");
			yield return new WaitForSeconds(14f);
			boss1pL.SendMessage("Shot",10);
			boss2pL.SendMessage("Shot",10);
			yield return new WaitForSeconds(7f);
			boss1eye.SendMessage("OpenEye",4f);
			boss1pL.SendMessage("Warm");
			boss1pR.SendMessage("Warm");
			yield return new WaitForSeconds(8f);
			boss2pL.SendMessage("Warm");
			boss2pR.SendMessage("Warm");
			yield return new WaitForSeconds(8f);
			boss1eye.SendMessage("OpenEye",4f);
			boss1pR.SendMessage("Shot",10);
			boss2pR.SendMessage("Shot",10);
			boss1pL.SendMessage("Shot",10);
			boss2pL.SendMessage("Shot",10);
			yield return new WaitForSeconds(10f);
		}
	}	
	
	public void Hit (int val) {
		// Both guards come before life changes. Hits after death or inside the 0.4 s window are
		// dropped entirely.
		if(Fdead) return;
		if(Fnohit) return;

		life -= val;
		if(life > 0) {
			// A hit worth 1 or 2 counts as a normal hit. Anything larger also shakes the boss. For
			// example, with life = 10, Hit(3) leaves 7 and plays "bosseye", while Hit(10) leaves 0
			// and goes to BossDead.
			if(val <= 2) sound.PlaySE("bossdamage");
			else {
				sound.PlaySE("bosseye");
				StartCoroutine("EyeDamageC");
			}

			Fnohit = true;
			// This reaches every child part as well, for example the tint flash in Boss2p.
			BroadcastMessage("Damage");
			StartCoroutine("Hitwait");
		}
		else {
			// Clamping to 0 keeps Status.bosslife from going negative on an overkill hit.
			life = 0;
			BossDead(0);
		}
		Status.bosslife = life;
	}
	
	public IEnumerator EyeDamageC() {
		for(int i=0;i<2;i++) {
			// Sets x to the absolute values 8, -4, 2 and -6, each held for 0.1 s. Two rounds take
			// 0.8 s and leave x at -6. Only x is changed.
			Vector3 pos = transform.position;
			pos.x = 8;
			transform.position = pos;
			yield return new WaitForSeconds(0.1f);
			pos = transform.position;
			pos.x = -4;
			transform.position = pos;
			yield return new WaitForSeconds(0.1f);		
			pos = transform.position;
			pos.x = 2;
			transform.position = pos;
			yield return new WaitForSeconds(0.1f);		
			pos = transform.position;
			pos.x = -6;
			transform.position = pos;
			yield return new WaitForSeconds(0.1f);		
		}
	}
	
	public void BossDead(int d) {
		Status.Fbossliving = false;
		// This stops the attack loop, any shake and Hitwait. Fdead, set below, then blocks any
		// further Hit.
		StopAllCoroutines();
		manager.SendMessage("BossDead");
		BroadcastMessage("Dead");
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("warmhead")) go.SendMessage("Dead",0);
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("enemy")) go.SendMessage("Dead");
		
		Fdead = true;
		// The argument passed is d × 0.05.
		StartCoroutine("BossDeadC",d*0.05f);
	}
	
	public IEnumerator BossDeadC (float dt) {
		// Ten rounds of the same four-step shake take 4 s before the object is destroyed.
		for(int i=0;i<10;i++) {
			Vector3 pos = transform.position;
			pos.x = 8;
			transform.position = pos;
			yield return new WaitForSeconds(0.1f);
			pos = transform.position;
			pos.x = -4;
			transform.position = pos;
			yield return new WaitForSeconds(0.1f);		
			pos = transform.position;
			pos.x = 2;
			transform.position = pos;
			yield return new WaitForSeconds(0.1f);		
			pos = transform.position;
			pos.x = -6;
			transform.position = pos;
			yield return new WaitForSeconds(0.1f);		
		}
		Destroy(this.gameObject);
	}
	public IEnumerator Hitwait () {
		yield return new WaitForSeconds(0.4f);
		// Ends the invulnerability window that Hit opened.
		Fnohit = false;
	}


}
