/*
 * Runs the boss stage. Awake resets stage state and, when Status.bestTime is at or above 3599.99,
 * loads the saved best-time arrays and resets again. Start records the start time, destroys any
 * object tagged "bgm", spawns this scene's own track without DontDestroyOnLoad, and starts a loop
 * that forces garbage collection every half second. BossDead ends the fight: it calls
 * Status.EnterDoor, removes the track, plays the defeat sound and broadcasts Move to everything
 * under exitroot. Update keeps the stage timer running and saves best times when Status asks.
 */
using UnityEngine;
using System.Collections;
/**
 * 大アスレチックのボス管理。
 * ・BGMのPlay
 * ・ボス討伐時の出口の開放
 * 
 * */
public class BossManagerA : MonoBehaviour {
	//audio
	public GameObject bgm;
	private GameObject bgmobj;
	public GameObject bossdeadSe;

	//var
	public float startTime;
	
	//boss
	public GameObject boss;

	//player
	public GameObject exitroot;
	public GameObject enterroot;
	
	//初期化処理
	public void Awake(){
		Status.InitStage();
		if( Status.bestTime >= 3599.99f) {
			//ベストタイムを作る
			Load();
			Status.InitStage();
		}
	}
	
    public void Start(){
		//経過時間計算
		startTime = Time.time;
		//BGM連動
		GameObject nobj = GameObject.FindWithTag("bgm");
		if(nobj != null )Destroy(nobj);
		bgmobj = (GameObject)Instantiate(bgm, transform.position, Quaternion.identity);
		StartCoroutine("Gc");
	}
	
	public void EnterClose(){
	}
	/** ボス討伐時の処理。 */
	public void BossDead(){
		Status.EnterDoor();
		Destroy(bgmobj);
		Instantiate(bossdeadSe, transform.position, Quaternion.identity);
		exitroot.BroadcastMessage("Move");
	}
	public void ExitOpen(){
	}
	

	
	public void Update () {
		// The timer freezes once Status.FclearStage is set, because currentTime is then no longer
		// overwritten.
		if(!Status.FclearStage)Status.currentTime = Time.time - startTime;
		if(Status.FstageSave) {
			Status.FstageSave = false;
			// Easy mode (gameMode 0) and normal mode keep separate arrays under separate keys, and
			// PlayerPrefs.Save writes them out at once.
			if(Status.gameMode == 0)PlayerPrefsX.SetFloatArray ("bestTimeEasy", Status.bestTimeEasyAr);
			else PlayerPrefsX.SetFloatArray ("bestTime", Status.bestTimeAr);
			PlayerPrefs.Save();
		}
	}
	public void Load(){
		// Both arrays come back at fixed lengths, 31 for easy and 51 for normal, and any entry
		// with nothing saved is filled with 3599.999.
		Status.bestTimeEasyAr = PlayerPrefsX.GetFloatArray ("bestTimeEasy", 3599.999f, 31);
		Status.bestTimeAr = PlayerPrefsX.GetFloatArray ("bestTime", 3599.999f, 51);
	}
	public IEnumerator Gc(){
		while(true){
			yield return new WaitForSeconds(0.5f);
			System.GC.Collect(); // GCコレクトを実行
		}
	}
}
