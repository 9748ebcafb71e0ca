/*
 * Moves a bouncing shot along dir every frame at depth -2. Blocks and breakblocks reflect it and
 * play a sound, and breakblocks also get BreakblockEnter. Enemies, boss hits and damage surfaces
 * send it back to the object cache, and after four seconds it goes back regardless.
 */
using UnityEngine;

/// <summary>
/// Shot R controller.
/// </summary>
public class ShotRController : MonoBehaviour {
	public Vector3 dir = Vector3.down;
	Sound sound;
	
	public void OnCollisionEnter(Collision collision){
		//衝突したオブジェクトのタグを調べる
		string mytag = collision.gameObject.tag;
		if(mytag == "block"){
			sound.PlaySE("reflect");
			// Mirrors the velocity about the contact normal. A shot moving at (400,0) into a wall
			// with normal (-1,0) leaves at (-400,0).
			dir = Vector3.Reflect(dir, collision.contacts[0].normal);
		} else if (mytag == "damage"){
			ObjectCacheModule.OCDestroy(gameObject);
		} else if (mytag == "enemy") {
			ObjectCacheModule.OCDestroy(gameObject);
		} else if (mytag == "enemyBig") {
			ObjectCacheModule.OCDestroy(gameObject);
		} else if (mytag == "bosshit") {
			ObjectCacheModule.OCDestroy(gameObject);
		//反射ブロック
		} else if (mytag == "breakblock") {
			sound.PlaySE("reflect");
			dir = Vector3.Reflect(dir, collision.contacts[0].normal);
			collision.gameObject.SendMessage("BreakblockEnter");
		}
	}
	
	//開始時の処理
	//■初期位置の設定
	private float localtime;
	/// <summary>
	/// Looks the Sound component up in Awake so it exists before any collision can play a bounce.
	/// </summary>
	public void Awake(){
		sound = GameObject.FindWithTag("sound").GetComponent<Sound>();
	}
	public void Start () {
		localtime = 0;
		Vector3 p = transform.position;
		p.z = -2;
		transform.position = p;
	}
	
	//定期的に実行
	public void Update () {
		localtime += Time.deltaTime;
		if(localtime > 4)ObjectCacheModule.OCDestroy(gameObject);
		transform.position += dir * Time.deltaTime;
	}
}
