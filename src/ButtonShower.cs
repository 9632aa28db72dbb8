/*
 * Shows this sprite button, meaning its renderer and collider, while the player is inside its
 * trigger, and hides it when they leave or click it. With dissappearForever set, a click sets
 * alreadyShowed, which stops the trigger callbacks from showing it again.
 */
using UnityEngine;

public class ButtonShower : MonoBehaviour {

	private SpriteRenderer sRend;
	private Collider col;

	[SerializeField] bool alreadyShowed = false;
	public bool dissappearForever = false;

	void Start () {
		sRend = GetComponent<SpriteRenderer> ();
		col = GetComponent<Collider> ();
		mySetActive (false);

	}

	void mySetActive(bool b){
		sRend.enabled = b;
		col.enabled = b;
	}
	
	void Update () {
	
	}

	void OnTriggerEnter(Collider other){
		if (!alreadyShowed) {
			if (other.tag == "Player") {
				mySetActive (true);
			}
		}
	}

	void OnTriggerExit(Collider other){
		if (!alreadyShowed) {
			if (other.tag == "Player") {
				mySetActive (false);
			}
		}
	}

	void OnClick(){
		if (dissappearForever) {
			alreadyShowed = true;		
		}
		mySetActive (false);
	}

}
