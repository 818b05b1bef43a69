/*
 * Pans an orthographic camera within a rectangle. Scrolling either spans a bounds box or moves a
 * fixed distance around the start position. The result can be clamped to bounds derived from two
 * corner transforms minus the camera's visible area. The bounds are rebuilt on start, reset and
 * size change.
 */
using UnityEngine;

namespace PelsaLio.ULWP.Camera {
    public class OrtographicScroller : ScrollerBase {
		// ----------------------- Public members -----------------------
		[SerializeField] protected Transform leftBottomCorner;
		[SerializeField] protected Transform rightTopCorner;

		/// <summary>
		/// BOUNDS maps 0..1 across the whole bounds box; SIZE moves ±half of scrollSize around the
		/// start position.
		/// </summary>
		public enum EScrollingArea : int {
			BOUNDS, SIZE
		};
		[SerializeField] protected EScrollingArea scrollingArea;

		// ----------------------- Protected members -----------------------
		protected Bounds bounds;
		[SerializeField] protected bool useBounds = true;
		[SerializeField] protected float offsetLerp = 10f;

		[SerializeField] protected Vector2 scrollSize = Vector2.zero;


		// ----------------------- Unity API -----------------------
		public override bool IsOrthographic() {
			return true;
		}

		public override void Scroll(Vector3 scrolling) {
			// Calculate position
			Vector3 position = CameraController.MainCamera.transform.position;

			switch (scrollingArea) {
			case EScrollingArea.BOUNDS :
				// Example: bounds.min.x = -5 with size 10 and scrolling 0.25 puts the camera at x
				// = -2.5.
				position.x = bounds.min.x + bounds.size.x * scrolling.x;
				position.y = bounds.min.y + bounds.size.y * scrolling.y;
				break;

			case EScrollingArea.SIZE :
				// Centring makes 0.5 the start position. With scrollSize.x = 4, scrolling 1 gives
				// start + 2 and 0 gives start - 2.
				float scrollX = scrolling.x - 0.5f;
				float scrollY = scrolling.y - 0.5f;

				position.x = CameraController.CameraStartPosition.x + scrollX * scrollSize.x;
				position.y = CameraController.CameraStartPosition.y + scrollY * scrollSize.y;
				break;
			}

			// ClosestPoint pulls an outside position onto the box's surface.
			if (useBounds && !bounds.Contains(position))
				position = bounds.ClosestPoint(position);

			CameraController.MainCamera.transform.position = position;
		}

		public void Start() {
			UpdateBounds();
		}

		// ----------------------- Protected implementations -----------------------
		protected void UpdateBounds() {
			if (useBounds) {
				UnityEngine.Camera c = CameraController.MainCamera;
				float cameraHeight = c.orthographicSize;
				// orthographicSize is half the view height, so the full width is 2 × size ×
				// aspect.
				float cameraWidth = cameraHeight * 2.0f * Screen.width / Screen.height;
				float cameraBoundsHeight = cameraHeight * 2.0f;

				// Shrinking the corner span by the view size keeps the view's edges inside the
				// corners. For example corners 20 apart and a view 8 wide leave the camera centre
				// 12 units of travel, ±6 around the start position.
				bounds = new Bounds(CameraController.CameraStartPosition,
					rightTopCorner.transform.position - leftBottomCorner.transform.position
						- new Vector3(cameraWidth, cameraBoundsHeight, 0));
			}
		}


		// ----------------------- ScrollerBase implementations -----------------------
		public override void OnReset() {
			UpdateBounds();
		}
		public override void OnDesiredSizeChanged(int desiredWidth, int desiredHeight) {
            UpdateBounds();
		}
	}
}
