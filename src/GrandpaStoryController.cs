/*
 * Runs the grandpa exchange. Talk shows bubble 2. The first time the player stays in the trigger
 * in requiredShape, it shows bubble 4 and hides the talk button. Three seconds later,
 * showSecondLine shows bubble 3 and plays the particles and audio, and it enables the item drop
 * 0.15 s after that. alreadyDidThat keeps this from repeating.
 */
using UnityEngine;

public class GrandpaStoryController : MonoBehaviour {

	public GameObject itemDrop;
	public ParticleSystem ps;
	private ShapeshiftManager sm;
	private SpeechBubbleController sbc;
	public Shape requiredShape = Shape.Pill;
	
	private bool alreadyDidThat = false;
	public GameObject talkButton;

	// Use this for initialization
	void Start () {
		sbc = gameObject.GetComponentInChildren<SpeechBubbleController> ();
		sm = GameObject.FindGameObjectWithTag ("Player").GetComponentInChildren<ShapeshiftManager> ();
		itemDrop.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void enableItemDrop(){
		itemDrop.SetActive (true);
	}

	void showSecondLine(){
		sbc.showBubble(3, 5.0f);
		GameObject.Find ("ParticleAudio").SendMessage ("playClip");
		ps.Play();

		Invoke ("enableItemDrop", 0.15f);
	}

	public void Talk(){
		sbc.showBubble (2, 5.0f);	
	}

	void OnTriggerStay(Collider other) {
		if (other.tag == "Player" && sm.getCurrentShape () == requiredShape && !alreadyDidThat) {
			sbc.showBubble(4, 3.0f);
			Invoke("showSecondLine", 3f);
			talkButton.SetActive(false);

			alreadyDidThat = true;
		}
	}
}
