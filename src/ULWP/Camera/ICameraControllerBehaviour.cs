using System;

namespace PelsaLio.ULWP.Camera {
    /// <summary>
    /// Hooks that CameraController calls on each registered behaviour.
    /// </summary>
    public interface ICameraControllerBehaviour {
		void OnRegister();
		void OnUnregister();
		void OnUpdate();
		void OnLateUpdate();
		void OnReset();
		void OnDesiredSizeChanged(Int32 desiredWidth, Int32 desiredHeight);
	}
}
