using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The scripts keep static state, as in Unity.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game, run from the menu through the player's own scene table and frame loop, and
/// read off the screen that it prints.
/// </summary>
public class JobTests
{
	private string screen;

	public JobTests()
	{
		// A new start of the program: the settings that the scripts keep in statics at their first values.
		GameParams.SOUND = true;
		GameParams.QUESTION_NUMBER = 20;
		GameParams.OPTION_MODE = GameParams.EASY;
		GameParams.TYPE_MODE = GameParams.ADDITION_AND_SUBTRACTION;
		PlusNumberUtils.limited_time = true;
		PlusNumberUtils.addition_subtraction = true;
		PlusNumberUtils.multiplication_division = true;
		PlusNumberUtils.mixed_operations = true;
		PlusNumberUtils.greatest_smallest = true;
		PlusNumberUtils.fractions_equality = true;
		screen = Player.start();
	}

	[Fact]
	public void menuOpensEachScreenAndQuitsOnBack()
	{
		string[] buttons = { "additionAndSubtraction", "multiplicationAndDivision", "feelClever", "brainCruncher", "plusNumber", "bubbleNumber" };
		string[] scenes = { "scene 1 OptionController", "scene 1 OptionController", "scene 1 OptionController", "scene 1 OptionController", "scene 6 PlusNumberOptionsController", "scene 7 BubbleNumberController" };
		for (int i = 0; i < buttons.Length; i++) {
			Assert.Contains(scenes[i], run("tap " + buttons[i]));
			Assert.Equal(i + 1, GameParams.TYPE_MODE);
			Assert.Contains("scene 0 MenuController", run("back"));
		}
		Assert.Contains("scene 4 SettingsController", run("tap setup"));
		run("back");
		Assert.Contains("open " + RateUtils.RateUrl, run("tap rate"));
		Assert.Contains("open " + RateUtils.OtherGamesUrl, run("tap otherGame"));
		Assert.Contains("quit", run("back"));
		Assert.True(Player.ended);
	}

	[Fact]
	public void difficultyChecksThePickAndStartsTheModesGame()
	{
		run("tap additionAndSubtraction", "tap hard");
		Assert.Equal("Addition &", text("title1"));
		Assert.Contains("hardCb [checkedSprite]", screen);
		Assert.Contains("veryEasyCb [uncheckedSprite]", screen);
		Assert.Contains("easyCb [uncheckedSprite]", screen);
		Assert.Contains("mediumCb [uncheckedSprite]", screen);
		Assert.True(shows("hardBg"));
		Assert.False(shows("easyBg"));
		Assert.Contains("scene 2 OperationTrainingController", run("tap start"));
		Assert.Equal("Hard", text("optionModeText"));

		run("back", "back", "tap brainCruncher");
		Assert.Equal("Mathematical", text("title2"));
		Assert.Contains("scene 3 BrainCruncherControler", run("tap start"));
	}

	[Fact]
	public void settingsSoundOffIsSilentAndTheCountIsWhatTrainingAsks()
	{
		run("tap setup");
		// The click plays before the sound goes off.
		Assert.Contains("sound 1", run("tap sound"));
		Assert.Equal("OFF", text("soundSt"));
		string heard = run("tap q10") + run("back") + run("tap additionAndSubtraction") + run("tap start") + run("tap");
		Assert.DoesNotContain(heard.Split('\n'), line => line.StartsWith("sound "));
		Assert.Equal("10 Questions", text("questionNumText"));
		Assert.Equal("01/10", text("questionNoText"));
	}

	[Fact]
	public void trainingRoundEndsWithTimeBestAndWrongAttempts()
	{
		// Very easy sums have one-digit results.
		run("tap setup", "tap q10", "back", "tap additionAndSubtraction", "tap veryEasy", "tap start", "tap");
		for (int question = 1; question <= 10; question++) {
			Assert.Equal(question.ToString("D2") + "/10", text("questionNoText"));
			int answer = solve(text("expressionText"));
			if (question == 1) {
				type(wrong(answer));
				Assert.Contains("vibrate", screen);
				run("wait 0.2");
			}
			// A second tap of the answer, before the next question shows, counts nothing.
			type(answer);
			type(answer);
			run("wait 0.2");
		}
		run("wait 0.6");
		Assert.True(shows("completeBox"));
		Assert.Matches(@"^\d+\.\d\d s$", text("completeBoxTime"));
		Assert.Equal(text("completeBoxTime"), text("completeBoxBest"));
		Assert.Equal("Wrong Attempts: 1", text("wrongText"));
		Assert.Contains("scene 2 OperationTrainingController", run("tap buttons[13]"));
	}

	[Fact]
	public void brainChainWinsOnTheFinalAnswerAndLosesOnTwoWrong()
	{
		run("tap brainCruncher", "tap start");
		int answer = playChain();
		type(answer);
		run("wait 0.6");
		Assert.True(shows("completeBox"));
		Assert.NotEqual("Incorrect!", text("completeText"));
		Assert.EndsWith("Final Answer = " + answer, text("reviewText"));

		Assert.Contains("scene 3 BrainCruncherControler", run("tap buttons[13]"));
		answer = playChain();
		type(wrong(answer));
		Assert.Contains("vibrate", screen);
		run("wait 0.2");
		type(wrong(answer));
		run("wait 0.6");
		Assert.Equal("Incorrect!", text("completeText"));
		run("tap buttons[15]");
		Assert.True(shows("reviewBox"));
		run("back");
		Assert.False(shows("reviewBox"));
		Assert.True(shows("completeBox"));
	}

	[Fact]
	public void exerciseStartIsOffWhileNoTypeIsOn()
	{
		run("tap plusNumber", "tap addSub", "tap mulDiv", "tap mixOpe", "tap greSma", "tap fraEql");
		Assert.DoesNotContain("scene 5", run("tap startButton"));
		run("tap fraEql");
		Assert.Contains("scene 5 PlusNumberController", run("tap startButton"));
	}

	[Fact]
	public void exerciseGameScoresGreysAWrongChoiceAndEndsWithTheBest()
	{
		run("tap plusNumber", "tap mulDiv", "tap mixOpe", "tap greSma", "tap fraEql", "tap startButton", "wait 0.3");
		// A second tap during the pause after a right answer counts nothing.
		int rightChoice = choice(solve(text("expressionText")), true);
		run("tap buttons[" + rightChoice + "]", "tap buttons[" + rightChoice + "]");
		Assert.Equal("4", text("scoreTxt"));
		run("wait 0.4");
		int wrongChoice = choice(solve(text("expressionText")), false);
		run("tap buttons[" + wrongChoice + "]");
		Assert.Equal("Wrong | Try again", text("expressionText"));
		Color grey = Engine.scene.Find(go => go.name == "buttons[" + wrongChoice + "]").renderer.material.GetColor("_Color");
		Assert.Equal(118f / 255, grey.r, 3);

		run("wait 45");
		Assert.True(shows("completeBox"));
		Assert.Equal("Number of Questions: 1", text("questionNumberText"));
		Assert.Equal("4", text("completeScoreText"));
		Assert.Equal("4", text("completeBestText"));
	}

	[Fact]
	public void exerciseWithoutTimeLimitCountsQuestionsAndNeverEnds()
	{
		run("tap plusNumber", "tap limitedTime", "tap mulDiv", "tap mixOpe", "tap greSma", "tap fraEql", "tap startButton", "wait 0.3");
		Assert.True(shows("questionNoComponent"));
		Assert.False(shows("timeComponent"));
		run("tap buttons[" + choice(solve(text("expressionText")), true) + "]");
		Assert.Equal("1", text("questionNoTxt"));
		run("wait 60");
		Assert.False(shows("completeBox"));
	}

	[Fact]
	public void bubbleGamePopsTypedResultsAndEndsOnTwoMisses()
	{
		run("tap bubbleNumber", "wait 4.5");
		// Bubbles are popped as they come until one has a one-digit result: a second tap of that digit,
		// while its bubble pops, scores nothing.
		int score = 0;
		int answer;
		do {
			if (score > 0) {
				run("wait 2.5");
			}
			answer = solve(text("bubblePrefab(Clone)/Text"));
			type(answer);
			score++;
		} while (answer > 9);
		type(answer);
		run("wait 0.2");
		Assert.Equal("SCORE: " + score, text("scoreText"));
		Assert.Null(text("bubblePrefab(Clone)/Text"));

		run("wait 16");
		Assert.True(shows("completeBox"));
		Assert.Matches(@"^REVIEW( \| \d+ . \d+ = \d+){2}$", text("reviewText"));
		Assert.Equal(score.ToString(), text("gameOverScoreText"));
		Assert.Equal(score.ToString(), text("gameOverBestText"));
		Assert.Contains("scene 0 MenuController", run("tap buttons[12]"));
	}

	// Starts the chain from its guide, follows its ten steps and gives the answer they reach.
	private int playChain()
	{
		run("tap");
		int value = int.Parse(text("expressionDesc").Substring("Start by ".Length));
		for (int step = 1; step <= 10; step++) {
			run("wait 5");
			// A step comes a frame or two after its five seconds.
			for (int frame = 0; frame < 3 && text("questionNoText") != step.ToString("D2") + "/10"; frame++) {
				run("wait 0.04");
			}
			Assert.Equal(step.ToString("D2") + "/10", text("questionNoText"));
			string[] words = text("expressionDesc").Split(' ');
			int number = int.Parse(words[words.Length - 1]);
			switch (words[0]) {
			case "Add":
				value += number;
				break;
			case "Subtract":
				value -= number;
				break;
			case "Multiply":
				value *= number;
				break;
			default:
				value /= number;
				break;
			}
		}
		run("wait 7.5");
		Assert.True(shows("resultLayer"));
		return value;
	}

	private string run(params string[] commands)
	{
		foreach (string command in commands) {
			screen = Player.run(command);
		}
		return screen;
	}

	// The text that the screen shows for name, or null.
	private string text(string name)
	{
		foreach (string line in screen.Split('\n')) {
			if (line.StartsWith(name + ": ")) {
				return line.Substring(name.Length + 2);
			}
		}
		return null;
	}

	private bool shows(string name)
	{
		foreach (string line in screen.Split('\n')) {
			if (line.StartsWith(name + ": ") || line.StartsWith(name + " [")) {
				return true;
			}
			if (line.StartsWith("shown: ") && Array.IndexOf(line.Substring(7).Split(", "), name) >= 0) {
				return true;
			}
		}
		return false;
	}

	// The answer slot that shows the answer, or else one that does not.
	private int choice(int answer, bool right)
	{
		for (int i = 0; i < 4; i++) {
			if ((text("buttonTexts[" + i + "]") == answer.ToString()) == right) {
				return i;
			}
		}
		throw new InvalidOperationException("no such choice on the screen");
	}

	private void type(int number)
	{
		foreach (char digit in number.ToString()) {
			run("tap buttons[" + digit + "]");
		}
	}

	// A whole sum as the screen shows it, such as "12  +  5" or "3×4".
	private static int solve(string sum)
	{
		Match match = Regex.Match(sum, @"^(\d+)\s*(.)\s*(\d+)$");
		Assert.True(match.Success, sum);
		int a = int.Parse(match.Groups[1].Value);
		int b = int.Parse(match.Groups[3].Value);
		switch (match.Groups[2].Value) {
		case "+":
			return a + b;
		case "-":
			return a - b;
		case "×":
			return a * b;
		default:
			return a / b;
		}
	}

	// A number with as many digits as the answer, and not the answer.
	private static int wrong(int answer)
	{
		int first = (int)Math.Pow(10, answer.ToString().Length - 1);
		return answer == first ? first + 1 : first;
	}
}
