using UnityEngine;

public class runSoundPlayer : MonoBehaviour {

	public RunningSoundManager rsm;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void playSound(){

		// Footsteps play only from objects tagged PlayerPart.
		if (this.gameObject.tag == "PlayerPart"){
			rsm.playFootstep();
		}
	}


}
