/*
 * Moves the object each frame in world space by Speed units per second.
 */
using UnityEngine;

namespace PelsaLio.ULWP.Behaviours
{
	public class Movement : MonoBehaviour
	{
		public Vector3 Speed = new Vector3(0, 0, 0);
		private void Update()
		{
			transform.position += Speed * Time.deltaTime;
		}
	}
}
