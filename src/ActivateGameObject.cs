using UnityEngine;

public class ActivateGameObject : MonoBehaviour {
	public GameObject gObject;
	// Use this for initialization
	void Start () {
		gObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Called by MyRayCaster through SendMessage when this collider is clicked.
	/// </summary>
	void OnClick(){
		gObject.SetActive (true);
	}
}
