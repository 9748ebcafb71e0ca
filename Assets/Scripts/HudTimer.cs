/*
 * Shows Status.currentTime every frame as minutes:seconds:hundredths, using the same arithmetic as
 * HudBestTimer.
 */
using UnityEngine;

public class HudTimer : MonoBehaviour {
	exSpriteFont font;

	public void Start () {
		font = GetComponent<exSpriteFont>();
	}

	public void Update () {
		var timer = Status.currentTime;
		// The hundredths are floored, not rounded; 3.999 shows as 99. The minutes wrap every hour.
		int milliSec1 = Mathf.FloorToInt((timer - Mathf.Floor(timer)) * 100) % 100;
		int sec = Mathf.FloorToInt(timer);
		int sec1 = sec % 60;
		int min = (sec % 3600) / 60;

		font.text = min.ToString("00")+":"+sec1.ToString("00")+":"+milliSec1.ToString("00");
	}
}
