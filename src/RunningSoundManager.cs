/*
 * Plays a footstep clip picked at random, with random pitch and volume, from the inside or outside
 * set depending on whether the bank trigger reports the player in the bank. Update copies that
 * flag each frame for playFootstep to read.
 */
using System;
using UnityEngine;

public class RunningSoundManager : MonoBehaviour
{
	public AudioClip[] inside;
	public AudioClip[] outside;

	private AudioSource aSource;

	public BankTriggerScript bankTrigger;

	private bool isInBank;
	private bool previousIsInBank;

	public float pitchMin;
	public float pitchMax;

	public float insideVolumeMin = 1.0f;
	public float insideVolumeMax = 1.0f;
	public float outsideVolumeMin = 1.0f;
	public float outsideVolumeMax = 1.0f;
	// Start is called before the first frame update
	void Start()
	{

		aSource = GetComponent<AudioSource>();
	}

	public void playFootstep()
	{
		Debug.Log("playingFootsteps!");
		if(isInBank)
		{
			aSource.pitch = UnityEngine.Random.Range(pitchMin, pitchMax);
			// The integer Random.Range excludes its maximum, so a three-clip array yields index 0,
			// 1 or 2.
			aSource.PlayOneShot(inside[UnityEngine.Random.Range(0,inside.Length)],UnityEngine.Random.Range(insideVolumeMin,insideVolumeMax));
		}
		else
		{
			aSource.pitch = UnityEngine.Random.Range(pitchMin, pitchMax);
			aSource.PlayOneShot(outside[UnityEngine.Random.Range(0, outside.Length)],UnityEngine.Random.Range(outsideVolumeMin,outsideVolumeMax));
		}
	}

	// Update is called once per frame
	void Update()
	{
		// bankTrigger must be assigned, or this throws every frame.
		if(bankTrigger.inBank)
		{
			isInBank = true;
		}
		else
		{
			isInBank = false;
		}

	}
}
