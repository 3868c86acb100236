/*
 * Opens the app's store rating page or a list of other games through Application.OpenURL, one
 * fixed address per method.
 */
using System;
using UnityEngine;

[Serializable]
public class RateUtils
{
	public const string RateUrl = "https://play.google.com/store/apps/details?id=com.example.math.workout";
	public const string OtherGamesUrl = "https://play.google.com/store/apps/developer?id=ExampleStudio";

	public static void Rate()
	{
		Application.OpenURL(RateUrl);
	}
	
	public static void OtherGames()
	{
		Application.OpenURL(OtherGamesUrl);
	}
}
