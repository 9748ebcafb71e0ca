/*
 * Setval, called via SendMessage from HudHp, picks the sprite named for the value and swaps it in
 * from the same atlas.
 */
using UnityEngine;

public class Lifeicon : MonoBehaviour {
	exSprite exSP;

	public void Awake()
	{
		exSP = GetComponent<exSprite>();
	}

	public void Setval(int i)
	{
		string str;

		// -1 picks "lifeE". Values 0–4 index the list, so 4 picks "life0".
		if(i == -1)
		{
			str = "lifeE";
		}
		else
		{
			string[] list = {"life1","life2","life3","life4","life0"};
			str = list[i];
		}
		exSP.SetSprite(exSP.atlas,exSP.atlas.GetIndexByName(str),false);
	}
}
