using UnityEngine;

/// <summary>
/// Fades out layer 9 objects between the camera and the ball, and raises the orbit pitch when
/// untextured terrain blocks the view while the ball moves.
/// </summary>
public class ClearSight : MonoBehaviour {

	private TBDragOrbit tbDragOrbit;
	private int layerMask;
	private Transform cachedTransform;
	private Transform ballTransform;
	private bool changePitch;
	private float previousPitch;
	public float pitchSpeed = 5f;

	private Collider hideableGameObject;
	private float offset = 1f;

	// Use this for initialization
	public void Start () {
		tbDragOrbit = GetComponent<TBDragOrbit>();
		// Bit 9 only, matching the layer checked in the trigger callbacks.
		layerMask = 1 << 9;
		cachedTransform = transform;

		ballTransform = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {
		//A distancia de la ball hasta la camara
		Vector3 direction = ballTransform.position - cachedTransform.position;
		// Stopping the ray one unit short keeps it from hitting objects right at the ball.
		float distance = direction.magnitude - offset;
		//Para que la distancia no sea negativa
		distance = distance <= 0 ? 0.01f : distance;


		// RaycastAll returns every blocker along the ray, not just the nearest one.
		RaycastHit[] hits = Physics.RaycastAll(transform.position, cachedTransform.forward, distance, layerMask);
		foreach (RaycastHit hit in hits) {
			this.MakeTransparent(hit.collider);
		}

		if(changePitch == true) {
			tbDragOrbit.IdealPitch = Mathf.Lerp(tbDragOrbit.IdealPitch, tbDragOrbit.maxPitch, pitchSpeed * Time.deltaTime);
			// Pitch stops rising once Lerp no longer changes it between frames or the ball has
			// stopped.
			if(tbDragOrbit.IdealPitch == previousPitch || BallController.isMoving == false)
				changePitch = false;

			previousPitch = tbDragOrbit.IdealPitch;
		}
		// An object wrapping the camera itself is not crossed by the ray, so it is handled through
		// the trigger.
		if(hideableGameObject != null) {
			this.MakeTransparent(hideableGameObject);
		}
	}

	public void OnTriggerEnter(Collider col) {
		if(col.gameObject.layer == 9) {
			hideableGameObject = col;
		}
	}

	public void OnTriggerExit(Collider col) {
		if(col.gameObject.layer == 9) {
			hideableGameObject = null;
		}
	}

	void MakeTransparent(Collider col) {
		Transform topTransform = col.transform.root;

		//Si el elemento no es renderizable, no se realiza ninguna neutralizacion
		if(topTransform.GetComponentInChildren<Renderer>() == null) {
			// A collider with no renderer under its root cannot fade, so terrain is cleared by
			// tilting the camera.
			if(BallController.isMoving == true && changePitch == false && topTransform.tag == "Terrain")
				changePitch = true;
			return;
		}
		//Obtiene el script que hace transparente al elemento
		AutoTransparent transparentScript = topTransform.GetComponent<AutoTransparent>();
		// The fading component is added on demand to the root, once, and reused on later hits.
		if(transparentScript == null) {
			//Anade el script que hace transparente
			transparentScript = topTransform.gameObject.AddComponent<AutoTransparent>();
		}
		transparentScript.BeTransparent();
	}

	/// <summary>
	/// Clears a stale trigger target, because no exit event may arrive while the component is
	/// disabled.
	/// </summary>
	public void OnEnable(){
		hideableGameObject = null;
	}
}
