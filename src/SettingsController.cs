/*
 * Runs a settings screen with a sound switch and a five-way choice of question count, both stored
 * in static GameParams fields. Update pairs a press with a release: the press nudges the touched
 * control's icon or checkbox and records it in selectedObj, and the release restores every cached
 * position and runs a handler only when released over that same control. The sound handler flips
 * GameParams.SOUND and calls updateSoundUI; each question handler writes one QUESTION_NUMBER
 * constant and calls updateQuestionUI. Escape and the back button both load the menu scene.
 */
using UnityEngine;

public class SettingsController : MonoBehaviour {
    public GameObject sound;
	public GameObject q10;
	public GameObject q20;
	public GameObject q30;
	public GameObject q40;
	public GameObject q50;
	public GameObject backbutton;
	public GameObject soundIcon;
	public GameObject q10Cb;
	public GameObject q20Cb;
	public GameObject q30Cb;
	public GameObject q40Cb;
	public GameObject q50Cb;
	public GameObject soundSt;
	public GameObject q10Bg;
	public GameObject q20Bg;
	public GameObject q30Bg;
	public GameObject q40Bg;
	public GameObject q50Bg;
	public Sprite checkedSprite;
	public Sprite uncheckedSprite;
	public Sprite soundOnSprite;
	public Sprite soundOffSprite;
	
	/// <summary>
	/// Cached in Start before any press shifts them; each release writes all seven back.
	/// </summary>
	private Vector3 backbuttonPos;
	private Vector3 soundIconPos;
	private Vector3 q10CbPos;
	private Vector3 q20CbPos;
	private Vector3 q30CbPos;
	private Vector3 q40CbPos;
	private Vector3 q50CbPos; 
	/// <summary>
	/// Holds the last pressed control and is reset only by the next press, so a release is compared
	/// against the press that began it.
	/// </summary>
	private GameObject selectedObj = null;
	
	/// <summary>
	/// Text colours for the ON and OFF label set in updateSoundUI.
	/// </summary>
	static Color SOUND_ON = new Color(0.1450980392f, 0.5725490196f, 0.5490196078f);
	static Color SOUND_OFF = new Color(0.1764705882f, 0.1607843137f, 0.1607843137f);
	
	private AudioSource buttonClickAudio;
    private AudioSource checkboxClickAudio;

	// Use this for initialization
	void Start () {
		// Keeps the screen awake while the settings are shown.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Get position of objects
        backbuttonPos = backbutton.transform.localPosition;
        soundIconPos = soundIcon.transform.localPosition;
        q10CbPos = q10Cb.transform.localPosition;
        q20CbPos = q20Cb.transform.localPosition;
        q30CbPos = q30Cb.transform.localPosition;
        q40CbPos = q40Cb.transform.localPosition;       
        q50CbPos = q50Cb.transform.localPosition;
    
        // Init AudioSource for sound
        AudioSource[] _sound = GetComponents<AudioSource>();
        // Relies on at least two AudioSource components on this GameObject, taken in component
        // order: index 0 clicks for the back button, index 1 for the sound switch and question
        // options.
        buttonClickAudio = _sound[0];
        checkboxClickAudio = _sound[1];
        
        // Both redraws run once, so the screen starts out matching settings kept in static fields
        // from earlier in the run.
        updateSoundUI();
        updateQuestionUI();
	}
	
	// Update is called once per frame
    void Update () {
    	// Back button
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel(GameParams.MENU_SCENE);
			
			return;
		}
		
		// Press on back, sound or a question option
		if (Input.GetMouseButtonDown(0)) {
			// A press that misses every control leaves nothing selected for the release.
			selectedObj = null;
			Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			// A zero-direction RaycastAll returns every 2D collider under the pointer; the checks
			// below run for each hit and return on the first match.
			RaycastHit2D[] allHits = Physics2D.RaycastAll(touchPos, Vector2.zero);
			foreach (RaycastHit2D hit in allHits) {
				if (hit.collider != null) {
					if (hit.collider.gameObject == backbutton) {
						// The back button moves itself half a unit right and down; the sound row
						// moves soundIcon and each question row moves its checkbox, not the
						// collider that was hit.
						hit.collider.gameObject.transform.Translate(0.5f, -0.5f, 0);
						selectedObj = backbutton;
						
						return;
					}
					
					if (hit.collider.gameObject == sound) {
						soundIcon.transform.Translate(0.5f, -0.5f, 0);
						selectedObj = sound;
						
						return;
					}
					
					if (hit.collider.gameObject == q10) {
						q10Cb.transform.Translate(0.5f, -0.5f, 0);
						selectedObj = q10;
	                	
	                	return;
	                }

	                if (hit.collider.gameObject == q20) {
						q20Cb.transform.Translate(0.5f, -0.5f, 0);
						selectedObj = q20;
	                	
	                	return;
	                }
	                
	                if (hit.collider.gameObject == q30) {
	                	q30Cb.transform.Translate(0.5f, -0.5f, 0);
	                	selectedObj = q30;
	                	
	                	return;
	                }
	                
	                if (hit.collider.gameObject == q40) {
	                	q40Cb.transform.Translate(0.5f, -0.5f, 0);
	                	selectedObj = q40;
	                	
	                	return;
	                }
	                
	                if (hit.collider.gameObject == q50) {
	                	q50Cb.transform.Translate(0.5f, -0.5f, 0);
	                	selectedObj = q50;
	                	
	                	return;
	                }
				}				
			}
		} else if (Input.GetMouseButtonUp(0)) {
			// Restored on every release, even one that began on empty space.
			backbutton.transform.localPosition = backbuttonPos;
            soundIcon.transform.localPosition = soundIconPos;            
            q10Cb.transform.localPosition = q10CbPos;
	        q20Cb.transform.localPosition = q20CbPos;
	        q30Cb.transform.localPosition = q30CbPos;     
	        q40Cb.transform.localPosition = q40CbPos;             
	        q50Cb.transform.localPosition = q50CbPos;             
	                           
			Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			RaycastHit2D[] allHits = Physics2D.RaycastAll(touchPos, Vector2.zero);
			foreach (RaycastHit2D hit in allHits) {
				if (hit.collider != null) {
					// Example: pressing q20 and releasing over q30 finds q30 under the pointer but
					// q20 in selectedObj, so no count is chosen.
					if (hit.collider.gameObject == backbutton && selectedObj == backbutton) {
						onBackClick();
						
						return;
					}				
				
					if (hit.collider.gameObject == sound && selectedObj == sound) {
						onSoundClick();
						return;
					}
			
					if (hit.collider.gameObject == q10 && selectedObj == q10) {
						onQ10Click();
						return;
					}
			
					if (hit.collider.gameObject == q20 && selectedObj == q20) {
						onQ20Click();
						return;
					}
			
					if (hit.collider.gameObject == q30 && selectedObj == q30) {
						onQ30Click();
						return;
					}
			
					if (hit.collider.gameObject == q40 && selectedObj == q40) {
						onQ40Click();
						return;
					}
			
					if (hit.collider.gameObject == q50 && selectedObj == q50) {
						onQ50Click();
						return;
					}
				}				
			}
		}
	}
	
	/// <summary>
	/// Same destination as Escape in Update, but with a click sound first.
	/// </summary>
	void onBackClick() {
		GameParams.playSound(buttonClickAudio);

		Application.LoadLevel(GameParams.MENU_SCENE);		
	}
	
	/// <summary>
	/// The click sound is started while SOUND still holds its old value; the flip comes after.
	/// </summary>
	void onSoundClick() {
		GameParams.playSound(checkboxClickAudio);
		
		GameParams.SOUND = !GameParams.SOUND;
				
		updateSoundUI();
	}
	
	/// <summary>
	/// Question handlers assign a constant rather than toggle, so choosing the current count again
	/// just repeats the same assignment and redraw.
	/// </summary>
	void onQ10Click() {
		GameParams.playSound(checkboxClickAudio);
		
		GameParams.QUESTION_NUMBER = GameParams.QUESTION_NUMBER_10;
				
		updateQuestionUI();
	}
	
	void onQ20Click() {
		GameParams.playSound(checkboxClickAudio);
		
		GameParams.QUESTION_NUMBER = GameParams.QUESTION_NUMBER_20;
				
		updateQuestionUI();
	}
	
	void onQ30Click() {
		GameParams.playSound(checkboxClickAudio);
		
		GameParams.QUESTION_NUMBER = GameParams.QUESTION_NUMBER_30;
				
		updateQuestionUI();
	}
	
	void onQ40Click() {
		GameParams.playSound(checkboxClickAudio);
		
		GameParams.QUESTION_NUMBER = GameParams.QUESTION_NUMBER_40;
				
		updateQuestionUI();
	}
	
	void onQ50Click() {
		GameParams.playSound(checkboxClickAudio);
		
		GameParams.QUESTION_NUMBER = GameParams.QUESTION_NUMBER_50;
				
		updateQuestionUI();
	}
	
	/// <summary>
	/// Sets icon sprite, label colour and label text from the one SOUND flag; with SOUND true the
	/// label reads ON in the SOUND_ON colour.
	/// </summary>
	void updateSoundUI() {
		if (GameParams.SOUND) {
			soundIcon.GetComponent<SpriteRenderer>().sprite = soundOnSprite;
			soundSt.GetComponent<TextMesh>().color = SOUND_ON;
			soundSt.GetComponent<TextMesh>().text = "ON";
		} else {
			soundIcon.GetComponent<SpriteRenderer>().sprite = soundOffSprite;
			soundSt.GetComponent<TextMesh>().color = SOUND_OFF;
			soundSt.GetComponent<TextMesh>().text = "OFF";
		}
	}
	
	/// <summary>
	/// Works like a radio group: each option is checked only when QUESTION_NUMBER equals its
	/// constant, so at most one shows checked when the five constants differ, and none does if
	/// QUESTION_NUMBER holds some other value.
	/// </summary>
	void updateQuestionUI() {
		if (GameParams.QUESTION_NUMBER == GameParams.QUESTION_NUMBER_10) {
			q10Bg.SetActive (true);
			q10Cb.GetComponent<SpriteRenderer>().sprite = checkedSprite;
		} else {
			q10Bg.SetActive (false);
			q10Cb.GetComponent<SpriteRenderer>().sprite = uncheckedSprite;			
		}
		
		if (GameParams.QUESTION_NUMBER == GameParams.QUESTION_NUMBER_20) {
			q20Bg.SetActive (true);
			q20Cb.GetComponent<SpriteRenderer>().sprite = checkedSprite;
		} else {
			q20Bg.SetActive (false);
			q20Cb.GetComponent<SpriteRenderer>().sprite = uncheckedSprite;
		}
		
		if (GameParams.QUESTION_NUMBER == GameParams.QUESTION_NUMBER_30) {
			q30Bg.SetActive (true);
			q30Cb.GetComponent<SpriteRenderer>().sprite = checkedSprite;
		} else {
			q30Bg.SetActive (false);
			q30Cb.GetComponent<SpriteRenderer>().sprite = uncheckedSprite;
		}

		if (GameParams.QUESTION_NUMBER == GameParams.QUESTION_NUMBER_40) {
			q40Bg.SetActive (true);
			q40Cb.GetComponent<SpriteRenderer>().sprite = checkedSprite;
		} else {
			q40Bg.SetActive (false);
			q40Cb.GetComponent<SpriteRenderer>().sprite = uncheckedSprite;
		}
		
		if (GameParams.QUESTION_NUMBER == GameParams.QUESTION_NUMBER_50) {
			q50Bg.SetActive (true);
			q50Cb.GetComponent<SpriteRenderer>().sprite = checkedSprite;
		} else {
			q50Bg.SetActive (false);
			q50Cb.GetComponent<SpriteRenderer>().sprite = uncheckedSprite;			
		}
	}
}
