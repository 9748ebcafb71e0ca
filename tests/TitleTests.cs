/*
 * Builds the title menu through Scenes and moves its cursor with the vertical axis. Move steps
 * until one new cursor sound is logged and then reads which button is playing an animation. The
 * tests check which scene the chosen entry loads, the game mode it sets, and the reset that
 * opening the title does to Status.
 */
using System;
using UnityEngine;
using Xunit;

// Title menu, gallery, best-time lists and the scenes that end an event or a run.
public class TitleTests : GameTest {
	// カーソルを一つ動かし、選ばれたボタンを返す
	static int Move(Titlemenu menu, float v) {
		// Steps until one more "Play cursor" line is logged and then releases the axis. It returns
		// the index of the button whose animation is playing, or -1 if no button's is.
		int moves = Count("Play cursor");
		Input.SetAxis("Vertical", v);
		while (Count("Play cursor") == moves) Host.Step();
		Input.SetAxis("Vertical", 0);
		return Array.FindIndex(menu.btn, b => b.GetComponent<exSpriteAnimation>().playing != null);
	}
	static Titlemenu Title() {
		Titlemenu menu = Scenes.Title();
		Host.Step();
		return menu;
	}

	[Fact]
	public void NewEasyGameStartsTheEasyOpeningAfterTheStartSound() {
		// Opening the title resets hp to 34 and total time to 0, loads both best-time arrays and
		// sizes eventCleared to 14. Two downs from the start land on button 0. After Jump, the
		// start sound plays, nothing loads by 0.9 s, and "opE" loads in easy mode by 1.1 s.
		Status.hp = 3;
		Status.totalTime = 50;
		PlayerPrefsX.SetFloatArray("bestTimeEasy", new float[31]);
		Titlemenu menu = Title();
		Assert.Equal(34, Status.hp);
		Assert.Equal(0, Status.totalTime);
		Assert.Equal(3599.999f, Status.bestTimeAr[50]);
		Assert.Equal(0, Status.bestTimeEasyAr[30]);
		Assert.Equal(14, Status.eventCleared.Length);
		Move(menu, 1);
		Assert.Equal(0, Move(menu, 1));
		Tap("Jump");
		Host.Run(0.9f);
		Assert.Equal(1, Count("Play start"));
		Assert.Null(Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("opE", Application.loadedLevelName);
		Assert.Equal(0, Status.gameMode);
		Assert.Equal("opE", PlayerPrefs.GetString("currentStage", null));
	}

	[Fact]
	public void CursorSkipsTheGalleryBothWays() {
		Titlemenu menu = Title();
		// Expected path: up to 4, up to 0, then down through 4, 2, 1 and 0, so button 3 is never
		// reached. Each move logs one cursor sound.
		int[] seen = { Move(menu, -1), Move(menu, -1), Move(menu, 1), Move(menu, 1), Move(menu, 1), Move(menu, 1) };
		Assert.Equal(new[] { 4, 0, 4, 2, 1, 0 }, seen);
		Assert.Equal(6, Count("Play cursor"));
	}

	[Fact]
	public void EachEntryLoadsItsScene() {
		// ノーマル、タイム、続き（保存あり・なし）
		(float move, string stage, string shot, string level, int mode)[] cases = {
			(1, null, null, "op", 1), (-1, null, null, "timelisteasy", 0),
			(0, "B03", "shotB", "B03", 1), (0, null, null, "opE", 0),
		};
		foreach (var c in cases) {
			Fresh();
			// The saved stage and shot are what the continue entry restores. With no save,
			// continue starts a new easy game at "opE". Each scene must load exactly once despite
			// two Jump taps.
			if (c.stage != null) {
				PlayerPrefs.SetString("currentStage", c.stage);
				PlayerPrefs.SetString("currentShot", c.shot);
			}
			Titlemenu menu = Title();
			if (c.move != 0) Move(menu, c.move);
			Tap("Jump");
			Tap("Jump");
			Host.Run(1.1f);
			Assert.Equal(c.level, Application.loadedLevelName);
			Assert.Equal(1, Count("LoadLevel " + c.level));
			Assert.Equal(c.mode, Status.gameMode);
			if (c.shot != null) Assert.Equal(c.shot, Status.shotmode);
		}
	}
}
