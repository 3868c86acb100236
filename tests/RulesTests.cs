/*
 * Tests the rules behind several static helper classes by setting their static fields (difficulty,
 * level, type, enabled question kinds), drawing many random results, and checking the arithmetic,
 * the sign and the uniqueness of what comes back. Because the settings are static, each test sets
 * every field it relies on before calling, and whatever it leaves set carries over to the tests
 * that run after it.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, one helper class a test, over many random draws.
/// </summary>
public class RulesTests
{
	/// <summary>
	/// Random output is only sampled, so a rule that fails rarely can pass all 200 draws.
	/// </summary>
	private const int DRAWS = 200;

	[Fact]
	public void brainCruncherStepsKeepTheirRelationAtEachDifficulty()
	{
		// bounds is indexed by mode itself, so the difficulty constants VERY_EASY through HARD
		// must fall in 0..3.
		float[] bounds = { 15, 55, 99, 135 };
		for (int mode = GameParams.VERY_EASY; mode <= GameParams.HARD; mode++) {
			GameParams.OPTION_MODE = mode;
			Assert.Equal(bounds[mode], BrainCruncherUtils.getMaxRandom());
			// Every whole preResult up to the bound is tried with each operation; for PLUS with
			// preResult 5, a step of [3, 8] passes because 8 - 3 = 5.
			for (float preResult = 0; preResult <= bounds[mode]; preResult++) {
				for (int operation = ExpressionUtils.PLUS; operation <= ExpressionUtils.DIV; operation++) {
					float[] step = BrainCruncherUtils.nextExpress(preResult, operation);
					Assert.All(step, number => Assert.Equal(Math.Round(number), number));
					switch (operation) {
					case ExpressionUtils.PLUS:
						Assert.Equal(preResult, step[1] - step[0]);
						break;
					case ExpressionUtils.SUB:
						Assert.Equal(preResult, step[0] + step[1]);
						Assert.True(step[1] >= 0);
						break;
					case ExpressionUtils.MUL:
						Assert.Equal(preResult * step[0], step[1]);
						break;
					// Reached by DIV: the first number must be non-zero and the two numbers must
					// multiply back to preResult.
					default:
						Assert.NotEqual(0, step[0]);
						Assert.Equal(preResult, step[0] * step[1]);
						break;
					}
				}
			}
		}
		// Passing 0 and 1 in turn, getOperation must still return only PLUS or MUL.
		for (int i = 0; i < DRAWS; i++) {
			int operation = BrainCruncherUtils.getOperation(i % 2);
			Assert.True(operation == ExpressionUtils.PLUS || operation == ExpressionUtils.MUL, "operation " + operation + " below 2");
		}
	}

	[Fact]
	public void expressionGeneratorsGiveRightResultsWithAtMostOneDecimal()
	{
		// The array position of each generator is used as its operation, so PLUS, SUB, MUL and DIV
		// must be 0..3 in this order.
		Func<bool, float[]>[] generators = { ExpressionUtils.getExpression2Plus, ExpressionUtils.getExpression2Sub, ExpressionUtils.getExpression2Mul, ExpressionUtils.getExpression2Div };
		for (int mode = GameParams.VERY_EASY; mode <= GameParams.HARD; mode++) {
			GameParams.OPTION_MODE = mode;
			for (int i = 0; i < DRAWS; i++) {
				// Decimals are requested only from MEDIUM upward, on every other draw; at EASY and
				// below, getIsFloat must stay false.
				bool isFloat = mode >= GameParams.MEDIUM && i % 2 == 0;
				if (mode <= GameParams.EASY) {
					Assert.False(ExpressionUtils.getIsFloat());
				}
				for (int operation = ExpressionUtils.PLUS; operation <= ExpressionUtils.DIV; operation++) {
					float[] e = generators[operation](isFloat);
					foreach (float number in e) {
						Assert.True(number >= 0);
						// A number has at most one decimal when ten times it is whole: 2.5 gives
						// 25, while 2.55 gives 25.5 and fails.
						Assert.Equal(Math.Round(number * 10), number * 10, 2);
						if (!isFloat) {
							Assert.Equal(Math.Round(number), number);
						}
					}
					switch (operation) {
					case ExpressionUtils.PLUS:
						// The precision of 2 absorbs float error in the sum.
						Assert.Equal(e[2], e[0] + e[1], 2);
						break;
					case ExpressionUtils.SUB:
						Assert.Equal(e[2], e[0] - e[1], 2);
						break;
					case ExpressionUtils.MUL:
						Assert.Equal(e[2], e[0] * e[1], 2);
						break;
					default:
						Assert.NotEqual(0, e[1]);
						Assert.Equal(e[0], e[1] * e[2], 2);
						break;
					}
				}
			}
		}
		// allowed is indexed by the type constant, and its slot 0 holds null.
		int[][] allowed = { null, new[] { ExpressionUtils.PLUS, ExpressionUtils.SUB }, new[] { ExpressionUtils.MUL, ExpressionUtils.DIV } };
		for (int type = GameParams.ADDITION_AND_SUBTRACTION; type <= GameParams.MULTIPLICATION_AND_DIVISION; type++) {
			GameParams.TYPE_MODE = type;
			for (int i = 0; i < DRAWS; i++) {
				Assert.Contains(ExpressionUtils.getRandomOpration(), allowed[type]);
			}
		}
	}

	[Fact]
	public void exerciseQuestionsHoldOneRightChoiceAndThreeOthers()
	{
		for (int level = 1; level <= 6; level++) {
			PlusNumberUtils.level = level;
			for (int i = 0; i < DRAWS; i++) {
				for (int operation = PlusNumberUtils.ADD; operation <= PlusNumberUtils.DIV; operation++) {
					// The operands are d[0] and d[1] and the answer is d[3], while d[4]..d[6] are
					// the other choices.
					int[] d = PlusNumberUtils.getDataByOperation(operation);
					if (operation == PlusNumberUtils.DIV) {
						Assert.NotEqual(0, d[1]);
						Assert.Equal(d[0], d[1] * d[3]);
					} else {
						Assert.Equal(operation == PlusNumberUtils.ADD ? d[0] + d[1] : operation == PlusNumberUtils.SUB ? d[0] - d[1] : d[0] * d[1], d[3]);
					}
					assertChoices(d[3], d[4], d[5], d[6]);
				}

				int[] smallest = PlusNumberUtils.getDataByOperation(PlusNumberUtils.SMALLEST);
				assertChoices(smallest[3], smallest[4], smallest[5], smallest[6]);
				// The answer must be the least of the four choices.
				Assert.Equal(smallest.Skip(3).Min(), smallest[3]);
				int[] greatest = PlusNumberUtils.getDataByOperation(PlusNumberUtils.GREATEST);
				assertChoices(greatest[3], greatest[4], greatest[5], greatest[6]);
				Assert.Equal(greatest.Skip(3).Max(), greatest[3]);

				// The prompt is [0]/[1], the answer [2]/[3], the others follow in pairs.
				int[] f = PlusNumberUtils.getDataByOperation(PlusNumberUtils.FRACTION);
				// Equal fractions by cross-multiplying: 1/2 and 2/4 match because 1 × 4 equals 2 ×
				// 2.
				Assert.Equal(f[0] * f[3], f[1] * f[2]);
				Assert.False(f[0] == f[2] && f[1] == f[3], "the answer repeats the prompt");
				// Checks k = 4, 6, 8, so none of the three wrong pairs may equal the prompt.
				for (int k = 4; k <= 8; k += 2) {
					Assert.NotEqual(f[0] * f[k + 1], f[1] * f[k]);
				}

				// Balancing: [0] op[1] [2] op[3] [4] makes [5].
				int[] m = PlusNumberUtils.getDataByOperation(PlusNumberUtils.MIXED);
				// The first step uses integer division, which is why the check below requires it
				// to be exact.
				int first = m[1] == PlusNumberUtils.ADD ? m[0] + m[2] : m[1] == PlusNumberUtils.SUB ? m[0] - m[2] : m[1] == PlusNumberUtils.MUL ? m[0] * m[2] : m[0] / m[2];
				if (m[1] == PlusNumberUtils.DIV) {
					Assert.Equal(0, m[0] % m[2]);
				}
				Assert.Contains(m[3], new[] { PlusNumberUtils.ADD, PlusNumberUtils.SUB });
				// For example, 6 × 2 + 3 must give m[5] = 15.
				Assert.Equal(m[3] == PlusNumberUtils.ADD ? first + m[4] : first - m[4], m[5]);
				Assert.True(first >= 0 && m[2] >= 0 && m[4] >= 0);
				assertChoices(m[5], m[6], m[7], m[8]);
			}
		}

		// With only greatest_smallest and fractions_equality on, getOperation may draw only their
		// three kinds.
		PlusNumberUtils.addition_subtraction = false;
		PlusNumberUtils.multiplication_division = false;
		PlusNumberUtils.mixed_operations = false;
		PlusNumberUtils.greatest_smallest = true;
		PlusNumberUtils.fractions_equality = true;
		for (int i = 0; i < DRAWS; i++) {
			Assert.Contains(PlusNumberUtils.getOperation(), new[] { PlusNumberUtils.SMALLEST, PlusNumberUtils.GREATEST, PlusNumberUtils.FRACTION });
		}
		// The key appends the name of each enabled toggle to preference_key.
		Assert.Equal(PlusNumberUtils.preference_key + ".greatest_smallest.fractions_equality", PlusNumberUtils.getPreferenceKey());
		// Turns the other toggles back on for later tests.
		PlusNumberUtils.addition_subtraction = true;
		PlusNumberUtils.multiplication_division = true;
		PlusNumberUtils.mixed_operations = true;
		// Zero misses scores 4, one scores 2, two scores 1, and three or more score 0.
		Assert.Equal(new[] { 4, 2, 1, 0, 0 }, Enumerable.Range(0, 5).Select(PlusNumberUtils.getScoreByIncorrectTimes));
	}

	[Fact]
	public void bubbleSumsLevelsAndReview()
	{
		for (int level = 1; level <= 8; level++) {
			BubbleUtils.level = level;
			for (int i = 0; i < DRAWS; i++) {
				for (int operation = BubbleUtils.ADD; operation <= BubbleUtils.DIV; operation++) {
					int[] d = BubbleUtils.getDataByOperation(operation);
					Assert.All(d, number => Assert.True(number >= 0));
					switch (operation) {
					case BubbleUtils.ADD:
						Assert.Equal(d[0] + d[1], d[2]);
						break;
					case BubbleUtils.SUB:
						Assert.Equal(d[0] - d[1], d[2]);
						break;
					case BubbleUtils.MUL:
						Assert.Equal(d[0] * d[1], d[2]);
						break;
					default:
						Assert.NotEqual(0, d[1]);
						Assert.Equal(d[0], d[1] * d[2]);
						break;
					}
				}
			}
		}

		// Level boundaries sit at 15 and 30: scores 0 and 14 stay at level 1, 15 and 29 give level
		// 2, and 30 gives level 3.
		int[] scores = { 0, 14, 15, 29, 30 };
		int[] levels = { 1, 1, 2, 2, 3 };
		for (int i = 0; i < scores.Length; i++) {
			BubbleUtils.score = scores[i];
			BubbleUtils.updateLevel();
			Assert.Equal(levels[i], BubbleUtils.level);
		}

		// Clears the review state so the expected string depends only on the calls below.
		BubbleUtils.reviewStr = string.Empty;
		BubbleUtils.reviewAdded = 0;
		BubbleUtils.addReview(BubbleUtils.ADD, new[] { 1, 2, 3 });
		BubbleUtils.addReview(BubbleUtils.DIV, new[] { 8, 4, 2 });
		BubbleUtils.addReview(BubbleUtils.SUB, new[] { 5, 1, 4 });
		// Each entry starts with a newline and DIV shows as ÷; only the first two of the three
		// entries are expected.
		Assert.Equal("\n1 + 2 = 3\n8 ÷ 4 = 2", BubbleUtils.reviewStr);
	}

	[Fact]
	public void mathUtilsDivisorRoundingAndShuffle()
	{
		// USCLN returns the greatest common divisor, as in 12 and 18 giving 6.
		Assert.Equal(6, MathUtils.USCLN(12, 18));
		Assert.Equal(1, MathUtils.USCLN(7, 9));
		Assert.Equal(5, MathUtils.USCLN(5, 5));
		// Rounds to the nearest tenth, so 2.46 becomes 2.5 and 2.44 becomes 2.4.
		Assert.Equal(2.5f, MathUtils.roundOneDecimal(2.46f));
		Assert.Equal(2.4f, MathUtils.roundOneDecimal(2.44f));
		Assert.True(MathUtils.isFloat(2.5f));
		Assert.False(MathUtils.isFloat(3f));
		int[] ints = Enumerable.Range(1, 10).ToArray();
		MathUtils.Shuffle(ints);
		// Sorting the shuffled array back must give 1..10, so no element is lost or duplicated.
		Assert.Equal(Enumerable.Range(1, 10), ints.OrderBy(i => i));
	}

	[Fact]
	public void bestTimeKeyIsPerModeDifficultyAndCount()
	{
		GameParams.TYPE_MODE = GameParams.MULTIPLICATION_AND_DIVISION;
		GameParams.OPTION_MODE = GameParams.HARD;
		GameParams.QUESTION_NUMBER = GameParams.QUESTION_NUMBER_30;
		string key = GameParams.getPreferenceKey();
		// The key ends with the type, the difficulty and the question count, which here are 2, 3
		// and 30.
		Assert.EndsWith(".2.3.30", key);
		GameParams.QUESTION_NUMBER = GameParams.QUESTION_NUMBER_40;
		Assert.NotEqual(key, GameParams.getPreferenceKey());
	}

	// Four choices, none below zero, no two alike.
	private static void assertChoices(params int[] choices)
	{
		Assert.All(choices, choice => Assert.True(choice >= 0));
		// The count is 4 only when exactly four values are passed and all of them differ.
		Assert.Equal(4, choices.Distinct().Count());
	}
}
