using UnityEngine;

public class PoliceShapeshift : MonoBehaviour {
	
	public Vector2 buttonOffset = Vector2.zero;
	public Vector2 buttonSize = new Vector2(100,50);
	
	public string buttonText = "Save";
	
	public GameObject tempVisible;
	public GameObject policeGuy;
	
	private ShapeshiftableManager sm;
	
	private bool displayUI = false;


	void Start () {
		sm = policeGuy.GetComponent<ShapeshiftableManager>();
		// The police guy stays hidden until he is saved.
		policeGuy.SetActive (false);
		gameObject.SetActive (true);
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Stay keeps displayUI true while the player remains inside; Exit clears it.
	/// </summary>
	void OnTriggerStay(Collider other) {
		if (other.tag == "Player") {
			displayUI = true;		
		}
	}

	void OnTriggerExit(Collider other){
		if (other.tag == "Player") {
			displayUI = false;		
		}
	}

	/// <summary>
	/// Saving happens only while a slot is free, then the police guy is swapped in and stored.
	/// </summary>
	public void saveButtonClick(){
		if (!GameObject.FindWithTag ("Player").GetComponentInChildren <ShapeshiftManager> ().areAllShapeshiftsTaken ()) {
			policeGuy.SetActive (true);
			gameObject.SetActive(false);
			// Looks up the manager on the object named Shapeshifts, not on the player.
			GameObject.Find ("Shapeshifts").GetComponent<ShapeshiftManager> ().SaveNewShapeshift (policeGuy);
		}
	}
	
	void OnGUI() {
		if (displayUI) {
			Vector3 screenPos = Camera.main.WorldToScreenPoint (transform.position);
		}
	}
}
