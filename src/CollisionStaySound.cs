/*
 * While the player touches or stays inside this object, Update replays the sound each time it
 * ends, with volume taken from the player's speed; leaving stops it at once. Collision and trigger
 * events share one pair of enter and exit helpers.
 */
using UnityEngine;

public class CollisionStaySound : MonoBehaviour {

	public AudioSource collisionStayAudioSource;	//No inicializar, obtener desde editor
	private Rigidbody target;
	public float maxVelocityMagnitude = 20;

	// Use this for initialization
	public void Start () {
		if(collisionStayAudioSource == null || collisionStayAudioSource.clip == null) {
			Debug.Log("No se ha vinculado ninguna fuente de sonido o la fuente de sonido no tiene asociada ningún archivo de audio.");
		}
	}

	public void PlaySound(Rigidbody targetRigidbody) {
		if(!collisionStayAudioSource.isPlaying) {
			// Volume is speed divided by maxVelocityMagnitude after clamping, so with the default
			// 20 a speed of 5 gives 0.25.
			collisionStayAudioSource.volume = Mathf.Clamp(targetRigidbody.velocity.magnitude, 0f, maxVelocityMagnitude) / maxVelocityMagnitude;
			collisionStayAudioSource.Play();
		}

	}
	public void OnCollisionEnter(Collision col) {
		CheckColliderEnter(col.collider);
	}

	public void OnTriggerEnter(Collider col) {
		CheckColliderEnter(col);
	}

	private void CheckColliderEnter(Collider col) {
		if(col.gameObject.tag == "Player") {
			target = col.rigidbody;
		}
	}

	public void OnTriggerExit(Collider col) {
		CheckColliderExit(col);
	}
	
	public void OnCollisionExit(Collision col) {
		CheckColliderExit(col.collider);
	}

	private void CheckColliderExit(Collider col) {
		if(col.gameObject.tag == "Player") {
			target = null;
			collisionStayAudioSource.Stop();
		}
	}

	public void Update() {
		// Volume is set only when playback restarts, so it follows the speed in steps of one clip
		// length.
		if(target != null && !collisionStayAudioSource.isPlaying) {
			collisionStayAudioSource.volume = Mathf.Clamp(target.velocity.magnitude, 0f, maxVelocityMagnitude) / maxVelocityMagnitude;
			collisionStayAudioSource.Play();
		}
	}
}
