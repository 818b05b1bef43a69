/*
 * Central camera hub. A static Scrolling vector in 0..1 per axis is written by registered
 * behaviours in Update and adjusted by their late hooks. It is then clamped and handed to the
 * active scroller, which moves the camera or scene. The controller also holds sensitivity and
 * speed settings, remembers the camera's start pose, and forwards resets and wallpaper size
 * changes to every behaviour and then to the scroller. Most state is static, but Instance and the
 * default scroller depend on Awake having run on one instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using IxdaRen.uLiveWallpaper;

namespace PelsaLio.ULWP.Camera {
    public class CameraController : MonoBehaviour {
        /// <summary>
        /// Set in Awake; the Scroller getter reads it to find the default scroller.
        /// </summary>
        private static CameraController instance;
        public static CameraController Instance {
            get {
                return CameraController.instance;
            }
        }


        // ----------------------- Public members -----------------------
        [SerializeField] protected ScrollerBase defaultScroller;


		// ----------------------- Protected members -----------------------
		protected static float scrollingSensitivityNormalized = 0.5f;
		public static float ScrollingSensitivityNormalized {
			protected get {
				return scrollingSensitivityNormalized;
			}
			set {
				scrollingSensitivityNormalized = Mathf.Clamp(value, 0f, 1f);
			}
		}
		/// <summary>
		/// Piecewise mapping of the 0..1 setting: up to 0.5 it is linear (0.25 gives 0.5, 0.5 gives
		/// 1), above that it is squared (0.75 gives 2.25, 1 gives 4). Both branches meet at 1 when
		/// the setting is 0.5.
		/// </summary>
		public static float ScrollingSensitivity {
			get {
				if (ScrollingSensitivityNormalized <= 0.5f)
					return ScrollingSensitivityNormalized * 2;
				else
					return Mathf.Pow(ScrollingSensitivityNormalized * 2, 2);
			}
		}

		protected static float automaticMovementSpeedRatioNormalized = 0.5f;
		public static float AutomaticMovementSpeedRatioNormalized {
			protected get {
				return automaticMovementSpeedRatioNormalized;
			}
			set {
				automaticMovementSpeedRatioNormalized = Mathf.Clamp(value, 0f, 1f);
			}
		}
		/// <summary>
		/// Same curve as ScrollingSensitivity, giving a 0..4 multiplier with 1 at the midpoint.
		/// </summary>
		public static float AutomaticMovementSpeedRatio {
			get {
				if (AutomaticMovementSpeedRatioNormalized <= 0.5f)
					return AutomaticMovementSpeedRatioNormalized * 2;
				else
					return Mathf.Pow(AutomaticMovementSpeedRatioNormalized * 2, 2);
			}
		}

		protected static IScroller scroller;
		public static IScroller Scroller {
			get {
				// Falls back to the serialized default on first use, which needs Instance to have
				// been set by Awake.
				if (scroller == null)
					scroller = Instance.defaultScroller;
				return scroller;
			}
			// Assigning a scroller also switches the camera's projection to match it and resets
			// the camera, scrolling and every behaviour.
			set {
				scroller = value;
				CameraController.MainCamera.orthographic = scroller.IsOrthographic();
				ResetAll();
			}
		}

		protected static Vector3 scrolling = new Vector3(0.5f, 0.5f, 0.5f);
		public static Vector3 Scrolling {
			get {
				return scrolling;
			}
			set {
				scrolling = value;
			}
		}
		protected static void ResetScrolling() {
			Scrolling = new Vector3(0.5f, 0.5f, 0.5f);
		}

		protected static List<ICameraControllerBehaviour> behaviours = new List<ICameraControllerBehaviour>();
		public static List<ICameraControllerBehaviour> Behaviours {
			get {
				return CameraController.behaviours;
			}
		}
		/// <summary>
		/// Null is ignored and a behaviour already in the list is not added twice. OnRegister runs
		/// only after the behaviour is in the list.
		/// </summary>
		public static void RegisterBehaviour(ICameraControllerBehaviour behaviour) {
			if (behaviour == null)
				return;
			if (!Behaviours.Contains(behaviour)) {
				Behaviours.Add(behaviour);
				behaviour.OnRegister();
			}
		}
		/// <summary>
		/// Only a registered behaviour is removed and gets OnUnregister, so calling this for an
		/// unregistered one does nothing.
		/// </summary>
		public static void UnregisterBehaviour(ICameraControllerBehaviour behaviour) {
			if (behaviour == null)
				return;
			if (Behaviours.Contains(behaviour)) {
				Behaviours.Remove(behaviour);
				behaviour.OnUnregister();
			}
		}

		protected static UnityEngine.Camera _camera = null;
		public static UnityEngine.Camera MainCamera {
			get {
				// Unity's == also treats a destroyed camera as null, so a lost camera is looked up
				// again from Camera.main.
				if (_camera == null)
					_camera = UnityEngine.Camera.main;
				return _camera;
			}
			set {
				_camera = value;
			}
		}
		public static Vector3 CameraStartPosition {
			get;
			set;
		}
		public static Quaternion CameraStartRotation {
			get;
			set;
		}
		protected static void SetCameraStartPosition(Transform t) {
			CameraStartPosition = t.position;
			CameraStartRotation = t.rotation;
		}

		protected static void ResetCamera() {
			MainCamera.transform.position = CameraStartPosition;
			MainCamera.transform.rotation = CameraStartRotation;
		}
		/// <summary>
		/// The order is: camera back to its start pose, scrolling to the centre, each behaviour's
		/// OnReset, then the scroller's OnReset so that it can rebuild from the restored state.
		/// </summary>
		public static void ResetAll() {
			ResetCamera();
			ResetScrolling();
			foreach (ICameraControllerBehaviour b in Behaviours) {
				b.OnReset();
			}
			Scroller.OnReset();
		}


		// ----------------------- Unity API -----------------------
		void Awake() {
			instance = this;

			LiveWallpaper.DesiredSizeChanged += OnDesiredSizeChanged;

			// Records the camera pose at scene start; ResetCamera and several scrollers work
			// relative to it.
			SetCameraStartPosition(CameraController.MainCamera.transform);
		}

		void OnDestroy() {
			LiveWallpaper.DesiredSizeChanged -= OnDesiredSizeChanged;
		}
		/// <summary>
		/// Behaviours are told first, then the active scroller.
		/// </summary>
		protected void OnDesiredSizeChanged(Int32 desiredWidth, Int32 desiredHeight) {
			foreach (ICameraControllerBehaviour b in Behaviours) {
				b.OnDesiredSizeChanged(desiredWidth, desiredHeight);
			}
			Scroller.OnDesiredSizeChanged(desiredWidth, desiredHeight);
		}

		/// <summary>
		/// Keeps every axis within 0..1, so scrollers never receive a value outside the range they
		/// map.
		/// </summary>
		protected static void CheckScrollingValues() {
			Vector3 tempScrolling = Scrolling;

			tempScrolling.x = Mathf.Clamp(tempScrolling.x, 0f, 1f);
			tempScrolling.y = Mathf.Clamp(tempScrolling.y, 0f, 1f);
			tempScrolling.z = Mathf.Clamp(tempScrolling.z, 0f, 1f);

			Scrolling = tempScrolling;
		}

		void Update() {
			foreach (ICameraControllerBehaviour b in Behaviours) {
				b.OnUpdate();
			}
		}
		/// <summary>
		/// Late hooks such as Limits and Loop run after every behaviour's OnUpdate, so they see the
		/// frame's combined value. The final clamp and Scroll then apply it once per frame.
		/// </summary>
		void LateUpdate() {
			foreach (ICameraControllerBehaviour b in Behaviours) {
				b.OnLateUpdate();
			}

			CheckScrollingValues();

			Scroller.Scroll(Scrolling);
		}

	}
}
