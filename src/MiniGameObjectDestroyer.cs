/*
 * Deactivates this object 0.15 s after the player stays in its trigger in an accepted shape,
 * playing particles and audio. The accepted shape is requiredShape, or any entry of requiredShapes
 * when multiple is set.
 */
using UnityEngine;

public class MiniGameObjectDestroyer : MonoBehaviour {

	public Shape requiredShape;

	public bool multiple = false;
	public Shape[] requiredShapes;

	public ParticleSystem[] ps;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void disableObject(){
		gameObject.SetActive (false);
	}

	void OnTriggerStay(Collider other) {
		// IsInvoking stops later trigger frames during the 0.15 s delay from scheduling
		// disableObject and replaying particles.
		if (other.tag == "Player" && !IsInvoking("disableObject")) {
			Debug.Log ("In trigger");
			if (!multiple) {
				if (other.gameObject.GetComponentInChildren <ShapeshiftManager> ().getCurrentShape () == requiredShape) {
					Invoke("disableObject", 0.15f);

					foreach(ParticleSystem p in ps) {
						GameObject.Find("ParticleAudio").SendMessage("playClip");
						p.Play();
					}

				}
			} else {
				foreach (Shape s in requiredShapes){
					if (other.gameObject.GetComponentInChildren <ShapeshiftManager> ().getCurrentShape () == s) {
						Invoke("disableObject", 0.15f);
						
						foreach(ParticleSystem p in ps) {
							GameObject.Find("ParticleAudio").SendMessage("playClip");
							p.Play();
						}
						// Stops at the first matching entry, so a shape listed twice cannot
						// schedule a second disable.
						return;
					}				
				}
			}
		}
	}
}
