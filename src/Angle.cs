/*
 * Deflects the player ball: its velocity is captured on entering a trigger, then on the next
 * collision it is replaced by that velocity with x and z swapped.
 */
using UnityEngine;
using System.Collections;

public class Angle : MonoBehaviour {
	
	private Vector3 velocity;
	private bool hasCollided;
	
	private float zDirection;
	
	public void Start(){
		zDirection = GetComponent<Transform>().root.GetComponent<Transform>().forward.z;
	}

	public void OnCollisionEnter(Collision col){
		
		if (col.gameObject.tag == "Player"){
			if (velocity != Vector3.zero && !hasCollided) {
				
				// The components are negated unless the root faces exactly along world z.
				if (zDirection == 1 || zDirection == -1) {
					col.rigidbody.velocity = new Vector3(velocity.z, 0, velocity.x);
				} else {
					col.rigidbody.velocity = new Vector3(-velocity.z, 0, -velocity.x);
				}
			
				StartCoroutine("CollisionCount");
				
				// Clearing the velocity means one capture yields one deflection.
				velocity = Vector3.zero;
			}
		}
	}
	
	public void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "Player" && !col.isTrigger) {
			velocity = col.rigidbody.velocity;
		}
	}
	
	IEnumerator CollisionCount(){
		hasCollided = true;
		
		yield return new WaitForSeconds(0.5f);
		
		hasCollided = false;
	}
}
