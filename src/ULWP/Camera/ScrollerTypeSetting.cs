/*
 * Chooses the active scroller from a string setting by finding the scene object of the mapped type
 * and assigning it to CameraController.Scroller.
 */
using System;
using PelsaLio.ULWP.Settings;
using UnityEngine;
using System.Collections.Generic;
using PelsaLio.ULWP.Camera;

namespace PelsaLio.ULWP.Camera {
    public class ScrollerTypeSetting : StringsSettingController {
		// ----------------------- Protected members -----------------------
		protected const string KEY_2D 								= "2D";
		protected const string KEY_3D_SIMPLE 						= "3D.Simple";
		protected const string KEY_3D_ROTATE_AROUND_POINT 			= "3D.RotateAroundPoint";
		protected Dictionary<string, Type> keyToType = new Dictionary<string, Type>();

		
		protected override void Awake() {
			base.Awake();
			keyToType.Add(KEY_2D, typeof(OrtographicScroller));
			keyToType.Add(KEY_3D_SIMPLE, typeof(Simple3DScroller));
			keyToType.Add(KEY_3D_ROTATE_AROUND_POINT, typeof(TurnAroundPoint3DScroller));
		}

		private void Reset() {
			SettingKey = "Camera.ScrollerType";
		}


		// ----------------------- StringsSettingController implementation -----------------------
		public override void OnSettingChange(string settingKey, string[] values) {
			String value = values[0];

			// Skips the reassignment when the type already matches, since assigning triggers a
			// full ResetAll.
			if (CameraController.Scroller.GetType().Equals(keyToType[value]))
				return;

			// Assignment also sets the camera's projection from the new scroller and resets the
			// controller.
			CameraController.Scroller = getScrollerOfType(keyToType[value]);
		}

		protected IScroller getScrollerOfType(Type type) {
			return (IScroller)FindObjectOfType(type);
		}
	}
}
