/*
 * Fades this wall sprite while the player is inside the bank and further along z than the wall,
 * scaling alpha linearly with distance. In every other case the sprite stays at maxAlpha.
 */
using UnityEngine;

public class InsideWallTransparency : MonoBehaviour {

	private Transform player;
	private SpriteRenderer sRend;
	private BankTriggerScript bts;

	float currentDistance;
	public float maxAlpha = 1.0f;
	public float minAlpha = 0.4f;
	public float maxDistance = 10f;
	public float minDistance = 2f;
	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag ("Player").transform;
		sRend = GetComponent<SpriteRenderer> ();
		bts = GameObject.Find ("InBankTrigger").GetComponent<BankTriggerScript> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (bts.isPlayerInBank ()) {
			// A player at the same or smaller z than the wall leaves it fully at maxAlpha.
			if (player.position.z > transform.position.z) {
				currentDistance = Vector3.Distance (transform.position, player.position);
				if (currentDistance > minDistance) {
					if (currentDistance < maxDistance) {
						// Linear map from minDistance..maxDistance onto minAlpha..maxAlpha; with
						// the defaults, distance 6 gives 0.4 + (0.6 / 8) * 4 = 0.7, and distances
						// at or below 2 clamp to 0.4.
						sRend.color = new Color (1, 1, 1, (minAlpha + (((maxAlpha - minAlpha) / (maxDistance - minDistance)) * (currentDistance - minDistance)))); 
					} else {
						sRend.color = new Color (1, 1, 1, maxAlpha);
					}
				} else {
					sRend.color = new Color (1, 1, 1, minAlpha);
				}
			} else {
				sRend.color = new Color (1, 1, 1, maxAlpha);
			}
		} else {
			sRend.color = new Color (1, 1, 1, maxAlpha);		
		}
	}
}
