/*
 * Circles the camera around a target: each LateUpdate advances the yaw, eases the smoothed angles
 * toward it, and places the camera distance units back along that rotation.
 */
using UnityEngine;

public class TCS_OrbitCamera : MonoBehaviour {

	public Transform target;
	public float x = 0f;
	public float y = 0f;
	public float smoothX;
	public float smoothY;

	public float distance = 10.0f;
	public float xSpeed = 5.0f;
	public float ySpeed = 120.0f;

	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;

	void Start (){
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;

		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}

	void LateUpdate (){
		if (target) {
			// Yaw grows by a fixed xSpeed * 0.02 per frame plus 20 degrees per second; with the
			// defaults at 50 fps that is 0.1 + 0.4 = 0.5 degrees a frame.
			x += xSpeed * 0.02f + 20 * Time.deltaTime;
			smoothX = Mathf.Lerp (smoothX, x, Time.deltaTime * 5f);
			smoothY = Mathf.Lerp (smoothY, y, Time.deltaTime * 5f);

			y = ClampAngle(y, yMinLimit, yMaxLimit);
			
			Quaternion rotation = Quaternion.Euler(smoothY, smoothX, 0);

			Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
			
			transform.rotation = rotation;
			transform.position = position;

		}
	}
	
	/// <summary>
	/// Removes one full turn from angles beyond ±360 before clamping, so 370 becomes 10, which then
	/// stays within -20 to 80.
	/// </summary>
	static float ClampAngle (float angle, float min, float max) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
			return Mathf.Clamp (angle, min, max);
	}


}
