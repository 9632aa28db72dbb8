using UnityEngine;

public class LevelLoader : MonoBehaviour {

	public int levelToLoad;
	public bool timedLoading = false;
	public float timeToload = 10f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (timedLoading) {
			timeToload -= Time.deltaTime;
			// With timedLoading on, this loads once timeToload drops below zero.
			if(timeToload < 0){
				loadTheLevel();		
			}		
		}
	}

	public void loadTheLevel(){
		// Loads by build index.
		Application.LoadLevel (levelToLoad);
	}
}
