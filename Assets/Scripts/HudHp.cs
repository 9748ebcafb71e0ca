/*
 * Builds seven life icons in a row, 32 units apart, and each frame turns Status.hp into one value
 * per icon, which it sends to the icons.
 */
using UnityEngine;

public class HudHp : MonoBehaviour {
	public GameObject lifeiconsrc;
	public GameObject[] lifeicon = new GameObject[7];
	int[] life = new int[7];

	public void Start () {
		for(int i = 0; i < 7; i++)
		{
			lifeicon[i]=(GameObject)Instantiate(lifeiconsrc,new Vector3(368+i*32,304,200),Quaternion.identity);
		}
	}

	public void Update () {
		for(int i = 0; i < 7; i++)life[i] = -1;

		if(Status.hp >= 0)
		{
			// Each icon holds 5 hp. For hp 12, num is 2: icons 0–1 get 4, icon 2 gets 12%5 = 2 and
			// the rest get -1. hp must stay at 34 or below to fit seven slots.
			int num = Status.hp/5;
			for(int i = 0; i < num+1; i++)life[i] = 4;
			// Overwrites the last full slot set by the loop with the remainder.
			life[num] = Status.hp%5;
		}
		for(int i = 0; i < 7; i++)
		{
			lifeicon[i].SendMessage("Setval",life[i]);
		}
	}
}
