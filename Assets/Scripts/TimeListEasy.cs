/*
 * Same table for easy mode with stages 1 to 30, nine per column and three in the last, plus the
 * easy clear time; leaving it loads the normal list scene, timelist, rather than the title.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TimeListEasy : MonoBehaviour
{
	public GameObject timerObj;
	private bool
		Fwaitload = false;
	//////////////////////////////////////////////////
	public void Start()
	{
		GameObject  temp = null;
		int s = 48;
		int i=1;
		for(i=1;i<10;i++){
			// Rows run from y 200 for row 1 down to -56 for row 9 in each of the first three
			// columns.
			temp = Instantiate(timerObj,new Vector3(-640+s,232-i*32,0),Quaternion.identity) as GameObject;
			temp.SendMessage("Setup",i);
		}
		for(i=10;i<19;i++){
			temp = Instantiate(timerObj,new Vector3(-320+s,232-(i-9)*32,0),Quaternion.identity) as GameObject;
			temp.SendMessage("Setup",i);
		}
		for(i=19;i<28;i++){
			temp = Instantiate(timerObj,new Vector3(0+s,232-(i-18)*32,0),Quaternion.identity) as GameObject;
			temp.SendMessage("Setup",i);
		}
		for(i=28;i<31;i++){
			temp = Instantiate(timerObj,new Vector3(320+s,232-(i-27)*32,0),Quaternion.identity) as GameObject;
			temp.SendMessage("Setup",i);
		}
		// The clear-time entry stays at y -248, well below the nine-row columns.
		temp = Instantiate(timerObj,new Vector3(320+s,-248,0),Quaternion.identity) as GameObject;
		temp.SendMessage("SetupClear");
	}
	
	public void Update ()
	{
		if(Input.GetKeyUp("f")) Screen.fullScreen = !Screen.fullScreen;
		
		// ロード待ちなら入力受け付けない
		if(Fwaitload)	return;
		
		if(Input.GetButtonUp ("Jump") 
			|| Input.GetButtonUp ("Fire2") 
			|| Input.GetKeyUp(KeyCode.Escape)){
			Fwaitload = true;
			StartCoroutine("Btnstart");
		}
	}
		
	public IEnumerator Btnstart()
	{
		yield return new WaitForSeconds(0.2f);
		
		// ロード開始
		Application.LoadLevel("timelist");
	}
}
