/*
 * Prepares a spawned particle effect: it uses its own ParticleSystem if none is set and sets
 * render sorting. If playOnStart is set, it plays the effect with the shared audio and destroys
 * itself after destroyTimer.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour {
	public ParticleSystem pSystem;
	public float destroyTimer;
	public bool playOnStart = true;

	int sortingOrderOffset = short.MaxValue;
	float sortingOrderMultiplier = 131.0f;


	void Start () {
		if (pSystem == null) {
			pSystem = gameObject.GetComponent<ParticleSystem> ();		
		}
		Debug.Log ("Particles spawned");
		if (transform.position.y > 4) {
			pSystem.GetComponent<ParticleSystemRenderer> ().sortingLayerName = ("Game");		
		}
		// Sorting order falls as z rises: z = 1 gives 32767 - 131 = 32636.
		pSystem.GetComponent<ParticleSystemRenderer> ().sortingOrder = sortingOrderOffset - Mathf.FloorToInt (transform.position.z * sortingOrderMultiplier);

		if (playOnStart) {
			GameObject.Find ("ParticleAudio").SendMessage ("playClip");
			pSystem.Play ();
			Invoke("DestroySelf", destroyTimer);		
		}
	}

	void Update () {
	
	}

	void DestroySelf(){
		Destroy (this.gameObject);	
	}
}
