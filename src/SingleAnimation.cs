/*
 * Plays the named animation, or the default one when the name is empty, together with the
 * AudioSource's clip.
 */
using UnityEngine;

[RequireComponent(typeof(Animation), typeof(AudioSource))]
public class SingleAnimation : MonoBehaviour
{
	public string animationName;
	
	public void Animate()
	{
		
		if(animationName != string.Empty)
			animation.Play(animationName);
		else
			animation.Play();
	
		audio.Play();
	}
}
