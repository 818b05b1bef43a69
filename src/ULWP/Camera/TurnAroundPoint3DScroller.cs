/*
 * Orbits a perspective camera on a sphere around one transform while aiming at another, with each
 * scrolling axis covering a full turn.
 */
using UnityEngine;

namespace PelsaLio.ULWP.Camera {
	public class TurnAroundPoint3DScroller : ScrollerBase {
		// ----------------------- Public members -----------------------

		[SerializeField] protected Transform lookAt = null,
											 turnAround = null;


		// ----------------------- Protected members -----------------------
		protected float R;
		[SerializeField] protected Vector3 axis = Vector3.up;


		// ----------------------- Unity API -----------------------
		protected virtual void Start() {
			// The radius is fixed once from the distance between turnAround and the recorded start
			// position.
			R = Vector3.Distance(turnAround.position, CameraController.CameraStartPosition);
		}

		public override void Scroll(Vector3 scrolling) {
			UnityEngine.Camera camera = CameraController.MainCamera;
			// A full circle per unit: scrolling 0 and 1 give the same position, so wrapping with
			// Loop shows no jump.
			float u = 2 * Mathf.PI * scrolling.x;
			float v = 2 * Mathf.PI * scrolling.y - Mathf.PI/2;
    
		    float x = -R * Mathf.Sin(v) * Mathf.Sin(u);
		    float y = -R * Mathf.Cos(v);
		    float z = R * Mathf.Sin(v) * Mathf.Cos(u);

		    camera.transform.position = turnAround.position + new Vector3(x, y, z);
			camera.transform.LookAt(lookAt, Vector3.up);
		}

		public override bool IsOrthographic() {
			return false;
		}
	}
}
