/*
 * Title screen with five entries: easy, normal, continue, gallery and time list. The vertical axis
 * steps the cursor every 0.2 seconds and Jump chooses the entry. Start finds the sound player,
 * reads saved times and cleared flags into Status, then calls Status.InitSetup. A choice sets
 * Fwaitload, which also stops the F fullscreen toggle, and runs a coroutine that plays the start
 * sound, waits one second and changes scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Titlemenu : MonoBehaviour
{
	public GameObject[] 	btn;

	private float 	localtime = 0.2f;
	/// <summary>
	/// Starts on continue.
	/// </summary>
	private int 	index = 2;
	
	private Sound sound;
	
	private bool
		Fwaitload = false;
		
	
	
	//////////////////////////////////////////////////
	public void Start()
	{
		sound = GameObject.FindWithTag("sound").GetComponent<Sound>();
		Load();
		Status.InitSetup();
	}
	
	public void Update ()
	{
		// ロード待ちなら入力受け付けない
		if(Fwaitload)	return;
		
		if(Input.GetKeyUp("f")) Screen.fullScreen = !Screen.fullScreen;

		
		if(Input.GetButtonUp ("Jump")){
			if(index==0){
				Fwaitload = true;
				StartCoroutine("Btneasy");
			}else if(index==1){
				Fwaitload = true;
				StartCoroutine("Btnnormal");
			}else if(index==2){
				Fwaitload = true;
				StartCoroutine("Btncontinue");
			}else if(index==3){
				Fwaitload = true;
				StartCoroutine("Btngallery");
			}else if(index==4){
				Fwaitload = true;
				StartCoroutine("Btntime");
			}
		}

		// ループ測定
		localtime -= Time.deltaTime;
		if(localtime<=0)
		{
			// 入力受付
			float v = Input.GetAxisRaw("Vertical");
			if(v>0.5){
				index += 4;
				// Up adds 4, one step back modulo 5, and turns a landing on 3 into 2: from 4, 8 %
				// 5 is 3 so index becomes 2; from 0 it becomes 4.
				if(index%5==3)index = 2;
			}else if(v<-0.5){
				index += 1;
				// Down adds 1 and jumps from 3 to 4, so neither direction stops on 3.
				if(index==3)index = 4;
			}else
				return;

			
			index %= 5;
			localtime = 0.2f;

			foreach(GameObject b in btn)
			{
				b.GetComponent<exSpriteAnimation>().Stop();
			}
			btn[index].GetComponent<exSpriteAnimation>().PlayDefault();
			sound.PlaySE("cursor");
		}
		
	}
		
	// 勇者
	public IEnumerator Btneasy()
	{
		Status.gameMode = 0; // イージーモード
		
		// SE鳴らす
		sound.PlaySE("start");
		
		// SEならして終わるの待ち
		yield return new WaitForSeconds(1.0f);
		
		// ロード開始
		Status.NextLevel("opE");
	}
	
	// 勇者
	public IEnumerator Btnnormal()
	{
		Status.gameMode = 1; // ノーマルモード
		
		// SE鳴らす
		sound.PlaySE("start");
		
		// SEならして終わるの待ち
		yield return new WaitForSeconds(1.0f);
		
		// ロード開始
		Status.NextLevel("op");
	}
	
	// 冒険の書
	public IEnumerator Btncontinue()
	{
		// SE鳴らす
		sound.PlaySE("start");
		
		yield return new WaitForSeconds(1.0f);
		Status.GameContinue();
	}
	
	// ギャラリー
	public IEnumerator Btngallery()
	{
		// SE鳴らす
		sound.PlaySE("start");
		
		yield return new WaitForSeconds(1.0f);
		
		// ロード開始
		Application.LoadLevel("gallery");
	}
	
	// タイム
	public IEnumerator Btntime()
	{
		// SE鳴らす
		sound.PlaySE("start");
		
		yield return new WaitForSeconds(1.0f);
		
		// ロード開始
		Application.LoadLevel("timelisteasy");
	}
	
	public void Load ()
	{
		// The arrays hold 51 and 31 entries so stage numbers 1 to 50 and 1 to 30 index them
		// directly; an unsaved time reads as 3599.999, just under an hour.
		Status.bestTimeAr     = PlayerPrefsX.GetFloatArray("bestTime",     3599.999f, 51);
		Status.bestTimeEasyAr = PlayerPrefsX.GetFloatArray("bestTimeEasy", 3599.999f, 31);

		Status.eventCleared = PlayerPrefsX.GetBoolArray ("eventCleared", false, 14);
	}
}
