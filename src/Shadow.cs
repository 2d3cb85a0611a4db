/*
 * Each frame, keeps the shadow slightly above its parent ball, facing downward and turned to
 * follow the ball's forward direction.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{
	Transform ballTransform, shadowTransform;

	public void Start ()
	{
		shadowTransform = transform;
		ballTransform = transform.parent.transform;
	}
	
	public void Update()
	{
		shadowTransform.position = ballTransform.position + Vector3.up * 0.05F;
		
		shadowTransform.rotation = Quaternion.LookRotation(-Vector3.up, ballTransform.forward);
	}
}
