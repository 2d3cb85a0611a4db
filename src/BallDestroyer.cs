/*
 * Kills the ball on contact unless the game is over, sending Die and resetting its position after
 * a second; the reset event then re-enables the ball's gravity and collider.
 */
using UnityEngine;

public class BallDestroyer : BallPositionResetter {

	Collision ballCollision;

	public override void Start ()
	{
		base.Start ();
		ballResetted+= ReactivateBall;
	}
	
	public void OnCollisionEnter(Collision col){
		if(col.gameObject.tag == "Player" && hasCollided == false){
			if(BallController.isGameOver == false){
				ballController.SendMessage("Die");
				StartCoroutine("ResetBallPosition",1.0f);
			}
		}
	}
	
	private void ReactivateBall(object sender, System.EventArgs e){
		ballController.cachedRigidbody.useGravity = true;
		ballController.collider.enabled = true;
	}
}
