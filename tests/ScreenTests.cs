/*
 * Covers the gallery, the two best-time lists and the objects that end an event, a clear or a game
 * over. Each is built by hand on plain GameObjects, and most wait with Host.Run before checking
 * the scene that Application.loadedLevelName reports. Gallery and Move share Status.galleryIndex
 * as the cursor, and Rows sets each list's timerObj before activation so its start-up can clone
 * rows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Gallery, best-time lists, and the scenes that end an event or a run.
public class ScreenTests : GameTest {
	static Gallery Gallery(params int[] seen) {
		// A flag is set for each seen index in a 14-slot array that is saved as "eventCleared".
		// The thumb prefab's atlas holds V00 to V13 plus "standGA", and its Favailable starts
		// false. The 0.2 s run lets the gallery lay out its thumbs.
		bool[] flags = new bool[14];
		foreach (int i in seen) flags[i] = true;
		PlayerPrefsX.SetBoolArray("eventCleared", flags);
		Thing("cursor", "Player");
		GameObject thumb = Scenes.Prefab<ThumbObj>("thumb", "thumb");
		thumb.GetComponent<ThumbObj>().Favailable = false;
		Scenes.Sprite(thumb, new[] { "V00", "V01", "V02", "V03", "V04", "V05", "V06", "V07", "V08", "V09", "V10", "V11", "V12", "V13", "standGA" });
		Gallery gallery = new GameObject("gallery").AddComponent<Gallery>();
		gallery.thumbRoot = new GameObject("root");
		gallery.thumbObj = thumb;
		Host.Run(0.2f);
		return gallery;
	}
	// カーソルを一つ動かして待つ
	static int Move(string axis, float v) {
		// The axis is held for a single step and then released, and 0.2 s pass before the index is
		// read, so each call makes one cursor move.
		Input.SetAxis(axis, v);
		Host.Step();
		Input.SetAxis(axis, 0);
		Host.Run(0.2f);
		return Status.galleryIndex;
	}

	[Fact]
	public void GalleryShowsSeenEventsAndOpensThem() {
		// With events 0 and 13 seen, thumb 0 shows "V01", thumb 1 shows "V00" and thumb 13 shows
		// "standGA". The cursor starts on thumb 0, which is white. Moving left wraps the cursor to
		// 13, grays thumb 0 and whitens thumb 13. Jump then opens the "stand" scene and sets
		// Fgallery.
		Gallery(0, 13);
		GameObject[] thumbs = Tagged("thumb");
		Assert.Equal(14, thumbs.Length);
		Assert.Equal("V01", SpriteName(thumbs[0]));
		Assert.Equal("standGA", SpriteName(thumbs[13]));
		Assert.Equal("V00", SpriteName(thumbs[1]));
		Assert.Equal(Color.white, thumbs[0].GetComponent<exSprite>().color);
		Assert.Equal(thumbs[0].transform.position, Tagged("Player")[0].transform.position);
		Assert.Equal(13, Move("Horizontal", -1));
		Assert.Equal(Color.gray, thumbs[0].GetComponent<exSprite>().color);
		Assert.Equal(Color.white, thumbs[13].GetComponent<exSprite>().color);
		Tap("Jump");
		Assert.Equal("stand", Application.loadedLevelName);
		Assert.True(Status.Fgallery);
	}

	[Fact]
	public void GalleryCursorWrapsPagesAndGoesBack() {
		GameObject root = Gallery(2).thumbRoot;
		int[] seen = { Move("Horizontal", 1), Move("Vertical", -1), Move("Vertical", 1), Move("Vertical", 1), Move("Vertical", -1), Move("Horizontal", 1) };
		// From 0 the expected cursor path is: right to 1, down to 5, up to 1, up again wrapping to
		// 13, down to 0 and right to 1. The root is at -640 after this path and at -1920 after two
		// more downs.
		Assert.Equal(new[] { 1, 5, 1, 13, 0, 1 }, seen);
		Host.Run(0.3f);
		Assert.Equal(-640, root.transform.position.x);
		Move("Vertical", -1);
		Move("Vertical", -1);
		Host.Run(0.3f);
		Assert.Equal(-1920, root.transform.position.x);
		// Only event 2 was seen, so Jump on the current thumb loads nothing. Fire2 goes back to
		// "title" and clears Fgallery.
		Tap("Jump");
		Assert.Null(Application.loadedLevelName);
		Tap("Fire2");
		Assert.Equal("title", Application.loadedLevelName);
		Assert.False(Status.Fgallery);
	}

	[Fact]
	public void EventEndsReturnToTheGalleryOrGoOn() {
		new GameObject("flag").AddComponent<EventFlag>().index = 3;
		Host.Step();
		// The flag object marks event 3 in the saved 14-slot array on its first step.
		Assert.True(PlayerPrefsX.GetBoolArray("eventCleared", false, 14)[3]);
		// Each end object destroys the bgm and loads its scene within 0.6 s. When Fgallery is set,
		// both go back to "gallery".
		foreach (bool fromGallery in new[] { true, false }) {
			Status.Fgallery = fromGallery;
			Thing("bgm", "bgm");
			new GameObject("end").AddComponent<GotoClearend>();
			Host.Step();
			Assert.Null(GameObject.FindWithTag("bgm"));
			Host.Run(0.6f);
			Assert.Equal(fromGallery ? "gallery" : "clearend", Application.loadedLevelName);
			new GameObject("end").AddComponent<GotoGameover>();
			Host.Run(0.6f);
			Assert.Equal(fromGallery ? "gallery" : "gameover", Application.loadedLevelName);
		}
	}

	static GameObject[] Rows<TList, TRow>() where TList : MonoBehaviour, new() where TRow : Component, new() {
		// The list object is made inactive so that timerObj is set before its start-up clones one
		// row per entry.
		GameObject row = Scenes.Prefab<TRow>("row", "row");
		row.AddComponent<exSpriteFont>();
		GameObject list = Scenes.Inactive("list");
		list.AddComponent<TList>();
		typeof(TList).GetField("timerObj").SetValue(list.GetComponent<TList>(), row);
		list.active = true;
		Host.Step();
		return Tagged("row");
	}
	static string Text(GameObject row) {
		return row.GetComponent<exSpriteFont>().text;
	}

	[Fact]
	public void EasyListShowsARowAStageAndGoesToTheNormalList() {
		// Easy slots default to 3599.999 s, which shows as "59:59:99". Slot 1 holds 65.5 s, shown
		// as "01:05:50". Rows 8 and 26 are labeled "BOSS", and row 30 is a total with a blank
		// label. Two Jump taps must load "timelist" only once.
		Status.bestTimeEasyAr = PlayerPrefsX.GetFloatArray("bestTimeEasy", 3599.999f, 31);
		Status.bestTimeEasyAr[1] = 65.5f;
		GameObject[] rows = Rows<TimeListEasy, TimerEasyObj>();
		Assert.Equal(31, rows.Length);
		Assert.Equal("  01 01:05:50", Text(rows[0]));
		Assert.Equal("  02 59:59:99", Text(rows[1]));
		Assert.Equal("BOSS 59:59:99", Text(rows[8]));
		Assert.Equal("BOSS 59:59:99", Text(rows[26]));
		Assert.Equal(Color.white, rows[8].GetComponent<exSpriteFont>().topColor);
		Assert.Equal(Color.gray, rows[9].GetComponent<exSpriteFont>().botColor);
		Assert.Equal("     59:59:99", Text(rows[30]));
		Tap("Jump");
		Tap("Jump");
		Host.Run(0.2f);
		Assert.Equal(1, Count("LoadLevel timelist"));
	}

	[Fact]
	public void NormalListAndTotalTime() {
		// Slots 1 to 15 hold 2 s each. Boss row 14 shows "00:02:00" and the total row 50 shows 15
		// × 2 = 30 s. Escape goes to "Title". A total time of 125.25 s reads "02:05:25".
		for (int i = 1; i < 16; i++) Status.bestTimeAr[i] = 2;
		GameObject[] rows = Rows<TimeList, TimerObj>();
		Assert.Equal(51, rows.Length);
		Assert.Equal("BOSS 00:02:00", Text(rows[14]));
		Assert.Equal(Color.gray, rows[15].GetComponent<exSpriteFont>().topColor);
		Assert.Equal("     00:30:00", Text(rows[50]));
		TapKey("escape");
		Host.Run(0.2f);
		Assert.Equal("Title", Application.loadedLevelName);
		Status.totalTime = 125.25f;
		exSpriteFont total = new GameObject("total").AddComponent<exSpriteFont>();
		total.gameObject.AddComponent<TotalTime>();
		Host.Step();
		Assert.Equal("02:05:25", total.text);
	}

	[Fact]
	public void EndingsDropTheBgmAndLoadTheirScene() {
		// GotoScene loads its target within 0.6 s and destroys the bgm.
		Thing("bgm", "bgm");
		new GameObject("goto").AddComponent<GotoScene>().target = "staffroll";
		Host.Run(0.6f);
		Assert.Equal("staffroll", Application.loadedLevelName);
		Assert.Null(GameObject.FindWithTag("bgm"));
		new GameObject("end").AddComponent<ClearEnd>().target = "B01";
		// ClearEnd has done nothing by 2.9 s and has saved "B01" as currentStage by 3.1 s.
		Host.Run(2.9f);
		Assert.Equal("staffroll", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("B01", PlayerPrefs.GetString("currentStage", null));
		Status.bestTimeAr[4] = 42;
		new GameObject("exit").AddComponent<ClearendExit>();
		Host.Run(0.3f);
		// ClearendExit saves the normal best times, loads "Title" within 0.3 s, and is the first
		// of the two expected "Title" loads.
		Assert.Equal(42, PlayerPrefsX.GetFloatArray("bestTime", 0, 51)[4]);
		Assert.Equal("Title", Application.loadedLevelName);
		new GameObject("menu").AddComponent<Gameovermenu>();
		// Two taps on the game-over menu must add only one more "Title" load, for a total of two.
		Tap("Jump");
		Tap("Jump");
		Host.Run(0.3f);
		Assert.Equal(2, Count("LoadLevel Title"));
	}
}
