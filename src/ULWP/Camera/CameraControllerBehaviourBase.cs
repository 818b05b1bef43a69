/*
 * Default no-op base for camera behaviours that adds itself to the CameraController in Start when
 * autoRegister is set. Subclasses override only the hooks they need; the controller calls them on
 * register, unregister, update, late update, reset and size change.
 */
using System;
using UnityEngine;

namespace PelsaLio.ULWP.Camera {
    public class CameraControllerBehaviourBase : MonoBehaviour, ICameraControllerBehaviour {
		// ----------------------- Protected members -----------------------
		[SerializeField] protected bool autoRegister = true;


		// ----------------------- Unity API -----------------------
		protected virtual void Start() {
			// Registration waits until Start, after every Awake, so the controller's Instance and
			// start pose exist by then.
			if (autoRegister)
				CameraController.RegisterBehaviour(this);
		}


		// ----------------------- ICameraControllerBehaviour implementations -----------------------
		public virtual void OnDesiredSizeChanged(Int32 desiredWidth, Int32 desiredHeight) {
		}
		public virtual void OnRegister() {
		}
		public virtual void OnUnregister() {
		}
		public virtual void OnUpdate() {
		}
		public virtual void OnLateUpdate() {
		}
		public virtual void OnReset() {
		}
	}
}
