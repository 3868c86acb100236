/*
 * Runs an options screen where the player switches six static flags in PlusNumberUtils on and off
 * before starting a round. Update turns a press and a release into a click: the press nudges the
 * touched control's visual and records it in selectedObj, and the release puts every visual back
 * and fires a handler only if it lands on that same control. Each option handler plays a click
 * sound, flips its flag and calls updateUI, which redraws every checkbox and greys out and
 * disables the start button when no option but limited_time is on. Escape returns to the menu
 * scene.
 */
using UnityEngine;

public class PlusNumberOptionsController : MonoBehaviour {
    public GameObject limitedTime;
	public GameObject addSub;
	public GameObject mulDiv;
	public GameObject mixOpe;
	public GameObject greSma;
	public GameObject fraEql;
	public GameObject startButton;
	public GameObject limitedTimeCb;
	public GameObject addSubCb;
	public GameObject mulDivCb;
	public GameObject mixOpeCb;
	public GameObject greSmaCb;
	public GameObject fraEqlCb;
	public GameObject limitedTimeBg;
	public GameObject addSubBg;
	public GameObject mulDivBg;
	public GameObject mixOpeBg;
	public GameObject greSmaBg;
	public GameObject fraEqlBg;
	public Sprite checkedSprite;
	public Sprite uncheckedSprite;
	
	/// <summary>
	/// Resting positions cached in Start before any press moves the visuals; every release snaps
	/// them back to these.
	/// </summary>
	private Vector3 limitedTimeCbPos;
	private Vector3 addSubCbPos;
	private Vector3 mulDivCbPos;
	private Vector3 mixOpeCbPos;
	private Vector3 greSmaCbPos;
	private Vector3 fraEqlCbPos;
	private Vector3 startButtonPos;
	/// <summary>
	/// Not cleared on release, so it keeps the last pressed control until the next press resets it.
	/// </summary>
	private GameObject selectedObj = null;
	
	static Color BUTTON_NORMAL = Color.white;
	static Color BUTTON_DISABLE = new Color(0.462745098f, 0.443137255f, 0.443137255f);
	
    private AudioSource buttonClickAudio;
    private AudioSource checkboxClickAudio;
    
	// Use this for initialization
	void Start () {
		// Keeps the device screen from dimming or locking while this scene runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		startButtonPos = startButton.transform.localPosition;
        limitedTimeCbPos = limitedTimeCb.transform.localPosition;
        addSubCbPos = addSubCb.transform.localPosition;
        mulDivCbPos = mulDivCb.transform.localPosition;     
        mixOpeCbPos = mixOpeCb.transform.localPosition;        
        greSmaCbPos = greSmaCb.transform.localPosition;       
        fraEqlCbPos = fraEqlCb.transform.localPosition;
    
        // Init AudioSource for sound
        AudioSource[] _sound = GetComponents<AudioSource>();
        // Needs at least two AudioSource components on this GameObject, taken in component order:
        // the first for the start button click, the second for checkbox clicks.
        buttonClickAudio = _sound[0];
        checkboxClickAudio = _sound[1];
        
        // Draws the flags as they already stand; being static, they keep values set on an earlier
        // visit within the same run.
        updateUI();
	}
	
	// Update is called once per frame
    void Update () {
    	// Back button
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel(GameParams.MENU_SCENE);
			
			return;
		}
		
		// Press on start or an option
		if (Input.GetMouseButtonDown(0)) {
			// A press that misses every control leaves nothing selected for the release.
			selectedObj = null;
			// Converts the pointer to world space; RaycastAll with a zero direction then returns
			// every 2D collider lying under that point.
			Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			RaycastHit2D[] allHits = Physics2D.RaycastAll(touchPos, Vector2.zero);
			// The checks run in a fixed order for each hit and the first match returns, so a
			// single press selects at most one control.
			foreach (RaycastHit2D hit in allHits) {
				if (hit.collider != null) {
					if (hit.collider.gameObject == startButton) {
						// The start button itself shifts half a unit right and down in its own
						// space, while each option shifts its checkbox rather than the row
						// collider that was hit.
						hit.collider.gameObject.transform.Translate(0.5f, -0.5f, 0);
						selectedObj = startButton;
						
						return;
					}
					
					if (hit.collider.gameObject == limitedTime) {
						limitedTimeCb.transform.Translate(0.5f, -0.5f, 0);
						selectedObj = limitedTime;
	                	return;
	                }

	                if (hit.collider.gameObject == addSub) {
						addSubCb.transform.Translate(0.5f, -0.5f, 0);
						selectedObj = addSub;
	                	return;
	                }
	                
	                if (hit.collider.gameObject == mulDiv) {
	                	mulDivCb.transform.Translate(0.5f, -0.5f, 0);
	                	selectedObj = mulDiv;
	                	return;
	                }
	                
	                if (hit.collider.gameObject == mixOpe) {
	                	mixOpeCb.transform.Translate(0.5f, -0.5f, 0);
	                	selectedObj = mixOpe;
	                	return;
	                }
	                
	                if (hit.collider.gameObject == greSma) {
	                	greSmaCb.transform.Translate(0.5f, -0.5f, 0);
	                	selectedObj = greSma;
	                	return;
	                }
	                
	                if (hit.collider.gameObject == fraEql) {
	                	fraEqlCb.transform.Translate(0.5f, -0.5f, 0);
	                	selectedObj = fraEql;
	                	return;
	                }
				}				
			}
		} else if (Input.GetMouseButtonUp(0)) {
			// Every cached visual is restored on any release, even when the press hit nothing, so
			// no control stays shifted.
			startButton.transform.localPosition = startButtonPos;
            
			limitedTimeCb.transform.localPosition = limitedTimeCbPos;
	        addSubCb.transform.localPosition = addSubCbPos;
	        mulDivCb.transform.localPosition = mulDivCbPos;     	     
	        mixOpeCb.transform.localPosition = mixOpeCbPos;             
	        greSmaCb.transform.localPosition = greSmaCbPos;             
	        fraEqlCb.transform.localPosition = fraEqlCbPos;
                           
			Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			RaycastHit2D[] allHits = Physics2D.RaycastAll(touchPos, Vector2.zero);
			foreach (RaycastHit2D hit in allHits) {
				if (hit.collider != null) {
					// Example: pressing addSub and releasing over mulDiv finds mulDiv under the
					// pointer but addSub in selectedObj, so neither handler runs.
					if (hit.collider.gameObject == startButton && selectedObj == startButton) {
						onStartClick();
						
						return;
					}				
				
					if (hit.collider.gameObject == limitedTime && selectedObj == limitedTime) {
						onLimitedTimeClick();
						return;
					}
			
					if (hit.collider.gameObject == addSub && selectedObj == addSub) {
						onAddSubClick();
						return;
					}
			
					if (hit.collider.gameObject == mulDiv && selectedObj == mulDiv) {
						onMulDivClick();
						return;
					}
			
					if (hit.collider.gameObject == mixOpe && selectedObj == mixOpe) {
						onMixOpeClick();
						return;
					}
			
					if (hit.collider.gameObject == greSma && selectedObj == greSma) {
						onGreSmaClick();
						return;
					}
			
					if (hit.collider.gameObject == fraEql && selectedObj == fraEql) {
						onFraEqlClick();
						return;
					}
				}				
			}
		}
	}
	
	/// <summary>
	/// The button sound is started before the scene change to PLUS_NUMBER_SCENE is requested.
	/// </summary>
	void onStartClick() {
		GameParams.playSound(buttonClickAudio);
		
 		Application.LoadLevel(GameParams.PLUS_NUMBER_SCENE);		
	}
	
	/// <summary>
	/// Each toggle handler follows the same three steps; updateUI has to come after the flip so the
	/// checkbox and start button show the new value.
	/// </summary>
	void onLimitedTimeClick() {
		GameParams.playSound(checkboxClickAudio);
		
		PlusNumberUtils.limited_time = !PlusNumberUtils.limited_time;
				
		updateUI();
	}
	
	void onAddSubClick() {
		GameParams.playSound(checkboxClickAudio);
		
		PlusNumberUtils.addition_subtraction = !PlusNumberUtils.addition_subtraction;
				
		updateUI();
	}
	
	void onMulDivClick() {
		GameParams.playSound(checkboxClickAudio);
		
		PlusNumberUtils.multiplication_division = !PlusNumberUtils.multiplication_division;
				
		updateUI();
	}
	
	void onMixOpeClick() {
		GameParams.playSound(checkboxClickAudio);
		
		PlusNumberUtils.mixed_operations = !PlusNumberUtils.mixed_operations;
				
		updateUI();
	}
	
	void onGreSmaClick() {
		GameParams.playSound(checkboxClickAudio);
		
		PlusNumberUtils.greatest_smallest = !PlusNumberUtils.greatest_smallest;
				
		updateUI();
	}
	
	void onFraEqlClick() {
		GameParams.playSound(checkboxClickAudio);
		
		PlusNumberUtils.fractions_equality = !PlusNumberUtils.fractions_equality;
				
		updateUI();
	}
		
	/// <summary>
	/// Sets each option's checkbox sprite and shows its Bg object when its flag is true. allDisable
	/// stays true only when none of the five operation flags is set; limited_time is drawn but not
	/// counted, so with only limited_time on the start button still turns grey.
	/// </summary>
	void updateUI() {
		bool allDisable = true;
		
		if (PlusNumberUtils.limited_time) {
			limitedTimeBg.SetActive (true);
			limitedTimeCb.GetComponent<SpriteRenderer>().sprite = checkedSprite;
		} else {
			limitedTimeBg.SetActive (false);
			limitedTimeCb.GetComponent<SpriteRenderer>().sprite = uncheckedSprite;
		}
		
		if (PlusNumberUtils.addition_subtraction) {
			allDisable = false;
			addSubBg.SetActive (true);
			addSubCb.GetComponent<SpriteRenderer>().sprite = checkedSprite;
		} else {
			addSubBg.SetActive (false);
			addSubCb.GetComponent<SpriteRenderer>().sprite = uncheckedSprite;
		}
				
		if (PlusNumberUtils.multiplication_division) {
			allDisable = false;
			mulDivBg.SetActive (true);
			mulDivCb.GetComponent<SpriteRenderer>().sprite = checkedSprite;
		} else {
			mulDivBg.SetActive (false);
			mulDivCb.GetComponent<SpriteRenderer>().sprite = uncheckedSprite;
		}

		if (PlusNumberUtils.mixed_operations) {
			allDisable = false;
			mixOpeBg.SetActive (true);
			mixOpeCb.GetComponent<SpriteRenderer>().sprite = checkedSprite;
		} else {
			mixOpeBg.SetActive (false);
			mixOpeCb.GetComponent<SpriteRenderer>().sprite = uncheckedSprite;
		}
		
		if (PlusNumberUtils.greatest_smallest) {
			allDisable = false;
			greSmaBg.SetActive (true);
			greSmaCb.GetComponent<SpriteRenderer>().sprite = checkedSprite;
		} else {
			greSmaBg.SetActive (false);
			greSmaCb.GetComponent<SpriteRenderer>().sprite = uncheckedSprite;			
		}
		
		if (PlusNumberUtils.fractions_equality) {
			allDisable = false;
			fraEqlBg.SetActive (true);
			fraEqlCb.GetComponent<SpriteRenderer>().sprite = checkedSprite;
		} else {
			fraEqlBg.SetActive (false);
			fraEqlCb.GetComponent<SpriteRenderer>().sprite = uncheckedSprite;
		}
		
		// Disabling the collider, not just tinting, takes the start button out of the raycasts in
		// Update, so a greyed start can be neither pressed nor clicked.
		if (allDisable) {
			startButton.renderer.material.SetColor ("_Color", BUTTON_DISABLE);
			startButton.collider2D.enabled = false;
			
		} else {
			startButton.renderer.material.SetColor ("_Color", BUTTON_NORMAL);
			startButton.collider2D.enabled = true;
		}
	}
}
