using System;
using UnityEngine;

namespace PelsaLio.ULWP.Camera {
    /// <summary>
    /// Turns the 0..1 scrolling vector into a view; CameraController drives the active one.
    /// </summary>
    public interface IScroller {
		void Scroll(Vector3 scrolling);
		bool IsOrthographic();
		void OnReset();
		void OnDesiredSizeChanged(Int32 desiredWidth, Int32 desiredHeight);
	}
}
