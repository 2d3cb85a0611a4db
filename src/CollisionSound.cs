/*
 * Plays an impact sound when the player object hits this one, louder for faster hits and with
 * slightly varied pitch; hits that arrive while the clip is still playing are skipped.
 */
using UnityEngine;

[RequireComponent(typeof (AudioSource))]
public class CollisionSound : MonoBehaviour {

	public AudioSource collisionAudioSource;	//No inicializar, obtener desde editor

	private float maxMagnitude = 20;

	// Use this for initialization
	public void Start () {
		if(collisionAudioSource == null || collisionAudioSource.clip == null) {
			Debug.Log("No se ha vinculado ninguna fuente de sonido o la fuente de sonido no tiene asociada ningún archivo de audio.");
		}
	}

	public void OnCollisionEnter(Collision col) {
		if(col.gameObject.tag == "Player" && !collisionAudioSource.isPlaying) {
			// Speed is clamped to 0..20 and divided by 20, so a hit at 10 units/s gives volume
			// 0.5.
			collisionAudioSource.volume = Mathf.Clamp(col.gameObject.rigidbody.velocity.magnitude,0f,maxMagnitude) / maxMagnitude;
			collisionAudioSource.pitch = Random.Range(0.9f,1.2f);
			collisionAudioSource.Play();
		}
	}
}
