using UnityEngine;

public class LevelBegin : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Pauses time-based motion until startGame sets timeScale back to 1.
		Time.timeScale = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void startGame(){
		Time.timeScale = 1;		
		gameObject.SetActive (false);
	}
}
