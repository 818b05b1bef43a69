/*
 * Abstract base for scrollers, the objects that turn the clamped scrolling vector into camera or
 * scene movement. Reset and size-change hooks default to doing nothing.
 */
using System;
using UnityEngine;

namespace PelsaLio.ULWP.Camera {
    public abstract class ScrollerBase : MonoBehaviour, IScroller {

		// ----------------------- IScroller implementation -----------------------
		public abstract void Scroll(Vector3 scrolling);
		public abstract bool IsOrthographic();
		
		// ----------------------- Overridable callbacks -----------------------
		public virtual void OnReset() {
		}
		public virtual void OnDesiredSizeChanged(Int32 desiredWidth, Int32 desiredHeight) {
		}
	}
}
