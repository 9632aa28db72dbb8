/*
 * Makes the speaker show a speech bubble when the player enters this trigger. With onTriggerStay
 * set, it instead shows one repeatedly while the player is inside, at most every 2 seconds. A
 * shape condition can require the player's current form to match requiredShape, or with reversed
 * to differ from it. oneTimeOnly stops the trigger after the first bubble.
 */
using UnityEngine;

public class SpeechBubbleTrigger : MonoBehaviour {

	public GameObject speaker;
	
	public int speechBubbleId;
	public bool randomBubble;
	public int[] speechBubbleIds;
	
	public float duration = 0;
	
	public bool oneTimeOnly = false;
	public bool onTriggerStay = false;
	private bool used = false;
	
	SpeechBubbleController sbc;
	
	public bool needSpecificShape;
	public Shape requiredShape;
	public bool reversed;
	
	private bool isCounting = false;
	private float counter = 2;
	/// <summary>
	/// In stay mode it is cleared on each attempt and set again by Update once counter runs from 2
	/// down to 0.
	/// </summary>
	private bool refreshReady = true;
	
	// Use this for initialization
	void Start () {
		sbc = speaker.GetComponentInChildren<SpeechBubbleController>();
	}

	// Update is called once per frame
	void Update () {
		if(isCounting)
		{
			counter -= Time.deltaTime;
			if(counter <= 0)
			{
				refreshReady = true;
				isCounting = false;
				counter = 2;
			}
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(!onTriggerStay && !used && other.CompareTag("Player")) {
			
			Debug.Log("WANT TO TALK");
			// && binds tighter than ||: with needSpecificShape off, any form passes; otherwise the
			// form must equal requiredShape, or differ from it when reversed. Requires a
			// ShapeshiftManager under the player.
			if(!needSpecificShape
				|| (other.gameObject.GetComponentInChildren<ShapeshiftManager>().getCurrentShape() == requiredShape && !reversed
					|| other.gameObject.GetComponentInChildren<ShapeshiftManager>().getCurrentShape() != requiredShape && reversed)) {
		
				if(randomBubble) {
					// Random.Range with ints excludes the upper bound, so any entry of
					// speechBubbleIds may be picked.
					sbc.showBubble(speechBubbleIds[Random.Range(0, speechBubbleIds.Length)], duration);
				}else {
					sbc.showBubble(speechBubbleId, duration);
				}
				
				if(oneTimeOnly) used = true;
			
			}
		}
	}
	
	void OnTriggerStay(Collider other) {
				if(onTriggerStay && refreshReady && !used && other.CompareTag("Player")) {
					// The 2-second cooldown starts even when the shape test below fails.
					refreshReady = false;
					isCounting = true;
					Debug.Log("WANT TO TALK");
					if(!needSpecificShape
						|| (other.gameObject.GetComponentInChildren<ShapeshiftManager>().getCurrentShape() == requiredShape && !reversed
							|| other.gameObject.GetComponentInChildren<ShapeshiftManager>().getCurrentShape() != requiredShape && reversed)) {
				
						if(randomBubble) {
							sbc.showBubble(speechBubbleIds[Random.Range(0, speechBubbleIds.Length)], duration);
						}else {
							sbc.showBubble(speechBubbleId, duration);
						}
						
						if(oneTimeOnly) used = true;
					
					}
		}
	}
	
	
}
