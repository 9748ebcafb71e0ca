/*
 * Moves a shot along dir every frame at depth -2. It goes back to the object cache on first
 * touching a block, damage surface, enemy, big enemy, breakblock, boss hit or worm part. Worm
 * parts (warm, warmhead) also receive Hit, and breakblocks receive BreakblockEnter. The player's
 * triple mode also drives its backward shot with this controller.
 */
using UnityEngine;

public class ShotMController : MonoBehaviour {
	public Vector3 dir = Vector3.down;

	//衝突時（トリガー）処理メソッド
	public void OnTriggerEnter(Collider other) {
		//衝突したオブジェクトのタグを調べる
		string mytag = other.gameObject.tag;
		if (mytag == "block") {
			ObjectCacheModule.OCDestroy(gameObject);
		} else if (mytag == "damage") {
			ObjectCacheModule.OCDestroy(gameObject);
		} else if (mytag == "enemy") {
			ObjectCacheModule.OCDestroy(gameObject);
		} else if (mytag == "enemyBig") {
			ObjectCacheModule.OCDestroy(gameObject);
		} else if (mytag == "warm") {
			other.gameObject.SendMessage("Hit");
			ObjectCacheModule.OCDestroy(gameObject);
		} else if (mytag == "warmhead") {
			other.gameObject.SendMessage("Hit");
			ObjectCacheModule.OCDestroy(gameObject);
		} else if (mytag == "breakblock") {
			ObjectCacheModule.OCDestroy(gameObject);
			other.gameObject.SendMessage("BreakblockEnter");
		} else if (mytag == "bosshit") {
			ObjectCacheModule.OCDestroy(gameObject);
		}
	}
	
	//開始時の処理
	//■初期位置の設定
	public void Start () {
		Vector3 p = transform.position;
		p.z = -2;
		transform.position = p;
	}
	
	//定期的に実行
	public void Update () {
		transform.position += dir * Time.deltaTime;
	}
}
