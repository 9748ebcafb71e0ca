/*
 * A floating gas sprite. StartC grows it from 10% to full size; Move1 drifts it upward with a
 * random-walk sideways force; FixedUpdate keeps it pulsing. A shot hit runs Dead once, guarded by
 * Fdead: Dead plays a sound, shrinks the sprite to nothing and removes it. sc, the full-size
 * scale, is read once in Awake and shared by all these routines.
 */
using UnityEngine;
using System.Collections;

public class Gas : MonoBehaviour {
	public GameObject enemy;
	exSprite exSP;
	Vector3 f = Vector3.zero;
	float sc;
	bool Fdead = false;
	Sound sound;

	public void OnCollisionEnter(Collision collision)
	{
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
		exSP = GetComponent<exSprite>();
		// sc must be read before the sprite is shrunk, or the later growth would aim at the
		// shrunken size.
		sc = exSP.scale.x;
		exSP.scale = new Vector2(sc*0.1f, exSP.scale.y);
		exSP.scale = new Vector2(exSP.scale.x, sc*0.1f);
	}

	public void Start () {
		Fdead = false;
		exSP.scale = new Vector2(sc*0.1f, exSP.scale.y);
		exSP.scale = new Vector2(exSP.scale.x, sc*0.1f);
		// Cancels any leftover StartC, Move1 or Dead before restarting, so a reused object does
		// not run two loops.
		StopAllCoroutines();
		StartCoroutine("StartC");
		StartCoroutine("Move1");
	}

	public IEnumerator StartC()
	{
		float dt = 0.1f;
		while(dt <= 1)
		{
			// Growth runs at 4 units of dt per second, so going from 0.1 to 1 takes about 0.225 s.
			dt += Time.deltaTime * 4;
			float f = sc*dt;
			exSP.scale = new Vector2(f, exSP.scale.y);
			exSP.scale = new Vector2(exSP.scale.x, f);
			yield return 0;
		}
		exSP.scale = new Vector2(sc, exSP.scale.y);
		exSP.scale = new Vector2(exSP.scale.x, sc);
	}

	public IEnumerator Move1()
	{
		while(true){
			// f.x builds up random steps of ±100 every 3 s, so the sideways drift random-walks,
			// while the upward 100 stays fixed.
			f.x = f.x + Random.Range(-100f,100f);
			constantForce.force = f + Vector3.up*100;
			yield return new WaitForSeconds(3);
		}
	}

	public IEnumerator Dead()
	{
		sound.PlaySE("gas");
		Fdead = true;

			// Shrinks from full size to zero at 4 per second, about 0.25 s, before removal.
			float dt = 1;
			while(dt > 0)
			{
				dt -= Time.deltaTime * 4;
				float f = sc*dt;
				exSP.scale = new Vector2(f, exSP.scale.y);
				exSP.scale = new Vector2(exSP.scale.x, f);
				yield return 0;
			}
			ObjectCacheModule.OCDestroy(gameObject);
	}

	public void FixedUpdate()
	{
		// |sin| repeats every π seconds, so the size swings between sc and sc+0.2.
		float s = sc+Mathf.Abs(Mathf.Sin(Time.time))*0.2f;
		exSP.scale = new Vector2(s, exSP.scale.y);
		exSP.scale = new Vector2(exSP.scale.x, s);
	}
}
