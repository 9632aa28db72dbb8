/*
 * Turns the dirt patch into a cake the first time the player stands in this trigger while in
 * requiredShape. Particles and the shared audio clip play, the hint hides, and showCake swaps the
 * patch for the cake 0.15 s later.
 */
using UnityEngine;

public class DirtPatchControlelr : MonoBehaviour {


	public Shape requiredShape;
	public GameObject dirtPatch;
	public GameObject cake;
	public GameObject hint;
	private ShapeshiftManager sm;

	public ParticleSystem[] ps;

	[SerializeField] bool alreadyDidThat = false;

	// Use this for initialization
	void Start () {
		sm = GameObject.FindGameObjectWithTag ("Player").GetComponentInChildren<ShapeshiftManager> ();
		cake.SetActive (false);
		dirtPatch.SetActive (true);
		hint.SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void showCake(){
		cake.SetActive (true);
		dirtPatch.SetActive (false);
	}

	void OnTriggerStay(Collider other) {
		if (!alreadyDidThat) {
			if (other.tag == "Player" && sm.getCurrentShape () == requiredShape) {
				Debug.Log ("CAKEEEE");
				// playClip is sent once per particle system, so with several systems the clip is
				// triggered several times.
				foreach(ParticleSystem p in ps) {
					GameObject.Find("ParticleAudio").SendMessage("playClip");
					p.Play();
				}
				hint.SetActive (false);
				Invoke("showCake", 0.15f);
				
				alreadyDidThat = true;
			}
		}
	}
}
