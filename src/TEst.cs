using UnityEngine;

public class TEst : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Only logs a message on click.
	/// </summary>
	private void OnClick()
	{
		Debug.Log("Whopdedoo");
	}
}
