/*
 * Drops this piece shortly after the player touches it, by making its body non-kinematic with
 * gravity, and puts it back when any resetter in the scene raises its ballResetted event. Start
 * records the starting pose and subscribes to every object tagged Resetter. The trigger collider
 * is switched off on the first touch so the fall starts once, and the reset turns both colliders
 * back on. The audio source field is static, so all instances share the one assigned by the last
 * Start.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof (AudioSource))]
public class FallingBridge : MonoBehaviour {

	private Transform cachedTransform;
	private Rigidbody cachedRigidbody;
	private Collider cachedCollider;
	private Collider childCollider;

	public float delay = 0.1f;

	public static AudioSource cachedAudio;

	private Vector3 initialPosition;
	private Quaternion initialRotation;

	void Start() {
		this.cachedTransform = GetComponent<Transform>();
		this.cachedRigidbody = GetComponent<Rigidbody>();
		cachedAudio = GetComponent<AudioSource>();
		this.cachedCollider = GetComponent<Collider>();

		// Expects a first child carrying a collider; it is switched off when the fall begins and
		// back on at reset.
		childCollider = this.cachedTransform.GetChild(0).GetComponent<Collider>();

		this.initialPosition = this.cachedTransform.position;
		this.initialRotation = this.cachedTransform.rotation;
		
		foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("Resetter")) {
			gameObject.FindComponentInChildrenByBaseClass<BallPositionResetter>().ballResetted += this.ResetPosition;
		}

		if(cachedAudio == null) {
			cachedAudio = GetComponent<AudioSource>();
		}
	}

	public void OnTriggerEnter(Collider col) {
		if(col.gameObject.tag == "Player" && !col.isTrigger) {
			StartCoroutine("Fall");
			this.cachedCollider.enabled = false;
		}
	}
	
	public IEnumerator Fall() {
		yield return new WaitForSeconds(delay);
		
		this.cachedRigidbody.isKinematic = false; this.cachedRigidbody.useGravity = true;
		this.childCollider.enabled = false;
		
		if(!cachedAudio.isPlaying)
			cachedAudio.Play();
	}

	/// <summary>
	/// Cancels a pending fall, restores the start pose and makes the body kinematic again, ready for
	/// another drop.
	/// </summary>
	public void ResetPosition(object sender, System.EventArgs e){
		StopCoroutine("Fall");
		this.cachedCollider.enabled = true;
		this.cachedTransform.position = this.initialPosition;
		this.cachedTransform.rotation = this.initialRotation;
		this.cachedRigidbody.isKinematic = true; this.cachedRigidbody.useGravity = false;
		this.childCollider.enabled = true;
	}
}
