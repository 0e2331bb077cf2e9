/*
 * Orbits the camera around its target. Each Update adds the look axes, scaled by turnSpeed and
 * frame time, to the yaw and pitch angles. It then places the camera distance back and height
 * above the target along that rotation, and records where the camera ended up and which way it
 * faces.
 */
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
	// The camera rig that follows the tank; the look axes turn the view around it
	public class TankCam : MonoBehaviour
	{
		public static TankCam Instance;
		public Camera cam;
		public Transform target;
		public float distance = 8f;
		public float height = 3f;
		public float turnSpeed = 90f;
		public float lookAngle;
		public float tiltAngle;
		public Vector3 lastCameraPosition;
		public Vector3 lastCameraForward;

		void Awake()
		{
			Instance = this;
		}

		void Update()
		{
			lookAngle += Input.GetAxis("Mouse X") * turnSpeed * Time.deltaTime;
			tiltAngle -= Input.GetAxis("Mouse Y") * turnSpeed * Time.deltaTime;

			Quaternion rotation = Quaternion.Euler(tiltAngle, lookAngle, 0);
			cam.transform.rotation = rotation;
			cam.transform.position = target.position + Vector3.up * height - rotation * Vector3.forward * distance;

			lastCameraPosition = cam.transform.position;
			lastCameraForward = cam.transform.forward;
		}
	}
}
