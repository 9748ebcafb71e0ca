/*
 * Moves a heavy shot along dir every frame at depth -2 and hands it back to the object cache once
 * it is older than two seconds. Any breakblock it passes through gets BreakblockEnter, and the
 * shot keeps flying.
 */
using UnityEngine;

/// <summary>
/// Shot B controller.
/// </summary>
public class ShotBController : MonoBehaviour {
	public Vector3 dir = Vector3.down;

	//衝突時（トリガー）処理メソッド
	public void OnTriggerEnter(Collider other) {
		//衝突したオブジェクトのタグを調べる
		string mytag = other.gameObject.tag;
		if (mytag == "breakblock") {
			other.gameObject.SendMessage("BreakblockEnter");
		}
	}
	
	//開始時の処理
	//■初期位置の設定
	private float localtime;
	public void Start () {
		localtime = 0;
		Vector3 p = transform.position;
		p.z = -2;
		transform.position = p;
	}
	
	//定期的に実行
	public void Update () {
		localtime += Time.deltaTime;
		if(localtime > 2)ObjectCacheModule.OCDestroy(gameObject);
		// The position is in units per second, and dir is set by the firing code.
		transform.position += dir * Time.deltaTime;
	}
}
