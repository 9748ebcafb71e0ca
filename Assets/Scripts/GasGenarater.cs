/*
 * Every freq seconds, spawns one random prefab from enemy at this position plus (16,16). It
 * destroys itself after maxnum spawns.
 */
using UnityEngine;

public class GasGenarater : MonoBehaviour {
	public float freq = 1;
	public float initwait = 1;
	public int maxnum = 100;
	float localtimer;
	int num = 0;

	public Vector3 dir = Vector3.up;
	public GameObject[] enemy;

	Vector3 offsetPos;

	public void Start () {
		offsetPos = transform.position + new Vector3(16,16,0);
	}
	
	public void Update () {
		localtimer += Time.deltaTime;
		
		if(localtimer > freq)
		{
			// With integer arguments, Random.Range leaves out the upper bound, so any index from 0
			// to Length-1 can be picked.
			ObjectCacheModule.OCInstantiate(enemy[Random.Range(0,enemy.Length)],offsetPos,Quaternion.identity);
			localtimer = 0;
			
			num++;
			if(num >= maxnum)
			{
				Destroy(gameObject);
			}
		}
	}
}
