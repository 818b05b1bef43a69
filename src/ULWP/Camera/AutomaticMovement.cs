/*
 * Pans the view at a constant speed by adding speed × time × the controller's speed ratio to the
 * shared scrolling value each frame. With ChangeDirection on, it bounces between 0 and 1 on each
 * axis. Otherwise the value runs past the edges and is left to other behaviours or the
 * controller's clamp.
 */
using PelsaLio.ULWP.Camera;
using UnityEngine;

namespace PelsaLio.ULWP.Camera {
    public class AutomaticMovement : CameraControllerBehaviourBase {
		// ----------------------- Public members -----------------------
		[SerializeField] protected Vector2 speed = new Vector2 ();
		[SerializeField] protected bool changeDirection;
		public bool ChangeDirection {
			get {
				return this.changeDirection;
			}
			set {
				this.changeDirection = value;
			}
		}


		// ----------------------- Public implementations -----------------------
		public override void OnUpdate() {
			Vector2 desiredScrolling = (Vector2) CameraController.Scrolling;

			// AutomaticMovementSpeedRatio ranges from 0 to 4, so a ratio setting of 0 stops the
			// motion.
			desiredScrolling += Time.deltaTime * speed * CameraController.AutomaticMovementSpeedRatio;

			// On reaching or passing an edge, the axis speed flips sign and the value is pinned to
			// that edge, so the next frame moves back inward.
			if (ChangeDirection) {
				if (desiredScrolling.x >= 1f || desiredScrolling.x <= 0f) {
					speed.x *= -1f;
					if (desiredScrolling.x >= 1f)
						desiredScrolling.x = 1f;
					else
						desiredScrolling.x = 0f;
				}
			}
			if (ChangeDirection) {
				if (desiredScrolling.y >= 1f || desiredScrolling.y <= 0f) {
					speed.y *= -1f;
					if (desiredScrolling.y >= 1f)
						desiredScrolling.y = 1f;
					else
						desiredScrolling.y = 0f;
				}
			}

			// Only x and y move; z stays as the other behaviours set it.
			CameraController.Scrolling = new Vector3(desiredScrolling.x, desiredScrolling.y, CameraController.Scrolling.z);
		}
	}
}
