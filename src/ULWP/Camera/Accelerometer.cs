/*
 * Tilts the view with the device: each frame it reads the accelerometer, maps its direction to a
 * target scrolling value, and eases the shared CameraController.Scrolling toward that target. Only
 * the x and y axes are steered, and each can be switched off.
 */
using PelsaLio.ULWP.Camera;
using IxdaRen.uLiveWallpaper;
using UnityEngine;
using System;

namespace PelsaLio.ULWP.Camera {
    public class Accelerometer : CameraControllerBehaviourBase {
		// ----------------------- Protected members -----------------------

		protected Vector3 desiredScrolling = new Vector3(0.5f, 0.5f, 0.5f);
		[SerializeField] protected float scrollingLerp = 5f;
		[SerializeField] protected bool scrollX = true;
		[SerializeField] protected bool scrollY = true;

		public override void OnUpdate() {
			Vector3 acceleration = Input.acceleration;
            acceleration.Normalize();
			
			if (scrollX)
				desiredScrolling.x = 0.5f + acceleration.x / 2;
			if (scrollY) {
				// The y axis is shifted by 0.5 before mapping: y = -1 gives 0.25, y = 0 gives 0.75
				// and y = 0.5 gives 1; y = 1 would give 1.25, which the next check caps at 1.
				desiredScrolling.y = 0.5f + (+acceleration.y + 0.5f) / 2;
				if (desiredScrolling.y > 1)
					desiredScrolling.y = 1;
			}

			// Vector3.Lerp clamps its factor to 0..1, so at 60 fps with scrollingLerp 5 each frame
			// covers about 8% of the remaining distance.
			CameraController.Scrolling = Vector3.Lerp(CameraController.Scrolling,
					desiredScrolling, scrollingLerp * Time.deltaTime);
		}

		public override void OnRegister () {
		}
	}
}
