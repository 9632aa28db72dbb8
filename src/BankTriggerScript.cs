/*
 * Tracks whether a Player-tagged collider is inside this trigger, hiding the roof objects while it
 * stays and showing them again when it leaves. The inBank flag is read by other scripts to react
 * to the player being indoors.
 */
using UnityEngine;

public class BankTriggerScript : MonoBehaviour {

	public GameObject[] roofObjects;
	public bool inBank;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void setRoofEnabled(bool b){
		foreach (GameObject go in roofObjects) {
			go.SetActive(b);		
		}
	}

	void OnTriggerStay(Collider other) {
		if (other.tag == "Player") {
			inBank = true;
			setRoofEnabled(false);
		}
	}

	void OnTriggerExit(Collider other){
		if (other.tag == "Player") {
			inBank = false;
			setRoofEnabled(true);
		}
	}

	public bool isPlayerInBank(){
		return inBank;
	}
}
