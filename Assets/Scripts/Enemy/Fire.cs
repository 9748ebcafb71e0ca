/*
 * Drives moving hazards. Fire hops in a sine arc from its start point and snaps back while
 * spinning. FmagmaGenarater spawns Fmagma pieces on a timer up to a count, and each piece is
 * pushed toward the Player-tagged object and toward touching bmagma pieces. Pusher slides out and
 * back on a fixed cycle. Turara hangs asleep, shakes when Enter is called, then falls and breaks
 * on any collision or shot trigger.
 */
using System.Collections;
using UnityEngine;

public class Fire : MonoBehaviour
{
	public float dx;
	public float dy = 6;
	public float freq = 2;
	public float wait = 4;
	public float initWait;
	private Vector3 initPos;
	private float r;
	public void Start()
	{
		// Distances are set in tiles and scaled by 32 here, so Start must run before Move reads dx
		// and dy.
		dx *= 32;
		dy *= 32;
		initPos = transform.position;
		StartCoroutine("Move");
	}

	public IEnumerator Move()
	{
		float dt;
		yield return new WaitForSeconds(initWait);
		while (true)
		{
			dt = 0;
			// freq is seconds per hop. With freq 2, dt gains deltaTime/2 and reaches 1 after 2 s,
			// and the sine peaks at height dy when dt is 0.5.
			while (dt < 1)
			{
				dt += Time.deltaTime / freq;
				transform.position = initPos + new Vector3(dx * dt, dy * Mathf.Sin(dt * Mathf.PI), 0);
				yield return null;
			}
			// Snapping to initPos drops whatever offset the last frame left when dt overshot 1.
			transform.position = initPos;
			yield return new WaitForSeconds(wait);
		}
	}

	public void Update()
	{
		// The spin runs apart from the hop at 100 degrees per second around z.
		r -= 100 * Time.deltaTime;
		transform.rotation = Quaternion.Euler(0, 0, r);
	}
}

public class Fmagma : MonoBehaviour
{
	public GameObject enemy;
	private Vector3 f = Vector3.zero;
	private GameObject player;
	public void OnCollisionStay(Collision collision)
	{
		// f sums the offsets toward every bmagma piece touched during the physics step.
		if (collision.gameObject.tag == "bmagma") f += collision.gameObject.transform.position - transform.position;
	}

	public void Start() => player = GameObject.FindWithTag("Player");
	public void FixedUpdate()
	{
		Vector3 dir = player.transform.position - transform.position;
		dir.Normalize();
		// The force mixes a 700 pull toward the player, 100 times the summed contact offsets and a
		// constant 200 upward. Clearing f afterwards keeps contacts from piling up across steps.
		GetComponent<ConstantForce>().force = dir * 700 + f * 100 + Vector3.up * 200;
		f = Vector3.zero;
	}
}

public class FmagmaGenarater : MonoBehaviour
{
	public GameObject[] enemy;
	public float freq = 1;
	public float initwait = 1;
	public int maxnum = 100;
	public Vector3 dir = Vector3.up;
	private float localtimer;
	private int num;
	private Vector3 offsetPos;
	public void Start() => offsetPos = transform.position + new Vector3(16, 16, 0);
	public void Update()
	{
		localtimer += Time.deltaTime;
		// freq is seconds between spawns. Resetting the timer to 0 discards the overshoot.
		if (localtimer > freq)
		{
			Vector3 offset = Random.insideUnitSphere * 4;
			offset.z = 0;
			// The spawn point is 16 units along dir from offsetPos, plus a random x/y jitter of up
			// to 4 units.
			ObjectCacheModule.OCInstantiate(enemy[Random.Range(0, enemy.Length)], offsetPos + dir * 16 + offset, Quaternion.identity);
			localtimer = 0;
			num++;
			// With maxnum 100 and freq 1, the generator removes itself after about 100 s.
			if (num >= maxnum) Destroy(gameObject);
		}
	}
}

public class Pusher : MonoBehaviour
{
	public float dx = 1;
	public float dy;
	public float freq = 4;
	public float phase;
	private Vector3 initPos;
	public void Start()
	{
		dx *= 32;
		dy *= 32;
		// This one value sets the slide out, the hold, the slide back and the second hold, so a
		// full cycle takes four times freq. The quartering keeps that cycle equal to the inspector
		// value: for example, 4 becomes 1 s per phase.
		freq /= 4;
		initPos = transform.position;
		StartCoroutine("Move");
	}

	public IEnumerator Move()
	{
		float dt;
		yield return new WaitForSeconds(phase);
		while (true)
		{
			dt = 0;
			while (dt < 1)
			{
				dt += Time.deltaTime / freq;
				transform.position = initPos + new Vector3(dx * dt, dy * dt, 0);
				yield return null;
			}
			// Snapping to the end point removes dt overshoot before the hold.
			transform.position = initPos + new Vector3(dx, dy, 0);
			yield return new WaitForSeconds(freq);
			dt = 1;
			while (dt > 0)
			{
				dt -= Time.deltaTime / freq;
				transform.position = initPos + new Vector3(dx * dt, dy * dt, 0);
				yield return null;
			}
			transform.position = initPos;
			yield return new WaitForSeconds(freq);
		}
	}

	public void Update()
	{
	}
}

public class Turara : MonoBehaviour
{
	public GameObject turaraBreak;
	private bool Ffalling;
	public void OnCollisionEnter(Collision collision)
	{
		Dead();
	}

	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "shot") Dead();
	}

	/// <summary>
	/// The icicle starts asleep so it hangs in place until FallC wakes it.
	/// </summary>
	public void Start() => rigidbody.Sleep();
	public void Dead()
	{
		StopAllCoroutines();
		GameObject.FindWithTag("sound").GetComponent<Sound>().PlaySE("ice");
		Instantiate(turaraBreak, transform.position + new Vector3(16, 16, 0), Quaternion.identity);
		Destroy(gameObject);
	}

	public void Enter() => StartCoroutine("FallC");
	public IEnumerator FallC()
	{
		// The shakes of +4, -6, +5, -8 and +5 sum to zero, so the icicle is back at its starting x
		// after about 0.7 s, just before it starts to fall.
		Vector3 pos = transform.position;
		pos.x = pos.x + 4;
		transform.position = pos;
		yield return new WaitForSeconds(0.1f);
		pos = transform.position;
		pos.x = pos.x - 6;
		transform.position = pos;
		yield return new WaitForSeconds(0.1f);
		pos = transform.position;
		pos.x = pos.x + 5;
		transform.position = pos;
		yield return new WaitForSeconds(0.1f);
		pos = transform.position;
		pos.x = pos.x - 8;
		transform.position = pos;
		yield return new WaitForSeconds(0.1f);
		pos = transform.position;
		pos.x = pos.x + 5;
		transform.position = pos;
		yield return new WaitForSeconds(0.3f);
		rigidbody.WakeUp();
	}
}
