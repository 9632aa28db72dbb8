/*
 * Mirrors PlayerMovement onto the sprite rig. When the movement direction changes, it shows the
 * matching pose object, and each frame it passes the walking flag to every initialized animator.
 * An NPC does this only after setIsSaved(true).
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour {

	public bool isNPC=false;
	private bool isSaved=false;
	public GameObject[] poses;
	private Direction oldDirection;
	private Direction moveDirection;
	public PlayerMovement pMovement;
	public Animator[] animators;

	/// <summary>
	/// Old and new direction start equal, so Update switches pose only once movement reports a
	/// different direction.
	/// </summary>
	void Start () {
		moveDirection = Direction.Front;
		oldDirection = Direction.Front;

		ChangeActiveSide (moveDirection);
	}
	
	void Update () {
		if (isNPC) {
			if (isSaved) {
				moveDirection = pMovement.GetMovDirection ();
				if (moveDirection != oldDirection) {
					ChangeActiveSide (moveDirection);
					oldDirection = moveDirection;
				}
				
				for (int i = 0; i < animators.Length; i++) {
					if (animators [i].isInitialized)
						animators [i].SetBool ("IsWalking", pMovement.IsWalking ());
				}
			}		
		} else {
			moveDirection = pMovement.GetMovDirection ();
			if (moveDirection != oldDirection) {
				ChangeActiveSide (moveDirection);
				oldDirection = moveDirection;			
			}
			
			for (int i = 0; i < animators.Length; i++) {
				if (animators [i].isInitialized)
					animators [i].SetBool ("IsWalking", pMovement.IsWalking ());
			}

		}
	}

	private void ChangeActiveSide(Direction dir){
		for (int i = 0; i < poses.Length; i++) {
			poses[i].SetActive(false);
		}

		// poses needs at least four entries, ordered Front, Back, SideLeft, SideRight, to match
		// this switch.
		int index = 0;

		switch (dir) {
		case Direction.Front: index = 0; break;
		case Direction.Back: index = 1; break;
		case Direction.SideLeft: index = 2; break;
		case Direction.SideRight: index = 3; break;
		}

		poses [index].SetActive(true);
	}

	public void setIsSaved(bool b){
		isSaved = b;		
	}
}
