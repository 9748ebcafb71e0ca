/*
 * Drives the stage managers, the HUD widgets, the portrait and the Sound component through Host
 * and checks what they leave in Status, in PlayerPrefsX and in Host.log, where each played clip
 * appears as a "Play" line. Manager builds a manager on an inactive object and sets its bgm field
 * before the test activates it, so the prefab is in place when its start-up code runs. Timing is
 * checked by advancing Host and then reading Status or counting log lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Stage managers, the HUD and the sound.
public class HudTests : GameTest {
	/// <summary>
	/// The bgm name is both the prefab's name and its clip's name, so the "Play bgmA" log line and
	/// the kept object's name can be matched against it. The field is found by name through
	/// reflection, so T needs a public field called bgm or GetField returns null and the SetValue
	/// call throws.
	/// </summary>
	static T Manager<T>(string bgm) where T : MonoBehaviour, new() {
		GameObject prefab = Scenes.Prefab<AudioSource>(bgm, "bgm");
		prefab.GetComponent<AudioSource>().clip = new AudioClip(bgm);
		GameObject go = Scenes.Inactive("manager");
		T manager = go.AddComponent<T>();
		typeof(T).GetField("bgm").SetValue(manager, prefab);
		return manager;
	}

	[Fact]
	public void ManagerReadiesTheStageRunsTheClockAndKeepsTheBgm() {
		// Slot 3 of a 31-slot easy best-time array is seeded with 42, and stage A03E is expected
		// to load it into Status.bestTime as soon as the manager activates.
		float[] best = new float[31];
		best[3] = 42;
		PlayerPrefsX.SetFloatArray("bestTimeEasy", best);
		Status.currentStage = "A03E";
		Manager<SceneManager>("bgmA").gameObject.active = true;
		Assert.Equal(42, Status.bestTime);
		Host.Run(1);
		Assert.InRange(Status.currentTime, 0.95f, 1);
		// Once FclearStage is set, a further 0.5 s leaves the clock where it was after the first
		// second, so a cleared stage stops the clock. FstageSave makes the manager write the
		// edited easy array and then clear the flag.
		Status.FclearStage = true;
		Status.bestTimeEasyAr[3] = 7;
		Status.FstageSave = true;
		Host.Run(0.5f);
		Assert.InRange(Status.currentTime, 0.95f, 1);
		Assert.Equal(7, PlayerPrefsX.GetFloatArray("bestTimeEasy", 0, 31)[3]);
		Assert.False(Status.FstageSave);
		// A second manager with the same bgm name, after a level load, must keep the existing bgm
		// object and must not play the clip a second time. A manager with a different name
		// replaces the object within 0.1 s.
		GameObject kept = Tagged("bgm").Single();
		Application.LoadLevel("A04E");
		Host.Step();
		Manager<SceneManager>("bgmA").gameObject.active = true;
		Host.Step();
		Assert.Same(kept, Tagged("bgm").Single());
		Assert.Equal(1, Count("Play bgmA"));
		Manager<SceneManager>("bgmB").gameObject.active = true;
		Host.Run(0.1f);
		Assert.Equal("bgmB", Tagged("bgm").Single().name);
	}

	[Fact]
	public void LastStageLowersTheBgmAsThePlayerClimbs() {
		// In mode 1, with the player 20000 units up, the last stage is expected to halve the bgm
		// volume. Its save writes the normal best-time array, which has 51 entries.
		Status.gameMode = 1;
		SceneManagerLast last = Manager<SceneManagerLast>("bgmL");
		last.player = Thing("player", "Player", 0, 20000);
		last.gameObject.active = true;
		Status.FstageSave = true;
		Host.Step();
		Assert.Equal(0.5f, Tagged("bgm").Single().GetComponent<AudioSource>().volume, 3);
		Assert.Equal(51, PlayerPrefsX.GetFloatArray("bestTime", 0, 0).Length);
	}

	[Fact]
	public void HudShowsLifeTimesAndTheBossBar() {
		// With hp 12, seven life icons are expected: two "life0", one "life3" and four "lifeE".
		// Times are shown as minutes, seconds and hundredths, so 75.5 s reads "01:15:50" and 83.25
		// s reads "01:23:25". A boss life of 8 gives a bar scale of (40, 1).
		Scenes.Stage("A02E");
		Status.hp = 12;
		Host.Step();
		string[] icons = Tagged("Untagged").Where(go => go.name == "lifeicon(Clone)").Select(SpriteName).ToArray();
		Assert.Equal(new[] { "life0", "life0", "life3", "lifeE", "lifeE", "lifeE", "lifeE" }, icons);
		Status.FclearStage = true;
		Status.currentTime = 75.5f;
		Status.bestTime = 83.25f;
		Status.bosslife = 8;
		GameObject hud = new GameObject("hud");
		hud.AddComponent<exSpriteFont>();
		hud.AddComponent<HudBestTimer>();
		GameObject bar = new GameObject("bar");
		bar.AddComponent<exSprite>();
		bar.AddComponent<Bosslife>();
		Host.Step();
		Assert.Equal("01:15:50", Tagged("Untagged").Single(go => go.name == "hudtimer").GetComponent<exSpriteFont>().text);
		Assert.Equal("01:23:25", hud.GetComponent<exSpriteFont>().text);
		Assert.Equal(new Vector2(40, 1), bar.GetComponent<exSprite>().scale);
	}

	[Fact]
	public void PortraitFollowsHpShakesMovesSideAndHides() {
		GameObject stand = Scenes.Inactive("stand");
		stand.AddComponent<Renderer>();
		Scenes.Sprite(stand, "stand0", "stand1", "stand2");
		stand.transform.localPosition = new Vector3(400, 0, 0);
		stand.AddComponent<StandController>();
		stand.active = true;
		Host.Step();
		// Within 0.03 s of 12 damage, the portrait shows "stand2" and is shaken right of its 400
		// rest point. It is back at 400 after 0.5 s. A side change moves it to -400 and mirrors
		// the sprite, and clearing FstandVisible turns its renderer off.
		Status.Damage(12);
		Host.Run(0.03f);
		Assert.Equal("stand2", SpriteName(stand));
		Assert.True(stand.transform.localPosition.x > 400);
		Host.Run(0.5f);
		Assert.Equal(400, stand.transform.localPosition.x);
		Status.SetStandsideR(false);
		Host.Run(1);
		Assert.Equal(-400, stand.transform.localPosition.x);
		Assert.Equal(-1, stand.GetComponent<exSprite>().scale.x);
		Status.FstandVisible = false;
		Host.Step();
		Assert.False(stand.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void SoundPlaysEachSeAtMostOnceASixteenthAndBgmWithIntro() {
		// Sixty steps with two shot1 requests each must give only 12 to 16 plays, which is the
		// limit of one play per sixteenth of a second. A bgm started with a 0.5 s delay is silent
		// at 0.4 s and has played by 0.6 s. With a delay of 0, it plays on the next step.
		Sound sound = Scenes.Sound("intro", "stage", "boss");
		for (int i = 0; i < 60; i++) {
			sound.PlaySE("shot1");
			sound.PlaySE("shot1");
			Host.Step();
		}
		Assert.InRange(Count("Play shot1"), 12, 16);
		sound.PlayBGM("stage", 0.5f);
		Host.Run(0.4f);
		Assert.Equal(0, Count("Play stage"));
		Host.Run(0.2f);
		Assert.Equal(1, Count("Play stage"));
		sound.PlayBGM("stage", 0);
		Host.Step();
		Assert.Equal("Play stage", Host.log.Last());
		// The intro clip is set to be 2 s long, so the boss track is expected to be scheduled
		// exactly 2 s after the intro starts. StopBGM(0.1f) is then expected to stop the boss
		// track within 0.2 s.
		Tagged("Untagged").Select(go => go.GetComponent<AudioSource>()?.clip).Single(c => c?.name == "intro").length = 2;
		sound.PlayBGMwithIntro("intro", "boss", 0);
		sound.StopBGM(0.1f);
		Host.Step();
		Assert.Equal(new[] { "Stop stage", "Play intro", "Play boss after 2 s" }, Host.log.Skip(Host.log.Count - 3));
		Host.Run(0.2f);
		Assert.Equal("Stop boss", Host.log.Last());
	}
}
