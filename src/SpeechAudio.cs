using System;
using UnityEngine;

public class SpeechAudio : MonoBehaviour
{
	public AudioClip aClip;

	private AudioSource aSource;

	public float volume = 1f;

	public float maxPitch = 1.2f;
	public float minPitch = 0.8f;

	// Start is called before the first frame update
	void Start()
	{
		aSource = GetComponent<AudioSource>();	
    }

	/// <summary>
	/// Called by name through SendMessage from BankDoorAnimator, so renaming it breaks the door
	/// sound.
	/// </summary>
	public void playClip()
	{
		aSource.pitch = UnityEngine.Random.Range(minPitch,maxPitch);
		aSource.PlayOneShot(aClip, volume);
	}

    // Update is called once per frame
    void Update()
    {
        
    }
}
