/*
 * Builds the questions of the plus number game as int arrays that hold a correct answer and wrong
 * choices. getOperation draws a question type from the types enabled by the static toggles, and
 * getDataByOperation sends it to one generator. Every generator reads the shared level through
 * getMinNumber and getMaxNumber to set its ranges. Arithmetic questions use the layout operand,
 * operand, 0, answer, then three fakes from getFakeResult; the other types have their own layouts.
 * getPreferenceKey encodes the same toggles, so each set of enabled types gets its own stored key.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class PlusNumberUtils
{
	public static string preference_key = "com.jaldero.mathworkout.key.plus.number.game";
	public static bool limited_time = true;
	public static bool addition_subtraction = true;
	public static bool multiplication_division = true;
	public static bool mixed_operations = true;
	public static bool greatest_smallest = true;
	public static bool fractions_equality = true;
	public static int level = 1;
	private static int level_step_max = 7;
	private static int level_step_min = 3;
	public static float timePerWave = 45;
	public static float recoverTime = 3;
	public static float descreaseTime = -7;
	public static int scorePerWave = 60;
	public const int ADD = 1;
	public const int SUB = 2;
	public const int MUL = 3;
	public const int DIV = 4;
	public const int SMALLEST = 5;
	public const int GREATEST = 6;
	public const int FRACTION = 7;
	public const int MIXED = 8;

	public static int getOperation()
	{
		// Needs at least one toggle set, because the pool is indexed directly; with every toggle
		// on there are eight entries, so addition and subtraction together get 2/8 of draws and
		// fractions get 1/8.
		System.Collections.ArrayList ar = new System.Collections.ArrayList ();

		if (addition_subtraction) {
			ar.Add (ADD);
			ar.Add (SUB);
		}


		if (multiplication_division) {
			ar.Add (MUL);
			ar.Add (DIV);
		}

		if (greatest_smallest) {
			ar.Add (SMALLEST);
			ar.Add (GREATEST);
		}

		if (fractions_equality) {
			ar.Add (FRACTION);
		}

		if (mixed_operations) {
			ar.Add (MIXED);
		}

		return (int)ar [MathUtils.getIntRandomNumber (0, ar.Count)];
	}

	public static int getMaxNumber()
	{
		switch (level)
		{
		case 1:
			return 7;
		case 2:
			return 12;
		case 3:
			return 15;
		default:
			// Level 5 gives 15 + 2 * 7 = 29; unlike the bubble game, there is no cap.
			return 15 + (level - 3) * level_step_max;
		}
	}

	public static int getMinNumber()
	{
		switch (level)
		{
		case 1:
			return 0;
		case 2:
			return 0;
		case 3:
			return 3;
		default:
			// Level 5 gives 3 + 2 * 3 = 9.
			return 3 + (level - 3) * level_step_min;
		}
	}

	/// <summary>
	/// Returns 1..maxValue in random order; the values are distinct and callers read the first
	/// four, so maxValue must be at least 4.
	/// </summary>
	public static int[] getShuffleArray(int maxValue)
	{
		int[] shuffleArray = new int[maxValue];
		for (int i = 1; i <= maxValue; i++) {
			shuffleArray [i-1] = i;
		}
		MathUtils.Shuffle (shuffleArray);
		return shuffleArray;
	}

	/// <summary>
	/// Each fake is the result shifted up or down by a distinct offset from 1..maxValue, so the
	/// three fakes differ from each other and from the result.
	/// </summary>
	public static int[] getFakeResult(int result, int maxValue)
	{
		int[] shuffleArray = new int[maxValue];
		for (int i = 1; i <= maxValue; i++) {
			shuffleArray [i-1] = i;
		}
		MathUtils.Shuffle (shuffleArray);
		
		int[] fakeResults = new int[3];
		// fake result
		if (result - shuffleArray [0] >= 0) {
			// Subtracts only when the result stays at or above 0: a result of 3 with an offset of
			// 5 always gives 8.
			fakeResults [0] = UnityEngine.Random.value >= 0.5f? result + shuffleArray [0] : result - shuffleArray [0];
		} else {
			fakeResults [0] = result + shuffleArray [0];
		}
		if (result - shuffleArray [1] >= 0) {
			fakeResults [1] = UnityEngine.Random.value >= 0.5f? result + shuffleArray [1] : result - shuffleArray [1];
		} else {
			fakeResults [1] = result + shuffleArray [1];
		}
		if (result - shuffleArray [2] >= 0) {
			fakeResults [2] = UnityEngine.Random.value >= 0.5f? result + shuffleArray [2] : result - shuffleArray [2];
		} else {
			fakeResults [2] = result + shuffleArray [2];
		}
		return fakeResults;
	}

	public static int[] addData()
	{
		int[] datas = new int[7];
		datas [0] = MathUtils.getIntRandomNumber (getMinNumber(), getMaxNumber () + 1);
        datas [1] = MathUtils.getIntRandomNumber (getMinNumber(), getMaxNumber () + 1);
		// Slot 2 is not used by arithmetic questions and is kept at 0.
		datas[2] = 0;
		datas [3] = datas [0] + datas[1];

		int[] fakeResults = getFakeResult(datas[3], 10);

		datas [4] = fakeResults [0];
		datas [5] = fakeResults [1];
		datas [6] = fakeResults [2];
		return datas;
	}

	public static int[] subData()
	{
		int[] datas = new int[7];
		datas [0] = MathUtils.getIntRandomNumber (getMinNumber(), getMaxNumber () + 1);
		datas [1] = MathUtils.getIntRandomNumber (getMinNumber(), getMaxNumber () + 1);
		// Ordering the operands keeps the difference non-negative.
		if (datas [1] > datas [0]) {
			int tmp = datas [1];
			datas [1] = datas [0];
			datas [0] = tmp;
		}
		datas[2] = 0;
		datas [3] = datas [0] - datas[1];

		int[] fakeResults = getFakeResult(datas[3], 10);

		datas [4] = fakeResults [0];
		datas [5] = fakeResults [1];
		datas [6] = fakeResults [2];
		return datas;
	}

	public static int[] mulData()
	{
		int[] datas = new int[7];
		// The first factor is 0 to 9, further limited by getMaxNumber; at level 1 it is 0 to 7.
		datas [0] = MathUtils.getIntRandomNumber (0, Mathf.Min(10, getMaxNumber() + 1));
		if (datas [0] == 0) {
			datas [1] = MathUtils.getIntRandomNumber (getMinNumber(), getMaxNumber () + 1);
		} else {
			// Integer division caps the second factor so that the product stays at most 100.
			int max = (int) Mathf.Floor(100 / datas [0]);
			int min = Mathf.Max(getMinNumber(), 0);
			max = Mathf.Min (max, getMaxNumber ());
			min = Mathf.Min (max, min);
			datas [1] = MathUtils.getIntRandomNumber (min, max + 1);
		}
		if (UnityEngine.Random.value >= 0.5f)
		{
			int tmp = datas [0];
			datas [0] = datas [1];
			datas [1] = tmp;
		}
		datas[2] = 0;
		datas [3] = datas [0] * datas [1];

		int[] fakeResults = getFakeResult(datas[3], 10);

		datas [4] = fakeResults [0];
		datas [5] = fakeResults [1];
		datas [6] = fakeResults [2];
		return datas;
	}

	public static int[] divData()
	{
		int[] datas = new int[7];
		// Divisor and quotient are drawn like multiplication factors, and datas[0] becomes their
		// product, so datas[0] ÷ datas[1] is exact.
		datas [1] = MathUtils.getIntRandomNumber (1, Mathf.Min(10, getMaxNumber() + 1));

		int max = (int) Mathf.Floor(100 / datas [1]);
		int min = Mathf.Max(getMinNumber(), 1);
		max = Mathf.Min (max, getMaxNumber ());
		min = Mathf.Min (max, min);

		datas [3] = MathUtils.getIntRandomNumber (min, max + 1);

		// Exchanges divisor and quotient; the product in datas[0] stays the same.
		if (UnityEngine.Random.value >= 0.5f)
		{
			int tmp = datas [3];
			datas [3] = datas [1];
			datas [1] = tmp;
		}
		datas [2] = 0;
		datas [0] = datas [1] * datas [3];

		int[] fakeResults = getFakeResult(datas[3], 10);

		datas [4] = fakeResults [0];
		datas [5] = fakeResults [1];
		datas [6] = fakeResults [2];
		return datas;
	}

	public static int[] smallestData()
	{
		int[] datas = new int[7];
		// Only slots 3 to 6 hold values, and slot 3 is the answer once the smallest value is moved
		// there.
		datas [0] = datas [1] = datas[2] = 0;

		int[] shuffleArray = getShuffleArray(getMaxNumber());
		datas [3] = shuffleArray [0];
		datas [4] = shuffleArray [1];
		datas [5] = shuffleArray [2];
		datas [6] = shuffleArray [3];
		int tmp = datas [3];
		int index = 3;
		// Linear scan for the minimum of four distinct values: 5, 2, 7, 4 finds 2 at index 4, and
		// the swap gives 2, 5, 7, 4.
		for (int i = 4; i <=6; i++) {
			if (datas [i] < tmp) {
				tmp = datas [i];
				index = i;
			}
		}
		if (index != 3) {
			int t = datas [3];
			datas [3] = datas [index];
			datas [index] = t;
		}
		return datas;
	}

	/// <summary>
	/// Works like smallestData, but moves the largest of the four distinct values into slot 3.
	/// </summary>
	public static int[] greatestData()
	{
		int[] datas = new int[7];
		datas [0] = datas [1] = datas[2] = 0;
		int[] shuffleArray = getShuffleArray(getMaxNumber());
		datas [3] = shuffleArray [0];
		datas [4] = shuffleArray [1];
		datas [5] = shuffleArray [2];
		datas [6] = shuffleArray [3];
		int tmp = datas [3];
		int index = 3;
		for (int i = 4; i <=6; i++) {
			if (datas [i] > tmp) {
				tmp = datas [i];
				index = i;
			}
		}
		if (index != 3) {
			int t = datas [3];
			datas [3] = datas [index];
			datas [index] = t;
		}
		return datas;
	}

	private static int[] getArray(int min, int max, int exclude)
	{
		// Fills the inclusive range min..max without exclude; the length drops by one only when
		// exclude lies inside the range. For example, (1, 6, 2) gives 1, 3, 4, 5, 6.
		int length = exclude >= min && exclude <= max ? max - min : max - min + 1;
		int[] array = new int [length];
		int j = 0;
		for (int i = min; i <= max; i++) {
			if (i != exclude) {
				array [j++] = i;
			}
		}
		return array;
	}

	/// <summary>
	/// Returns ten ints: the question fraction in slots 0 and 1, an equal fraction in slots 2 and 3
	/// as the correct choice, and three wrong numerator and denominator pairs in slots 4 to 9.
	/// </summary>
	public static int[] fractionData()
	{
		int[] datas = new int[10];
		int[] array = null;
		// The numerator is 1 to max − 1 and the denominator runs from the numerator to max, so the
		// fraction is at most 1.
		datas [0] = MathUtils.getIntRandomNumber (1, getMaxNumber ());
		datas [1] = MathUtils.getIntRandomNumber (datas [0], getMaxNumber () + 1);
		// Reduces by the GCD: 4/6 has a gcd of 2, giving 2/3.
		int gcd = MathUtils.USCLN (datas [0], datas [1]);
		int nume = datas [0] / gcd;
		int deno = datas [1] / gcd;
		// create the fake answer
		int factor = gcd > 1? gcd * 2 : gcd * 3;
		// Scaling the reduced fraction by any factor except gcd gives an equal fraction that
		// differs from the original pair; for 4/6 the factor comes from 1, 3, 4, giving 2/3, 6/9
		// or 8/12.
		array = getArray(1, Mathf.Min(factor, 50), gcd);
		int rdFactor = array[MathUtils.getIntRandomNumber(0, array.Length)];
		// this is accept answer
		datas [2] = nume * rdFactor;
		datas [3] = deno * rdFactor;
		int maxValue = getMaxNumber ();

		int[] shuffleArray = getShuffleArray(maxValue);

		// Each wrong pair takes a distinct numerator from the shuffle and a larger denominator of
		// up to twice the max.
		datas [4] = shuffleArray [0];
		// A numerator divisible by nume matches only with denominator deno * (numerator / nume),
		// so that value is excluded; for 2/3 and numerator 4, 6 is skipped. Other numerators can't
		// form an equal fraction, because nume/deno is reduced.
		if ((datas [4] % nume) == 0) {
			array = getArray(datas[4]+1, getMaxNumber () * 2, deno*(datas [4] / nume));
			datas [5] = array[MathUtils.getIntRandomNumber(0, array.Length)];
			
		} else {
			datas [5] = MathUtils.getIntRandomNumber (datas [4] + 1, getMaxNumber () * 2 + 1);
		}

		datas [6] = shuffleArray [1];
		if ((datas [6] % nume) == 0) {
			array = getArray(datas[6]+1, getMaxNumber () * 2, deno*(datas [6] / nume));
			datas [7] = array[MathUtils.getIntRandomNumber(0, array.Length)];
		} else {
			datas [7] = MathUtils.getIntRandomNumber (datas [6] + 1, getMaxNumber () * 2 + 1);
		}
		datas [8] = shuffleArray [2];
		if ((datas [8] % nume) == 0) {
			array = getArray(datas[8]+1, getMaxNumber () * 2, deno*(datas [8] / nume));
			datas [9] = array[MathUtils.getIntRandomNumber(0, array.Length)];
		} else {
			datas [9] = MathUtils.getIntRandomNumber (datas [8] + 1, getMaxNumber () * 2 + 1);
		}

		return datas;
	}

	public static int[] mixedData()
	{
		// Layout: datas[0] datas[1] datas[2] gives an intermediate result, then datas[3] datas[4]
		// applied to it gives the answer datas[5]; datas[6] to datas[8] hold the fakes.
		int[] datas = new int[9];
		//operation
		int[] array = new int[] { ADD, SUB, MUL, DIV };
		datas [1] = array [MathUtils.getIntRandomNumber (0, array.Length)];
		//plus or minus
		datas [3] = (UnityEngine.Random.value >= 0.5f)?ADD:SUB;
		int result = MathUtils.getIntRandomNumber (getMinNumber(), getMaxNumber () + 1);
		// temp number
		datas [4] = MathUtils.getIntRandomNumber (getMinNumber(), getMaxNumber () + 1);

		if (datas [3] == SUB)
		{
			// The swap keeps the intermediate at least as large as datas[4], so the subtraction is
			// not negative.
			if (datas [4] > result)
			{
				// swap
				int gt = datas [4];
				datas [4] = result;
				result = gt;
			}
			// get minus result
			datas [5] = result - datas [4];
		} else {
			// get plus result
			datas [5] = result + datas [4];
		}

		if (datas [1] == MUL) { // random for mul result
			// product
			if (result == 0) {
				// A zero product puts the zero on one random side and any number on the other.
				if (UnityEngine.Random.value >= 0.5f) {
					datas [0] = 0;
					datas [2] = MathUtils.getIntRandomNumber (getMinNumber (), getMaxNumber () + 1);
				} else {
					datas [2] = 0;
					datas [0] = MathUtils.getIntRandomNumber (getMinNumber (), getMaxNumber () + 1);
				}
			} else {
				ArrayList ar = new ArrayList ();
				// Collects divisors up to the square root plus result itself; 12 yields 1, 2, 3,
				// 12, and datas[0] is the matching cofactor, so datas[0] × datas[2] = result.
				for (int i = 1; i <= (int)Mathf.Sqrt (result); i++) {
					if (result % i == 0) {
						ar.Add (i);
					}
				}
				ar.Add (result);
				datas [2] = (int)ar [MathUtils.getIntRandomNumber (0, ar.Count)];
				datas [0] = result / datas [2];
			}
		} else if (datas [1] == DIV) { // random for div result
			ArrayList ar = new ArrayList ();
			// Keeps divisors whose dividend result * i stays within getMaxNumber; i = 1 always
			// qualifies because result is at most the max, so the list is never empty.
			for (int i = 1; i <= getMaxNumber(); i++) {
				if (result * i <= getMaxNumber()) {
					ar.Add (i);
				} else {
					break;
				}
			}
			datas [2] = (int)ar [MathUtils.getIntRandomNumber (0, ar.Count)];
			datas [0] = result * datas [2];
		} else if (datas[1] == ADD) { // random for plus operator
			// Splits result into two non-negative addends.
			datas [0] = MathUtils.getIntRandomNumber (0, result + 1);
			datas [2] = result - datas [0];
		} else if (datas[1] == SUB) { // random for minus operator
			// Draws the minuend between result and the max, so the difference equals result.
			datas [0] = MathUtils.getIntRandomNumber (result, getMaxNumber () + 1);
			datas [2] = datas [0] - result;
		}
		
		int[] fakeResults = getFakeResult(datas[5], 10);
		datas [6] = fakeResults [0];
		datas [7] = fakeResults [1];
		datas [8] = fakeResults [2];
		return datas;
	}

	public static int[] getDataByOperation(int operation)
	{
		switch (operation)
		{
		case ADD:
			return addData ();
		case SUB:
			return subData ();
		case MUL:
			return mulData ();
		case DIV:
			return divData ();
		case SMALLEST:
			return smallestData ();
		case GREATEST:
			return greatestData ();
		case FRACTION:
			return fractionData ();
		case MIXED:
			return mixedData ();
		default:
			return addData ();
		}
	}

	public static string getOperationString(int operation)
	{
		switch (operation)
		{
		case ADD:
			return " + ";
		case SUB:
			return " - ";
		case MUL:
			return " × ";
		case DIV:
			return " ÷ ";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Points drop from 4 to 2 to 1, then to 0 after three or more wrong tries.
	/// </summary>
	public static int getScoreByIncorrectTimes(int times)
	{
		if (times == 0) {
			return 4;
		} else if (times == 1) {
			return 2;
		} else if (times == 2) {
			return 1;
		} else {
			return 0;
		}
	}

	public static string getPreferenceKey()
	{
		// Suffixes are appended in a fixed order, so the same set of toggles always yields the
		// same key.
		string str = preference_key;
		if (addition_subtraction) {
			str += ".addition_subtraction";
		} 
		if (multiplication_division) {
			str += ".multiplication_division";
		} 
		if (mixed_operations) {
			str += ".mixed_operations";
		} 
		if (greatest_smallest) {
			str += ".greatest_smallest";
		} 
		if (fractions_equality) {
			str += ".fractions_equality";
		}
		return str;
	}
}
