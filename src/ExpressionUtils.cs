/*
 * Generates two-operand training expressions as float triples, with difficulty and operation mix
 * read from GameParams.OPTION_MODE and GameParams.TYPE_MODE. A caller picks an operation with
 * getRandomOpration and a decimal flag with getIsFloat, then calls the matching getExpression2
 * method. Each method fixes one or two values first and derives the rest, rounding to whole
 * numbers or to one decimal. Its operation codes run from 0 to 3, unlike the 1 to 4 codes in the
 * bubble and plus-number helpers.
 */
using System;
using UnityEngine;

[Serializable]
public class ExpressionUtils
{
	// operation
	public const int PLUS = 0;
	public const int SUB = 1;
	public const int MUL = 2;
	public const int DIV = 3;
	/// <summary>
	/// Chance per difficulty that a problem uses one-decimal values; 0 means never, because
	/// Random.value is never below 0.
	/// </summary>
	public static float VERY_EASY_FLOAT_PROB = 0; // 0%
	public static float EASY_FLOAT_PROB = 0; // 0%
	public static float MEDIUM_FLOAT_PROB = .25f; // 25%
	public static float HARD_FLOAT_PROB = .5f; // 50%

	// get random operation
	public static int getRandomOpration()
	{
		switch (GameParams.TYPE_MODE)
		{
		case GameParams.ADDITION_AND_SUBTRACTION:
				return (UnityEngine.Random.value <= 0.5f)? PLUS : SUB;
		case GameParams.MULTIPLICATION_AND_DIVISION:
				return (UnityEngine.Random.value <= 0.5f)? MUL : DIV;
		case GameParams.ALL_OPERATION:
				// One draw split into quarters gives each of the four operations a 25% chance.
				float rdOperator = UnityEngine.Random.value;
				if (rdOperator <= 0.25f)
				{
					return PLUS;
				}
				else if (rdOperator <= 0.5f)
				{
					return SUB;
				}
				else if (rdOperator <= 0.75f)
				{
					return MUL;
				}
				else
				{
					return DIV;
				}
		// Modes outside the three operation modes, such as BRAIN_CRUNCHER, land here and always
		// get PLUS.
		default:
			return PLUS;
		}
	}

	public static bool getIsFloat()
	{
		switch (GameParams.OPTION_MODE)
		{
		case GameParams.VERY_EASY:
			return UnityEngine.Random.value < VERY_EASY_FLOAT_PROB;
		case GameParams.EASY:
			return UnityEngine.Random.value < EASY_FLOAT_PROB;
		case GameParams.MEDIUM:
			return UnityEngine.Random.value < MEDIUM_FLOAT_PROB;
		case GameParams.HARD:
			return UnityEngine.Random.value < HARD_FLOAT_PROB;
		default:
			return false;
		}
	}

	public static float getMaximumNumber()
	{
		switch (GameParams.OPTION_MODE)
		{
		case GameParams.VERY_EASY:
			// The float Random.Range includes both ends, so Very Easy totals span 1 to 9 before
			// callers round them.
			return MathUtils.getFloatRandomNumber(1, 9);
		case GameParams.EASY:
			return MathUtils.getFloatRandomNumber(3, 25);
		case GameParams.MEDIUM:
			return MathUtils.getFloatRandomNumber(11, 75);
		case GameParams.HARD:
			return MathUtils.getFloatRandomNumber(35, 130);
		default:
			// An unrecognised difficulty yields 0, which makes the plus and sub expressions all
			// zeros.
			return 0;
		}
	}

	public static float getMultipNumber()
	{
		switch (GameParams.OPTION_MODE)
		{
		case GameParams.VERY_EASY:
			return MathUtils.getFloatRandomNumber(1, 5);
		case GameParams.EASY:
			return MathUtils.getFloatRandomNumber(1, 10);
		case GameParams.MEDIUM:
			return MathUtils.getFloatRandomNumber(1, 20);
		case GameParams.HARD:
			return MathUtils.getFloatRandomNumber(2, 35);
		default:
			return 0;
		}
	}

	public static float getMultipNumber2(float number1)
	{
		// A zero first factor gives nothing to divide the product limit by, so a fresh factor of
		// at least 1 is drawn instead.
		if (number1 == 0) {
			return Mathf.Max(getMultipNumber(), 1);
		}
		float max = 0;
		float min = 0;
		switch (GameParams.OPTION_MODE)
		{
		case GameParams.VERY_EASY:
			// The second factor is bounded by a product limit divided by the first, then capped
			// per difficulty; number1 is a float, so this is float division.
			max = 10 / number1;
			max = Mathf.Min (max, 10);
			return MathUtils.getFloatRandomNumber(0, max);
		case GameParams.EASY:
			max = 99 / number1;
			max = Mathf.Min (max, 11);
			return MathUtils.getFloatRandomNumber(0, max);
		case GameParams.MEDIUM:
			// Medium with number1 = 4 gives max = 24.75 and min = 5, so the second factor lies in
			// [5, 24.75] and the product lies between 20 and 99.
			max = 99 / number1;
			min = 20 / number1;
			max = Mathf.Min (max, 25);
			min = Mathf.Min (min, max);
			return MathUtils.getFloatRandomNumber(min, max);
		case GameParams.HARD:
			max = 130 / number1;
			min = 35 / number1;
			max = Mathf.Min (max, 35);
			min = Mathf.Min (min, max);
			return MathUtils.getFloatRandomNumber(min, max);
		default:
			return 0;
		}
	}

	// random plus expression
	public static float[] getExpression2Plus(bool isFloat)
	{
		float[] datas = new float[3];
		float max = getMaximumNumber();
		if (isFloat)
		{
			// The total is fixed first and the first addend is drawn below it, so the second
			// addend, the difference, is never negative; for example 12.3 and 4.7 give 7.6.
			datas[2] = MathUtils.roundOneDecimal(max);
			datas[0] = MathUtils.roundOneDecimal(MathUtils.getFloatRandomNumber(0, datas[2]));
			datas[1] = MathUtils.roundOneDecimal(datas[2] - datas[0]);
		}
		else
		{
			datas[2] = Mathf.Round(max);
			datas[0] = Mathf.Round(MathUtils.getFloatRandomNumber(0, datas[2]));
			datas[1] = datas[2] - datas[0];
		}
		return datas;
	}

	// random sub expression
	public static float[] getExpression2Sub(bool isFloat)
	{
		float[] datas = new float[3];
		float max = getMaximumNumber();
		if (isFloat)
		{
			// The minuend comes first and the subtrahend is drawn from 0 up to it, so the answer
			// is never negative.
			datas[0] = MathUtils.roundOneDecimal(max);
			datas[1] = MathUtils.roundOneDecimal(MathUtils.getFloatRandomNumber(0, datas[0]));
			datas[2] = MathUtils.roundOneDecimal(datas[0] - datas[1]);
		}
		else
		{
			datas[0] = Mathf.Round(max);
			datas[1] = Mathf.Round(MathUtils.getFloatRandomNumber(0, datas[0]));
			datas[2] = datas[0] - datas[1];
		}
		return datas;
	}

	// random mul expression
	public static float[] getExpression2Mul(bool isFloat)
	{
		float[] datas = new float[3];
		float max = getMultipNumber();
		if (isFloat)
		{
			// Chooses which side carries the whole-number factor from getMultipNumber; the other
			// side comes from getMultipNumber2, bounded by it.
			if (UnityEngine.Random.value >= 0.5f)
			{
				datas[0] = Mathf.Round(max);
				datas[1] = MathUtils.roundOneDecimal(getMultipNumber2(datas[0]));
				// The product is rounded again to one decimal, because two one-decimal factors can
				// give two decimals.
				datas[2] = MathUtils.roundOneDecimal(datas[0] * datas[1]);
			}
			else
			{
				datas[1] = Mathf.Round(max);
				datas[0] = MathUtils.roundOneDecimal(getMultipNumber2(datas[1]));
				datas[2] = MathUtils.roundOneDecimal(datas[0] * datas[1]);
			}
		}
		else
		{
			if (UnityEngine.Random.value >= 0.5f)
			{
				datas[0] = Mathf.Round(max);
				datas[1] = Mathf.Round(getMultipNumber2(datas[0]));
				datas[2] = Mathf.Round(datas[0] * datas[1]);
			}
			else
			{
				datas[1] = Mathf.Round(max);
				datas[0] = Mathf.Round(getMultipNumber2(datas[1]));
				datas[2] = Mathf.Round(datas[0] * datas[1]);
			}
		}
		return datas;
	}

	// random div expression
	public static float[] getExpression2Div(bool isFloat)
	{
		float[] datas = new float[3];
		float max = getMultipNumber();
		if (isFloat)
		{
			// Builds division backwards: divisor and quotient are drawn like multiplication
			// factors, and the dividend in datas[0] is their product.
			datas[1] = Mathf.Round(max);
			datas[2] = MathUtils.roundOneDecimal(getMultipNumber2(datas[1]));
			datas[0] = MathUtils.roundOneDecimal(datas[1] * datas[2]);
		}
		else
		{
			datas[1] = Mathf.Round(max);
			datas[2] = Mathf.Round(getMultipNumber2(datas[1]));
			// In whole-number mode both factors are integers, so datas[0] ÷ datas[1] comes out
			// exactly to datas[2].
			datas[0] = Mathf.Round(datas[1] * datas[2]);
		}
		return datas;
	}

}
