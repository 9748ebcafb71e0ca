/*
 * A pooled enemy that is launched diagonally when it starts, then given random pushes. It returns
 * to ObjectCacheModule when it touches "shot", "warm" or "damage", when it is told Dead, or after
 * a long contact with a block.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyCBoss2 : MonoBehaviour {

	public int score = 1;
	private int stayCount;
	public bool Fright = true;
	private Vector3 vel;
	public string badTarget = "bad03";
	private bool Fdeadcheck;
	
	private Sound sound;

	
	public void OnCollisionEnter(Collision collision) {
		// Any new contact restarts the block counter. Only unbroken contact with one block counts
		// toward the limit.
		stayCount = 0;
		switch(collision.gameObject.tag) {
		case "damage":
			// A "damage" contact removes the enemy silently, with no sound.
			ObjectCacheModule.OCDestroy (this.gameObject);
			break;
		case "shot":
			sound.PlaySE("enemyDead1");
			ObjectCacheModule.OCDestroy (this.gameObject);
			break;
		case "warm":
			sound.PlaySE("enemyDead1");
			ObjectCacheModule.OCDestroy (this.gameObject);
			break;
		}
	}
	
	public void OnCollisionStay(Collision collision) {
		if(collision.gameObject.tag == "block") {
			stayCount++;
			// OnCollisionStay runs once per physics step, so this needs more than 1000 steps of
			// contact.
			if(stayCount > 1000) {
				sound.PlaySE("enemyDead1");
				ObjectCacheModule.OCDestroy (this.gameObject);
			}
		}
	}
	
	public void OnTriggerEnter(Collider other) {
		switch(other.gameObject.tag) {
		case "shot":
			sound.PlaySE("enemyDead1");
			ObjectCacheModule.OCDestroy (this.gameObject);
			break;
		case "warm":
			sound.PlaySE("enemyDead1");
			ObjectCacheModule.OCDestroy (this.gameObject);
			break;
		}
	}
	
	
	public IEnumerator Move1() {
		yield return new WaitForSeconds(2f);
		for(;;) {
			yield return new WaitForSeconds(Random.Range(2f,5f));
			Vector3 dir = Random.onUnitSphere;
			// z is zeroed before normalizing, so the 100000-unit push stays in the XY plane at
			// full strength.
			dir.z = 0;
			rigidbody.AddForce(dir.normalized*100000);
		}
	}
	
	public void Dead() {
		ObjectCacheModule.OCDestroy (this.gameObject);
	}
	
	public void Start () {
		sound = GameObject.FindWithTag("sound").GetComponent<Sound>();
		// The "enemy" tag is what lets Boss3.BossDead find this object and send it Dead.
		gameObject.tag = "enemy";

		// (20,30) normalized is about (0.555,0.832), which gives a launch force of about
		// (11094,16641).
		if(Fright) vel = new Vector3(20,30,0).normalized * 20000;
		else vel = new Vector3(-20,30,0).normalized * 20000;
		// Stopping first makes sure only one Move1 loop runs.
		StopCoroutine("Move1");
		Vector3 pos = transform.position;
		pos.z = 5f;
		transform.position = pos;
		// Clearing the velocity keeps the launch from adding to any leftover motion.
		rigidbody.velocity = Vector3.zero;
		rigidbody.AddForce(vel);
		stayCount = 0;
		StartCoroutine("Move1");
	}
	
	
	public void SetBadTarget () {
		Status.badTarget = badTarget;
	}	
}
