/*
 * Holds the shared state of the bubble number game and generates its arithmetic problems. score
 * sets level through updateLevel, and level in turn sets speed, spawn delay and the operand ranges
 * that every data generator reads, so updateLevel must run after score changes for difficulty to
 * follow. getOperation picks one of four operation codes, getDataByOperation turns it into an int
 * triple laid out as left, right, answer, and getOperationString and addReview format such triples
 * as text.
 */
using System;
using UnityEngine;

[Serializable]
public class BubbleUtils
{
	public static int score = 0;
	public static int missCounter = 0;
	public static bool stop = false;
	public static string preference_key = "com.jaldero.mathworkout.key.bubble.number.game";
	public const int ADD = 1;
	public const int SUB = 2;
	public const int MUL = 3;
	public const int DIV = 4;
	public const int MAX_MISS_COUNTER = 2;
	public static float MIN_POS_Y = -39;
	public static float MAX_POS_Y = 108;
	public static int level = 1;
	private static int min_step = 4;
	private static int max_step = 6;
	private static int level_up_score_step = 15;

	public static int reviewAdded = 0;

	public static string reviewStr = string.Empty;

	/// <summary>
	/// Appends one "a op b = c" line to reviewStr; reviewAdded caps the review at MAX_MISS_COUNTER
	/// entries, so later calls add nothing while reviewAdded stays at 2.
	/// </summary>
	public static void addReview(int operation, int[] data)
	{
		if (reviewAdded >= MAX_MISS_COUNTER)
			return;
		reviewStr += "\n" + data[0] + " " + getOperationString(operation) + " " + data [1];
		reviewStr += " = " + data [2];
		reviewAdded++;
	}

	public static void updateLevel()
	{
		// Integer division gives one level per 15 points: a score of 0 to 14 is level 1, and a
		// score of 32 is level 3.
		level = 1 + score / level_up_score_step;
	}

	public static float getSpeed()
	{
		// Grows by 0.05 per level from 20 and is capped at 30, which is reached at level 201.
		return Mathf.Min(20 + (level - 1) * 0.05f, 30);
	}

	public static float getWaitSpawnTime()
	{
		// Shrinks by 0.05 per level from 2.5 and stops at 2 from level 11 on.
		return Mathf.Max(2.5f - (level - 1) * 0.05f, 2f);
	}

	public static float getRandomX()
	{
		return UnityEngine.Random.Range(-48f, 48f);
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
			return 4;
		default:
			// Level 5 gives 4 + 2 * 4 = 12, capped at 99.
			return Mathf.Min(4 + (level - 3) * min_step, 99);
		}
	}

	public static int getMaxNumber()
	{
		switch (level)
		{
		case 1:
			return 7;
		case 2:
			return 9;
		case 3:
			return 13;
		default:
			// Level 5 gives 13 + 2 * 6 = 25, capped at 99.
			return Mathf.Min(13 + (level - 3) * max_step, 99);
		}
	}

	public static int getOperation()
	{
		int[] ints = new int[] { ADD, SUB, MUL, DIV };
		return ints[MathUtils.getIntRandomNumber (0, ints.Length)];
	}

	public static int[] addData()
	{
		int[] datas = new int[3];
		// The int Random.Range excludes its upper bound, hence the + 1 so that getMaxNumber itself
		// can be drawn.
		datas [0] = MathUtils.getIntRandomNumber (getMinNumber(), getMaxNumber () + 1);
        datas [1] = MathUtils.getIntRandomNumber (getMinNumber(), getMaxNumber () + 1);
		datas [2] = datas [0] + datas[1];
		return datas;
	}

	public static int[] subData()
	{
		int[] datas = new int[3];
		// Draws the subtrahend and the answer, then builds the minuend as their sum, so the answer
		// is never negative.
		datas [1] = MathUtils.getIntRandomNumber (getMinNumber(), getMaxNumber () + 1);
		datas [2] = MathUtils.getIntRandomNumber (getMinNumber(), getMaxNumber () + 1);
		datas [0] = datas [1] + datas[2];
		return datas;
	}

	public static int[] mulData()
	{
		int[] datas = new int[3];
		datas [0] = MathUtils.getIntRandomNumber (0, 10);
		if (datas [0] == 0) {
            datas [1] = MathUtils.getIntRandomNumber (getMinNumber(), getMaxNumber () + 1);
		} else {
			// Integer division keeps the product at or below 100: a first factor of 7 allows at
			// most 14, which is then clamped to getMaxNumber.
			int max = (int) Mathf.Floor(100 / datas [0]);
			int min = Mathf.Max(getMinNumber(), 0);
			max = Mathf.Min (max, getMaxNumber ());
			// Keeps min from exceeding max so the range passed below is never reversed.
			min = Mathf.Min (max, min);
			datas [1] = MathUtils.getIntRandomNumber (min, max + 1);
		}
		// The swap puts the 0 to 9 factor on either side with equal chance.
		if (UnityEngine.Random.value >= 0.5f)
		{
			int tmp = datas [0];
			datas [0] = datas [1];
			datas [1] = tmp;
		}
		datas [2] = datas [0] * datas [1];
		return datas;
	}

	public static int[] divData()
	{
		int[] datas = new int[3];
		// The divisor is 1 to 9 and the quotient range keeps divisor times quotient at or below
		// 100; the dividend is that product, so the division is exact.
		datas [1] = MathUtils.getIntRandomNumber (1, 10);
		int max = (int) Mathf.Floor(100 / datas [1]);
		int min = Mathf.Max(getMinNumber(), 1);
		max = Mathf.Min (max, getMaxNumber ());
		min = Mathf.Min (max, min);
		datas [2] = MathUtils.getIntRandomNumber (min, max + 1);
		// Exchanges divisor and quotient so either one may be shown as the divisor; the product
		// stays the same.
		if (UnityEngine.Random.value >= 0.5f)
		{
			int tmp = datas [1];
			datas [1] = datas [2];
			datas [2] = tmp;
		}
		datas [0] = datas [1] * datas [2];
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
		default:
			// Unknown codes fall back to addition.
			return addData ();
		}
	}

	public static string getOperationString(int operation)
	{
		switch (operation)
		{
		case ADD:
			return "+";
		case SUB:
			return "-";
		case MUL:
			return "×";
		case DIV:
			return "÷";
		default:
			return string.Empty;
		}
	}
}
