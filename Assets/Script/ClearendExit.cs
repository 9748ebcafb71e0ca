/*
 * Saves the best-time array, removes the object tagged bgm, then returns to the Title scene after
 * a 0.2 second pause.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ClearendExit : MonoBehaviour{
	bool Fwaitload=false;
	public void Start(){
		Save();
		StartCoroutine("Btnstart");
	}
	public IEnumerator Btnstart(){
		Destroy(GameObject.FindWithTag("bgm"));
		yield return new WaitForSeconds(0.2f);
		Application.LoadLevel("Title");
	}
	public void Save(){
		PlayerPrefsX.SetFloatArray("bestTime",Status.bestTimeAr);
	}
}
