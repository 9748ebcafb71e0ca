/*
 * Keeps the game's run state in static fields and moves between scenes. Hit points drive the
 * sprite names: Damage and Heal reset the stand, playerS and playerR names from the band hp/5
 * (0..6), and GetMarunomiAnim picks from the same bands. InitSetup resets state for a new run,
 * InitStage resets it on entering a stage, and EnterDoor records a clear time in the mode's
 * best-time array at the DataTable index. NextLevel and the stage steppers save the stage and shot
 * mode to PlayerPrefs before loading, and GameContinue reads them back.
 */
using UnityEngine;
using Boo.Lang;

public static class Status {
	
	[System.NonSerialized]
	public static int hp = 5*7-1;
	[System.NonSerialized]
	public static string shotmode = "shotM";
	[System.NonSerialized]
	public static int gameMode = 0;
	[System.NonSerialized]
	public static bool FstandVisible = true;
	[System.NonSerialized]
	public static bool standCurrentsideR = true;
	/// <summary>
	/// Indexed by hp/5, so the full-health band 6 shows "stand0" and the lowest band 0 shows
	/// "stand6".
	/// </summary>
	[System.NonSerialized]
	static private string[] standList = new string[] {
		"stand6",
		"stand5",
		"stand4",
		"stand3",
		"stand2",
		"stand1",
		"stand0"
	};
	[System.NonSerialized]
	static public string standName = "stand0";
	[System.NonSerialized]
	static private string[] playerSList = new string[] {
		"playerS2",
		"playerS2",
		"playerS1",
		"playerS1",
		"playerS",
		"playerS",
		"playerS"
	};
	[System.NonSerialized]
	static public string playerSName = "playerS";
	[System.NonSerialized]
	static private string[] playerRList = new string[] {
		"playerR2",
		"playerR2",
		"playerR1",
		"playerR1",
		"playerR",
		"playerR",
		"playerR"
	};
	[System.NonSerialized]
	static public string playerRName = "playerR";
	[System.NonSerialized]
	static private string[] playerMListB = new string[] {
		"enemyBM2",
		"enemyBM2",
		"enemyBM1",
		"enemyBM1",
		"enemyBM",
		"enemyBM",
		"enemyBM"
	};
	[System.NonSerialized]
	static private string[] playerMListD = new string[] {
		"enemyDM2",
		"enemyDM2",
		"enemyDM1",
		"enemyDM1",
		"enemyDM",
		"enemyDM",
		"enemyDM"
	};
	[System.NonSerialized]
	static private string[] playerMListF = new string[] {
		"enemyFM2",
		"enemyFM2",
		"enemyFM1",
		"enemyFM1",
		"enemyFM",
		"enemyFM",
		"enemyFM"
	};
	
	[System.NonSerialized]
	static public string playerMName = "enemyBM";
	
	
	[System.NonSerialized]
	static public string currentStage = "opE";
	[System.NonSerialized]
	static public int clearedStage = 1;
	[System.NonSerialized]
	static public int bosslife = 100;
	[System.NonSerialized]
	static public bool Fbossliving = true;
	[System.NonSerialized]
	static public bool Fdamaged = false;
	[System.NonSerialized]
	static public bool Fdead = false;
	[System.NonSerialized]
	static public bool Feventwait = false;
	[System.NonSerialized]
	static public string badTarget = "gameover";
	[System.NonSerialized]
	static public bool standSideChanged = false;
	
	[System.NonSerialized]
	static public bool FstageSave = false;
	[System.NonSerialized]
	static public bool FclearStage = false;
	[System.NonSerialized]
	static public float bestTime = 3599.999f;
	[System.NonSerialized]
	static public float currentTime = 0;
	[System.NonSerialized]
	static public float totalTime = 0;
	/// <summary>
	/// Sized to the 51 normal and 31 easy stage names, and InitStage reads entries of 1 or less as
	/// unset.
	/// </summary>
	[System.NonSerialized]
	static public float[] bestTimeAr = new float[51];
	[System.NonSerialized]
	static public float[] bestTimeEasyAr = new float[31];
	
	[System.NonSerialized]
	static public bool[] eventCleared =  new bool[14];
	
	[System.NonSerialized]
	static public int bossWarmIndex = 0;
	
	[System.NonSerialized]
	static public bool Fgallery = false;
	[System.NonSerialized]
	static public int galleryIndex = 0;
	
	static public void InitSetup() {
		badTarget = "gameover";
		standName = "stand0";
		hp = 5*7-1;
		Fdead = false;
		Fdamaged = false;
		shotmode = "shotM";
		Feventwait = false;
		playerSName = "playerS";
		playerRName = "playerR";
		playerMName = "enemyBM";
		totalTime = 0;
	}
	
	static public void InitStage() {
		badTarget = "gameover";
		FclearStage = false;
		Fdead = false;
		Fdamaged = false;
		Feventwait = false;
		currentTime = 0;
		standCurrentsideR = true;
		standSideChanged = false;
		if (gameMode==0) {
			bestTime = bestTimeEasyAr[DataTable.StageNameToIndex(currentStage)];
		} else {
			bestTime = bestTimeAr[DataTable.StageNameToIndex(currentStage)];
		}
		// Stages with no recorded time hold 0, so any value up to 1 second is replaced by the
		// 3599.999 ceiling and any real time beats it.
		if (bestTime <= 1.0f) bestTime = 3599.999f;
	}
	
	static public void NextLevel(string name) {
		currentStage = name;
		SaveCurrent();
		Application.LoadLevel(name);
	}
	
	/// <summary>
	/// Reloads only when the current stage is in the active mode's list, and restores full hp and
	/// the matching sprite names first.
	/// </summary>
	static public void RestartLevel() {
		if (DataTable.IsStage(currentStage)) {
			hp = 5*7-1;
			standName = "stand0";
			playerSName = "playerS";
			playerRName = "playerR";
			playerMName = "enemyBM";
			Application.LoadLevel(currentStage);
		}
	}
	static public void BadStart() {
		Application.LoadLevel(badTarget);
	}
	static public bool Damage(int val) {
		Fdamaged = true;
		hp = hp - val;
		// hp is clamped at -1 so that hp/5 stays in band 0, because C# division truncates toward
		// zero and -1/5 is 0.
		if (hp <= -1) {
			hp = -1;
			Fdead = true;
		}
		standName = standList[hp/5];
		playerSName = playerSList[hp/5];
		playerRName = playerRList[hp/5];
		
		return Fdead;
	}
	static public void Heal(int val) {
		hp = hp + val;
		if (hp > 5*7-1) { hp = 5*7-1; }
		standName = standList[hp/5];
		playerSName = playerSList[hp/5];
		playerRName = playerRList[hp/5];
	}
	static public void SetStandsideR(bool r) {
		// The flag is raised only on a real change of side, and only InitStage clears it.
		if (standCurrentsideR != r) {
			standSideChanged = true;
			standCurrentsideR = r;
		}
	}
	
	static public void SaveCurrent() {
		PlayerPrefs.SetString("currentStage",currentStage);
		PlayerPrefs.SetString("currentShot",shotmode);
	}
	
	static public void GameContinue() {
		currentStage = PlayerPrefs.GetString("currentStage","opE");
		// A saved name ending in "E" selects easy mode, and so does the default "opE". The shared
		// "A00" selects normal mode.
		if (currentStage.Substring(currentStage.Length - 1) == "E") gameMode = 0; else gameMode = 1;
		shotmode = PlayerPrefs.GetString("currentShot","shotM");
		NextLevel(currentStage);
	}
	
	/// <summary>
	/// Cycles through 1 to 9 and then 0, because the step from 9 to 10 wraps back to 0.
	/// </summary>
	static public int BossWarmIndex() {
		bossWarmIndex = bossWarmIndex + 1;
		if (bossWarmIndex>9) bossWarmIndex = 0;
		return bossWarmIndex;
	}
	
	/// <summary>
	/// Returns the enemy-specific variant for the current hp band, or null for any other name.
	/// </summary>
	static public string GetMarunomiAnim(string name) {
		if (name == "enemyB") {
			return playerMListB[hp/5];
		} else if (name == "enemyD") {
			return playerMListD[hp/5];
		} else if (name == "enemyF") {
			return playerMListF[hp/5];
		}
		return null;
	}
	
	static public void EnterDoor() {
		totalTime += currentTime;
		FclearStage = true;
		// The time is stored only when it beats the stage's best time, and FstageSave is set in
		// that case.
		if (currentTime < bestTime) {
			if (gameMode==0) {
				bestTimeEasyAr[DataTable.StageNameToIndex(currentStage)] = currentTime;
			} else {
				bestTimeAr[DataTable.StageNameToIndex(currentStage)] = currentTime;
			}
			FstageSave = true;
		}
	}
	
	/// <summary>
	/// Sums slots 1 to 15 of the normal table, which are the A-area stages up to "Aboss". The
	/// negated comparison also caps a NaN sum at the ceiling.
	/// </summary>
	static public float BestClearTime() {
		float val = 0;
		for (int i = 1; i < 16; i++)
			val += bestTimeAr[i];
		if (!(val < 3599.999f)) val = 3599.999f; // 0:59:59.99
		return val;
	}
	/// <summary>
	/// Easy-mode counterpart, summing slots 1 to 9, from "A01E" up to "AbossE".
	/// </summary>
	static public float BestEasyClearTime() {
		float val = 0;
		for (int i = 1; i < 10; i++)
			val += bestTimeEasyAr[i];
		if (!(val < 3599.999f)) val = 3599.999f; // 0:59:59.99
		return val;
	}
	
	static public void NextStage() {
		string target = DataTable.NextStage(currentStage);
		currentStage = target;
		SaveCurrent();
		Application.LoadLevel(target);
	}
	
	static public void PreviousStage() {
		string target = DataTable.PreviousStage(currentStage);
		currentStage = target;
		SaveCurrent();
		Application.LoadLevel(target);
	}
}
