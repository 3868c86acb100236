/*
 * Runs one timed arithmetic drill. The first release starts the clock and shows a question. Keys
 * then build an answer string that is judged against the stored result once it has enough digits.
 * A right answer clears the text and, 0.1 s later, shows the next question. Once questionNo
 * reaches GameParams.QUESTION_NUMBER, it instead stops the clock, keeps the best time in
 * PlayerPrefs and shows the completion box. A wrong answer counts an attempt, vibrates, shakes the
 * camera and clears the text. Keys use the same press-then-release matching as the menu.
 */
using UnityEngine;
using System.Collections;

public class OperationTrainingController : MonoBehaviour {
	public GameObject textAnswer;
	/// <summary>
	/// Keys are addressed by index: 0–9 digits, 10 minus, 11 point, 12 delete, 13 restart, 14 menu.
	/// Reordering the array changes which key does what.
	/// </summary>
	public GameObject[] buttons;
	public GameObject expressionText;
	public GameObject guideBox;
	public GameObject testTimeText;
	public GameObject questionNoText;
	public GameObject completeBox;
	public GameObject completeBoxTime;
	public GameObject completeBoxBest;
	public GameObject wrongText;
	
	private Vector3[] buttonPos;
	/// <summary>
	/// Parallel to buttons. A disabled key ignores presses and is redrawn in BUTTON_DISABLE on
	/// every release.
	/// </summary>
	private bool[] isDisables;
	
	private GameObject selectedGameObject;
	
	/// <summary>
	/// Seconds summed from Time.deltaTime while started and not finished. This is the value shown,
	/// compared and stored as the best time.
	/// </summary>
	private float testTime;
	private bool started;
	private bool finished;
	// True from a right answer until the next question shows.
	private bool answered;
	
	private AudioSource swipeAudio;
	private AudioSource buttonClickAudio;
	private AudioSource correctAudio;
	private AudioSource failAudio;
	private AudioSource showDialogAudio;
	private AudioSource keyPressAudio;
	
	// Start Variables for Settings Guile Box
	public GameObject typeModeText;
	public GameObject optionModeText;
	public GameObject questionNumText;
	public GameObject settingsGuide;
	// End Variables for Settings Guile Box

	private float number_1;
	private float number_2;
	private float number_3;

	/// <summary>
	/// Expected answer for the current question. Typed answers are compared to it with exact float
	/// equality.
	/// </summary>
	private float result;

	/// <summary>
	/// Holds one of ExpressionUtils.PLUS, SUB, MUL or DIV. It picks both the generator and the sign
	/// shown.
	/// </summary>
	private int operation;

	private string answer = string.Empty;

	/// <summary>
	/// Incremented before each question is shown, so the first question is 1. A right answer on
	/// question QUESTION_NUMBER ends the drill.
	/// </summary>
	private int questionNo;

	private int wrongAttempts;

	private static Color BUTTON_PRESS = new Color (41.0f/255.0f, 171.0f/255.0f, 164.0f/255.0f);
	private static Color BUTTON_NORMAL = Color.white;
	private static Color BUTTON_DISABLE = new Color (118.0f/255.0f, 113.0f/255.0f, 113.0f/255.0f);

	private static Color EXPRESSION_ERROR = new Color (182.0f/255.0f, 16.0f/255.0f, 16.0f/255.0f);
	private static Color EXPRESSION_NORMAL = new Color (62.0f/255.0f, 55.0f/255.0f, 55.0f/255.0f);

	// Start Variables for Screen Shake
	public Camera camera;
	/// <summary>
	/// Amplitude starts at 1 and halves after each full sine cycle, so the tenth swing is 1 × 0.5^9
	/// ≈ 0.002. At 150 radians per second, one 2π cycle lasts about 0.042 s, so ten cycles take
	/// about 0.42 s.
	/// </summary>
	private float startingShakeDistance = 1f;
	private float decreasePercentage = .5f;
	private float shakeSpeed = 150;
	private int numberOfShakes = 10;
	// The camera's x at rest, where every shake starts and ends, even one that starts during another.
	private float originalCameraX;
	// End Variables for Screen Shake

	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		originalCameraX = camera.transform.localPosition.x;
		
		// Start Init Buttons
		this.buttonPos = new Vector3[buttons.Length];
		this.isDisables = new bool[buttons.Length];
		for (int i =0; i < buttons.Length; i++) {
			this.buttonPos [i] = buttons [i].transform.localPosition;
			this.isDisables [i] = false;
		}
		// Minus and point start disabled; updateKeyboard sets them again for each question.
		this.disableButton (10);
		this.disableButton (11);
		// End Init Buttons
		
		this.questionNo = 0;
		this.wrongAttempts = 0;
		this.started = false;
		this.finished = false;
		
		// The six sources are taken by position, so this object needs at least six AudioSource
		// components in this order: swipe, click, correct, fail, dialog, key press.
		AudioSource[] audioArray = this.GetComponents<AudioSource> ();
		this.swipeAudio = audioArray[0];
		this.buttonClickAudio = audioArray[1];
		this.correctAudio = audioArray[2];
		this.failAudio = audioArray[3];
		this.showDialogAudio = audioArray[4];
		this.keyPressAudio = audioArray[5];
		
		updateGuideBox ();
	}
	
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel (GameParams.OPTION_SCENE);
			return;
		}
		
		if (started && !finished) {
			testTime = testTime + Time.deltaTime;
			updateTestTime ();
		}
		
		if (Input.GetMouseButtonDown (0)) {
			// A press that misses every control leaves nothing selected for the release.
			selectedGameObject = null;
			// Before the start, a press selects nothing; the release that follows starts the
			// drill.
			if (!started) {
				return;
			}

			Vector3 touchObject = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] rayhit = Physics2D.RaycastAll(touchObject, Vector2.zero);// hit everything
			foreach(RaycastHit2D hit in rayhit){
				if(hit.collider!=null){
					for (int i = 0; i < buttons.Length; i++) {
						if (hit.collider.gameObject == buttons [i] && !isDisables [i]) {
							// After finishing, every key except restart and menu is skipped.
							if (finished && i != 13 && i != 14) {
								continue;
							}
							hit.collider.gameObject.transform.Translate(0.35f, -0.35f, 0);
							hit.collider.gameObject.renderer.material.SetColor("_Color", BUTTON_PRESS);
							selectedGameObject = buttons[i];
							return;
						}
					}
					// Only the first hit with a collider is examined. If it is not a usable key,
					// the press selects nothing.
					return;
				}
			}
		}
		else if(Input.GetMouseButtonUp(0)){
			// game start
			if (!started) {
				// The first release anywhere starts the drill, wherever it lands.
				started = true;
				GameParams.playSound(swipeAudio);
				guideBox.SetActive(false);
				updateExpression();
				return;
			}
			
			for (int i=0; i<buttons.Length;i++) {
				buttons[i].transform.localPosition = buttonPos[i];
				// The colour comes from the current isDisables, so keys disabled by updateKeyboard
				// stay grey after the press tint is cleared.
				buttons[i].renderer.material.SetColor("_Color", isDisables[i]?BUTTON_DISABLE:BUTTON_NORMAL);
			}
			
			Vector3 subtouchObject = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			RaycastHit2D[] subrayhit = Physics2D.RaycastAll (subtouchObject, Vector2.zero);// hit everything
			foreach(RaycastHit2D subhit in subrayhit){
				if(subhit.collider!=null){
					for (int i = 0; i < buttons.Length; i++) {
						// Fires only when the release lands on the same enabled key that was
						// pressed.
						if (subhit.collider.gameObject == buttons [i] && !isDisables [i] && selectedGameObject == buttons [i] ) {
							if (finished && i != 13 && i != 14) {
								continue;
							}
							onClickNumberButton(i);
							return;
						}
					}
					return;
				}
			}
		}
	}
		
	private void onClickNumberButton(int button) {
		// restart button
		if (13 == button) {
			GameParams.playSound(buttonClickAudio);
			// Reloading this scene starts a fresh drill with the same GameParams settings.
			Application.LoadLevel(GameParams.OPERATION_TRAINING_SCENE);
			return;
		} else if (14 == button) {
			GameParams.playSound(buttonClickAudio);
			Application.LoadLevel(GameParams.MENU_SCENE);
			return;
		}
		
		// Until the next question shows, keys are ignored, so a second tap cannot count the same
		// answer again.
		if (answered) {
			return;
		}
		
		GameParams.playSound(keyPressAudio, 0.05f);
		
		// delete button
		if (12 == button) {
			answer = string.Empty;
			textAnswer.GetComponent<TextMesh>().text = answer;
			return;
		}
		
		// Caps the typed text at 8 characters. Further keys are ignored until delete or a
		// judgement empties it.
		if (answer.Length >= 8) {
			return;
		}
		
		// - button
		if (10 == button) {
			answer += "-";
		} else if(11 == button) { // . button
			answer += ".";
		} else {
			// Digit keys append their own index, so buttons[i] for i from 0 to 9 must be the key
			// for digit i.
			answer += string.Empty + button;
		}
		textAnswer.GetComponent<TextMesh>().text = answer;
		
		float answerNum;
		// Text that does not parse yet, such as a lone "-", waits for the next key.
		if (!float.TryParse (answer, out answerNum)) {
			return;
		}
		if (MathUtils.isFloat (result)) {
			// A typed value that isFloat does not accept is neither right nor wrong; input waits
			// for more keys.
			if(MathUtils.isFloat(answerNum)){
				if(answerNum == result){
					validAnswer ();
					return;
				} else {
					invalidAnswer();
					return;
				}
			}
		} else {
			// Whole results are judged only once the typed number has the result's digit count;
			// for 45 or -45, typing 4 or -4 waits and 45 or -45 is then checked.
			if(Mathf.Abs(result) < 10){
				// A one-digit result is judged on the first key that parses. For result 7, typing
				// 1 is wrong at once.
				if(answerNum == result){
					validAnswer ();
					return;
				} else {
					invalidAnswer();
					return;
				}
			} else if (Mathf.Abs(result) < 100) {
				if(Mathf.Abs(answerNum) >= 10 && Mathf.Abs(answerNum) < 100){
					if(answerNum == result){
						validAnswer ();
						return;
					} else {
						invalidAnswer();
						return;
					}
				}
			} else {
				// Results of 100 or more wait until the typed size reaches 100. For 123, "1" and
				// "12" wait and "123" is checked.
				if(Mathf.Abs(answerNum) >= 100){
					if(answerNum == result){
						validAnswer ();
						return;
					} else {
						invalidAnswer();
						return;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// answer is emptied at once so new keys start fresh. The on-screen text is refreshed from it
	/// 0.1 s later. Only a right answer advances.
	/// </summary>
	IEnumerator clearAnswerSchedule (bool valid) {
		answer = string.Empty;
		yield return new WaitForSeconds(0.1f);
		textAnswer.GetComponent<TextMesh>().text = answer;
		
		if (valid) {
			if(questionNo >= GameParams.QUESTION_NUMBER){
				finishGame();
			} else {
				updateExpression();
			}
		} 
	}
	
	private void validAnswer () {
		// Blocks keys until updateExpression clears it. After the last question it stays set,
		// alongside finished.
		answered = true;
		GameParams.playSound (correctAudio);
		StartCoroutine (clearAnswerSchedule (true));
		
		// A right answer hides the expression and restores its colour. A wrong one leaves it
		// visible in red until the next right answer.
		expressionText.GetComponent<TextMesh>().color = EXPRESSION_NORMAL;
		expressionText.GetComponent<TextMesh>().text = string.Empty;
	}
	
	private void invalidAnswer () {
		GameParams.playSound (failAudio);
		wrongAttempts ++;
		Handheld.Vibrate();
		shake ();
		StartCoroutine (clearAnswerSchedule (false));
		expressionText.GetComponent<TextMesh>().color = EXPRESSION_ERROR;
	}
	
	private void finishGame () {
		this.finished = true;
		updateBestScore ();
		showCompleteBox ();
	}
	
	/// <summary>
	/// A lower time is better. The first finish under a key stores its time. Against a stored
	/// 42.10, a run of 39.50 replaces it and 45.00 does not.
	/// </summary>
	private void updateBestScore () {
		string title = GameParams.getPreferenceKey ();
		
		if (!PlayerPrefs.HasKey (title)) {
			PlayerPrefs.SetFloat (title, this.testTime);
		} else {
			float bestTime = PlayerPrefs.GetFloat (title);
			if (this.testTime < bestTime) {
				PlayerPrefs.SetFloat (title, this.testTime);
			}
		}
	}

	private void disableButton (int button) {
		isDisables [button] = true;
		buttons[button].renderer.material.SetColor("_Color", BUTTON_DISABLE);
	}
	
	private void enableButton (int button) {
		isDisables [button] = false;
		buttons[button].renderer.material.SetColor("_Color", BUTTON_NORMAL);
	}
	
	private void updateTestTime () {
		// "F2" keeps two decimals, so 12.3456 shows as "12.35 s".
		testTimeText.GetComponent<TextMesh>().text = testTime.ToString("F2") + " s";
	}
	
	private void updateQuestionNo () {
		// "D2" pads to two digits, so question 3 of 20 shows "03/20".
		questionNoText.GetComponent<TextMesh>().text = questionNo.ToString("D2") 
			+ "/" + GameParams.QUESTION_NUMBER.ToString("D2");
	}
	
	private void initCompleteBox () {
		// Read after updateBestScore, so it shows the stored best including this run.
		float bestTime = PlayerPrefs.GetFloat (GameParams.getPreferenceKey ());
		completeBoxTime.GetComponent<TextMesh>().text = testTime.ToString("F2") + " s";
		completeBoxBest.GetComponent<TextMesh>().text = bestTime.ToString("F2") + " s";
		wrongText.GetComponent<TextMesh> ().text = "Wrong Attempts: " + wrongAttempts;
	}
	
	IEnumerator scheduleShowCompleteBox () {
		// The text is filled before the 0.5 s delay, so the box is complete when activated.
		initCompleteBox ();
		yield return new WaitForSeconds(0.5f);
		completeBox.SetActive (true);
		GameParams.playSound (showDialogAudio);
	}
	
	private void showCompleteBox() {
		StartCoroutine (scheduleShowCompleteBox ());
	}
	
	private void updateGuideBox() {
		string modeText = string.Empty;
		// Only the four training modes have a label here; any other leaves the text empty.
		switch (GameParams.TYPE_MODE) {
		case GameParams.ADDITION_AND_SUBTRACTION:
			modeText = "Addition & Subtraction";
			break;
		case GameParams.MULTIPLICATION_AND_DIVISION:
			modeText = "Multiplication & Division";
			break;
		case GameParams.ALL_OPERATION:
			modeText = "Mental Arithmetic";
			break;
		case GameParams.BRAIN_CRUNCHER:
			modeText = "The Mathematical Brain";
			break;
		}
		
		string optionText = GameParams.getModeText (GameParams.OPTION_MODE);
		
		string questionNumberText = string.Empty + GameParams.QUESTION_NUMBER + " Questions";
		
		typeModeText.GetComponent<TextMesh>().text = modeText;
		optionModeText.GetComponent<TextMesh>().text = optionText;
		questionNumText.GetComponent<TextMesh>().text = questionNumberText;
		
		string guide =  "(Change the number of questions:\n" +
			"Home -> Settings)";
		settingsGuide.GetComponent<TextMesh> ().text = guide;
	}

	private void resetOperation () {
		this.operation = ExpressionUtils.getRandomOpration ();
	}

	private void resetExpressionData () {
		// The float choice is drawn first, then the operation. Both go to the matching generator.
		bool isFloat = ExpressionUtils.getIsFloat ();
		resetOperation ();
		float[] expression = null;
		// The expression array holds operand, operand, result.
		switch (operation) {
		case ExpressionUtils.PLUS:
			expression = ExpressionUtils.getExpression2Plus (isFloat);
			break;
		case ExpressionUtils.SUB:
			expression = ExpressionUtils.getExpression2Sub (isFloat);
			break;
		case ExpressionUtils.MUL:
			expression = ExpressionUtils.getExpression2Mul (isFloat);
			break;
		case ExpressionUtils.DIV:
			expression = ExpressionUtils.getExpression2Div (isFloat);
			break;
		}
		number_1 = expression [0];
		number_2 = expression [1];
		result = expression [2];
		Debug.Log (string.Empty + number_1 + " | " + number_2 + " | " + result);
	}

	private void updateExpressionText () {
		string expressionString = string.Empty;
		switch (operation) {
		case ExpressionUtils.PLUS:
			expressionString += string.Empty + number_1 + "  +  " + number_2;
			break;
		case ExpressionUtils.SUB:
			expressionString += string.Empty + number_1 + "  -  " + number_2;
			break;
		case ExpressionUtils.MUL:
			expressionString += string.Empty + number_1 + "  ×  " + number_2;
			break;
		case ExpressionUtils.DIV:
			expressionString += string.Empty + number_1 + "  ÷  " + number_2;
			break;
		}
		expressionText.GetComponent<TextMesh> ().text = expressionString;
	}

	private void updateKeyboard () {
		// set - display
		if (result >= 0) {
			disableButton (10);
		} else {
			enableButton (10);
		}

		// set . display
		if (MathUtils.isFloat (result)) {
			enableButton (11);
		} else {
			disableButton (11);
		}
	}

	private void updateExpression () {
		// resetExpressionData must run before updateKeyboard, because the keyboard state follows
		// the new result.
		answered = false;
		questionNo++;
		updateQuestionNo();
		resetExpressionData ();
		updateExpressionText ();
		updateKeyboard ();
	}




	/// <summary>
	/// Each frame sets the camera x to the rest x plus sin(phase) × amplitude. Phase is time since
	/// the cycle began times shakeSpeed. When phase passes 2π, the cycle restarts at half
	/// amplitude, until numberOfShakes cycles are done.
	/// </summary>
	IEnumerator cameraShake() {
		float hitTime = Time.time;
		float originalPosition = originalCameraX;
		int shake = numberOfShakes;
		float shakeDistance = startingShakeDistance;
		while(shake > 0) {
			float timer = (Time.time-hitTime) * shakeSpeed;
			float x = originalPosition + Mathf.Sin(timer)*shakeDistance;
			camera.transform.localPosition = new Vector3(x,camera.transform.localPosition.y,camera.transform.localPosition.z);
			
			if (timer > Mathf.PI*2) {
				hitTime = Time.time;
				shakeDistance *= decreasePercentage;
				shake--;
			}
			// Yields once per frame.
			yield return Time.time;
		}
		// Sets x back exactly to its rest x, whatever the last sine step left.
		camera.transform.localPosition = new Vector3(originalPosition,camera.transform.localPosition.y,camera.transform.localPosition.z);
	}
	
	private void shake () {
		// Each wrong answer starts its own coroutine. Overlapping shakes all write the camera x
		// every frame.
		StartCoroutine (cameraShake ());
	}
}
