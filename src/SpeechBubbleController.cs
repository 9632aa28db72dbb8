/*
 * Shows one speech bubble at a time by index, plays a clip on the "SpeechAudio" object and hides
 * the bubble after a duration.
 */
using UnityEngine;
using System.Collections;

public class SpeechBubbleController : MonoBehaviour {
	
	public GameObject[] speechBubbles;
	

	void Start () {
		foreach(GameObject go in speechBubbles)
		{
			go.SetActive(false);			
		}
	}
	
	public void showBubble(int id, float duration) {
		if(id < speechBubbles.Length) {
			foreach(GameObject go in speechBubbles)
			{
				go.SetActive(false);
			}
			GameObject.Find("SpeechAudio").SendMessage("playClip");
			speechBubbles[id].SetActive(true);
			
			// Cancelling the previous hide timer keeps it from hiding a re-shown bubble early.
			StopAllCoroutines();
			StartCoroutine(disableBubble(id, duration));
		}else {
			Debug.LogWarning("ShowBubble index id OUT OF ARRAY");
		}
	}
	
	IEnumerator disableBubble(int id, float time) {
		yield return new WaitForSeconds(time);
		speechBubbles[id].SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
