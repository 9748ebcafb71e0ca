/*
 * Stage exits. DoorBoss plays clearJingle and moves on through Status.NextLevel after 4.5 s.
 * DoorClear also fades whitePlane in, pushes the player upward every frame and stops the bgm
 * before its jingle. DoorSel turns on its collider and animation only when its event flag is set.
 */
using System.Collections;
using UnityEngine;

public class DoorBoss : MonoBehaviour
{
	public string type = "door";
	public string scenename = "Aclear";
	public int posx;
	public int posy;
	public GameObject clearJingle;
	public void Enter()
	{
		Instantiate(clearJingle, transform.position, Quaternion.identity);
		StartCoroutine("EnterC");
	}

	public IEnumerator EnterC()
	{
		yield return new WaitForSeconds(4.5f);
		Status.NextLevel(scenename);
	}
}

public class DoorClear : MonoBehaviour
{
	public string type = "door";
	public string scenename = "clear4";
	public int posx;
	public int posy;
	public GameObject clearJingle;
	public GameObject whitePlane;
	public GameObject player;
	private bool Fstart;
	public void Enter()
	{
		// Fstart ignores repeated Enter calls, which would otherwise start duplicate coroutines
		// and jingles.
		if (Fstart) return;
		Fstart = true;
		Status.EnterDoor();
		StartCoroutine("EnterC");
		StartCoroutine("WhiteOut");
		StartCoroutine("PlayerUp");
	}

	public IEnumerator EnterC()
	{
		yield return new WaitForSeconds(2f);
		Destroy(GameObject.FindWithTag("bgm"));
		Instantiate(clearJingle, transform.position, Quaternion.identity);
		// The scene changes about 6.5 s after Enter.
		yield return new WaitForSeconds(4.5f);
		Status.NextLevel(scenename);
	}

	public IEnumerator WhiteOut()
	{
		float alpha = 0;
		exSprite exSP = whitePlane.GetComponent<exSprite>();
		// Alpha rises by 1 per second, so the plane is nearly opaque after about 1 s. The last
		// value written stays just under 1.
		while (alpha < 1f)
		{
			Color color = exSP.color;
			color.a = alpha;
			exSP.color = color;
			alpha += Time.deltaTime;
			yield return null;
		}
	}

	public IEnumerator PlayerUp()
	{
		while (true)
		{
			// This push has no end condition and lasts until the scene loads.
			player.rigidbody.AddForce(Vector3.up * 1000);
			yield return null;
		}
	}
}

public class DoorSel : MonoBehaviour
{
	private exSpriteAnimation exSA;
	public int index;
	public void Start()
	{
		exSA = GetComponent<exSpriteAnimation>();
		// Status.eventCleared must already be filled when this runs. Otherwise the collider keeps
		// its scene setting.
		if (Status.eventCleared[index])
		{
			collider.enabled = true;
			exSA.PlayDefault();
		}
	}
}

public class Shutter : MonoBehaviour
{
	public void Start()
	{
	}

	public void Update()
	{
	}
}
