/*
 * Plays a randomly chosen _AudioToPlay clip through this object's AudioSource whenever a collision
 * begins.
 */
using UnityEngine;

public class PlaySoundOnCollision : MonoBehaviour
{
	private AudioSource _AudioSource;

	public AudioClip[] _AudioToPlay;

	private void Awake()
	{
		_AudioSource = GetComponent<AudioSource>();
	}

	private void OnCollisionEnter(Collision collision)
	{
		_AudioSource.PlayOneShot(_AudioToPlay[Random.Range(0, _AudioToPlay.Length)]);
	}
}
