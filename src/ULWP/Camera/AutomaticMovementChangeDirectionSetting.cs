/*
 * Pushes a boolean setting into the ChangeDirection flag of the first AutomaticMovement found in
 * the scene.
 */
using PelsaLio.ULWP.Settings;
using UnityEngine;
using PelsaLio.ULWP.Camera;

namespace PelsaLio.ULWP.Camera {
    public class AutomaticMovementChangeDirectionSetting : BooleanSettingController {
		private void Reset() {
			SettingKey = "Camera.AutomaticMovement.ChangeDirection";
		}


		// ----------------------- BooleanSettingController implementation -----------------------
		public override void OnSettingChange(string key, bool value) {
			// FindObjectOfType looks up the component on each change rather than keeping a
			// reference.
			FindObjectOfType<AutomaticMovement>().ChangeDirection = value;
		}
	}
}
