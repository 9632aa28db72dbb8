/*
 * Each physics step copies the target's rotation and eases toward its position with SmoothDamp;
 * velocity keeps the damping state between steps.
 */
using UnityEngine;

public class SmoothFollowFakeCam : MonoBehaviour {
	
	public Transform target;
	public float dampTime = 0.15f;
	private Vector3 velocity = Vector3.zero;

	void FixedUpdate () {
		if (target)
		{
			transform.rotation = target.rotation;
			transform.position = Vector3.SmoothDamp(transform.position, target.position, ref velocity, dampTime);
		}
	}
}
