/*
 * Turns this object to face the player's position every physics step.
 */
using UnityEngine;

public class CameraLookAtPlayer : MonoBehaviour {
	public Transform playerTransform;
	// Use this for initialization
	void Start () {
	
	}

	void FixedUpdate () {
		transform.LookAt(playerTransform.position);
	}
}
