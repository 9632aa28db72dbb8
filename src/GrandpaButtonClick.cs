using UnityEngine;

public class GrandpaButtonClick : MonoBehaviour {

	public GameObject grandpa;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Uses SendMessage, so the grandpa object needs a component with a Talk method.
	/// </summary>
	void OnClick(){
		grandpa.SendMessage ("Talk");
	}
}
