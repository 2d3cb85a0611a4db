/*
 * Moves the ball back to where its last stroke began: after a wait and a fade-to-white prefab, it
 * raises ballResetted, readies the next stroke without unrolling, restores the position and
 * re-enables the trail half a second later.
 */
using UnityEngine;
using System.Collections;

public class BallPositionResetter : MonoBehaviour {
	
	protected bool hasCollided;
	
	public event System.EventHandler ballResetted;
	
	protected BallController ballController;
	
	private GameObject fadeToWhite;
	
	public virtual void Start(){
		ballController = GameObject.FindWithTag("Player").GetComponent<BallController>();
		fadeToWhite = Resources.Load ("Prefabs/FadeToWhite",typeof(GameObject)) as GameObject;
	}
	
	public virtual IEnumerator ResetBallPosition(float waitTime){
		
		hasCollided = true;
		
		yield return new WaitForSeconds(waitTime);
		
		Instantiate(fadeToWhite);
		
		yield return new WaitForSeconds(0.2f);
		
		OnBallResetted(System.EventArgs.Empty);
		
		ballController.cachedTrailRenderer.enabled = false;
		
		ballController.PrepareToStroke(false);
		
		// Apply Position
		ballController.cachedTransform.position = BallController.lastPosition;
		
		// Subclasses check hasCollided, so repeat hits during a reset are ignored until this
		// point.
		hasCollided = false;
		
		yield return new WaitForSeconds(0.5f);
		
		ballController.cachedTrailRenderer.enabled = true;
	}
	
	private void OnBallResetted(System.EventArgs e){
		if(ballResetted != null){
			ballResetted(this,e);
		}
	}
}
