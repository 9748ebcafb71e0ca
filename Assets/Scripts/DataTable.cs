/*
 * Holds the ordered stage names for the two game modes and answers lookups against whichever list
 * Status.gameMode selects: 0 picks the easy list, any other value the normal one. Status uses the
 * returned positions to index its best-time arrays, whose sizes of 51 and 31 match these two
 * lists.
 */
using Boo.Lang;

public static class DataTable {
	/// <summary>
	/// Returns the position in the active list, and a name that is not in that list maps to 0, the
	/// slot of the shared "A00".
	/// </summary>
	static public int StageNameToIndex(string name) {
		int index=0;
		if (Status.gameMode==0) {
			index = stageEasyName.IndexOf(name);
		} else {
			index = stageName.IndexOf(name);
		}
		if (index==-1) index=0;
		return index;
	} 
	/// <summary>
	/// Steps one place forward, then clamps to 1..Count-1, so index 0 is never returned. "A00"
	/// gives "A01", the last stage "D05" returns itself, and an unknown name gives the second
	/// entry.
	/// </summary>
	static public string NextStage(string name) {
		List table = Status.gameMode==0 ? stageEasyName : stageName;
		int index = table.IndexOf(name);
		if (index==-1) index=0;
		index = index +1;
		if (index>table.Count-1) index=table.Count-1;
		if (index<1) index=1;
		return (string)table[index];
	} 
	/// <summary>
	/// Uses the same clamping going backward, so "A01" returns itself because 0 is raised to 1.
	/// </summary>
	static public string PreviousStage(string name) {
		List table = Status.gameMode==0 ? stageEasyName : stageName;
		int index = table.IndexOf(name);
		if (index==-1) index=0;
		index = index -1;
		if (index>table.Count-1) index=table.Count-1;
		if (index<1) index=1;
		return (string)table[index];
	}
	static public bool IsStage(string name) {
		if (Status.gameMode==0)
			return stageEasyName.IndexOf(name) != -1;
		else
			return stageName.IndexOf(name) != -1;
	} 
	[System.NonSerialized]
	static private List stageName = new List(new object[] {
		"A00",
		"A01",
		"A02",
		"A03",
		"A04",
		"A05",
		"A08",
		"A09",
		"A11",
		"A16",
		"A17",
		"A18",
		"A21",
		"A25",
		"A26",
		"Aboss",
		"B01",
		"B02",
		"B03",
		"B04",
		"B05",
		"B06",
		"B07",
		"B08",
		"B09",
		"B10",
		"B11",
		"B12",
		"B13",
		"B14",
		"Bboss",
		"C01",
		"C02",
		"C03",
		"C04",
		"C05",
		"C06",
		"C07",
		"C08",
		"C09",
		"C10",
		"C11",
		"C12",
		"C13",
		"C14",
		"Cboss",
		"D01",
		"D02",
		"D03",
		"D04",
		"D05",
	}, true);
	[System.NonSerialized]
	static private List stageEasyName = new List(new object[] {
		"A00",
		"A01E",
		"A02E",
		"A03E",
		"A04E",
		"A09E",
		"A16E",
		"A17E",
		"A26E",
		"AbossE",
		"B01E",
		"B02E",
		"B03E",
		"B04E",
		"B08E",
		"B10E",
		"B13E",
		"B14E",
		"BbossE",
		"C01E",
		"C02E",
		"C03E",
		"C04E",
		"C05E",
		"C09E",
		"C10E",
		"C14E",
		"CbossE",
		"D01E",
		"D02E",
		"D05E",
	}, true);
}
