/*
 * Orbits a perspective camera around a target at a fixed distance, turning scrolling into two
 * angles between inspector-set degree ranges, then aims the camera at the target.
 */
using UnityEngine;

namespace PelsaLio.ULWP.Camera {
    public class Parallax3DScroller : ScrollerBase {
		// ----------------------- Public members -----------------------
		[SerializeField] public Transform lookAt = null;


		// ----------------------- Protected members -----------------------
		protected float R;
		[SerializeField] protected Vector3 upDirection = Vector3.up;
		[SerializeField] protected Vector2 rotateX = Vector2.zero;
		[SerializeField] protected Vector2 rotateY = Vector2.zero;


		// ----------------------- Unity API -----------------------
		protected virtual void Start() {
			// The orbit radius is fixed once from the camera's recorded start position.
			R = Vector3.Distance(lookAt.position, CameraController.CameraStartPosition);
		}

		public override void Scroll(Vector3 scrolling) {
			UnityEngine.Camera camera = CameraController.MainCamera;
			// Scrolling lerps between each range's x and y.
			float u = -Mathf.Deg2Rad * (rotateX.x + (rotateX.y - rotateX.x) * scrolling.x);
			// Subtracting π/2 makes a zero rotateY angle level. With u = 0, x = 0, y = 0 and z =
			// -R, so the camera sits R in front of the target on -z.
			float v = Mathf.Deg2Rad * (rotateY.x + (rotateY.y - rotateY.x) * scrolling.y)
				- Mathf.PI/2;
    
		    float x = -R * Mathf.Sin(v) * Mathf.Sin(u);
		    float y = -R * Mathf.Cos(v);
		    float z = R * Mathf.Sin(v) * Mathf.Cos(u);

		    camera.transform.position = lookAt.position + new Vector3(x, y, z);
			// World up keeps the camera upright as it moves around.
			camera.transform.LookAt(lookAt, Vector3.up);
		}

		public override bool IsOrthographic() {
			return false;
		}
	}
}
