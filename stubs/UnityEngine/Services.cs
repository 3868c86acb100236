// A stand-in for the Unity engine, not the engine itself: time, input, preferences, and the device
// and platform services, which only tell the host what was asked of them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum KeyCode
	{
		Escape = 27
	}

	// The host sets what holds for the next frame through Engine.
	public static class Input
	{
		internal static bool down;
		internal static bool up;
		internal static bool escape;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && down;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && up;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return key == KeyCode.Escape && escape;
		}
	}

	public static class Application
	{
		// The scene is replaced at the end of the frame.
		public static void LoadLevel(int index)
		{
			Engine.levelToLoad = index;
		}

		public static void OpenURL(string url)
		{
			Engine.reports.Add("open " + url);
		}

		public static void Quit()
		{
			Engine.reports.Add("quit");
			Engine.quit = true;
		}
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
			Engine.reports.Add("vibrate");
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.reports.Add("log: " + message);
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	// Kept in memory, and saved to the file that the host names, a line a key: key, type, value.
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values = new Dictionary<string, object>();
		private static string file;

		public static void open(string path)
		{
			file = path;
			values.Clear();
			if (!File.Exists(path)) {
				return;
			}
			foreach (string line in File.ReadAllLines(path)) {
				string[] parts = line.Split('\t');
				if (parts.Length == 3) {
					values[parts[0]] = parts[1] == "int" ? (object)int.Parse(parts[2], CultureInfo.InvariantCulture) : float.Parse(parts[2], CultureInfo.InvariantCulture);
				}
			}
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			object value;
			return values.TryGetValue(key, out value) && value is int ? (int)value : 0;
		}

		public static float GetFloat(string key)
		{
			object value;
			return values.TryGetValue(key, out value) && value is float ? (float)value : 0;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			save();
		}

		public static void SetFloat(string key, float value)
		{
			values[key] = value;
			save();
		}

		private static void save()
		{
			if (file == null) {
				return;
			}
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in values) {
				string type = pair.Value is int ? "int" : "float";
				lines.Add(pair.Key + "\t" + type + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(file, lines);
		}
	}
}
