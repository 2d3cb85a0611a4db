/*
 * Plays one of two drag clips through the required AudioSource; callers choose the long or short
 * one, and PlayOneShot lets clips overlap.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PushBlockSoundPlayer : MonoBehaviour
{
	AudioSource cachedAudioSource;
	public AudioClip longDrag;
	public AudioClip shortDrag;

	public void Start ()
	{
		cachedAudioSource = GetComponent<AudioSource>();
	}
	
	public void PlayLongDrag()
	{
		cachedAudioSource.PlayOneShot(longDrag);
	}
	
	public void PlayShortDrag()
	{
		cachedAudioSource.PlayOneShot(shortDrag);
	}
}
