/*
 * Holds the app-wide settings as static fields and constants: difficulty and game-mode codes,
 * question counts, scene numbers and the sound switch. OPTION_MODE and TYPE_MODE are read by the
 * expression generator. getPreferenceKey folds the current mode, difficulty and question count
 * into one storage key, and both playSound overloads do nothing while SOUND is false.
 */
using System;
using UnityEngine;


[Serializable]
public class GameParams
{
	// dificult mode
	public const int VERY_EASY = 0;
	public const int EASY = 1;
	public const int MEDIUM = 2;
	public const int HARD = 3;

	// game mode
	public const int ADDITION_AND_SUBTRACTION = 1;
	public const int MULTIPLICATION_AND_DIVISION = 2;
	public const int ALL_OPERATION = 3;
	public const int BRAIN_CRUNCHER = 4;
	public const int PLUS_NUMBER = 5;
	public const int BUBBLE_NUMBER = 6;

	// menu action
	public const int QUESTION_NUMBER_10 = 10;
	public const int QUESTION_NUMBER_20 = 20;
	public const int QUESTION_NUMBER_30 = 30;
	public const int QUESTION_NUMBER_40 = 40;
	public const int QUESTION_NUMBER_50 = 50;

	// scene handle
	public static int MENU_SCENE = 0;
	public static int QUESTION_NUMBER = 20;
	public static int BRAIN_CHAIN_NUM = 10;
	public static int WRONG_ATTEMPTS_TIMES = 3;
	public static bool SOUND = true;
	public static int OPTION_MODE = 1;
	public static int TYPE_MODE = 1;
	public static int OPTION_SCENE = 1;
	public static int OPERATION_TRAINING_SCENE = 2;
	public static int BRAIN_CRUNCHER_SCENE = 3;
	public static int SETTINGS_SCENE = 4;
	public static int PLUS_NUMBER_SCENE = 5;
	public static int PLUS_NUMBER_OPTIONS_SCENE = 6;
	public static int BUBBLE_NUMBER_SCENE = 7;

	public static string getPreferenceKey()
	{
		// preference key of answers and corrects
		string str = "com.jaldero.mathworkout.key";
		// Each combination gets its own key: TYPE_MODE 1, OPTION_MODE 1 and QUESTION_NUMBER 20
		// append ".1.1.20".
		str = str + "." + TYPE_MODE;
		str = str + "." + OPTION_MODE;
		str = str + "." + QUESTION_NUMBER;
		return str;
	}

	public static string getModeText(int mode)
	{
		switch (mode)
		{
		case GameParams.VERY_EASY:
			return "Very Easy (for kids)";
		case GameParams.EASY:
			return "Easy";
		case GameParams.MEDIUM:
			return "Medium";
		case GameParams.HARD:
			return "Hard";
		default:
			return string.Empty;
		}
	}

	// play sound
	public static void playSound(AudioSource source)
	{
		if (GameParams.SOUND)
		{
			source.Play ();
		}
	}

	public static void playSound(AudioSource source, float track)
	{
		if (GameParams.SOUND)
		{
			// AudioSource.time is in seconds, so playback starts that far into the clip.
			source.time = track;
			source.Play ();
		}
	}
}
