using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// Has three states: waiting as the frozen armadillo (canMove), dragging (isDragging), and rolling
/// after a shot (isMoving). Touches are only read while the ball is not moving.
/// </summary>
public class BallController : MonoBehaviour {
	
	public enum SnapDir { toward, away }// Can be used for debugging the direction of the drag vector
	private float currentMagBase;// magBase = current magnitude base 
	private float currentMagMultiplier;// magMul = current magnitude multiplier 
	private Vector3 forceVector;// The vector that determines the magnitude and direction of the force we'll apply to the ball 

	[HideInInspector]
	public  Transform cachedTransform;// cT = cached ball transform 
	[HideInInspector]
	public  Rigidbody cachedRigidbody;// cRb = cached ball rigidbody 
	private Renderer cachedRenderer;
	
	protected bool isDragging;// Taggles whether we're dragging or not 
	protected Vector3 mousePos3D;// mouse position in the 3D realm is a Vector3 
	protected float dragDistance;// dist = distance between mousedown position vec3 and mouseup position vec3
	protected Plane dragPlane;// plane = plane on which we will drag withinin the 3D space 
	protected Ray mouseRay;// ray = ray that is casted between mousedown vec3 and mouseup vec3
	public static bool isMoving;

	[HideInInspector]
	public TrailRenderer cachedTrailRenderer;
	private AudioSource cachedAudio;
	
	private bool isStrokeBeginPhase;
	
	private float lastVelocityTime;

	public float magBase = 3.5f;// This value is used to determine the maximum magnitude we can apply to the ball 
	public float magMultiplier = 10.0f;// This value is used to determine the magnitude applied for every unit of force we use
	private Vector3 dragPlaneNormal = Vector3.up;// The normal of the plane (x,y,z = right, up, forward) we're draggin' on , 
	private SnapDir snapDirection = SnapDir.away; // Direction between the ball vec3 and mousedown vec3
	private ForceMode forceTypeToApply = ForceMode.VelocityChange;
	public bool overrideVelocity = true;// When you're add a new stroke, do you want to start from 0 or accumulate the values ?
		
	public float minVelocityMagnitudeForStop = 0.2f; // When magnitude is lower than this value then we assume that the ball is stopped
	public float timeForStop = 0.5f; // to stop the ball we need to be below minVelocityMagnitudeForStop value for this amount of seconds 
	
	private float minVelocityMagnitudeForTrail = 10.0f; // velocity below this magnitude the trail disappears
	private float trailDisappearSpeed = 4.0f; // trail disappear speed 
	
	private Color originalTrailColor;

	private ForceMeterGui forceMeterGui;
	private StrokeManager strokeManager;
	
	[HideInInspector]
	public TBDragOrbit tbDragOrbit;
	private HintManager hintManager;
	
	private Circle circle;
	
	private Camera mainCamera;

	public float strokeCameraDistance = 6.0f;
	private float previousCameraDistance;
	
	private int layerMask;

	private float pitchInterval;
	private float distanceInterval;

	private BoxCollider cachedTriggerCollider;
	private float maxTriggerColliderSize;
	
	//Armadillo
	
	private Quaternion previousRotation;
	private float previousPitch;

	public static float maxForce;

	private Transform armadilloTransform;
	private Animator armadilloAnimator;
	
	private int unrollAnimationState = Animator.StringToHash("Base Layer.Unroll");
	private int dyingAnimationState = Animator.StringToHash("Base Layer.Dying");
	private int gameOverAnimationState = Animator.StringToHash("Base Layer.GameOver");
	
	
	private Arrow arrow;
	
	public static Vector3 lastPosition;
	
	public static bool canMove = false;

	public AudioClip gameOverCryingSound;
	public AudioClip gameOverBooSound;
	public AudioClip dyingSound;
	public AudioClip rollSound;
	public AudioClip unrollSound;
	public AudioClip strokeSound;
	
	public static bool isGameOver;
	
	/// <summary>
	/// Set in Awake so the static is ready before other scripts read it in Start. With the
	/// defaults, 3.5 * 10 = 35.
	/// </summary>
	public void Awake(){
		// Set the maximum possible force
		maxForce = magBase * magMultiplier;	
	}
	
	public void Start () {
		
		isGameOver = false;
		
		// Base edge length of the trigger box, smaller on tablets.
		maxTriggerColliderSize = EvbetroSystemInfo.IsTablet() ? 9.0f : 18.0f;
		
		isMoving = false;
		// Cache the transform and rigidbody
		dragPlane = new Plane(dragPlaneNormal, transform.position);// Creates a plane instance , by specifying a normal and a distance along that normal from the origin
		cachedRigidbody = GetComponent<Rigidbody>();
		cachedTransform = GetComponent<Transform>();
		cachedRenderer = GetComponent<Renderer>();
		cachedAudio = GetComponent<AudioSource>();
		cachedTrailRenderer = GetComponent<TrailRenderer>();
		
		// Remember the original trail color
		originalTrailColor = cachedTrailRenderer.material.color;
		
		arrow = cachedTransform.FindChild("Arrow").GetComponent<Arrow>();
		
		mainCamera = Camera.main;
		tbDragOrbit = mainCamera.GetComponent<TBDragOrbit>();
		
		GameObject inGameGui = GameObject.FindWithTag("InGameGui");

		forceMeterGui = inGameGui.GetComponent<ForceMeterGui>();
		strokeManager = inGameGui.GetComponent<StrokeManager>();
		
		circle = transform.FindChild("Circle").GetComponent<Circle>();
		
		GameObject hintManagerObject = GameObject.FindWithTag("HintManager");
		
		if(hintManagerObject != null){
			hintManager = hintManagerObject.GetComponent<HintManager>();
		}
		
		currentMagBase = magBase;
		currentMagMultiplier = magMultiplier;
		
		layerMask = (1 << 9) | (1 << 10); // Ignore some layers
		// Inverted, so raycasts hit every layer except 9 and 10.
		layerMask = ~layerMask;
		
		// These intervals are used as divisors, so each max must differ from its min.
		pitchInterval = tbDragOrbit.maxPitch - tbDragOrbit.minPitch;
		distanceInterval = tbDragOrbit.maxDistance - tbDragOrbit.minDistance;

		// Single throws unless exactly one trigger collider exists; the cast gives null if that
		// collider is not a BoxCollider.
		cachedTriggerCollider = GetComponents<Collider>().Single(c => c.isTrigger) as BoxCollider;
		
		ResizeTriggerCollider();
		
		previousRotation = Quaternion.identity;
		
		armadilloTransform = cachedTransform.FindChild("Armadillo");
		armadilloAnimator = armadilloTransform.GetComponent<Animator>();
		
		//Freeze the ball completely while it is the armadillo
		cachedRigidbody.constraints = RigidbodyConstraints.FreezeAll;
		
		cachedRenderer.enabled = false;
	}
	
	// This is the method that gets called when you click on the ball.
	// It changes isDragging to true allowing us to drag 
	public virtual void MyOnMouseDown(){
		// Toggle dragging 
		isDragging = true;
		
		// In case the ball has moved, move the dragPlane with it as well
		dragPlane = new Plane(dragPlaneNormal, cachedTransform.position);
		
		// Update magBase and magMultiplier according to our case to make things cool :)
		currentMagBase = (tbDragOrbit.IdealDistance * magBase ) / tbDragOrbit.initialDistance;
		
		// The drag range grows with camera distance and by up to 20% at minimum pitch. Example: if
		// IdealDistance is twice initialDistance, 3.5 becomes 7.0, and at minPitch it becomes 8.4.
		float cameraPitch = tbDragOrbit.IdealPitch;
		
		//Reducing the magBase when the camera is nearer to the floor
		float magBaseRatio = ((tbDragOrbit.maxPitch - cameraPitch) * 0.2f)/ pitchInterval;
		
		magBaseRatio += 1.0f;
		
		currentMagBase *= magBaseRatio;
		
		// Chosen so that a full-range drag always gives maxForce. Example: 35 / 8.4 ≈ 4.17, and
		// 8.4 * 4.17 ≈ 35.
		currentMagMultiplier = BallController.maxForce / currentMagBase;
		
		// Turn off the rotation of the camera while we're dragging
		tbDragOrbit.DisablePlayerInteraction();
		
		// Enable the force meter on the screen
		forceMeterGui.Enable();
		
		// Enable the arrow
		arrow.Enable();
		
		// Disable circle
		circle.DisableCircle();
		
		// Cleared again in Update once the state is reached; the same applies to Unroll, Dying and
		// GameOver.
		armadilloAnimator.SetBool( "Dragging" , true);
		
		// Play a sound
		PlaySound(rollSound,true, false);
	}
	
	public virtual void MyOnMouseDrag(){
		// Since the ball may be moving, check the inclination manually
		if(dragPlane.GetDistanceToPoint(cachedTransform.position) != 0.0f){
			dragPlane = new Plane(dragPlaneNormal, cachedTransform.position);
		}
		
		// Pick 2 points in the 3D world , 1 mouse position at mousedown and 1 at mouseup
		// Then do a simple vector substraction to get the vector between the 2
		// This vector will reveal the direction and magnitude of the drag
		
		mouseRay = mainCamera.ScreenPointToRay(GetPoint());// finds the ray direction by mouse position
		float dist;

		// Raycast fails when the ray is parallel to the plane or points away from it; forceVector
		// then keeps its last value.
		if(dragPlane.Raycast(mouseRay, out dist)){
			mousePos3D = mouseRay.GetPoint(dist);// Gets the actual location in the world using the ray
			
			// Determine the distance between the ball and the drag point
			dragDistance = Mathf.Clamp((mousePos3D - cachedTransform.position).magnitude, 0.0f, currentMagBase);// Gets the distance using Pytagoras
			
			// Drags worth less than 1 unit of force count as zero. Example: with a multiplier of
			// 10, any drag under 0.1 is ignored.
			if(dragDistance * currentMagMultiplier < 1.0f){
				dragDistance = 0.0f;
			}

			// Determine normalized vector of the force to be applied to the ball
			forceVector = mousePos3D - cachedTransform.position;
			forceVector.Normalize();
			forceVector *= dragDistance * currentMagMultiplier;
			
			//Update force meter
			forceMeterGui.UpdateForce(forceVector.magnitude);
			
			//Ball rotation point to the drag
			cachedTransform.rotation = Quaternion.LookRotation(transform.position - mousePos3D);
		}
	}
	
	// This method gets called when the user stops dragging, meaning that he released the button
	public virtual void MyOnMouseUp(){		
		isDragging = false;
		
		if(overrideVelocity == true){
			// If the ball is already moving we might want to query the magnitude of the force we want to add
			// This way we can cancel the movement and start over while gaining momentum
			cachedRigidbody.AddForce(-cachedRigidbody.velocity, ForceMode.VelocityChange);
		}
		
		int i;
		
		// Determine the snapping direction
		if(snapDirection == SnapDir.away){
			i = -1;
		}else{
			i = 1;
		}
		
		// Apply force forever, velocity change ... :D
		cachedRigidbody.AddForce((float)i * forceVector, forceTypeToApply);
		
		// Stops CheckStop from treating the ball as stopped before physics has applied the new
		// velocity.
		StartCoroutine("StrokeBeginPhaseCount");
		
		// Disable the arrow
		arrow.Disable();
		
		// The spot a reset returns the ball to.
		lastPosition = cachedTransform.position;
		
		// The volume follows forceVector, so this must run while it still holds this shot.
		PlaySound(strokeSound,true,true);
		
		// Update the stroke manager about this stroke
		strokeManager.BallStroked();
		
		// Disable the force meter
		forceMeterGui.Disable();
		
		// Enable camera movement
		tbDragOrbit.enabled = true;
		
		//Zoom in
		ZoomIn();
		
		//Force renderer applied
		cachedRenderer.enabled = true;
		
		//Disable Armadillo
		armadilloTransform.gameObject.SetActive(false);
		
		//Remove Position constraints, allow movement in three axis to fall
		cachedRigidbody.constraints = RigidbodyConstraints.None;
		
		isMoving = true;
		
		// Restored when the ball turns back into the armadillo.
		previousRotation = cachedRigidbody.rotation;
		previousPitch = tbDragOrbit.IdealPitch;
		
		// Turned back on in PrepareToStroke.
		cachedTriggerCollider.enabled = false;
	}
	
	//Updating direction every frame
	public void Update(){

		if(isMoving){
			
			// Squared speed is compared against the thresholds: a trail value of 10 means a speed
			// of about 3.16, and a stop value of 0.2 means about 0.45.
			float velocitySqrMagnitude = cachedRigidbody.velocity.sqrMagnitude;
			
			CheckTrailRenderer(velocitySqrMagnitude);
			
			CheckStop(velocitySqrMagnitude);
			
		}else if(canMove){
			
			if(Input.touchCount > 0){
				// Only the first touch counts, and a drag starts only if that touch begins on the
				// Player-tagged object.
				if(Input.GetTouch(0).phase == TouchPhase.Began){
					
					RaycastHit hit = new RaycastHit();
					
					Ray ray = mainCamera.ScreenPointToRay(Input.GetTouch(0).position);
					
					if(Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask)){
						if(hit.transform.gameObject.tag == "Player"){
							MyOnMouseDown();
						}	
					}
				}else if(isDragging){
					
					if(Input.GetTouch(0).phase != TouchPhase.Ended){
						MyOnMouseDrag();
					}else{
						// Lifting the finger fires the shot.
						MyOnMouseUp();
					}
				}
			}
			
		}
		

			
		// The animator bools act as one-shot triggers: each is cleared once its state is entered
		// so the animation does not repeat.
		if(armadilloAnimator.GetCurrentAnimatorStateInfo(0).nameHash == unrollAnimationState){
			armadilloAnimator.SetBool( "Unroll" , false);
		}else if(armadilloAnimator.GetCurrentAnimatorStateInfo(0).nameHash == dyingAnimationState){
			armadilloAnimator.SetBool( "Dying" , false);
		}else if(armadilloAnimator.GetCurrentAnimatorStateInfo(0).nameHash == gameOverAnimationState){
			armadilloAnimator.SetBool( "GameOver" , false);
		}

		// On Android the back button arrives as Escape.
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.LoadLevel("MainScreen");
		}
	}
	
	private void ZoomOut(){
		tbDragOrbit.IdealDistance = previousCameraDistance;
	}
	
	private void ZoomIn(){
		// The distance is saved only when not already zoomed in, so repeated strokes keep the
		// original distance for ZoomOut.
		if(tbDragOrbit.IdealDistance != strokeCameraDistance){
			previousCameraDistance = tbDragOrbit.IdealDistance;
			tbDragOrbit.IdealDistance = strokeCameraDistance;
		}
	}
	
	IEnumerator StrokeBeginPhaseCount(){
		isStrokeBeginPhase = true;
		
		yield return new WaitForSeconds(0.1f);
		
		isStrokeBeginPhase = false;
	}
	
	/// <summary>
	/// Restores the rotation from the moment of the shot and freezes physics while the armadillo is
	/// shown.
	/// </summary>
	public void MuteToArmadillo(){
		isMoving = false;
		
		cachedRigidbody.rotation = this.previousRotation;
		cachedRigidbody.constraints = RigidbodyConstraints.FreezeAll;
		
		cachedRenderer.enabled = false;
		
		armadilloTransform.gameObject.SetActive(true);
	}
	
	public void Die(){
		canMove = false;
		
		// Zoom closer to Armadillo
		tbDragOrbit.IdealDistance = tbDragOrbit.minDistance;
		
		MuteToArmadillo();
		
		armadilloAnimator.SetBool("Dying", true);
		
		PlaySound(dyingSound,true,false);
	}
	
	/// <summary>
	/// The menu appears about 4.5 seconds later (0.5 + 1 + 3). The menu manager stays disabled
	/// until then.
	/// </summary>
	public IEnumerator GameOver(){
		
		isGameOver = true;
		
		InGameMenuManager inGameMenuManager = GameObject.FindWithTag("InGameGui").GetComponent<InGameMenuManager>();
		inGameMenuManager.enabled = false;
		
		canMove = false;
		
		yield return new WaitForSeconds(0.5f);
		
		//Change camera position
		tbDragOrbit.PositionInFrontPlayer();
		
		armadilloAnimator.SetBool("GameOver", true);
		
		PlaySound(gameOverBooSound,false,false);
		
		yield return new WaitForSeconds(1f);
		
		PlaySound(gameOverCryingSound,false,false);
		
		//Activate crying eyes
		foreach(GameObject tears in GameObjectExtensions.FindAllInHierarchy(armadilloTransform,"ParticleGameOver").Select(g => g.gameObject)){
			tears.SetActive(true);
		}
		
		yield return new WaitForSeconds(3.0f);
		
		inGameMenuManager.enabled = true;
		inGameMenuManager.LoadMenu(MenuType.GameOver);
		
		if(!UniversalInAppPurchaseManager.isFullVersion){
			UniversalChartBoostManager.ShowInterstitial("Game Over");
		}
	}
	
	// This method is just a convenience method, didn't want to rewrite this line 3 times
	public Vector2 GetPoint()
	{
		return Input.GetTouch(0).position;
	}
	
	private void PlaySound(AudioClip clip, bool changePitch, bool changeVolume){
		
		if(changeVolume){
			// The volume is the shot strength over maxForce. Example: 17.5 / 35 = 0.5.
			cachedAudio.volume = Mathf.Clamp(forceVector.magnitude,0.0f,maxForce) / maxForce;
		}else{
			cachedAudio.volume = 1f;
		}
		
		if(changePitch){
			cachedAudio.pitch = Random.Range(0.8f,1.2f);
		}else{
			cachedAudio.pitch = 1.0f;
		}
		
		cachedAudio.PlayOneShot(clip);
	}
	
	public void ResizeTriggerCollider(){
		// Grows linearly from 0 at minDistance to the full size at maxDistance. Example: halfway
		// on a phone gives 9.
		float triggerColliderSize = ((tbDragOrbit.IdealDistance - tbDragOrbit.minDistance) / distanceInterval) * maxTriggerColliderSize;
		cachedTriggerCollider.size = new Vector3(triggerColliderSize,triggerColliderSize,triggerColliderSize);
	}
	
	private void CheckTrailRenderer(float velocitySqrMagnitude){
		Color color = cachedTrailRenderer.material.color;
		
		if(velocitySqrMagnitude < minVelocityMagnitudeForTrail){
			// Each frame the alpha moves a fraction deltaTime * 4 toward its target, which gives
			// an eased fade.
			color.a = Mathf.Lerp(color.a, 0.0f, Time.deltaTime * trailDisappearSpeed);
		}else{
			color.a = Mathf.Lerp(color.a, originalTrailColor.a, Time.deltaTime * trailDisappearSpeed);
		}
		
		cachedTrailRenderer.material.color = color;
	}
	
	private void CheckStop(float velocitySqrMagnitude){
		// The ball counts as stopped only after staying slow for timeForStop seconds; any faster
		// frame, or the start of a stroke, restarts the timer.
		if(isStrokeBeginPhase == false && velocitySqrMagnitude < minVelocityMagnitudeForStop){
			if(lastVelocityTime + timeForStop < Time.fixedTime){
				
				PrepareToStroke();
			}	
		}else{
			lastVelocityTime = Time.fixedTime;
		}
	}
	
	/// <summary>
	/// A reset passes false so the armadillo appears without the unroll animation.
	/// </summary>
	public void PrepareToStroke(bool unroll = true){
		
		cachedTriggerCollider.enabled = true;
		
		canMove = true;
		
		//If armadillo is not active, change mesh
		if(!armadilloTransform.gameObject.activeSelf){
			MuteToArmadillo();
		}
		
		if(unroll){
			armadilloAnimator.SetBool( "Unroll" , true);
			PlaySound(unrollSound,true,false);
		}
		
		if(tbDragOrbit.IdealPitch != previousPitch){
			tbDragOrbit.IdealPitch = previousPitch;
		}

		// With no strokes left, control is not handed back and the game ends instead.
		if(StrokeManager.strokesLeft > 0){
			
			ZoomOut();
			
			tbDragOrbit.EnablePlayerInteraction();
			
			// Can we move yet, is it time to unfreeze ??? :D
			circle.EnableCircle();
			
			if(hintManager != null){
				hintManager.LoadHint();
			}
			
		}else{
			StartCoroutine("GameOver");
		}
	}
	
}
