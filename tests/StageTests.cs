/*
 * Exercises the stage flow of Status and DataTable: stage indexes per mode, next, previous and
 * restart, best and total times, hp limits, and the sprite names chosen from hp. Apart from the
 * first test, the code calls Status directly, with no scene. Status.gameMode picks the normal or
 * the easy tables, and best-time slots are found by stage index.
 */
using UnityEngine;
using Xunit;

// Stage progress and saves: Status and DataTable as a stage uses them.
public class StageTests : GameTest {
	[Fact]
	public void DoorRecordsTheBestTimeSavesItAndLoadsTheNextStage() {
		Status.gameMode = 0;
		Status.currentStage = "A02E";
		PlayerController player = Scenes.Stage("A03E");
		// After 2 s the player enters the door and shrinks within 0.5 s. By 1.1 s about 2 s has
		// been stored in easy slot 2, and total time equals that value. The time is saved and
		// FstageSave is cleared. A03E is loaded and saved as the current stage along with "shotM".
		Host.Run(2);
		Host.Trigger(player.gameObject, Tagged("door")[0]);
		Host.Run(0.5f);
		Assert.True(player.GetComponent<exSprite>().scale.x < 0.6f);
		Host.Run(0.6f);
		float time = Status.bestTimeEasyAr[2];
		Assert.InRange(time, 1.9f, 2.1f);
		Assert.Equal(time, Status.totalTime);
		Assert.Equal(time, PlayerPrefsX.GetFloatArray("bestTimeEasy", 0, 31)[2]);
		Assert.False(Status.FstageSave);
		Assert.Equal("A03E", Application.loadedLevelName);
		Assert.Equal("A03E", PlayerPrefs.GetString("currentStage", null));
		Assert.Equal("shotM", PlayerPrefs.GetString("currentShot", null));
	}

	[Fact]
	public void StageIndexFollowsTheModeAndNextOrPreviousStaysWithinTheList() {
		// In mode 0, "B03E" is index 12. The unsuffixed "B03" is 0 in mode 0 and 18 in mode 1, and
		// an unknown name gives 0.
		Assert.Equal(12, DataTable.StageNameToIndex("B03E"));
		Assert.Equal(0, DataTable.StageNameToIndex("B03"));
		Status.gameMode = 1;
		Assert.Equal(18, DataTable.StageNameToIndex("B03"));
		Assert.Equal(0, DataTable.StageNameToIndex("title"));
		(string from, bool next, string to)[] cases = { ("A03", true, "A04"), ("D05", true, "D05"), ("A00", false, "A01"), ("B01", false, "Aboss"), ("title", true, "A01") };
		foreach (var c in cases) {
			Status.currentStage = c.from;
			if (c.next) Status.NextStage(); else Status.PreviousStage();
			Assert.Equal(c.to, Application.loadedLevelName);
			Assert.Equal(c.to, PlayerPrefs.GetString("currentStage", null));
		}
	}

	[Fact]
	public void RestartReloadsOnlyAStage() {
		Status.gameMode = 1;
		Status.currentStage = "title";
		// From "title", restart loads nothing. From C03, it reloads C03 and restores hp to 34 and
		// the sprites to "stand0", "playerS" and "playerR".
		Status.Damage(30);
		Status.RestartLevel();
		Assert.Null(Application.loadedLevelName);
		Status.currentStage = "C03";
		Status.RestartLevel();
		Assert.Equal("C03", Application.loadedLevelName);
		Assert.Equal(34, Status.hp);
		Assert.Equal("stand0", Status.standName);
		Assert.Equal("playerS", Status.playerSName);
		Assert.Equal("playerR", Status.playerRName);
	}

	[Fact]
	public void OnlyAFasterTimeBecomesTheBest() {
		Status.gameMode = 1;
		Status.currentStage = "A03";
		Status.bestTimeAr[3] = 10;
		Status.InitStage();
		Status.currentTime = 12;
		// A time of 12 against a best of 10 keeps 10 and sets no save. A time of 8 replaces the
		// best and sets FstageSave. Total time counts both runs, 12 + 8 = 20.
		Status.EnterDoor();
		Assert.Equal(10, Status.bestTimeAr[3]);
		Assert.False(Status.FstageSave);
		Status.currentTime = 8;
		Status.EnterDoor();
		Assert.Equal(8, Status.bestTimeAr[3]);
		Assert.True(Status.FstageSave);
		Assert.Equal(20, Status.totalTime);
	}

	[Fact]
	public void HpStaysWithinItsRangeAndChoosesTheSprites() {
		// Damage returns true only when it kills. With 34 hp, 10 leaves 24, 20 more leaves 4, and
		// 10 more leaves -1, so hp can fall below 0. Heal(100) stops at 34. The swallow animation
		// name follows hp, and "enemyA" has none.
		Assert.False(Status.Damage(10));
		Assert.Equal(24, Status.hp);
		Assert.Equal("stand2", Status.standName);
		Assert.Equal("playerS", Status.playerSName);
		Assert.Equal("enemyDM", Status.GetMarunomiAnim("enemyD"));
		Assert.False(Status.Damage(20));
		Assert.Equal("stand6", Status.standName);
		Assert.Equal("playerR2", Status.playerRName);
		Assert.Equal("enemyFM2", Status.GetMarunomiAnim("enemyF"));
		Assert.Null(Status.GetMarunomiAnim("enemyA"));
		Assert.True(Status.Damage(10));
		Assert.Equal(-1, Status.hp);
		Assert.True(Status.Fdead);
		Status.Heal(100);
		Assert.Equal(34, Status.hp);
		Assert.Equal("stand0", Status.standName);
		Assert.Equal("enemyBM", Status.GetMarunomiAnim("enemyB"));
	}

	[Fact]
	public void ClearTimesSumTheFirstAreaAndCap() {
		Status.bestTimeAr = PlayerPrefsX.GetFloatArray("bestTime", 3599.999f, 51);
		Status.bestTimeEasyAr = PlayerPrefsX.GetFloatArray("bestTimeEasy", 3599.999f, 31);
		// Unset slots are 3599.999 s and the result is expected to stay at that value. With every
		// slot at 10 s, the normal total is 150 and the easy total is 90, which is fifteen and
		// nine slots.
		Assert.Equal(3599.999f, Status.BestClearTime());
		Assert.Equal(3599.999f, Status.BestEasyClearTime());
		for (int i = 0; i < 31; i++) Status.bestTimeAr[i] = Status.bestTimeEasyAr[i] = 10;
		Assert.Equal(150, Status.BestClearTime());
		Assert.Equal(90, Status.BestEasyClearTime());
	}
}
