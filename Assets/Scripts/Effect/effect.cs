/*
 * Spawns a floating icon from a chest-like object. Takara.Opened picks one prefab from icon by its
 * type string and destroys its own object. The spawned Iconpop rises, fades out and then removes
 * itself.
 */
using System.Collections;
using UnityEngine;

public class Iconpop : MonoBehaviour
{
	/// <summary>
	/// Alpha starts at 1 and loses 1 per second after a 0.5 s hold, so each icon lives about 1.5 s.
	/// </summary>
	private float a = 1f;
	private exSprite exSP;
	public void Start()
	{
		exSP = GetComponent<exSprite>();
		StartCoroutine("Yup");
		StartCoroutine("AlphaZero");
	}

	public IEnumerator Yup()
	{
		while (true)
		{
			Vector3 pos = transform.position;
			pos.y = pos.y + 100 * Time.deltaTime;
			transform.position = pos;
			yield return null;
		}
	}

	public IEnumerator AlphaZero()
	{
		yield return new WaitForSeconds(0.5f);
		while (true)
		{
			a -= 1f * Time.deltaTime;
			Color color = exSP.color;
			color.a = a;
			exSP.color = color;
			if (a <= 0) Destroy(gameObject);
			yield return null;
		}
	}
}

public class Takara : MonoBehaviour
{
	public string type = "shotM";
	public GameObject[] icon;
	public void Opened()
	{
		// Every branch uses the same offset. An unmatched type spawns nothing, but the object is
		// still destroyed.
		if (type == "shotM") Instantiate(icon[0], transform.position + new Vector3(16, 24, 0), Quaternion.identity);
		else if (type == "shotT") Instantiate(icon[1], transform.position + new Vector3(16, 24, 0), Quaternion.identity);
		else if (type == "shotR") Instantiate(icon[2], transform.position + new Vector3(16, 24, 0), Quaternion.identity);
		else if (type == "shotB") Instantiate(icon[3], transform.position + new Vector3(16, 24, 0), Quaternion.identity);
		else if (type == "life") Instantiate(icon[4], transform.position + new Vector3(16, 24, 0), Quaternion.identity);
		Destroy(gameObject);
	}
}
