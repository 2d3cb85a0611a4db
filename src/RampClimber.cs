/*
 * Multiplies a player's velocity by force when it hits this object, then ignores further player
 * hits for two seconds while the coroutine holds hasCollided set.
 */
using UnityEngine;
using System.Collections;

public class RampClimber : MonoBehaviour
{
	public float force = 1.4F;
	bool hasCollided = false;
		
	public void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.tag == "Player" && !hasCollided)
		{
			col.rigidbody.velocity *= force;
			
			StartCoroutine("CollisionCount");
		}
	}

	IEnumerator CollisionCount()
	{
		hasCollided = true;
		yield return new WaitForSeconds(2.0F);
		hasCollided = false;
	}
}
