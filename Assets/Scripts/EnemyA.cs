/*
 * An enemy that drifts under random pushes and is removed through ObjectCacheModule.OCDestroy.
 * Removal happens on touching a "damage" object, on being hit by a "shot" (which also plays a
 * sound), or after a long unbroken contact with a "block". Move1 waits 2 s, then every 1–3 s sets
 * a new random relative constant force. OnTriggerStay and FixedUpdate share waterdrag, so drag is
 * 6 in water and 2 elsewhere.
 */
using UnityEngine;
using System.Collections;

public class EnemyA : MonoBehaviour {
	public int score = 1;
	int stayCount = 0;
	float waterdrag = 2;

	Sound sound;
	public string badTarget = "bad01";


	public void OnCollisionEnter(Collision collision)
	{	
		// Any new collision restarts the block-contact count, so only continuous contact reaches
		// the limit.
		stayCount = 0;
		switch(collision.gameObject.tag)
		{
			case "damage":
				ObjectCacheModule.OCDestroy(gameObject);
				break;
			case "shot":
				sound.PlaySE("enemyDead1");
				ObjectCacheModule.OCDestroy(gameObject);
				break;
		}
	}

	public void OnCollisionStay(Collision collision)
	{
		switch(collision.gameObject.tag)
		{
			case "block":
				stayCount++;
				// Counts OnCollisionStay calls against a block; after more than 1000 calls the
				// enemy is removed.
				if(stayCount > 1000)
					ObjectCacheModule.OCDestroy(gameObject);
				break;
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		switch(other.gameObject.tag)
		{
			case "shot":
				sound.PlaySE("enemyDead1");
				ObjectCacheModule.OCDestroy(gameObject);
				break;
		}
	}

	public void OnTriggerStay(Collider other)
	{
		switch(other.gameObject.tag)
		{
			case "water":
				waterdrag = 6;
				break;
		}
	}

	public IEnumerator Move1()
	{
	yield return new WaitForSeconds(2);
	while(true){
		yield return new WaitForSeconds(Random.Range(1f,3f));
			// x spans ±1000 but y only 0–1000, so the push along local y is never downward.
			constantForce.relativeForce = new Vector3(Random.Range(-1000f,1000f), Random.Range(0f,1000f),0);
	}
	}

	public void Marunomi()
	{
		ObjectCacheModule.OCDestroy(gameObject);
	}

	public void Awake()
	{
		sound = GameObject.FindWithTag("sound").GetComponent<Sound>();
	}

	public void Start()
	{
		// Stopping Move1 by name before starting it keeps a single copy running if Start is called
		// again.
		StopCoroutine("Move1");
		transform.position = new Vector3(transform.position.x, transform.position.y, 2);
		rigidbody.velocity = Vector3.zero;
		stayCount = 0;
		StartCoroutine("Move1");
	}

	public void FixedUpdate () {
		// The drag picked since the last step is applied, then reset to 2. It stays at 6 only
		// while OnTriggerStay keeps reporting water.
		rigidbody.drag = waterdrag;
		waterdrag = 2;
	}

	public void SetBadTarget()
	{
		Status.badTarget = badTarget;
	}
}
