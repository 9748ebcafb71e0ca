/*
 * On Jump, waits 0.2 seconds and loads the Title scene; Fwaitload blocks further presses
 * meanwhile, while the F key toggles fullscreen at any time.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Gameovermenu : MonoBehaviour
{
	private bool
		Fwaitload = false;
		
	//////////////////////////////////////////////////
	public void Update ()
	{
		if(Input.GetKeyUp("f")) Screen.fullScreen = !Screen.fullScreen;
		
		// ロード待ちなら入力受け付けない
		if(Fwaitload)	return;
		
		if(Input.GetButtonUp ("Jump")){
			Fwaitload = true;
			StartCoroutine("Btnstart");
		}
	}
		
	public IEnumerator Btnstart()
	{
		yield return new WaitForSeconds(0.2f);
		
		// ロード開始
		Application.LoadLevel("Title");
	}
}
