using UnityEngine;

public class BankDoorAnimator : MonoBehaviour
{

	public float audioDelay = 0.3f;
	private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
		anim = GetComponent<Animator>();
	}

    // Update is called once per frame
    void Update()
    {
        
    }
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			// The sound is scheduled audioDelay seconds later, while the animation starts at once.
			Invoke("playAudio", audioDelay);
			anim.SetBool("doorOpen",true);

		}
	}

	void playAudio()
	{
		// DoorAudio is looked up by name on each call.
		GameObject.Find("DoorAudio").SendMessage("playClip");
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			Invoke("playAudio", audioDelay);
			anim.SetBool("doorOpen", false);


		}
	}
}
