/*
 * Spawns copies of enemy[0] on a timer, with small random scatter, and destroys itself once maxnum
 * have been made.
 */
using UnityEngine;

public class EnemyGenarater : MonoBehaviour {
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
		// The timer starts at -initwait, so the first spawn comes after initwait + freq seconds;
		// with both at 1, that is just over 2 s.
		localtimer -= initwait;
	}
	
	public void Update () {
		localtimer += Time.deltaTime;
	
		if(localtimer > freq)
		{
			// A random x–y offset of up to 4 units scatters spawns around a point 16·dir away from
			// offsetPos.
			Vector3 offset = Random.insideUnitSphere*4;
			offset.z = 0;
			ObjectCacheModule.OCInstantiate(enemy[0],offsetPos + dir*16+offset,Quaternion.identity);
			// Setting the timer to 0, rather than subtracting freq, drops any overshoot, so
			// intervals run slightly longer than freq.
			localtimer = 0;
			
			num++;
			if(num >= maxnum)
			{
				Destroy(gameObject);
			}
		}
	}
}
