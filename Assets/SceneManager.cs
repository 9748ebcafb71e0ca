/*
 * Prepares a regular stage. Awake resets stage state and loads saved best times when
 * Status.bestTime is at or above 3599.99. Start records the start time, keeps one BGM object alive
 * across scene loads and starts a loop forcing garbage collection every half second. Update keeps
 * Status.currentTime running until the stage is cleared, and writes the current mode's best-time
 * array whenever Status.FstageSave is raised.
 */
using UnityEngine;
using System.Collections;

/**
 * ゲームのシーン開始時に呼び出される処理。
 * シーンの初期化、BGMの初期化など。
 * */
public class SceneManager : MonoBehaviour {
	//audio
	public GameObject bgm;
	//var
	public float startTime;
	
	//初期化処理
	public void Awake(){
		Status.InitStage();
		if( Status.bestTime >= 3599.99f) {
			//ベストタイムを作る
			Load();
			Status.InitStage();
		}
		
	}
	
	// Use this for initialization
	public void Start () {
		//経過時間計算
		startTime = Time.time;
		//BGM連動
		GameObject nobj = GameObject.FindWithTag("bgm");
		if(nobj == null ){
			nobj = (GameObject)Instantiate(bgm, transform.position, Quaternion.identity);
			DontDestroyOnLoad(nobj);
			nobj.name = bgm.name;
		}
		// The track is replaced only when its name differs from this scene's prefab, so scenes
		// sharing a track keep it playing. The clone is renamed because Instantiate adds "(Clone)"
		// to the name.
		if(nobj.name != bgm.name ){
			Destroy(nobj);
			nobj = (GameObject)Instantiate(bgm, transform.position, Quaternion.identity);
			DontDestroyOnLoad(nobj);
			nobj.name = bgm.name;
		}
		StartCoroutine("Gc");
	}
	
	public void Update () {
		if(!Status.FclearStage)Status.currentTime = Time.time - startTime;
		if(Status.FstageSave) {
			if(Status.gameMode == 0)PlayerPrefsX.SetFloatArray ("bestTimeEasy", Status.bestTimeEasyAr);
			else PlayerPrefsX.SetFloatArray ("bestTime", Status.bestTimeAr);
			PlayerPrefs.Save();
			// The flag drops after the write, so PlayerController.Door keeps waiting until the
			// data is saved.
			Status.FstageSave = false;
		}
	}
	public void Load(){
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
