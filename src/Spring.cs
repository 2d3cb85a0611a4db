/*
 * Launches a non-trigger player collider upward when it enters moving faster than minSpeed along x
 * or z, replacing its vertical velocity with jumpSpeed and keeping the horizontal part.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Spring : MonoBehaviour
{
	AudioSource cachedAudio;
	Animation cachedAnimation;
	
	public float jumpSpeed = 10F;
	public float minSpeed = 0.1F;
	
	public void Start()
	{
		cachedAudio = GetComponent<AudioSource>();
		cachedAnimation = GetComponent<Animation>();
	}
	
	public void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Player" && !col.isTrigger)
		{
			if(Mathf.Abs(col.rigidbody.velocity.x) > minSpeed || Mathf.Abs(col.rigidbody.velocity.z) > minSpeed)
			{
				// The running animation acts as a cooldown, so the player cannot be launched again
				// until it finishes.
				if(!cachedAnimation.isPlaying)
				{
					cachedAnimation.Play();
					cachedAudio.Play();
					
					col.rigidbody.velocity = new Vector3(col.rigidbody.velocity.x, jumpSpeed, col.rigidbody.velocity.z);
				}
			}
		}
	}
}
