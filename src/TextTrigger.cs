/*
 * Shows a message on the one object tagged TextBubble while the player is inside this trigger and
 * hides it on exit; every such trigger writes to that shared bubble.
 */
using UnityEngine;

public class TextTrigger : MonoBehaviour {
	public string message;
	
	public Shape wantedShape;
	
	public bool anyShape = false;
	
	
	
	private GameObject textBubble;
	
	// Use this for initialization
	void Start () {
		// Lets the message hold line breaks, written as the token NEWLINE.
		message = message.Replace("NEWLINE", "\n");
		textBubble = GameObject.FindGameObjectWithTag("TextBubble");
		textBubble.GetComponent<Renderer>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player"){
			
			textBubble.GetComponent<TextMesh>().text = message;
			textBubble.GetComponent<Renderer>().enabled = true;
		}
	}
	void OnTriggerExit(Collider other) {
		if(other.tag == "Player"){
			textBubble.GetComponent<Renderer>().enabled = false;
		}
	}
}
