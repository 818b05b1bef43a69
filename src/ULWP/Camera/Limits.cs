/*
 * Keeps the shared scrolling value inside an inspector-set window on x and/or y.
 */
using UnityEngine;

namespace PelsaLio.ULWP.Camera {
    public class Limits : CameraControllerBehaviourBase {
		// ----------------------- Public members -----------------------
		[SerializeField] protected bool limitX = false;
		[SerializeField]
		[Range (0f, 1f)]
		protected float xMin = 0f;
		[SerializeField] protected bool limitY = false;
		[SerializeField]
		[Range (0f, 1f)]
		protected float yMin = 0f;
		[SerializeField]
		[Range (0f, 1f)]
		protected float xMax = 1f;
		[SerializeField]
		[Range (0f, 1f)]
		protected float yMax = 1f;


		// ----------------------- Public implementations -----------------------
		public override void OnLateUpdate() {
			// It clamps in the late hook, after every OnUpdate, so it bounds the frame's combined
			// movement rather than one behaviour's.
			Vector3 tempScrolling = CameraController.Scrolling;

			if (limitX)
				tempScrolling.x = Mathf.Clamp(tempScrolling.x, xMin, xMax);
			if (limitY)
				tempScrolling.y = Mathf.Clamp(tempScrolling.y, yMin, yMax);

			CameraController.Scrolling = tempScrolling;
		}
	}
}
