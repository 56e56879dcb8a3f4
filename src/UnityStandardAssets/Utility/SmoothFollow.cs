/*
 * Camera follow: each LateUpdate places the camera distance behind the target along a damped yaw,
 * at a damped height above it, then aims at the target.
 */
using UnityEngine;

namespace UnityStandardAssets.Utility
{
	public class SmoothFollow : MonoBehaviour 
	{
		[SerializeField]
		private Transform target;
		[SerializeField]
		private float rotationDamping;
		[SerializeField]
		private float heightDamping;
		[SerializeField]
		private float distance = 10.0f;
		[SerializeField]
		private float height = 5.0f;

		// Use this for initialization
		void Start () 
		{
			// Follows the dog that the scene activated; with none tagged PlayerDog the target is kept.
			GameObject dog = GameObject.FindGameObjectWithTag("PlayerDog");
			if (dog)
				target = dog.transform;
		}
		
		/// <summary>
		/// Runs after all Update calls, so it reads the target's position for this frame.
		/// </summary>
		void LateUpdate () 
		{
			if (!target)
				return;
			
			float wantedRotationAngle = target.eulerAngles.y;
			float wantedHeight = target.position.y + height;
			
			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;
			
			// Damping times deltaTime is the lerp fraction; damping 3 at 60 fps closes about 5% of
			// the gap each frame.
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
			currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
			
			Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

			transform.position = target.position;

			// Subtracting the rotated forward vector puts the camera behind the target's heading.
			transform.position -= currentRotation * Vector3.forward * distance;

			transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);

			transform.LookAt(target);
		}
	}
}
