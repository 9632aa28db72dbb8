using UnityEngine;

public class StealButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Loads the scene at build index 1 on click.
	/// </summary>
	private void OnClick()
	{
		Application.LoadLevel(1);
	}
}
