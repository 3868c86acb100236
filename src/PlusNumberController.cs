/*
 * Runs a timed or untimed multiple-choice quiz round. Each question comes from PlusNumberUtils as
 * an operation code plus an int array, and is shown as an expression and four answer buttons, with
 * the right answer on a random button. Start caches button positions, sets level 1, takes four
 * AudioSources, and starts a coroutine that enables input after 0.25 s and builds the first
 * question. Update counts down the clock in limited-time mode, ends the round at zero, and turns a
 * press-then-release on one enabled button into onClickButton. A right answer adds score and time,
 * may raise the level, and moves to a new question after a short message; a wrong answer greys
 * that button, shakes the camera and redraws the same question.
 */
using UnityEngine;
using System.Collections;

public class PlusNumberController : MonoBehaviour {
	
	/// <summary>
	/// Button tints applied through the material's _Color for the pressed, normal and disabled
	/// states.
	/// </summary>
	private static Color BUTTON_PRESS = new Color(41f / 255, 171f / 255, 164f / 255);
	private static Color BUTTON_NORMAL = Color.white;
	private static Color BUTTON_DISABLE = new Color(118f / 255, 113f / 255, 113f / 255);
	
	private static Color EXPRESSION_ERROR = new Color(182f / 255, 16f / 255, 16f / 255);
	private static Color EXPRESSION_NORMAL = Color.white;
	
	private static Color EXPRESSION_RIGHT_COLOR = new Color(115f / 255, 1f, 19f / 255);
	private static Color EXPRESSION_WRONG_COLOR = new Color(1f, 0f, 0f);
	
	/// <summary>
	/// Expression font sizes per kind of question; EXPRESSION_RIGHT is for the "Right" message.
	/// </summary>
	private static int EXPRESSION_FRACTION_FONT_SIZE = 100;
	private static int EXPRESSION_GREATEST_SMALLEST_FONT_SIZE = 130;
	private static int EXPRESSION_OTHERS = 150;
	private static int EXPRESSION_RIGHT = 170;
	
	public GameObject scoreComponent;
	public GameObject timeComponent;
	public GameObject questionNoComponent;
	/// <summary>
	/// Indices 0 to 3 are answer slots labelled by buttonTexts[0..3]; 4 and 5 reload this quiz
	/// scene and load the menu scene. Once finished is set, only 4 and 5 respond.
	/// </summary>
	public GameObject[] buttons;
	public GameObject[] buttonTexts;
	/// <summary>
	/// Parallel to buttons and sized in Start.
	/// </summary>
	private Vector3[] buttonPos;
	private bool[] isDisables;
	
	private GameObject selectedGameObject;
	
	private AudioSource buttonClickAudio;
	private AudioSource correctAudio;
	private AudioSource failAudio;
	private AudioSource showDialogAudio;
	
	public Sprite correctFace;
	public Sprite incorrectFace;
	public GameObject kidFace;
	
	public GameObject timeTxt;
	public GameObject scoreTxt;
	public GameObject levelTxt;
	public GameObject questionNoTxt;
	
	/// <summary>
	/// _time is the seconds left. incorrectTimes counts wrong taps on the current question;
	/// correct() uses it to score, and updateExpression resets it.
	/// </summary>
	private float _time;
	private int incorrectTimes;
	private int score;
	private int numQuestion;
	
	public GameObject expressionText;
	/// <summary>
	/// Layout depends on operation; updateExpressionAndButtonUI reads it. correctButton is the
	/// answer slot, 0 to 3, that holds the right answer.
	/// </summary>
	private int[] data;
	private int operation;
	private int correctButton;
	
	public GameObject completeBox;
	public GameObject questionNumberText;
	public GameObject completeScoreText;
	public GameObject completeBestText;
	
	private bool started;
	private bool finished;
	
	public Camera camera;
	/// <summary>
	/// A shake runs numberOfShakes sine cycles, starting at 1.5 units and halving the amplitude
	/// each cycle.
	/// </summary>
	private float startingShakeDistance = 1.5f;
	private float decreasePercentage = 0.5f;
	private float shakeSpeed = 100f;
	private int numberOfShakes = 10;
	// The camera's x at rest, where every shake starts and ends, even one that starts during another.
	private float originalCameraX;
	
	// Use this for initialization
	void Start () {
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		originalCameraX = camera.transform.localPosition.x;
		
		// A round starts with PlusNumberUtils.timePerWave seconds on the clock.
		_time = PlusNumberUtils.timePerWave;
		score = 0;
		numQuestion = 0;
		started = false;
		finished = false;
		
		// Without a time limit, the timer is hidden and the question counter is shown instead.
		updateLimitedTime();
		
		// The level is kept on PlusNumberUtils rather than on this object, so each new round
		// resets it here.
		PlusNumberUtils.level = 1;
		
		buttonPos = new Vector3[buttons.Length];
		isDisables = new bool[buttons.Length];
		for (int i = 0; i < buttons.Length; ++i) {
			buttonPos[i] = buttons[i].transform.localPosition;
			isDisables[i] = false;
		}
		
		// Needs four AudioSources in this order: button click, correct, fail, dialog.
		AudioSource[] audio = GetComponents<AudioSource>();
		buttonClickAudio = audio[0];
		correctAudio = audio[1];
		failAudio = audio[2];
		showDialogAudio = audio[3];
		
		StartGame();
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel(GameParams.PLUS_NUMBER_OPTIONS_SCENE);
			return;
		}
		
		// Until startSchedule sets started, neither the clock nor clicks are processed.
		if (!started) {
			return;
		}
		
		if (PlusNumberUtils.limited_time) {
			// Once _time reaches zero it stays clamped at 0. gameOver is then called every frame,
			// but its completeBox check lets its body run only once.
			if (_time > 0) {
				_time -= Time.deltaTime;
				updateTimeText();
			}else {
				_time = 0;
				updateTimeText();
				gameOver();
			}
		}
		
		if (Input.GetMouseButtonDown(0)) {
			// A press that misses every control leaves nothing selected for the release.
			selectedGameObject = null;
			Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(point ,Vector2.zero);
			foreach(RaycastHit2D hit in hits) {
				if (hit.collider != null) {
					// Disabled buttons ignore a press. After the round ends, every button except 4
					// and 5 also ignores it.
					for (int i = 0; i < buttons.Length; ++i) {
						if (hit.collider.gameObject == buttons[i]) {
							if (isDisables[i]) {
								break;	
							}
							if (finished) {
								if (i != 4 && i != 5) {
									break;
								}
							}
							// Moves the button 0.35 units right and down and tints it as pressed;
							// the release undoes both.
							hit.collider.gameObject.transform.Translate(0.35f, -0.35f, 0);
							hit.collider.gameObject.renderer.material.SetColor("_Color", BUTTON_PRESS);
							selectedGameObject = buttons[i];
							return;
						}
					}
					// Only the first hit that has a collider is examined, whether or not it is a
					// button.
					break;
				}
			}
		}else if (Input.GetMouseButtonUp(0)) {
			for (int i = 0; i < buttons.Length; ++i) {
				// All buttons are restored, and disabled ones get their grey tint back rather than
				// the normal one.
				buttons[i].transform.localPosition = buttonPos[i];
				buttons[i].renderer.material.SetColor("_Color", isDisables[i] ? BUTTON_DISABLE : BUTTON_NORMAL);
			}
			Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(point ,Vector2.zero);
			foreach(RaycastHit2D hit in hits) {
				if (hit.collider != null) {
					for (int i = 0; i < buttons.Length; ++i) {
						// A release fires only on the same button that was pressed, and only if
						// that button is still enabled.
						if (hit.collider.gameObject == buttons[i] && !isDisables[i] && selectedGameObject == buttons[i]) {
							if (finished) {
								if (i != 4 && i != 5) {
									break;
								}
							}
							onClickButton(i);
							return;
						}
					}
					break;
				}
			}
		}
		
	}
	
	private void onClickButton(int button) {
		// Tapping a wrong slot, for example 0 when correctButton is 2, greys slot 0 and counts a
		// miss.
		if (button == 4) {
			GameParams.playSound(buttonClickAudio);
			Application.LoadLevel(GameParams.PLUS_NUMBER_SCENE);
		}else if (button == 5) {
			GameParams.playSound(buttonClickAudio);
			Application.LoadLevel(GameParams.MENU_SCENE);
		}else if (button == correctButton) {
			correct();
		}else {
			disableButton(button);
			incorrect();
		}
	}
	
	private void disableButton(int button) {
		isDisables[button] = true;
		buttons[button].renderer.material.SetColor("_Color", BUTTON_DISABLE);
	}
	
	private void enableButton(int button) {
		isDisables[button] = false;
		buttons[button].renderer.material.SetColor("_Color", BUTTON_NORMAL);
	}
	
	private void updateLimitedTime() {
		if (!PlusNumberUtils.limited_time) {
			timeComponent.SetActive(false);
			questionNoComponent.SetActive(true);
		}
	}
	
	private void updateTimeText() {
		// The int cast truncates, so 4.9 seconds shows as "4".
		timeTxt.GetComponent<TextMesh>().text = "" + (int) _time;
	}
	
	private void updateScoreText() {
		scoreTxt.GetComponent<TextMesh>().text = "" + score;
	}
	
	private void updateLevelText() {
		levelTxt.GetComponent<TextMesh>().text = "LV: " + PlusNumberUtils.level;
	}
	
	private void updateQNoText() {
		questionNoTxt.GetComponent<TextMesh>().text = "" + numQuestion;
	}
	
	private void initCompleteBox() {
		questionNumberText.GetComponent<TextMesh>().text = "Number of Questions: " + numQuestion;
		completeScoreText.GetComponent<TextMesh>().text = "" + score;
		// The best score is read after gameOver has run updateBestScore, so it already includes
		// this round's score.
		completeBestText.GetComponent<TextMesh>().text = "" + PlayerPrefs.GetInt(PlusNumberUtils.getPreferenceKey());
	}
	
	private void gameOver() {
		// Guards against running the end-of-round steps more than once.
		if (!completeBox.activeSelf) {
			GameParams.playSound(showDialogAudio);
			finished = true;
			updateBestScore();
			initCompleteBox();
			completeBox.SetActive(true);
		}
	}
	
	private void updateBestScore() {
		string key = PlusNumberUtils.getPreferenceKey();
		// The first finished round stores its score even when it is 0; later rounds overwrite it
		// only with a higher score.
		if (!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetInt(key, score);
		}else {
			int bestScore = PlayerPrefs.GetInt(key);
			if (score > bestScore) {
				PlayerPrefs.SetInt(key, score);
			}
		}
	}
	
	private void StartGame() {
		StartCoroutine(startSchedule());
	}
	
	private IEnumerator startSchedule() {
		// Waits 0.25 s before any input or countdown is accepted.
		yield return new WaitForSeconds(0.25f);
		started = true;
		updateExpression();
	}
	
	private void clearButtons() {
		// Only the four answer labels are cleared; buttons 4 and 5 keep their text.
		for (int i = 0; i < 4; ++i) {
			buttonTexts[i].GetComponent<TextMesh>().text = "";
		}
	}
	
	private IEnumerator rightSchedule() {
		clearButtons();
		// The answer slots stay off until updateExpression enables them for the next question, so
		// a second tap cannot count the same answer again.
		for (int i = 0; i < 4; ++i) {
			disableButton(i);
		}
		expressionText.GetComponent<TextMesh>().text = "Right";
		expressionText.GetComponent<TextMesh>().fontSize = EXPRESSION_RIGHT;
		expressionText.GetComponent<TextMesh>().color = EXPRESSION_RIGHT_COLOR;
		// After 0.3 s the colour is reset and a fresh question is built. The next question sets
		// its own font size.
		yield return new WaitForSeconds(0.3f);
		expressionText.GetComponent<TextMesh>().color = EXPRESSION_NORMAL;
		updateExpression();
	}
	
	/// <summary>
	/// The wrongly tapped button stays grey, because updateExpressionAndButtonUI neither enables
	/// buttons nor picks new data. The same question returns while the other answer buttons stay
	/// clickable, including during the 0.5 s message.
	/// </summary>
	private IEnumerator wrongSchedule() {
		expressionText.GetComponent<TextMesh>().text = "Wrong\nTry again";
		expressionText.GetComponent<TextMesh>().fontSize = EXPRESSION_OTHERS;
		expressionText.GetComponent<TextMesh>().color = EXPRESSION_WRONG_COLOR;
		kidFace.GetComponent<SpriteRenderer>().sprite = incorrectFace;
		yield return new WaitForSeconds(0.5f);
		expressionText.GetComponent<TextMesh>().color = EXPRESSION_NORMAL;
		kidFace.GetComponent<SpriteRenderer>().sprite = correctFace;
		updateExpressionAndButtonUI();
	}
	
	private void correct() {
		GameParams.playSound(correctAudio);
		numQuestion += 1;
		updateQNoText();
		// The points for a question depend on how many wrong taps came before the right one.
		score += PlusNumberUtils.getScoreByIncorrectTimes(incorrectTimes);
		_time += PlusNumberUtils.recoverTime;
		// Level is score / scorePerWave + 1 in integer division; with scorePerWave 100 and score
		// 250 it is 3. It only ever rises, and a rise triggers the level animation.
		int tempLevel = score / PlusNumberUtils.scorePerWave + 1;
		if (tempLevel > PlusNumberUtils.level) {
			PlusNumberUtils.level = tempLevel;
			levelUp();
		}
		updateScoreText();
		StartCoroutine(rightSchedule());
	}
	
	private void incorrect() {
		GameParams.playSound(failAudio);
		incorrectTimes++;
		// descreaseTime is added to the clock, so its sign decides whether a miss costs or gives
		// time.
		_time += PlusNumberUtils.descreaseTime;
		Handheld.Vibrate();
		shake();
		StartCoroutine(wrongSchedule());
	}
	
	private void updateExpressionData() {
		operation = PlusNumberUtils.getOperation();
		data = PlusNumberUtils.getDataByOperation(operation);
		// Random.Range with ints excludes the upper bound, so the right answer lands on slot 0 to
		// 3.
		correctButton = Random.Range(0, 4);
	}
	
	private void updateExpressionAndButtonUI() {
		
		string expression = "";
		
		// SMALLEST and GREATEST only change the prompt here; their buttons are filled by the final
		// else below, from data[3] to data[6].
		if (operation == PlusNumberUtils.SMALLEST) {
			expression += "Find the\nsmallest";
			expressionText.GetComponent<TextMesh>().fontSize = EXPRESSION_GREATEST_SMALLEST_FONT_SIZE;
		}else if (operation == PlusNumberUtils.GREATEST) {
			expression += "Find the\ngreatest";
			expressionText.GetComponent<TextMesh>().fontSize = EXPRESSION_GREATEST_SMALLEST_FONT_SIZE;
		}else if (operation == PlusNumberUtils.FRACTION) {
			// For a fraction question, data[0]/data[1] is the question. data[2..9] hold four
			// numerator/denominator pairs, and the first pair is the right answer.
			expression += data[0] + "/" + data[1] + "\nis equivalent to ..";
			expressionText.GetComponent<TextMesh>().fontSize = EXPRESSION_FRACTION_FONT_SIZE;
		}else if (operation == PlusNumberUtils.MIXED) {
			// For a mixed question, data[0], data[2] and data[4] are operands and data[1] and
			// data[3] are operation codes.
			expression += data[0] + PlusNumberUtils.getOperationString(data[1]) + data[2] + PlusNumberUtils.getOperationString(data[3]) + data[4];
			Debug.Log("" + data[0] + "|" + data[1] + "|" + data[2] + "|" + data[3] + "|" + data[4]);
			expressionText.GetComponent<TextMesh>().fontSize = EXPRESSION_OTHERS;
		}else {
			expression += data[0];
			expression += " " + PlusNumberUtils.getOperationString(operation) + " ";
			expression += data[1];
			expressionText.GetComponent<TextMesh>().fontSize = EXPRESSION_OTHERS;
		}
		
		expressionText.GetComponent<TextMesh>().text = expression;
		
		if (operation == PlusNumberUtils.FRACTION) {// fraction is special
			string[] fractions = new string[4];
			fractions[0] = "" + data[2] + "/" + data[3];
			fractions[1] = "" + data[4] + "/" + data[5];
			fractions[2] = "" + data[6] + "/" + data[7];
			fractions[3] = "" + data[8] + "/" + data[9];
			
			buttonTexts[correctButton].GetComponent<TextMesh>().text = fractions[0];
			// Labels longer than five characters, such as "12/345", use the smaller font size of
			// 130.
			if (fractions[0].Length > 5) {
				buttonTexts[correctButton].GetComponent<TextMesh>().fontSize = 130;
			}else {
				buttonTexts[correctButton].GetComponent<TextMesh>().fontSize = 150;
			}
			// j walks the wrong answers in order and skips the right slot. With correctButton 1,
			// slots 0, 2 and 3 get fractions[1], [2] and [3].
			int j = 1;
			for (int i = 0; i < 4; ++i) {
				if (i == correctButton) {
					continue;
				}
				buttonTexts[i].GetComponent<TextMesh>().text = fractions[j];
				if (fractions[j].Length > 5) {
					buttonTexts[i].GetComponent<TextMesh>().fontSize = 130;
				}else {
					buttonTexts[i].GetComponent<TextMesh>().fontSize = 150;
				}
				++j;
			}
		}else if (operation == PlusNumberUtils.MIXED) {
			// A mixed question's answer is data[5], and data[6..8] are the wrong ones.
			buttonTexts[correctButton].GetComponent<TextMesh>().text = "" + data[5];
			int j = 6;
			for (int i = 0; i < 4; ++i) {
				if (i == correctButton) {
					continue;
				}
				buttonTexts[i].GetComponent<TextMesh>().text = "" + data[j];
				++j;
			}
		}else {
			// In the plain case the answer is data[3] and data[4..6] are the wrong ones; data[2]
			// is not read here.
			buttonTexts[correctButton].GetComponent<TextMesh>().text = "" + data[3];
			int j = 4;
			for (int i = 0; i < 4; ++i) {
				if (i == correctButton) {
					continue;
				}
				buttonTexts[i].GetComponent<TextMesh>().text = "" + data[j];
				++j;
			}
		}
	}
	
	private void updateExpression() {
		// Starting a new question clears the miss count and re-enables every button, including 4
		// and 5.
		incorrectTimes = 0;
		for (int i = 0; i < buttons.Length; ++i) {
			enableButton(i);
		}
		updateExpressionData();
		updateExpressionAndButtonUI();
	}
	
	private IEnumerator levelUpSchedule() {
		// The label starts at double size and shrinks by 2 units per second each frame. With an
		// original x scale of 1 this takes about 0.5 s. It then snaps back to its saved scale.
		Vector3 startScale = new Vector3(2, 2, 1);
		Vector3 originalScale = levelTxt.transform.localScale;
		while(startScale.x > originalScale.x) {
			levelTxt.transform.localScale = startScale;
			startScale.x -= Time.deltaTime * 2;
			startScale.y -= Time.deltaTime * 2;
			yield return Time.time;
		}
		levelTxt.transform.localScale = originalScale;
	}
	
	private void levelUp() {
		updateLevelText();
		StartCoroutine(levelUpSchedule());
	}
	
	private IEnumerator cameraShake() {
		float hitTime = Time.time;
		float originalPosition = originalCameraX;
		
		int shake = numberOfShakes;
		float shakeDistance = startingShakeDistance;
		while (shake > 0)
		{
			// Pattern for shaking
			float timer = (Time.time - hitTime) * shakeSpeed;
			float x = originalPosition + (Mathf.Sin(timer) * shakeDistance);
			
			camera.transform.localPosition = new Vector3(x, camera.transform.localPosition.y, camera.transform.localPosition.z);
			
			// Counter to reset shakeDistance and shake amount
			if (timer > Mathf.PI * 2)
			{
				hitTime = Time.time;
				shakeDistance *= decreasePercentage;
				shake -= 1;
			}
			
			yield return Time.time;
		}
			
		// Ends exactly on the rest x, whatever the last sine value was.
		camera.transform.localPosition = new Vector3(originalPosition, camera.transform.localPosition.y, camera.transform.localPosition.z);
	}
	
	private void shake() {
		StartCoroutine(cameraShake());
	}
	
}
