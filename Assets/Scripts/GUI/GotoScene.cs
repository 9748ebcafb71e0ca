/*
 * Scene-change helpers. ClearEnd, GotoClearend, GotoGameover and GotoScene each destroy the
 * bgm-tagged object on Start and load a scene after a delay, and the middle two load gallery
 * instead when Status.Fgallery is set. EventFlag records one event as cleared in saved prefs.
 */
using System.Collections;
using UnityEngine;

public class ClearEnd : MonoBehaviour
{
	public string target = "DemoEnd";
	public void Start()
	{
		Destroy(GameObject.FindWithTag("bgm"));
		StartCoroutine("End");
	}

	public IEnumerator End()
	{
		// Unlike the other helpers, ClearEnd goes through Status.NextLevel instead of loading the
		// scene directly.
		yield return new WaitForSeconds(3f);
		Status.NextLevel(target);
	}
}

public class EventFlag : MonoBehaviour
{
	public int index;
	public void Start()
	{
		// Loads 14 flags that default to false, sets one, writes them back and saves at once, so
		// index must be 0 to 13.
		Status.eventCleared = PlayerPrefsX.GetBoolArray("eventCleared", false, 14);
		Status.eventCleared[index] = true;
		PlayerPrefsX.SetBoolArray("eventCleared", Status.eventCleared);
		PlayerPrefs.Save();
	}
}

public class GotoClearend : MonoBehaviour
{
	public void Start()
	{
		Destroy(GameObject.FindWithTag("bgm"));
		StartCoroutine("End");
	}

	public IEnumerator End()
	{
		yield return new WaitForSeconds(0.5f);
		if (Status.Fgallery) Application.LoadLevel("gallery");
		else Application.LoadLevel("clearend");
	}
}

public class GotoGameover : MonoBehaviour
{
	public void Start()
	{
		Destroy(GameObject.FindWithTag("bgm"));
		StartCoroutine("End");
	}

	public IEnumerator End()
	{
		yield return new WaitForSeconds(0.5f);
		if (Status.Fgallery) Application.LoadLevel("gallery");
		else Application.LoadLevel("gameover");
	}
}

public class GotoScene : MonoBehaviour
{
	public string target = "title";
	public float delay = 0.5f;
	public void Start()
	{
		Destroy(GameObject.FindWithTag("bgm"));
		StartCoroutine("End");
	}

	public IEnumerator End()
	{
		yield return new WaitForSeconds(delay);
		Application.LoadLevel(target);
	}
}
