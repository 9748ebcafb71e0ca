/*
 * Writes one easy-mode best time, or the best easy clear time, as mm:ss:cc into the attached
 * sprite font.
 */
using UnityEngine;

[System.Serializable]
public class TimerEasyObj : MonoBehaviour
{
	public void Setup(int i)
	{
		var t = Status.bestTimeEasyAr[i];
		
		// 時間表示
		exSpriteFont sf = GetComponent<exSpriteFont>();
		// Example: t = 75.678 gives ms 67, ts 75, s 15 and m 1, shown as 01:15:67; the %3600 makes
		// minutes wrap at 60.
		int ms = ((Mathf.FloorToInt((t-Mathf.Floor(t))*100)%100));
		int ts = Mathf.FloorToInt(t);
		int s = ts%60;
		int m = (ts%3600)/60;
		switch(i){
			case  9: // BOSS表示
			case  18:
			case  27:
				// With no digit placeholders the format string yields the literal text BOSS, so
				// stages 9, 18 and 27 show that label instead of their number.
				sf.text =  i.ToString("BOSS")   +" "+ m.ToString("00")+":"+ s.ToString("00")+":"+ ms.ToString("00");
				break;
			default:
				sf.text = "  "+ i.ToString("00") +" "+ m.ToString("00")+":"+ s.ToString("00")+":"+ ms.ToString("00");
				break;
		}
		
		if(i>=10){
			sf.topColor = Color.gray;
			sf.botColor = Color.gray;
		}
	}
	
	public void SetupClear()
	{
		var t = Status.BestEasyClearTime();
		
		// 時間表示
		exSpriteFont sf = GetComponent<exSpriteFont>();
		int ms = ((Mathf.FloorToInt((t-Mathf.Floor(t))*100)%100));
		int ts = Mathf.FloorToInt(t);
		int s = ts%60;
		int m = (ts%3600)/60;
		sf.text = "     " + m.ToString("00")+":"+ s.ToString("00")+":"+ ms.ToString("00");
	}
} 
