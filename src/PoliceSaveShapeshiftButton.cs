using UnityEngine;

public class PoliceSaveShapeshiftButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
		Debug.Log ("Trying to save");
		// Expects PoliceShapeshift on the grandparent object; a different hierarchy makes
		// GetComponent return null here.
		transform.parent.parent.gameObject.GetComponent<PoliceShapeshift> ().saveButtonClick ();
	}
}
