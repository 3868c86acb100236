/*
 * Runs a difficulty-options screen: four checkbox rows set GameParams.OPTION_MODE, a start button
 * loads a scene chosen by GameParams.TYPE_MODE, and Escape returns to the menu scene. Start caches
 * the rest positions of the start button and the four checkboxes, takes two AudioSources, and
 * draws the title and the checkbox state. Update treats a click as a press followed by a release
 * on the same control. The press nudges the matching visual and records the control in
 * selectedObj. The release restores every cached position, then fires the handler only if it lands
 * on the recorded control. Each difficulty handler writes the shared mode and redraws all four
 * rows through updateUI.
 */
using UnityEngine;

public class OptionController : MonoBehaviour {
	
	/// <summary>
	/// Clickable hit areas. Pressing one of the four difficulty rows moves its checkbox object, not
	/// the row itself.
	/// </summary>
	public GameObject veryEasy;
	public GameObject easy;
	public GameObject medium;
	public GameObject hard;
	public GameObject start;
	public GameObject veryEasyCb;
	public GameObject easyCb;
	public GameObject mediumCb;
	public GameObject hardCb;
	/// <summary>
	/// Highlight backgrounds; updateUI shows only the one matching the current mode.
	/// </summary>
	public GameObject veryEasyBg;
	public GameObject easyBg;
	public GameObject mediumBg;
	public GameObject hardBg;
	public GameObject title1;
	public GameObject title2;
	public GameObject title3;
	public Sprite checkedSprite;
	public Sprite uncheckedSprite;

	/// <summary>
	/// Rest positions captured in Start so the release can undo the press nudge.
	/// </summary>
	private Vector3 startPos;
	private Vector3 veryEasyCbPos;
	private Vector3 easyCbPos;
	private Vector3 mediumCbPos;
	private Vector3 hardCbPos;
	/// <summary>
	/// Control that received the latest press. A release fires only on this same control, so
	/// dragging from one control onto another does nothing.
	/// </summary>
	private GameObject selectedObj;
	
	private AudioSource buttonClickAudio;
	private AudioSource checkboxClickAudio;
	
	// Use this for initialization
	void Start () {
		
		// Keeps the device screen from dimming while this screen is open.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		selectedObj = null;
		
		startPos = start.transform.localPosition;
		veryEasyCbPos = veryEasyCb.transform.localPosition;
		easyCbPos = easyCb.transform.localPosition;
		mediumCbPos = mediumCb.transform.localPosition;
		hardCbPos = hardCb.transform.localPosition;
		
		// Needs at least two AudioSource components on this object, in this order: index 0 for the
		// start button, index 1 for the checkboxes. Fewer throws IndexOutOfRangeException.
		AudioSource[] audio = GetComponents<AudioSource>();
		buttonClickAudio = audio[0];
		checkboxClickAudio = audio[1];
		
		// Draws both from the values already held in GameParams, so the previously chosen
		// difficulty shows as checked on arrival.
		updateTitle();
		updateUI();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// Returning here skips click handling for this frame.
			Application.LoadLevel(GameParams.MENU_SCENE);
			return;
		}

		if (Input.GetMouseButtonDown(0)) {
			// A press that misses every control leaves nothing selected for the release.
			selectedObj = null;
			// A zero-direction RaycastAll returns the 2D colliders that contain the touched point.
			// The first hit that matches a control wins, and hits on other colliders are skipped.
			Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(point ,Vector2.zero);
			foreach(RaycastHit2D hit in hits) {
				if (hit.collider != null) {
					if (hit.collider.gameObject == start) {
						// Moves the button half a unit right and down for a pressed look; the
						// release puts startPos back.
						hit.collider.gameObject.transform.Translate(0.5f, -0.5f, 0);
						selectedObj = start;
						return;
					}else if (hit.collider.gameObject == veryEasy) {
						veryEasyCb.transform.Translate(0.5f, -0.5f, 0);
						selectedObj = veryEasy;
						return;
					}else if (hit.collider.gameObject == easy) {
						easyCb.transform.Translate(0.5f, -0.5f, 0);
						selectedObj = easy;
						return;
					}else if (hit.collider.gameObject == medium) {
						mediumCb.transform.Translate(0.5f, -0.5f, 0);
						selectedObj = medium;
						return;
					}else if (hit.collider.gameObject == hard) {
						hardCb.transform.Translate(0.5f, -0.5f, 0);
						selectedObj = hard;
						return;
					}
				}
			}
		}else if (Input.GetMouseButtonUp(0)) {
			// Positions are restored before the hit test, so the pressed look is undone even when
			// the release misses every control.
			start.transform.localPosition = startPos;
			veryEasyCb.transform.localPosition = veryEasyCbPos;
			easyCb.transform.localPosition = easyCbPos;
			mediumCb.transform.localPosition = mediumCbPos;
			hardCb.transform.localPosition = hardCbPos;
			Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(point ,Vector2.zero);
			foreach(RaycastHit2D hit in hits) {
				if (hit.collider != null) {
					if (hit.collider.gameObject == start && selectedObj == start) {
						onStartClick();
						return;
					}else if (hit.collider.gameObject == veryEasy && selectedObj == veryEasy) {
						onVeryEasyClick();
						return;
					}else if (hit.collider.gameObject == easy && selectedObj == easy) {
						onEasyClick();
						return;
					}else if (hit.collider.gameObject == medium && selectedObj == medium) {
						onMediumClick();
						return;
					}else if (hit.collider.gameObject == hard && selectedObj == hard) {
						onHardClick();
						return;
					}
				}
			}
		}
	}
	
	private void onStartClick() {
		GameParams.playSound(buttonClickAudio);
		// A TYPE_MODE matching none of the four cases loads nothing, though the click sound still
		// plays.
		switch (GameParams.TYPE_MODE) {
		case GameParams.ADDITION_AND_SUBTRACTION:
		case GameParams.MULTIPLICATION_AND_DIVISION:
		case GameParams.ALL_OPERATION:
			Application.LoadLevel(GameParams.OPERATION_TRAINING_SCENE);
			break;
		case GameParams.BRAIN_CRUNCHER:
			Application.LoadLevel(GameParams.BRAIN_CRUNCHER_SCENE);
			break;
		}
	}
	
	private void onVeryEasyClick() {
		GameParams.playSound(checkboxClickAudio);
		GameParams.OPTION_MODE = GameParams.VERY_EASY;
		updateUI();
	}
	
	private void onEasyClick() {
		GameParams.playSound(checkboxClickAudio);
		GameParams.OPTION_MODE = GameParams.EASY;
		updateUI();
	}
	
	private void onMediumClick() {
		GameParams.playSound(checkboxClickAudio);
		GameParams.OPTION_MODE = GameParams.MEDIUM;
		updateUI();
	}
	
	private void onHardClick() {
		GameParams.playSound(checkboxClickAudio);
		GameParams.OPTION_MODE = GameParams.HARD;
		updateUI();
	}
	
	private void updateUI() {
		
		// Each row is compared on its own against OPTION_MODE, so at most one row is checked. If
		// the mode matches none of the four, every row is unchecked.
		if (GameParams.OPTION_MODE == GameParams.VERY_EASY) {
			veryEasyBg.SetActive(true);
			veryEasyCb.GetComponent<SpriteRenderer>().sprite = checkedSprite;
		}else {
			veryEasyBg.SetActive(false);
			veryEasyCb.GetComponent<SpriteRenderer>().sprite = uncheckedSprite;
		}
		
		if (GameParams.OPTION_MODE == GameParams.EASY) {
			easyBg.SetActive(true);
			easyCb.GetComponent<SpriteRenderer>().sprite = checkedSprite;
		}else {
			easyBg.SetActive(false);
			easyCb.GetComponent<SpriteRenderer>().sprite = uncheckedSprite;
		}
		
		if (GameParams.OPTION_MODE == GameParams.MEDIUM) {
			mediumBg.SetActive(true);
			mediumCb.GetComponent<SpriteRenderer>().sprite = checkedSprite;
		}else {
			mediumBg.SetActive(false);
			mediumCb.GetComponent<SpriteRenderer>().sprite = uncheckedSprite;
		}
		
		if (GameParams.OPTION_MODE == GameParams.HARD) {
			hardBg.SetActive(true);
			hardCb.GetComponent<SpriteRenderer>().sprite = checkedSprite;
		}else {
			hardBg.SetActive(false);
			hardCb.GetComponent<SpriteRenderer>().sprite = uncheckedSprite;
		}
		
	}
	
	private void updateTitle() {
		// Fills three TextMesh lines. An unmatched TYPE_MODE leaves the texts as they were placed
		// in the scene.
		switch (GameParams.TYPE_MODE) {
		case GameParams.ADDITION_AND_SUBTRACTION:
			title1.GetComponent<TextMesh>().text = "Addition &";
			title2.GetComponent<TextMesh>().text = "Subtraction";
			title3.GetComponent<TextMesh>().text = "";
			break;
		case GameParams.MULTIPLICATION_AND_DIVISION:
			title1.GetComponent<TextMesh>().text = "Multiplication";
			title2.GetComponent<TextMesh>().text = "& Division";
			title3.GetComponent<TextMesh>().text = "";
			break;
		case GameParams.ALL_OPERATION:
			title1.GetComponent<TextMesh>().text = "Mental";
			title2.GetComponent<TextMesh>().text = "Arithmetic";
			title3.GetComponent<TextMesh>().text = "";
			break;
		case GameParams.BRAIN_CRUNCHER:
			title1.GetComponent<TextMesh>().text = "The";
			title2.GetComponent<TextMesh>().text = "Mathematical";
			title3.GetComponent<TextMesh>().text = "Brain";
			break;
		}
	}
}
