/*
 * A blob that homes on the player each physics step and is pushed toward any "bmagma" object it
 * touches. Shots start Dead unless Status.gameMode is 1. Dead plays a sound only near the player,
 * shrinks the blob over about 0.25 s and removes it. Fdead stops both the steering and further
 * hits once dying has begun.
 */
using UnityEngine;
using System.Collections;

public class Liquid : MonoBehaviour {
	exSprite exSP;
	Vector3 f = Vector3.zero;
	GameObject player;
	Sound sound;
	bool Fdead = false;

	public void OnCollisionStay(Collision collision)
	{
		switch(collision.gameObject.tag)
		{
		case "bmagma":
			// Builds up offsets to touching "bmagma" objects; FixedUpdate uses them once, then
			// clears them.
			f += collision.gameObject.transform.position - transform.position;
			break;
		}
	}

	public void OnCollisionEnter(Collision collision)
	{
		if(Status.gameMode == 1) return;
		if(Fdead) return;
		switch(collision.gameObject.tag)
		{
		case "shot":
			StartCoroutine("Dead");
			break;
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		if(Status.gameMode == 1) return;
		if(Fdead) return;
		
		switch(other.gameObject.tag)
		{
		case "shot":
			StartCoroutine("Dead");
			break;
		}
	}

	public void Awake()
	{
		sound = GameObject.FindWithTag("sound").GetComponent<Sound> ();
		player = GameObject.FindWithTag("Player");
		exSP = GetComponent<exSprite>();
	}

	public void Start () {
		Fdead = false;
		// Start resets scale to 1 because Dead shrank it to zero.
		exSP.scale = new Vector2(1, exSP.scale.y);
		exSP.scale = new Vector2(exSP.scale.x, 1);
		StopAllCoroutines();
	}

	public IEnumerator Dead()
	{
		Vector3 dir = player.transform.position - transform.position;
		// Comparing squared length to 1400² checks a distance of 1400 without a square root.
		if(dir.sqrMagnitude < 1400*1400)
			sound.PlaySE("gas");
		Fdead = true;
		
		float dt = 1;
		while(dt > 0)
		{
			dt -= Time.deltaTime * 4;
			exSP.scale = new Vector2(dt, exSP.scale.y);
			exSP.scale = new Vector2(exSP.scale.x, dt);
			yield return 0;
		}
		ObjectCacheModule.OCDestroy(gameObject);
	}

	public void FixedUpdate()
	{
		if(Fdead) return;
		
		Vector3 dir = player.transform.position - transform.position;
		dir.Normalize();
		// For example, a player straight to the right with no bmagma contact gives a force of
		// (700,200,0).
		constantForce.force = dir * 700 + f*100 + Vector3.up*200;
		f = Vector3.zero;
	}
}
