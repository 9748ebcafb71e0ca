/*
 * Links a second collider to the player and sends Damage to it. Every physics step spent inside a
 * block or damage volume costs 5 on easy or 10 otherwise. Entering gas costs 1.
 */
using UnityEngine;

/// <summary>
/// プレイヤーコア。ゲームオーバーのタイミングが違ったので。
/// </summary>
public class PlayerCore : MonoBehaviour {
	public GameObject player;

	public void OnTriggerStay(Collider other){
		//ダメージを受ける
		GameObject target = other.gameObject;
		//壁にめり込めばダメージ
		if( target.tag == "block" || target.tag == "damage" ) {
			if(Status.gameMode == 0)player.SendMessage("Damage", 5);
			else player.SendMessage("Damage", 10);
		}
	}
	public void OnTriggerEnter(Collider other){
		//ダメージを受ける
		GameObject target = other.gameObject;
		//ガスに当たればダメージ
		if( target.tag == "gas" ) {
			player.SendMessage("Damage", 1);
		}	
	}
}
