/*
 * Plays a named begin or end animation together with its matching one-shot sound, both components
 * being required on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource),typeof(Animation))]
public class BeginEndAnimation : MonoBehaviour {

	public AudioClip beginSound;
	public AudioClip endSound;
	
	public string beginAnimationName;
	public string endAnimationName;
	
	public void PlayBeginAnimation(){
		animation.Play(beginAnimationName);
		audio.PlayOneShot(beginSound);
	}

	public void PlayEndAnimation(){
		animation.Play(endAnimationName);
		audio.PlayOneShot(endSound);	
	}
}
