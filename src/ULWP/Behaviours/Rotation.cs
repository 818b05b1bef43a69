/*
 * Rotates the object each frame about its local axes by RotationSpeed degrees per second.
 */
using UnityEngine;

namespace PelsaLio.ULWP.Behaviours
{
	public class Rotation : MonoBehaviour
	{
		public Vector3 RotationSpeed = Vector3.zero;

		private void Update()
		{
			transform.Rotate(RotationSpeed * Time.deltaTime);
		}
	}
}
