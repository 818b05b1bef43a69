/*
 * Turns a percentage setting into the controller's normalized scrolling sensitivity.
 */
using PelsaLio.ULWP.Settings;
using UnityEngine;
using PelsaLio.ULWP.Camera;

namespace PelsaLio.ULWP.Camera {
    public class ScrollingSensitivitySetting : FloatSettingController{
		private void Reset() {
			SettingKey = "Camera.ScrollingSensitivity";
		}


		// ----------------------- FloatSettingController implementation -----------------------
		public override void OnSettingChange(string key, float value) {
			// Dividing by 100 maps 0..100 onto 0..1 before clamping. 50 gives 0.5, which
			// ScrollingSensitivity turns into 1.
			CameraController.ScrollingSensitivityNormalized = value / 100;
		}
	}
}
