/*
 * Speeds up a player by 1.6 on contact, unless any collision, player or not, hit this object
 * within the last half second.
 */
using UnityEngine;

public class ReverseLoop : MonoBehaviour
{
	float collisionLastTime;
	
	public void Start()
	{
		collisionLastTime = Time.time;
	}
	
	public void OnCollisionEnter(Collision col)
	{	
		if(col.gameObject.tag == "Player" && Time.time - collisionLastTime > 0.5F)
		{
			col.rigidbody.velocity *= 1.6F;
		}
		
		collisionLastTime = Time.time;
	}
}
