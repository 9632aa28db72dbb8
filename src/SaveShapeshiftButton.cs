using UnityEngine;

public class SaveShapeshiftButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
		Debug.Log ("Trying to save");
		// Expects ShapeshiftableManager on the direct parent object.
		transform.parent.gameObject.GetComponent<ShapeshiftableManager> ().saveButtonClick ();
	}
}
