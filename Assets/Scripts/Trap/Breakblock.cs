/*
 * Plays a sound chosen by the object's name, spawns breakobj in its place and destroys itself.
 */
using UnityEngine;

public class Breakblock : MonoBehaviour
{
	public GameObject breakobj;
	public void BreakblockEnter()
	{
		if (gameObject.name == "ivy") GameObject.FindWithTag("sound").GetComponent<Sound>().PlaySE("ivy");
		else if (gameObject.name == "iceblock") GameObject.FindWithTag("sound").GetComponent<Sound>().PlaySE("ice");
		Instantiate(breakobj, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
}
