/*
 * When a non-trigger player collider enters, spawns a splash effect at the player that is removed
 * after one second, plays the sound unless it is already playing, and cuts the player's velocity
 * to 20%.
 */
using UnityEngine;

public class Splash : MonoBehaviour
{
	public GameObject splashEffect;
	AudioSource cachedAudio;
	
	public void Start()
	{
		cachedAudio = GetComponent<AudioSource>();
	}
	
	public void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Player" && !col.isTrigger)
		{
			GameObject effect = (GameObject) Instantiate(splashEffect, col.transform.position, splashEffect.transform.rotation);
			Destroy(effect, 1F);
			
			if(!cachedAudio.isPlaying)
			{
				cachedAudio.Play();
			}
			
			col.rigidbody.velocity *= 0.2F;
		}
	}
}
