/*
 * Runs a timed mental-arithmetic chain. Each time the countdown runs out, a new operation is
 * applied to the running result and shown as text, and the player types the running result on an
 * on-screen keypad. Update drives the countdown and the chain, and turns mouse presses and
 * releases on the button objects into keypad input. onClickNumberButton builds the answer string
 * and judges it against result; validAnswer or invalidAnswer then lead to finishGame, which fills
 * and shows the completion box. The review text gathers every step of the chain as it is
 * generated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BrainCruncherControler : MonoBehaviour
{
	public GameObject redBar;
	public GameObject expressionDesc;
	public GameObject questionNoText;
	private float number1, number2;
	private float result;
	private int operation;
	private int questionNo;
	private string answer = string.Empty;
	public GameObject gameLayer;
	public GameObject resultLayer;
	public GameObject completeBox;
	public GameObject textAnswer;
	public GameObject completeText;
	public GameObject completeDesc1, completeDesc2;
	public GameObject resultLayerTitleText;
	public GameObject[] buttons;
	/// <summary>
	/// Rest positions of the buttons, saved in Start and restored on every release to undo the
	/// press offset.
	/// </summary>
	private Vector3[] buttonPos;
	/// <summary>
	/// Parallel to buttons: a true entry makes that button ignore presses and releases and paint in
	/// the disabled color.
	/// </summary>
	private bool[] isDisables;
	private GameObject selectedGameObject;
	/// <summary>
	/// finished limits input to buttons 13, 14 and 15; resultShowed keeps the result layer from
	/// being scheduled more than once.
	/// </summary>
	private bool finished, resultShowed;
	private int wrongAttempts;
	public GameObject reviewBox;
	public GameObject reviewText;
	/// <summary>
	/// Step-by-step log of the chain, begun in Start, extended by each new expression and closed
	/// with the final answer when the game ends.
	/// </summary>
	string reviewString;
	public GameObject guideLayer;
	public GameObject modeText;
	public GameObject guideText;
	private AudioSource swipeAudio;
	private AudioSource buttonClickAudio;
	private AudioSource correctAudio;
	private AudioSource failAudio;
	private AudioSource showDialogAudio;
	private AudioSource keyPressAudio;
	private AudioSource showResultAudio;
	public Camera camera;
	/// <summary>
	/// Each shake is one full sine cycle whose amplitude starts at startingShakeDistance and is
	/// multiplied by decreasePercentage after every cycle, for numberOfShakes cycles.
	/// </summary>
	float startingShakeDistance = 1f;
	float decreasePercentage = 0.5f;
	float shakeSpeed = 150f;
	int numberOfShakes = 10;
	// The camera's x at rest, where every shake starts and ends, even one that starts during another.
	float originalCameraX;
	/// <summary>
	/// Seconds left on the current question; it counts down only while the guide layer is hidden,
	/// and the first expression appears only when this first countdown runs out.
	/// </summary>
	private float _time = BrainCruncherUtils.timePerQuestion;
	private static Color BUTTON_PRESS = new Color (0.16078432f, 0.67058825f, 0.6431373f);
	private static Color BUTTON_NORMAL = Color.white;
	private static Color BUTTON_DISABLE = new Color (0.4627451f, 0.44313726f, 0.44313726f);
	private static Color EXPRESSION_ERROR = new Color (0.7137255f, 0.0627451f, 0.0627451f);
	private static Color EXPRESSION_NORMAL = new Color (0.24313726f, 0.21568628f, 0.21568628f);
	// Use this for initialization
	void Start ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		originalCameraX = camera.transform.localPosition.x;
		result = BrainCruncherUtils.getStartValue();
		questionNo = 0;
		finished = false;
		resultShowed = false;
		wrongAttempts = 0;
		reviewString = "Start by " + result;
		// Both arrays must match buttons in length, because the input handlers index all three
		// with the same i.
		buttonPos = new Vector3[buttons.Length];
		isDisables = new bool[buttons.Length];
		for (int i = 0; i < buttons.Length; i++) {
			buttonPos[i] = buttons[i].transform.localPosition;
			isDisables[i] = false;
		}
		// Buttons 10 and 11 are the minus and decimal keys in onClickNumberButton; they start
		// disabled.
		disableButton(10);
		disableButton(11);

		// The seven AudioSource components are taken by position, so their order on the object
		// decides which sound each field plays; fewer than seven throws IndexOutOfRangeException.
		AudioSource[] sources = GetComponents<AudioSource> ();
		swipeAudio = sources [0];
		buttonClickAudio = sources [1];
		correctAudio = sources [2];
		failAudio = sources [3];
		showDialogAudio = sources [4];
		keyPressAudio = sources [5];
		showResultAudio = sources [6];

		updateGuideLayer ();
	}
		
	// Update is called once per frame
	void Update ()
	{
		// Escape first closes an open review box and only otherwise leaves for the option scene.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (reviewBox.activeSelf) {
				reviewBox.SetActive (false);
			} else {
				Application.LoadLevel (GameParams.OPTION_SCENE);
			}
			return;
		}

		// Each time _time reaches zero, either the chain advances (question number up, timer
		// reset) or, once GameParams.BRAIN_CHAIN_NUM questions have been asked, the bar is pinned
		// empty and the result layer is scheduled.
		if (!guideLayer.activeSelf) {
			if (_time > 0) {
				_time -= Time.deltaTime;
				updateRedBar ();
			} else {
				if (questionNo >= GameParams.BRAIN_CHAIN_NUM) {
					// _time may have dropped below zero by the last frame's delta, so it is
					// clamped to keep the bar width from going negative.
					_time = 0;
					updateRedBar ();
					// This branch runs every frame after the last question, so resultShowed lets
					// only one scheduling coroutine start.
					if (!resultShowed) {
						showResultLayer ();
					}
				} else {
					_time = BrainCruncherUtils.timePerQuestion;
					updateRedBar ();
					updateExpression ();
					updateQuestionText ();
				}
			}
		}

		if (Input.GetMouseButtonDown (0)) {
			// A press that misses every control leaves nothing selected for the release.
			selectedGameObject = null;
			// While the review box or the guide is open a press does nothing; the matching release
			// closes that overlay instead.
			if (reviewBox.activeSelf) {
				return;
			}
			if (guideLayer.activeSelf) {
				return;
			}
			Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(mousePosition, Vector2.zero);
			if(hits != null){
				// Because of the break after the inner loop, only the first hit with a collider is
				// examined; a disabled button, or once finished any button other than 13, 14 or
				// 15, gets no press.
				foreach (RaycastHit2D hit in hits){
					if(hit.collider != null){
						for (int i = 0; i < buttons.Length; i++) {
							if(hit.collider.gameObject == buttons[i]){
								if(finished && i != 13 && i != 14 && i != 15){
									continue;
								}
								if(!isDisables[i]){
									// The press is shown by nudging the button down and right and
									// tinting it; the release handler undoes both for every
									// button.
									hit.collider.gameObject.transform.Translate(new Vector3(0.35f, -0.35f, 0.0f));
									hit.collider.gameObject.GetComponent<Renderer>().material.SetColor("_Color", BUTTON_PRESS);
									selectedGameObject = buttons[i];
									break;
								}
							}
						}
						break;
					}
				}
			}
		}else if(Input.GetMouseButtonUp(0)){
			if (reviewBox.activeSelf) {
				reviewBox.SetActive (false);
				return;
			}
			// Hiding the guide also starts the first question's timer, since Update only counts
			// down while the guide is hidden.
			if (guideLayer.activeSelf) {
				GameParams.playSound (swipeAudio);
				guideLayer.SetActive (false);
				string text = "Start by " + result;
				expressionDesc.GetComponent<TextMesh> ().text = text;
				return;
			}
			// Every button returns to its saved position and to its enabled or disabled color
			// before the release is judged.
			for (int i = 0; i < buttons.Length; i++) {
				buttons[i].transform.localPosition = buttonPos[i];
				if(isDisables[i]){
					buttons[i].GetComponent<Renderer>().material.SetColor("_Color", BUTTON_DISABLE);
				}else{
					buttons[i].GetComponent<Renderer>().material.SetColor("_Color", BUTTON_NORMAL);
				}
			}
			Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(mousePosition, Vector2.zero);
			if(hits != null){
				foreach (RaycastHit2D hit in hits){
					if(hit.collider != null){
						for (int i = 0; i < buttons.Length; i++) {
							// A click fires only when the release lands on the same enabled button
							// the press selected, so dragging off a button cancels it.
							if(hit.collider.gameObject == buttons[i] && !isDisables[i] && selectedGameObject == buttons[i]){
								if(finished && i != 13 && i != 14 && i != 15){
									continue;
								}
								onClickNumberButton(i);
								break;
							}
						}
						break;
					}
				}
			}
		}
	}
		
	private void updateRedBar(){
		// Width is the remaining fraction of the question time times MAX_X_SCALE; for example,
		// with a quarter of the time left the bar is a quarter of its full width.
		redBar.transform.localScale = new Vector3((_time / BrainCruncherUtils.timePerQuestion) * BrainCruncherUtils.MAX_X_SCALE, redBar.transform.localScale.y, redBar.transform.localScale.z);
	}

	private void updateExpression(){
		GameParams.playSound (keyPressAudio);
		// questionNo goes up before the new expression is generated, so it counts expressions
		// shown, starting at 1.
		questionNo++;
		updateExpressionData ();
		updateExpressionUI ();
	}

	private void updateExpressionData(){
		// The operation is chosen from the current result before nextExpress uses it; data[0] is
		// the operand and data[1] the new running result, while the old result becomes number1.
		operation = BrainCruncherUtils.getOperation (result);
		float[] data = BrainCruncherUtils.nextExpress (result, operation);
		number1 = result;
		number2 = data [0];
		result = data [1];
	}

	private void updateExpressionUI(){
		// Builds the prompt: PLUS with number2 7 gives "Add 7", and the review gets "Add 7 = 12"
		// when the new result is 12; an operation outside the four cases leaves only the number.
		string str = string.Empty;
		switch (operation) {
		case ExpressionUtils.PLUS:
			str += "Add ";
			break;
		case ExpressionUtils.SUB:
			str += "Subtract ";
			break;
		case ExpressionUtils.MUL:
			str += "Multiply by ";
			break;
		case ExpressionUtils.DIV:
			str += "Divide by ";
			break;
		}
		str += string.Empty + number2;
		reviewString = reviewString + "\n" + str + " = " + result;
		expressionDesc.GetComponent<TextMesh> ().text = str;
		Debug.Log (result);
	}

	private void updateQuestionText(){
		// D2 pads to two digits, so question 3 of a 12-question chain shows 03/12.
		questionNoText.GetComponent<TextMesh> ().text = questionNo.ToString ("D2") + "/" + GameParams.BRAIN_CHAIN_NUM.ToString ("D2");
	}

	private void disableButton(int button){
		// The flag and the color are set together, so the release handler's repaint, which reads
		// isDisables, keeps the button looking disabled.
		isDisables [button] = true;
		buttons [button].GetComponent<Renderer> ().material.SetColor ("_Color", BUTTON_DISABLE);
	}

	private void enableButton(int button){
		isDisables [button] = false;
		buttons [button].GetComponent<Renderer> ().material.SetColor ("_Color", BUTTON_NORMAL);
	}

	private IEnumerator scheduleShowResultLayer() {
		// The result layer replaces the game layer two seconds after the final countdown ends.
		yield return new WaitForSeconds(2);
		GameParams.playSound (showResultAudio);
		gameLayer.SetActive (false);
		resultLayer.SetActive (true);
	}

	private void showResultLayer(){
		// Set before the coroutine starts, so Update, which reaches this call every frame after
		// the last question, starts only one.
		resultShowed = true;
		StartCoroutine (scheduleShowResultLayer ());
	}

	// Invoked when a button is clicked.
	private void onClickNumberButton(int button){
		// Index map: 13 reloads this scene, 14 goes to the menu and 15 opens the review, all
		// returning before the keypress sound; 12 clears the answer, 10 and 11 append a minus sign
		// and a point, and 0 to 9 append that digit.
		if (button == 13) {
			GameParams.playSound (buttonClickAudio);
			Application.LoadLevel (GameParams.BRAIN_CRUNCHER_SCENE);
			return;
		}
		if (button == 14) {
			GameParams.playSound (buttonClickAudio);
			Application.LoadLevel (GameParams.MENU_SCENE);
			return;
		}
		if (button == 15) {
			GameParams.playSound (buttonClickAudio);
			onReviewButtonClick ();
			return;
		}

		GameParams.playSound (keyPressAudio, 0.05f);

		if (button == 12) {
			answer = string.Empty;
			textAnswer.GetComponent<TextMesh> ().text = answer;
			return;
		}

		// Input stops at eight characters; later keys are ignored until the answer is cleared.
		if (answer.Length >= 8) {
			return;
		}

		if (button == 10) {
			answer += "-";
		} else if (button == 11) {
			answer += ".";
		} else {
			answer += string.Empty + button;
		}

		textAnswer.GetComponent<TextMesh> ().text = answer;

		// A failed parse leaves value at 0, which is then judged like any other typed value.
		float value;
		float.TryParse (answer, out value);
		// The answer is judged on every keystroke, but only once it can be complete: a non-integer
		// result waits until MathUtils.isFloat also holds for value, and an integer result waits
		// until value is in the same range (below 10, 10 to 99, or 100 and above). For result 42,
		// typing 4 gives no verdict and then 2 gives 42 and a win, while 5 then 1 gives 51 and a
		// wrong attempt.
		if (MathUtils.isFloat (result)) {
			if (MathUtils.isFloat (value)) {
				if (value == result) {
					validAnswer ();
				} else {
					invalidAnswer ();
				}
			}
		} else {
	        // integer
			if (result < 10) {
				if (value == result) {
					validAnswer();
				} else {
					invalidAnswer();
				}
			} else if (result < 100) {
				if (value >= 10 && value < 100) {
					if (value == result) {
						validAnswer();
					} else {
						invalidAnswer();
					}
				}
			} else {
				if (value >= 100) {
					if (value == result) {
						validAnswer();
					} else {
						invalidAnswer();
					}
				}
			}
		}
	}

	IEnumerator clearAnswerSchedule() {
		// The answer is emptied at once so the next key starts a new entry, while the display
		// keeps the typed number for 0.1 seconds before clearing.
		answer = string.Empty;
		yield return new WaitForSeconds(0.1f);
		textAnswer.GetComponent<TextMesh> ().text = answer;
	}

	private void validAnswer(){
		GameParams.playSound (correctAudio, 0.1f);
		StartCoroutine (clearAnswerSchedule ());
		// The result layer title is tinted to match the outcome: normal after a correct answer,
		// error red after a wrong one.
		resultLayerTitleText.GetComponent<TextMesh> ().color = EXPRESSION_NORMAL;
		finishGame(true);
	}

	private void invalidAnswer(){
		GameParams.playSound (failAudio);
		// Each wrong entry counts; the game ends as a loss only when the count reaches
		// BrainCruncherUtils.MAX_WRONG_ATTEMPTS, and until then the player can try again.
		wrongAttempts++;
		Handheld.Vibrate ();
		shake ();
		StartCoroutine (clearAnswerSchedule ());
		resultLayerTitleText.GetComponent<TextMesh> ().color = EXPRESSION_ERROR;
		if (wrongAttempts >= BrainCruncherUtils.MAX_WRONG_ATTEMPTS) {
			finishGame(false);
		}
	}

	private void finishGame(bool isWin){
		finished = true;
		initCompleteBox (isWin);
		showCompleteBox ();
	}

	private void initCompleteBox(bool isWin){
		// Only a loss rewrites the box's texts; a win shows whatever the completion box already
		// holds.
		if (!isWin) {
			completeText.GetComponent<TextMesh>().text = "Incorrect!";
			completeText.GetComponent<TextMesh>().color = EXPRESSION_ERROR;
			completeDesc1.GetComponent<TextMesh>().text = "Wrong answer. Please review";
			completeDesc2.GetComponent<TextMesh>().text = "the answers and try again.";
		}
	}

	private void showCompleteBox(){
		// The final answer is appended to the review before the box appears half a second later.
		updateReviewText ();
		StartCoroutine (scheduleShowCompleteBox ());
	}

	private IEnumerator scheduleShowCompleteBox() {
		yield return new WaitForSeconds(0.5f);
		GameParams.playSound(showDialogAudio);
		completeBox.SetActive (true);
	}

	private void onReviewButtonClick(){
		reviewBox.SetActive (true);
	}

	private void updateReviewText(){
		// Appends the final running result, so the review ends with the answer the player had to
		// reach.
		reviewString = reviewString + "\n\nFinal Answer = " + result;
		reviewText.GetComponent<TextMesh> ().text = reviewString;
	}

	private void updateGuideLayer(){
		modeText.GetComponent<TextMesh> ().text = GameParams.getModeText (GameParams.OPTION_MODE);
		string guideStr = "Completed 10 consecutive\ncalculations and give the final\nanswer.\n" +
			"The time for each calculation is 5s.";
		guideText.GetComponent<TextMesh> ().text = guideStr;
	}

	/// <summary>
	/// Moves the camera's x along a sine wave around the rest position; each time the phase passes
	/// 2π one cycle is done and the amplitude is multiplied by decreasePercentage. With shakeSpeed
	/// 150 a cycle lasts about 2π/150 ≈ 0.042 s, so ten cycles take roughly 0.42 s, with amplitudes
	/// 1, 0.5, 0.25 and so on down to about 0.002.
	/// </summary>
	private IEnumerator cameraShake() {
		float hitTime = Time.time;
		float originalPosition = originalCameraX;
		int shake = numberOfShakes;
		float shakeDistance = startingShakeDistance;
		while (shake > 0) {
			float timer = (Time.time - hitTime) * shakeSpeed;
			float x = originalPosition + Mathf.Sin (timer) * shakeDistance;
			camera.transform.localPosition = new Vector3 (x, camera.transform.localPosition.y, camera.transform.localPosition.z);
			
			if (timer > Mathf.PI * 2) {
				hitTime = Time.time;
				shakeDistance = shakeDistance * decreasePercentage;
				shake--;
			}
			// Yielding a plain value resumes the coroutine on the next frame.
			yield return Time.time;
		}
		// Puts the camera back exactly at its rest x once the shakes are done.
		camera.transform.localPosition = new Vector3(originalPosition, camera.transform.localPosition.y, camera.transform.localPosition.z);
	}

	private void shake(){
		StartCoroutine (cameraShake ());
	}
}
