/*
 * Moves the player, or an NPC driven by npcH/npcV, each physics step through
 * Rigidbody.MovePosition. Speed is speed, or shapeshiftedSpeed while the player is shapeshifted.
 * It also derives the facing Direction and walking flag that PlayerAnimation reads, and places the
 * look-ahead target ahead of the player.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

	public bool isNPC=false;
	private Direction moveDirection;
	public float speed = 6f;
	public float shapeshiftedSpeed = 3f;
	private Vector3 movement;
	private Rigidbody playerRigidbody;
	private ShapeshiftManager ssManager;


	public Transform lookAheadTransform;
	public float lookAheadDistance;


	private float h;
	private float v;

	public float npcH;
	public float npcV;


	private bool walking;

	void Awake () {
		if (!isNPC) {
			ssManager = gameObject.GetComponentInChildren<ShapeshiftManager>();
		}
		playerRigidbody = GetComponent <Rigidbody> ();
		playerRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
	}
	
	void FixedUpdate () {
		// Any rotation the body picked up from physics is discarded each step.
		transform.rotation = Quaternion.identity;

		if (!isNPC) {
			h = Input.GetAxisRaw ("Horizontal");
			v = Input.GetAxisRaw ("Vertical");
		} else {
			h = npcH;
			v = npcV;		
		}

		Move (h, v);
		Animating (h, v);
	}

	void Move (float h, float v) {
		movement.Set (h, 0f, v);

		if (!isNPC && ssManager.isShapeshifted()){
			// Normalizing stops diagonals from moving faster: input (1, 0, 1) becomes about
			// (0.707, 0, 0.707) before scaling.
			movement = movement.normalized * shapeshiftedSpeed * Time.deltaTime;
		}
		else{
			movement = movement.normalized * speed * Time.deltaTime;		
		}
		
		playerRigidbody.MovePosition (transform.position + movement);
	}

	void Animating (float h, float v) {

		walking = h != 0f || v != 0f;
		if (walking) {
			// Atan2(h, v) measures from +v: v = 1 gives 0 (Back), h = 1 gives 90 (SideRight), h =
			// -1 gives -90 (SideLeft), and v = -1 gives 180 (Front). With no input, the last
			// direction is kept.
			float angle = Mathf.Atan2(h, v) * Mathf.Rad2Deg;
			if(angle > -45 && angle < 45) {
				moveDirection = Direction.Back;
			}else if(angle >= 45 && angle <= 135) {
				moveDirection = Direction.SideRight;
			}else if(angle <= -45 && angle >= -135) {
				moveDirection = Direction.SideLeft;
			}else if(angle > 135 || angle < -135) {
				moveDirection = Direction.Front;
			}
		}
		if (!isNPC) {
			lookAheadTransform.position = new Vector3 (transform.position.x + h * lookAheadDistance, transform.position.y, transform.position.z + v * lookAheadDistance);
		}
	}

	public bool IsWalking(){ return walking;}
	public Direction GetMovDirection(){return moveDirection;}
}
