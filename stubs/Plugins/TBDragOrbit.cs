// Stand-in for the third-party orbit camera script (with the game maker's additions
// EnablePlayerInteraction, DisablePlayerInteraction and PositionInFrontPlayer): the camera eases
// around its target at the ideal distance, pitch and yaw and looks at it; one moving touch turns
// the orbit, two touches pinch-zoom.
using UnityEngine;

public class TBDragOrbit : MonoBehaviour
{
	public Transform target;
	public float initialDistance = 10;
	public float minDistance = 1;
	public float maxDistance = 30;
	public float minPitch = -20;
	public float maxPitch = 80;
	public float pinchZoomSensitivity = 0.02f;
	public float smoothOrbitSpeed = 8;
	public float smoothZoomSpeed = 5;
	/// <summary>Degrees of orbit a pixel of drag.</summary>
	const float orbitDegreesPerPixel = 0.2f;

	float idealDistance, idealPitch, idealYaw, distance, pitch, yaw;
	bool allowPlayerInteraction = true;

	public float IdealDistance
	{
		get { return idealDistance; }
		set { idealDistance = Mathf.Clamp(value, minDistance, maxDistance); }
	}

	public float IdealPitch
	{
		get { return idealPitch; }
		set { idealPitch = Mathf.Clamp(value, minPitch, maxPitch); }
	}

	/// <summary>Set up here, not in Start, as the fly-through disables this before it starts.</summary>
	public void Awake()
	{
		Vector3 forward = transform.forward;
		IdealDistance = distance = initialDistance;
		IdealPitch = pitch = -Mathf.Rad2Deg * (float)System.Math.Asin(forward.y);
		idealYaw = yaw = Mathf.Rad2Deg * (float)System.Math.Atan2(forward.x, forward.z);
	}

	public void EnablePlayerInteraction() { allowPlayerInteraction = true; }

	public void DisablePlayerInteraction() { allowPlayerInteraction = false; }

	/// <summary>Turns the orbit round to the target's front, so the camera faces it.</summary>
	public void PositionInFrontPlayer()
	{
		Vector3 front = target.forward;
		idealYaw = Mathf.Rad2Deg * (float)System.Math.Atan2(front.x, front.z) + 180;
	}

	public void LateUpdate()
	{
		if (allowPlayerInteraction && Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved) {
			idealYaw += Input.GetTouch(0).deltaPosition.x * orbitDegreesPerPixel;
			IdealPitch -= Input.GetTouch(0).deltaPosition.y * orbitDegreesPerPixel;
		} else if (allowPlayerInteraction && Input.touchCount == 2) {
			Touch a = Input.GetTouch(0), b = Input.GetTouch(1);
			float gap = (a.position - b.position).magnitude;
			float previousGap = ((a.position - a.deltaPosition) - (b.position - b.deltaPosition)).magnitude;
			IdealDistance -= (gap - previousGap) * pinchZoomSensitivity;
		}

		distance = Mathf.Lerp(distance, idealDistance, Time.deltaTime * smoothZoomSpeed);
		pitch = Mathf.Lerp(pitch, idealPitch, Time.deltaTime * smoothOrbitSpeed);
		yaw = Mathf.Lerp(yaw, idealYaw, Time.deltaTime * smoothOrbitSpeed);

		Quaternion orbit = Quaternion.Euler(pitch, yaw, 0);
		transform.position = target.position + orbit * new Vector3(0, 0, -distance);
		transform.rotation = Quaternion.LookRotation(target.position - transform.position);
	}
}
