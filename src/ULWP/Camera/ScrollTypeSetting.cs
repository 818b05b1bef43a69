/*
 * Chooses a single input behaviour from a string setting. It unregisters every behaviour type in
 * its table, registers the one named by the setting, and resets the controller. "Disabled" maps to
 * no type and leaves none registered.
 */
using System;
using PelsaLio.ULWP.Settings;
using UnityEngine;
using System.Collections.Generic;
using PelsaLio.ULWP.Camera;

namespace PelsaLio.ULWP.Camera {
    public class ScrollTypeSetting : StringsSettingController {
		// ----------------------- Protected members -----------------------
		protected const string KEY_DISABLED 			= "Disabled";
		protected const string KEY_SCROLLING 			= "Scrolling";
		protected const string KEY_OFFSET				= "Offset";
		protected const string KEY_OFFSET_MOMENTUM	 	= "OffsetMomentum";
		protected const string KEY_GYROSCOPE 			= "Gyroscope";
		protected const string KEY_ACCELEROMETER 		= "Accelerometer";
		protected Dictionary<string, Type> keyToType = new Dictionary<string, Type>();


		protected override void Awake() {
			base.Awake();
			// A null type makes getBehaviourOfType return null, which RegisterBehaviour ignores.
			keyToType.Add(KEY_DISABLED, null);
			keyToType.Add(KEY_SCROLLING, typeof(Scrolling));
			keyToType.Add(KEY_OFFSET, typeof(Offset));
			keyToType.Add(KEY_OFFSET_MOMENTUM, typeof(OffsetMomentum));
			keyToType.Add(KEY_GYROSCOPE, typeof(Gyro));
			keyToType.Add(KEY_ACCELEROMETER, typeof(Accelerometer));
		}

		private void Reset() {
			SettingKey = "Camera.ScrollingType";
		}


		// ----------------------- StringsSettingController implementation -----------------------
		public override void OnSettingChange(string settingId, string[] values) {
			// Only the first value of the setting is read.
			String value = values[0];

			// Disable all.
			foreach (String s in keyToType.Keys) {
				// UnregisterBehaviour ignores behaviours that are missing or not registered, so it
				// is harmless to run over every entry.
				CameraController.UnregisterBehaviour(getBehaviourOfType(keyToType[s]));
			}

			// A value not in the table makes the dictionary indexer throw KeyNotFoundException
			// after every behaviour has already been unregistered.
			CameraController.RegisterBehaviour(getBehaviourOfType(keyToType[value]));
			// Re-centres the scrolling and camera so the new behaviour starts from a known state.
			CameraController.ResetAll();
		}

		protected ICameraControllerBehaviour getBehaviourOfType(Type type) {
			if (type == null)
				return null;
			else {
				// FindObjectOfType returns the first active object of that type, or null if there
				// is none.
				return (ICameraControllerBehaviour)FindObjectOfType(type);
			}
		}
	}
}
