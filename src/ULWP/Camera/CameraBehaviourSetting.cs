/*
 * Switches one assigned camera behaviour on or off: a true setting registers it with the
 * CameraController and a false one unregisters it.
 */
using PelsaLio.ULWP.Settings;
using UnityEngine;
using PelsaLio.ULWP.Camera;

namespace PelsaLio.ULWP.Camera {
    public class CameraBehaviourSetting : BooleanSettingController {
		[SerializeField] protected CameraControllerBehaviourBase behaviour;

		// ----------------------- BooleanSettingController implementation -----------------------
		public override void OnSettingChange(string key, bool value) {
			if (value)
				CameraController.RegisterBehaviour(behaviour);
			else
				CameraController.UnregisterBehaviour(behaviour);
		}
	}
}
