/*
 * Switches between the outside and inside audio sources by polling the bank trigger's inBank flag
 * each frame. playSound runs only when that flag changes, so neither source is restarted on every
 * frame.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour {

	public AudioSource outside;
	public AudioSource inside;
	public BankTriggerScript bankTrigger; 

	[SerializeField] bool isInBank = false;
	[SerializeField] bool previousIsInBank = false;

	void Start () {
		inside.Pause();
		outside.Play();
	}

	void playSound(bool isInBank){
		if (isInBank) {
			outside.Pause();
			inside.Play();
		} else {
			inside.Pause();
			outside.Play();
		}
	}

	void Update () {
		if (bankTrigger.inBank) {
			isInBank = true;
		} else {
			isInBank = false;
		}

		if (isInBank != previousIsInBank) {
			previousIsInBank = isInBank;
			playSound(previousIsInBank);
		}
	}
}
