/*
 * Drives one boss part's attacks and hit effects as coroutines. Shot and Warm play the sprite
 * animation, spawn objects at a fixed point and then stop the animation. Damage flashes the tint,
 * and Dead stops every running coroutine and fades the sprite out. Start caches both components
 * and picks the spawn point, so it has to run before any of these calls.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Boss2p : MonoBehaviour {

    public GameObject enemy;
	public GameObject warm;
	
	private exSprite exSP;
	private exSpriteAnimation exSA;
	private Vector3 offsetPos;
	public bool Fright = true;
	
	public void Start () {
		exSP = GetComponent<exSprite>();
		exSA = GetComponent<exSpriteAnimation>();
		// Fright picks the left or the right spawn point. Both points share y = 158.
		if(Fright) offsetPos = new Vector3(144,158,0);
		else offsetPos = new Vector3(1136,158,0);
	}
	
	public void Update () {
	
	}
	
	public void Shot(int n) {
		StartCoroutine("ShotC",n);
	}
	
	public IEnumerator ShotC(int n) {
		exSA.PlayDefault();
		yield return new WaitForSeconds(0.2f);
		// With n = 25 the animation runs 0.2 + 25 × 0.05 + 0.3 = 1.75 s before it stops.
		for(int i=0;i<n;i++) {
			ObjectCacheModule.OCInstantiate(enemy,offsetPos,Quaternion.identity);
			yield return new WaitForSeconds(0.05f);
		}
		yield return new WaitForSeconds(0.3f);
		exSA.Stop();
	}
	
	public void Warm() {
		StartCoroutine("WarmC");
	}
	
	public IEnumerator WarmC() {
		exSA.PlayDefault();
		yield return new WaitForSeconds(0.2f);
		Instantiate(warm,offsetPos,Quaternion.identity);
		yield return new WaitForSeconds(5f);
		exSA.Stop();
	}
	
	public void Damage() {
		StartCoroutine("DamageC");
	}
	
	public IEnumerator DamageC() {
		for(int i=0;i<2;i++) {
			exSP.color = new Color(0.5f,1f,0.5f,0.5f);
			yield return new WaitForSeconds(0.1f);
			exSP.color = Color.white;
			yield return new WaitForSeconds(0.1f);
		}
		exSP.color = Color.white;
	}
	
	public void Dead() {
		// Stopping everything first cancels pending spawns and flashes. Resetting the tint to
		// white makes the fade start from full colour.
		StopAllCoroutines();
		exSP.color = Color.white;
		exSA.Stop();
		StartCoroutine("DeadC");
	}
	
	public IEnumerator DeadC() {
		// Alpha drops by 0.25 per second, so the fade lasts about 4 s. The loop ends once alpha
		// would go below 0.
		for(float alpha=1;alpha>=0;alpha-=0.25f*Time.deltaTime) {
			Color col = exSP.color;
			col.a = alpha;
			exSP.color = col;
			yield return null;
		}
	}
}
