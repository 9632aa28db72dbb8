/*
 * Drives a gardener NPC. Talk shows speech bubble 0. The first time the player stays in its
 * trigger in requiredShape, it shows bubble 2. One second later, RunAway reveals the item drop,
 * starts the run animation and turns its colliders into triggers. DestroyMyself then deactivates
 * the gardener after destroyTime.
 */
using UnityEngine;

public class GardenerAnimation : MonoBehaviour {

	public GameObject itemDrop;
	private ShapeshiftManager sm;
	private SpeechBubbleController sbc;
	public Shape requiredShape = Shape.Lotto;
	public float destroyTime = 5.0f;

	private bool alreadyDidThat = false;

	// Use this for initialization
	void Start () {
		sbc = gameObject.GetComponentInChildren<SpeechBubbleController> ();
		sm = GameObject.FindGameObjectWithTag ("Player").GetComponentInChildren<ShapeshiftManager> ();
		itemDrop.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void DestroyMyself(){
		gameObject.SetActive (false);
	}

	public void Talk(){
		sbc.showBubble (0, 5.0f);	
	}

	void RunAway(){
		Rigidbody rb = GetComponent<Rigidbody> ();
		rb.constraints = RigidbodyConstraints.FreezePositionY;
		itemDrop.SetActive (true);
		GetComponent<Animator> ().SetBool ("runAway", true);
		foreach (Collider col in GetComponents<Collider>()) {
			// As triggers, the colliders no longer block other bodies while the gardener runs.
			col.isTrigger = true;		
		}
		Invoke ("DestroyMyself", destroyTime);
	}

	void OnTriggerStay(Collider other) {
		if (other.tag == "Player" && sm.getCurrentShape () == requiredShape && !alreadyDidThat) {
			sbc.showBubble(2, 6.0f);

			Invoke ("RunAway", 1f);

			alreadyDidThat = true;
		}
	}
}
