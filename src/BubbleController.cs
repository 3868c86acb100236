/*
 * A falling arithmetic bubble: on Start it takes its speed, operation and operand/result triple
 * from BubbleUtils, then labels and colors itself. It moves down each frame until it reaches
 * BubbleUtils.MIN_POS_Y, where it counts a miss, adds its expression to the review and destroys
 * itself.
 */
using UnityEngine;

public class BubbleController : MonoBehaviour {
	private float speed;
	private int operation;
	private int[] data;
	private static Color BUBBLE_RED = new Color (1f, 0.3019608f, 0.3019608f);
	private static Color BUBBLE_BLUE = new Color (0.3019608f, 0.68235296f, 1f);
	private static Color BUBBLE_GREEN = new Color (0.4509804f, 0.7058824f, 0.5372549f);
	private static Color BUBBLE_YELLOW = new Color (1f, 0.9490196f, 0.24313726f);
	
	// Use this for initialization
	void Start () {
		speed = BubbleUtils.getSpeed ();
		operation = BubbleUtils.getOperation ();
		data = BubbleUtils.getDataByOperation (operation);
		updateExpressText ();
		setBubbleColor ();
	}

	// Update is called once per frame
	void Update () {
		if (transform.localPosition.y <= BubbleUtils.MIN_POS_Y) {
			// Miss a bubble
			BubbleUtils.missCounter++;
			BubbleUtils.addReview(operation, data);
			Destroy(gameObject);
		} else {
			// Speed is in units per second because it is scaled by Time.deltaTime.
			transform.Translate(new Vector3(0, -speed* Time.deltaTime, 0));
		}
	}

	private void updateExpressText(){
		string text = string.Empty + data [0] + BubbleUtils.getOperationString (operation) + data [1];
		GameObject go = transform.Find ("Text").gameObject;
		// A label over five characters, for example two-digit and three-digit operands around an
		// operator, gets the smaller 0.2 text scale.
		if (text.Length > 5) {
			go.transform.localScale = new Vector3(0.2f, 0.2f, 1);
		}
		go.GetComponent<TextMesh>().text = text;
	}

	// Set the bubble color depend on the operation
	private void setBubbleColor(){
		// Any other operation leaves the sprite's own color.
		switch (operation) {
		case BubbleUtils.ADD:
			GetComponent<SpriteRenderer>().color = BUBBLE_RED;
			break;
		case BubbleUtils.SUB:
			GetComponent<SpriteRenderer>().color = BUBBLE_BLUE;
			break;
		case BubbleUtils.MUL:
			GetComponent<SpriteRenderer>().color = BUBBLE_YELLOW;
			break;
		case BubbleUtils.DIV:
			GetComponent<SpriteRenderer>().color = BUBBLE_GREEN;
			break;
		}
	}

	/// <summary>
	/// data[2] holds the expected answer; BubbleNumberController compares typed values against it.
	/// </summary>
	public int getResult(){
		return data [2];
	}
}
