/*
 * Moves and turns a perspective camera relative to its recorded start pose. x and y scrolling each
 * interpolate between a min and max offset and rotation. Each frame is computed fresh from the
 * start pose, so nothing builds up.
 */
using UnityEngine;

namespace PelsaLio.ULWP.Camera {
    public class Simple3DScroller : ScrollerBase {
		// ----------------------- Public members -----------------------

		[SerializeField] protected bool move = true;
		[SerializeField] Vector2 minPosition = new Vector2(0, 0), maxPosition = new Vector2(0, 0);

		[SerializeField] protected bool rotate = true;
		[SerializeField] Vector2 minRotation = new Vector2(0, 0), maxRotation = new Vector2(0, 0);

		// ----------------------- Unity API -----------------------
		public override void Scroll(Vector3 scrolling) {
			if (rotate) {
				Vector3 eulerRotation = CameraController.CameraStartRotation.eulerAngles;
				// Horizontal scrolling adds yaw.
				eulerRotation.y += Mathf.Lerp(minRotation.x, maxRotation.x, scrolling.x);
				// Subtracting the pitch makes larger values tilt the camera up, since a positive
				// rotation around x tilts it down.
				eulerRotation.x -= Mathf.Lerp(minRotation.y, maxRotation.y, scrolling.y);
				CameraController.MainCamera.transform.eulerAngles = eulerRotation;
			}

			if (move) {
				Vector3 position = CameraController.CameraStartPosition;
				// Example: minPosition.x = -2, maxPosition.x = 2 and scrolling 0.75 move the
				// camera 1 unit right of the start.
				position.x += Mathf.Lerp(minPosition.x, maxPosition.x, scrolling.x);
				position.y += Mathf.Lerp(minPosition.y, maxPosition.y, scrolling.y);
				CameraController.MainCamera.transform.position = position;
			}
		}

		public override bool IsOrthographic() {
			return false;
		}
	}
}
