/*
 * Level-up text that waits two seconds, fades out with the same accelerating lerp as the get-ready
 * text, then resumes bubble spawning and removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelUpCutinController : MonoBehaviour {
	BubbleNumberController bubbleNumberController;
	
	// Use this for initialization
	void Awake(){
		// Needs an object tagged BubbleNumberController in the scene; without one this line
		// throws.
		GameObject bubbleNumberConGo = GameObject.FindGameObjectWithTag ("BubbleNumberController");
		bubbleNumberController = bubbleNumberConGo.GetComponent<BubbleNumberController> ();
	}
	
	
	void Start () {
		StartCoroutine (destroySchedule ());
	}
	
	IEnumerator destroySchedule() {
		float fadeSpeed = 1.0f;
		yield return new WaitForSeconds (2.0F);
		while (this.GetComponent<TextMesh>().color.a > 0.1f) {
			GetComponent<TextMesh>().color = Color.Lerp(GetComponent<TextMesh>().color, Color.clear, fadeSpeed * Time.deltaTime);
			fadeSpeed *= 1.05f;
			yield return Time.deltaTime;
		}
		BubbleUtils.stop = false; // Resume before destroy
		bubbleNumberController.startSpawnBubble ();
		Destroy (gameObject);
	}
}
