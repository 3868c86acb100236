/*
 * Runs the main menu. Start records the resting local position of each of the nine buttons. In
 * Update, a press nudges the first object under the pointer and remembers it in selectedObj. A
 * release puts every button back and runs the action for the tagged button under the pointer, but
 * only if that same button was the one pressed. Each action plays the click sound; the six
 * game-mode actions also store a mode in GameParams.TYPE_MODE before loading the next scene.
 * Escape quits the application.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {
	public GameObject setup;
	public GameObject otherGame;
	public GameObject rate;
	public GameObject additionAndSubtraction;
	public GameObject multiplicationAndDivision;
	public GameObject feelClever;
	public GameObject brainCruncher;
	public GameObject plusNumber;
	public GameObject bubbleNumber;
	
	/// <summary>
	/// Resting local positions captured in Start. The release branch of Update copies these back,
	/// which undoes the press offset without tracking which object moved.
	/// </summary>
	private Vector3 setupPos;
	private Vector3 otherGamePos;
	private Vector3 ratePos;
	private Vector3 additionAndSubtractionPos;
	private Vector3 multiplicationAndDivisionPos;
	private Vector3 feelCleverPos;
	private Vector3 brainCruncherPos;
	private Vector3 plusNumberPos;
	private Vector3 bubbleNumberPos;
	
	/// <summary>
	/// Object whose collider was first hit on the last press. A release fires an action only when
	/// this equals the button under the pointer, so pressing one button and releasing over another
	/// does nothing.
	/// </summary>
	private GameObject selectedObj;
	
	private AudioSource buttonClickAudio;
	
	// Use this for initialization
	void Start () {
		// Keeps the device screen from dimming while the menu is shown.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// These must be read before any press is handled, because every release restores buttons
		// from them.
		setupPos = setup.transform.localPosition;
		otherGamePos = otherGame.transform.localPosition;
		ratePos = rate.transform.localPosition;
		
		additionAndSubtractionPos = additionAndSubtraction.transform.localPosition;
		multiplicationAndDivisionPos = multiplicationAndDivision.transform.localPosition;
		feelCleverPos = feelClever.transform.localPosition;
		brainCruncherPos = brainCruncher.transform.localPosition;
		plusNumberPos = plusNumber.transform.localPosition;
		bubbleNumberPos = bubbleNumber.transform.localPosition;
		
		// The one AudioSource on this object, handed to GameParams.playSound by every click
		// handler.
		this.buttonClickAudio = this.GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
			return;
		}
		
		if (Input.GetMouseButtonDown(0)){	
			// A press that misses every control leaves nothing selected for the release.
			selectedObj = null;
			Vector3 touchObject = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// A cast with a zero direction tests only the pointer's point. The loop acts on the
			// first entry that has a collider.
			RaycastHit2D[] rayhit = Physics2D.RaycastAll(touchObject, Vector2.zero);// hit everything
			foreach(RaycastHit2D hit in rayhit){
				if(hit.collider!=null){
					// Shifts the pressed object by (0.5, -0.5) so it looks pushed in. The release
					// branch resets it from the saved positions rather than translating back.
					hit.collider.gameObject.transform.Translate(0.5f, -0.5f, 0);
					selectedObj = hit.collider.gameObject;
					return;
				}
			}
		}
		else if(Input.GetMouseButtonUp(0)){
			
			// All nine buttons are restored on every release, whatever was pressed.
			setup.transform.localPosition = setupPos;
			otherGame.transform.localPosition = otherGamePos;
			rate.transform.localPosition = ratePos;
			
			additionAndSubtraction.transform.localPosition = additionAndSubtractionPos;
			multiplicationAndDivision.transform.localPosition = multiplicationAndDivisionPos;
			feelClever.transform.localPosition = feelCleverPos;
			brainCruncher.transform.localPosition = brainCruncherPos;
			plusNumber.transform.localPosition = plusNumberPos;
			bubbleNumber.transform.localPosition = bubbleNumberPos;
			
			Vector3 subtouchObject = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] subrayhit = Physics2D.RaycastAll(subtouchObject, Vector2.zero);// hit everything
			foreach(RaycastHit2D subhit in subrayhit){
				if(subhit.collider!=null){
					// Each branch needs two things to match: the tag of the object under the
					// release point, and the pressed object. For example, pressing Rate and
					// releasing over Setup matches no branch, so no scene loads. An unmatched hit
					// lets the loop go on to the next hit.
					if("SetupButton" == subhit.collider.gameObject.tag && selectedObj == setup){
						onSetupClick();
						return;
					} else if("OtherGameButton" == subhit.collider.gameObject.tag && selectedObj == otherGame){
						onOtherGameClick();
						return;
					} else if("RateButton" == subhit.collider.gameObject.tag && selectedObj == rate){
						onRateClick();
						return;
					} else if("AdditionAndSubtraction" == subhit.collider.gameObject.tag && selectedObj == additionAndSubtraction){
						onAdditionSubtractionClick();
						return;
					} else if("MultiplicationAndDivision" == subhit.collider.gameObject.tag && selectedObj == multiplicationAndDivision){
						onMultiplicationDivisionClick();
						return;
					} else if("FeelingClever" == subhit.collider.gameObject.tag && selectedObj == feelClever){
						onFeelingCleverClick();
						return;
					} else if("BrainCruncher" == subhit.collider.gameObject.tag && selectedObj == brainCruncher){
						onBrainCruncherClick();
						return;
					} else if("PlusNumber" == subhit.collider.gameObject.tag && selectedObj == plusNumber){
						onPlusNumberClick();
						return;
					} else if("BubbleNumber" == subhit.collider.gameObject.tag && selectedObj == bubbleNumber){
						onBubbleNumberClick();
						return;
					}
				}
			}
		}
	}
	
	private void onSetupClick (){
		GameParams.playSound (buttonClickAudio);
		Application.LoadLevel(GameParams.SETTINGS_SCENE);
	}
	
	private void onOtherGameClick (){
		GameParams.playSound (buttonClickAudio);
		RateUtils.OtherGames ();
	}
	
	private void onRateClick (){
		GameParams.playSound (buttonClickAudio);
		RateUtils.Rate ();
	}
	
	private void onAdditionSubtractionClick(){
		GameParams.playSound (buttonClickAudio);
		
		// TYPE_MODE is read by later scenes; each of the six mode buttons sets its own mode.
		GameParams.TYPE_MODE = GameParams.ADDITION_AND_SUBTRACTION;
		// The four arithmetic modes share OPTION_SCENE and differ only by TYPE_MODE. Plus Number
		// and Bubble Number load their own scenes.
		Application.LoadLevel(GameParams.OPTION_SCENE);
	}
	
	private void onMultiplicationDivisionClick(){
		GameParams.playSound (buttonClickAudio);
		
		GameParams.TYPE_MODE = GameParams.MULTIPLICATION_AND_DIVISION;
		Application.LoadLevel(GameParams.OPTION_SCENE);
	}
	
	private void onFeelingCleverClick(){
		GameParams.playSound (buttonClickAudio);
		
		GameParams.TYPE_MODE = GameParams.ALL_OPERATION;
		Application.LoadLevel(GameParams.OPTION_SCENE);
	}
	
	private void onBrainCruncherClick(){
		GameParams.playSound (buttonClickAudio);
		
		GameParams.TYPE_MODE = GameParams.BRAIN_CRUNCHER;
		Application.LoadLevel(GameParams.OPTION_SCENE);
	}
	
	private void onPlusNumberClick(){
		GameParams.playSound (buttonClickAudio);
		
		GameParams.TYPE_MODE = GameParams.PLUS_NUMBER;
		Application.LoadLevel(GameParams.PLUS_NUMBER_OPTIONS_SCENE);
	}
	
	private void onBubbleNumberClick(){
		GameParams.playSound (buttonClickAudio);
		
		GameParams.TYPE_MODE = GameParams.BUBBLE_NUMBER;
		Application.LoadLevel(GameParams.BUBBLE_NUMBER_SCENE);
	}
}
