// The start: Unity's part for the game's scripts and no more. It builds each scene in code,
// feeds the input, steps the frames and prints what the game did.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the game from the title to a cleared stage. Host.Reset comes first, and then the scenes
/// are built with Scenes. Between Host.Run calls, buttons and axes are held or tapped through
/// Input. The results are read back from Status, from tagged objects and from PlayerPrefsX. Before
/// its own line, each Print writes out the engine log lines added since the previous Print.
/// </summary>
public static class Program {
	/// <summary>
	/// Holds the count of Host.log lines already written. Print moves it forward so that each
	/// logged line appears only once.
	/// </summary>
	static int seen;

	public static void Main() {
		Host.Reset();

		// タイトル：カーソルを 2 つ上へ（続き → ノーマル → イージー）、Jump
		Scenes.Title();
		Host.Step();
		Input.SetAxis("Vertical", 1);
		Host.Run(0.5f);
		Input.SetAxis("Vertical", 0);
		Tap("Jump");
		Host.Run(1.2f);
		Print("title: new game, gameMode " + Status.gameMode);

		// オープニング：終わると最初のステージへ
		new GameObject("opening").AddComponent<ClearEnd>().target = "A01E";
		Host.Run(3.2f);
		Print("opening ended");

		// ステージ：Jump を押し続けて撃ち、敵が出るのを待つ
		PlayerController player = Scenes.Stage("A02E");
		GameObject spawner = Scenes.Inactive("spawner");
		spawner.transform.position = new Vector3(900, 400, 0);
		spawner.AddComponent<EnemyGenarater>().enemy = new[] { Scenes.Enemy<EnemyA>("enemyA") };
		spawner.active = true;
		Input.SetButton("Jump", true);
		Host.Run(1.0f);
		Input.SetButton("Jump", false);
		Host.Run(2.5f);
		int shots = GameObject.FindGameObjectsWithTag("shot").Length;
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
		Print("stage " + Status.currentStage + ": " + shots + " shots fired, " + enemies.Length + " enemies made, hp " + Status.hp);

		// This needs at least one enemy from the 3.5 seconds run above, or enemies[0] throws. The
		// player gets the normal -Vector3.right, and Collide gives the enemy the reverse,
		// +Vector3.right.
		Host.Collide(player.gameObject, enemies[0], -Vector3.right);
		Host.Step();
		Print("an enemy hit the player: hp " + Status.hp);

		Host.Trigger(player.gameObject, GameObject.FindWithTag("door"));
		Host.Run(1.5f);
		float best = PlayerPrefsX.GetFloatArray("bestTimeEasy", 0, 31)[DataTable.StageNameToIndex("A01E")];
		Print("door: stage time " + Status.totalTime.ToString("0.00") + " s, best time saved " + best.ToString("0.00") + " s");
	}

	static void Tap(string button) {
		Input.SetButton(button, true);
		Host.Step();
		Input.SetButton(button, false);
		Host.Step();
	}

	// ゲームの言葉と、その間にエンジンが頼まれたこと（読み込んだレベル、鳴らした音）
	static void Print(string what) {
		// GroupBy joins identical lines even when they are not next to each other, and it keeps
		// the order in which each line first appeared. For example, a shot sound logged 60 times
		// prints once, as "shot1 x60".
		foreach (var group in Host.log.Skip(seen).GroupBy(line => line)) {
			Console.WriteLine("  " + group.Key + (group.Count() > 1 ? " x" + group.Count() : ""));
		}
		seen = Host.log.Count;
		Console.WriteLine(what);
	}
}
