/*
 * Turns a percentage setting into the controller's normalized automatic-movement speed ratio.
 */
using PelsaLio.ULWP.Settings;
using UnityEngine;
using PelsaLio.ULWP.Camera;

namespace PelsaLio.ULWP.Camera {
    public class AutomaticMovementSpeedRationSetting : FloatSettingController{
		private void Reset() {
			SettingKey = "Camera.AutomaticMovement.SpeedRatio";
		}


		// ----------------------- FloatSettingController implementation -----------------------
		public override void OnSettingChange(string key, float value) {
			// Dividing by 100 maps 0..100 onto 0..1. The setter clamps the result, so 50 gives 0.5
			// and a ratio of 1.
			CameraController.AutomaticMovementSpeedRatioNormalized = value / 100;
		}
	}
}
