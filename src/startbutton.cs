using UnityEngine;

public class startbutton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Hides this object; it is meant to be called from a UI event.
	/// </summary>
	public void removeSelfT(){
		this.gameObject.SetActive(false);

	}
}
