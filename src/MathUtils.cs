/*
 * Random and rounding helpers for the game generators; the int Random.Range excludes max, while
 * the float one includes it.
 */
using System;
using UnityEngine;

[Serializable]
public class MathUtils {

	public static int getIntRandomNumber(int min, int max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	public static float getFloatRandomNumber(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	public static float roundOneDecimal(float f)
	{
		// For example, 2.46 becomes 24.6, rounds to 25 and returns 2.5.
		return ((int)Mathf.Round(f * 10)) / 10f;
	}

	public static bool isFloat(float f)
	{
		return !(Mathf.Round(f) == f);
	}

	public static void Shuffle(int[] ints) {
		for(int i = 0;i < ints.Length;i++) {
			int tmp = ints[i];
			int r = UnityEngine.Random.Range(0, ints.Length);
			ints[i] = ints[r];
			ints[r] = tmp;
		}
	}

	public static int USCLN(int m, int n)
	{
		// GCD by repeated subtraction: 12 and 18 become 12 and 6, then 6 and 6, and 6 is returned.
		while (n!=m) {
			if(n>m) n-=m;
			else if(m>n) m-=n;
		}
		return m;
	}
}
