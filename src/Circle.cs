/*
 * Holds the circle at its starting rotation by resetting it in LateUpdate each frame, and shows or
 * hides it by playing the CircleOn or CircleOff animation.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer),typeof(MeshFilter))]	
public class Circle : MonoBehaviour {

	private	Transform cachedTransform;
	private Animation cachedAnimation;
	
	private Quaternion initialRotation;
	
	void Start () {
		cachedTransform = GetComponent<Transform>();
		cachedAnimation = GetComponent<Animation>();
		initialRotation = cachedTransform.rotation;
	}
	
	public void LateUpdate(){
		cachedTransform.rotation = initialRotation;
	}
	
	public void EnableCircle(){
		cachedAnimation.Play("CircleOn");
	}
	
	public void DisableCircle(){
		cachedAnimation.Play("CircleOff");
	}
}
