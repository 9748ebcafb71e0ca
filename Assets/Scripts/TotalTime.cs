/*
 * Shows Status.totalTime once at start as mm:ss:cc in the attached sprite font, truncating
 * hundredths and wrapping minutes at 60.
 */
using UnityEngine;

[System.Serializable]
public class TotalTime : MonoBehaviour
{
	public void Start()
	{
		float t = Status.totalTime;
		
		// 時間表示
		exSpriteFont sf = GetComponent<exSpriteFont>();
		int ms = ((Mathf.FloorToInt((t-Mathf.Floor(t))*100)%100));
		int ts = Mathf.FloorToInt(t);
		int s = ts%60;
		int m = (ts%3600)/60;
		sf.text =  m.ToString("00")+":"+ s.ToString("00")+":"+ ms.ToString("00");
	}
} 
