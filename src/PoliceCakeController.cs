/*
 * Handles the police officer's reaction the first time the player stays in the trigger as
 * requiredShape. It shows bubble 1 and plays particles 0.15 s before runAwayTime. runAway then
 * shows bubble 2, hides itemRemove, starts the run animation, makes the colliders triggers, and
 * deactivates the officer after destroyTime.
 */
using UnityEngine;

public class PoliceCakeController : MonoBehaviour {
	
	public GameObject itemRemove;
	public ParticleSystem ps;
	private ShapeshiftManager sm;
	public Shape requiredShape = Shape.Cake;

	public float destroyTime = 5.0f;
	public float runAwayTime = 3f;
	private bool alreadyDidThat = false;
	
	private SpeechBubbleController sbc;

	// Use this for initialization
	void Start () {
		sbc = gameObject.GetComponentInChildren<SpeechBubbleController> ();
		sm = GameObject.FindGameObjectWithTag ("Player").GetComponentInChildren<ShapeshiftManager> ();
		
		itemRemove.SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void DestroyMyself(){
		gameObject.SetActive (false);
	}

	void playParticles(){
		GameObject.Find ("ParticleAudio").SendMessage ("playClip");
		ps.Play();
	}
	
	void runAway(){
		sbc.showBubble (2, 6.0f);
		
		Rigidbody rb = GetComponent<Rigidbody> ();
		rb.constraints = RigidbodyConstraints.FreezePositionY;
		itemRemove.SetActive (false);
		GetComponent<Animator> ().SetBool ("runAway", true);
		foreach (Collider col in GetComponents<Collider>()) {
			col.isTrigger = true;		
		}
		Invoke ("DestroyMyself", destroyTime);
	}
	
	void OnTriggerStay(Collider other) {
		if (!alreadyDidThat) {
			if (other.tag == "Player" && sm.getCurrentShape () == requiredShape) {
				sbc.showBubble (1, 3f);
				// With the default runAwayTime of 3, particles fire at 2.85 s and the run starts
				// at 3 s.
				Invoke ("playParticles", runAwayTime - 0.15f);
				Invoke ("runAway", runAwayTime);
				
				alreadyDidThat = true;
			}
		}
	}
}
