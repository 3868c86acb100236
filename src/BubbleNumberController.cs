/*
 * Runs a falling-bubble arithmetic game: after a get-ready fade, bubbles spawn at intervals and
 * the player types numbers on an on-screen keypad to pop every bubble whose result matches. State
 * is shared through BubbleUtils statics that Start resets and that bubbles, this controller and
 * the level-up cut-in read or write: score, level, missCounter, the review text and the stop flag
 * that pauses spawning. A level rise clears the screen and hands control to the cut-in, which
 * restarts spawning. Reaching BubbleUtils.MAX_MISS_COUNTER misses shows the game-over box.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BubbleNumberController : MonoBehaviour {
	public GameObject getReadyText;
	public GameObject bubblePrefab;
	public GameObject levelUpPrefab;
	public GameObject answerText;
	public GameObject completeBox;
	public GameObject scoreText;
	public GameObject levelText;
	public GameObject reviewText;
	public GameObject gameOverScoreText;
	public GameObject gameOverBestText;
	public GameObject[] buttons;
	private Vector3[] buttonsPos;
	private GameObject selectedGameObject;
	private bool finished;
	private bool started;
	private ArrayList bubbleList;
	private string answer;
	private int score;
	private int level;
	private AudioSource bubbleDestroyAudio;
	private AudioSource showDialogAudio;
	private AudioSource buttonClickAudio;
	private AudioSource keyPressAudio;
	private static float getReadySpeed = 300.0f;
	private static Color BUTTON_PRESS = new Color (0.16078432f, 0.67058825f, 0.6431373f);
	private static Color BUTTON_NORMAL = Color.white;
	
	// Use this for initialization
	void Start () {
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		score = 0;
		level = 1;
		// Static fields outlive a scene load, so each new game has to reset them here.
		BubbleUtils.reviewStr = string.Empty;
		BubbleUtils.level = 1;
		BubbleUtils.score = 0;
		BubbleUtils.missCounter = 0;
		BubbleUtils.reviewAdded = 0;
		BubbleUtils.stop = false;
		finished = false;
		started = false;
		bubbleList = new ArrayList ();
		answer = string.Empty;
		buttonsPos = new Vector3[buttons.Length];
		for (int i = 0; i < buttons.Length; i++) {
			buttonsPos[i] = buttons[i].transform.localPosition;
		}

		// The four AudioSource components are assigned by their order on the object.
		AudioSource[] sources = GetComponents<AudioSource> ();
		bubbleDestroyAudio = sources [0];
		showDialogAudio = sources [1];
		buttonClickAudio = sources [2];
		keyPressAudio = sources [3];

		preStartGame ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel(GameParams.MENU_SCENE);
			return;
		}

		// Nothing but Escape reacts until the get-ready sequence sets started.
		if (!started) {
			return;
		}
		
		// gameOver runs every frame once the limit is reached; showGameOverBox checks completeBox,
		// so the sound, the best-score save and the box fill happen once.
		if (BubbleUtils.missCounter >= BubbleUtils.MAX_MISS_COUNTER) {
			gameOver ();
		}

		if (Input.GetMouseButtonDown (0)) {
			// A press that misses every control leaves nothing selected for the release.
			selectedGameObject = null;
			Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(mousePosition, Vector2.zero);
			if(hits != null){
				foreach (RaycastHit2D hit in hits){
					if(hit.collider != null){
						for (int i = 0; i < buttons.Length; i++) {
							if(hit.collider.gameObject == buttons[i]){
								// After game over only buttons 11 (restart) and 12 (menu) respond.
								if(finished && i != 11 && i != 12){
									continue;
								}
								hit.collider.gameObject.transform.Translate(new Vector3(0.35f, -0.35f, 0.0f));
								hit.collider.gameObject.GetComponent<Renderer>().material.SetColor("_Color", BUTTON_PRESS);
								selectedGameObject = buttons[i];
								break;
							}
						}
						break;
					}
				}
			}
		}else if(Input.GetMouseButtonUp(0)){
			for (int i = 0; i < buttons.Length; i++) {
				buttons[i].transform.localPosition = buttonsPos[i];
				buttons[i].GetComponent<Renderer>().material.SetColor("_Color", BUTTON_NORMAL);
			}
			Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(mousePosition, Vector2.zero);
			if(hits != null){
				foreach (RaycastHit2D hit in hits){
					if(hit.collider != null){
						for (int i = 0; i < buttons.Length; i++) {
							// The click fires only when the release hits the button that the press
							// selected.
							if(hit.collider.gameObject == buttons[i] && selectedGameObject == buttons[i]){
								if(finished && i != 11 && i != 12){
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
	
	// Invoked when a button is clicked.
	private void onClickNumberButton(int button){
		if (button == 11) {
			GameParams.playSound(buttonClickAudio);
			Application.LoadLevel (GameParams.BUBBLE_NUMBER_SCENE);
			return;
		}
		if (button == 12) {
			GameParams.playSound(buttonClickAudio);
			Application.LoadLevel (GameParams.MENU_SCENE);
			return;
		}
		
		GameParams.playSound(keyPressAudio, 0.05f);
		
		// Button 10 clears the answer; 0 to 9 append their digit.
		if (button == 10) {
			answer = string.Empty;
			answerText.GetComponent<TextMesh> ().text = answer;
			return;
		}

		// max 8 character
		if (answer.Length >= 8) {
			return;
		}

		answer += string.Empty + button;

		answerText.GetComponent<TextMesh> ().text = answer;

		int value;
		// Checked on every key, so a typed prefix pops any bubble matching it: with bubbles whose
		// results are 1 and 12, typing 1 pops the first at once and clears the entry.
		int.TryParse (answer, out value);
		checkValue (value);
	}

	private void gameOver(){
		finished = true;
		showGameOverBox ();
	}

	private void showGameOverBox(){
		if (!completeBox.activeSelf) {
			GameParams.playSound(showDialogAudio);
			// The best score is saved before the box is filled, so the best shown already includes
			// this game's score.
			updateBestScore ();
			initGameOverBox ();
			completeBox.SetActive (true);
		}
	}

	private void initGameOverBox(){
		// Review text
		string str = "REVIEW" + BubbleUtils.reviewStr;
		reviewText.GetComponent<TextMesh> ().text = str;
		// Score
		gameOverScoreText.GetComponent<TextMesh> ().text = string.Empty + score;
		// Best
		gameOverBestText.GetComponent<TextMesh> ().text = string.Empty + PlayerPrefs.GetInt (BubbleUtils.preference_key);
	}

	// Save best score to Preference
	private void updateBestScore(){
		string keyName = BubbleUtils.preference_key;
		// A first game always stores its score; later games store only a higher one.
		if (!PlayerPrefs.HasKey (keyName)) {
			PlayerPrefs.SetInt (keyName, score);
		} else {
			// has key
			int best = PlayerPrefs.GetInt(keyName);
			if(score > best){
				PlayerPrefs.SetInt (keyName, score);
			}
		}
	}

	private void updateScore(){
		// BubbleUtils.score is the running tally that checkValue increments; it is copied here for
		// display and for the best-score save.
		score = BubbleUtils.score;
		scoreText.GetComponent<TextMesh> ().text = "SCORE: " + score;
	}

	private void checkLevelUp(){
		// Update level after destroy a bubble
		BubbleUtils.updateLevel ();
		if (level < BubbleUtils.level) {
			updateLevel();
			// Setting stop ends the spawn loop; the remaining bubbles are destroyed without
			// counting as misses, and the level-up cut-in later clears stop and restarts spawning.
			BubbleUtils.stop = true;
			foreach (GameObject go in GameObject.FindGameObjectsWithTag("Bubble")){
				Destroy(go);
			}
			Instantiate (levelUpPrefab, levelUpPrefab.transform.position, levelUpPrefab.transform.rotation);
		}
	}

	private void updateLevel() {
		level = BubbleUtils.level;
		levelText.GetComponent<TextMesh> ().text = "LEVEL: " + level;
	}

	private IEnumerator getReadyTextSchedule() {
		float fadeSpeed = 1.0f;
		yield return new WaitForSeconds (2.0F);
		// Lerps toward transparent at a rate that grows 5% per frame, so the fade speeds up; it
		// ends once alpha is at or below 0.1.
		while (getReadyText.GetComponent<TextMesh> ().color.a > 0.1f) {
			getReadyText.GetComponent<TextMesh> ().color = Color.Lerp (getReadyText.GetComponent<TextMesh> ().color, Color.clear, fadeSpeed * Time.deltaTime);
			fadeSpeed *= 1.05f;
			yield return Time.deltaTime;
		}
		Destroy (getReadyText);
		scoreText.SetActive (true);
		levelText.SetActive (true);
		// Play starts only after the text is gone and one more second has passed.
		yield return new WaitForSeconds (1.0f);
		started = true;
		startSpawnBubble ();
	}

	private void preStartGame(){
		StartCoroutine (getReadyTextSchedule ());
	}

	private IEnumerator bubbleSpawnSchedule() {
		// The condition is checked after each wait, so a stop or game over during the wait
		// prevents the next bubble; resuming needs a new call to startSpawnBubble.
		while (!finished && !BubbleUtils.stop) {
			Vector3 pos = new Vector3(BubbleUtils.getRandomX(), BubbleUtils.MAX_POS_Y, 0);
			Instantiate (bubblePrefab, pos, bubblePrefab.transform.rotation);
			yield return new WaitForSeconds (BubbleUtils.getWaitSpawnTime());
		}
	}

	public void startSpawnBubble(){
		StartCoroutine (bubbleSpawnSchedule ());
	}

	// Compare the answer with list of bubbleList
	private void checkValue(int value){
		// Every bubble still tagged Bubble whose result equals the typed value pops, so two
		// bubbles with the same result both score.
		GameObject[] arrObjs = GameObject.FindGameObjectsWithTag("Bubble");
		bool hasResult = false;
		foreach (GameObject go in arrObjs){
			BubbleController bc = go.GetComponent<BubbleController>();
			if(value == bc.getResult()){
				hasResult = true;
				BubbleUtils.score++;
				updateScore();
				// checkLevelUp may destroy all tagged bubbles, this one included, before its
				// shrink starts; the null checks in destroySchedule cover that.
				checkLevelUp();
				GameParams.playSound(bubbleDestroyAudio);
				// A popping bubble leaves the Bubble tag, so a second tap of its result cannot score
				// it again.
				go.tag = "Untagged";
				StartCoroutine(destroySchedule(go));
			}
		}
		if (hasResult) {
			clearAnswer();
		}
	}

	IEnumerator clearAnswerSchedule() {
		// The answer is emptied at once so the next key starts fresh, while the display clears 0.1
		// s later.
		answer = string.Empty;
		yield return new WaitForSeconds (0.1f);
		answerText.GetComponent<TextMesh> ().text = answer;
	}

	// Remove answer text after have valid one
	private void clearAnswer(){
		StartCoroutine (clearAnswerSchedule ());
	}

	IEnumerator destroySchedule(GameObject go){
		// Shrinks by 20 units of scale per second, so from scale 1 it passes 0.1 in about 0.045 s;
		// the null checks end the loop if the bubble is destroyed elsewhere meanwhile.
		float speed = 20f;
		while (go != null && go.transform.localScale.x > 0.1f) {
			float scale = go.transform.localScale.x - Time.deltaTime * speed;
			go.transform.localScale = new Vector3(scale, scale, 1);
			yield return Time.deltaTime;
		}
		if (go != null) {
			Destroy (go);
		}
	}
}
