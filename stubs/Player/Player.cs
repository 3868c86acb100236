// A stand-in for the Unity player, not the player itself: it loads the menu, runs frames for typed
// commands, and prints what the engine was told and what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Player
{
	// No box reaches this point.
	private static readonly Vector3 EMPTY_PLACE = new Vector3(-10, -10, 0);

	public static bool ended;

	public static void Main()
	{
		PlayerPrefs.open(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
		Console.Write(start());
		string line;
		while (!ended && (line = Console.ReadLine()) != null) {
			Console.Write(run(line));
		}
	}

	// Loads the menu and shows its first frame.
	public static string start()
	{
		ended = false;
		Engine.quit = false;
		Engine.reports.Clear();
		Engine.sceneBuilder = Scenes.build;
		Engine.loadScene(GameParams.MENU_SCENE);
		Engine.frame();
		return screen();
	}

	// Runs one command: tap [NAME], back, wait SECONDS, quit.
	public static string run(string line)
	{
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
		string command = words.Length > 0 ? words[0] : string.Empty;
		bool loaded = false;
		if (command == "tap") {
			Vector3 point = EMPTY_PLACE;
			if (words.Length > 1) {
				GameObject go = Engine.scene.Find(candidate => candidate.name == words[1] && candidate.activeInHierarchy);
				if (go == null) {
					return "nothing named " + words[1] + " is on the screen\n\n";
				}
				point = go.transform.position;
			}
			Engine.press(point);
			Engine.frame();
			Engine.release(point);
			loaded = Engine.frame();
		} else if (command == "back") {
			Engine.escape();
			loaded = Engine.frame();
		} else if (command == "wait" && words.Length > 1) {
			float seconds;
			if (!float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
				return "wait takes seconds, such as: wait 2.5\n\n";
			}
			long count = (long)Math.Round(seconds * 30);
			for (long i = 0; i < count; i++) {
				loaded = Engine.frame();
			}
		} else if (command == "quit") {
			ended = true;
			return string.Empty;
		} else {
			return "commands: tap NAME, tap, back, wait SECONDS, quit\n\n";
		}
		// The new scene shows what its Start set, as the first drawn frame would.
		if (loaded) {
			Engine.frame();
		}
		ended = Engine.quit;
		return screen();
	}

	// What the engine was told, then a line for each active object that shows a text or a sprite,
	// then the other active objects.
	private static string screen()
	{
		StringBuilder output = new StringBuilder();
		foreach (string report in Engine.reports) {
			output.Append(report).Append('\n');
		}
		Engine.reports.Clear();
		List<string> shown = new List<string>();
		foreach (GameObject go in Engine.scene) {
			if (!go.activeInHierarchy) {
				continue;
			}
			string name = go.transform.parent == null ? go.name : go.transform.parent.gameObject.name + "/" + go.name;
			TextMesh text = go.GetComponent<TextMesh>();
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			if (text != null && !string.IsNullOrEmpty(text.text)) {
				output.Append(name).Append(": ").Append(text.text.Replace("\n", " | ")).Append('\n');
			} else if (sprite != null && sprite.sprite != null) {
				output.Append(name).Append(" [").Append(sprite.sprite.name).Append("]\n");
			} else {
				shown.Add(name);
			}
		}
		output.Append("shown: ").Append(string.Join(", ", shown)).Append("\n\n");
		return output.ToString();
	}
}
