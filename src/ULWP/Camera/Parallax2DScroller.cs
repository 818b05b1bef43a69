/*
 * Fakes depth by sliding scene layers rather than the camera. Each layer is moved from the
 * position recorded in Awake, opposite to the scrolling, by its own scale times a shared
 * baseScale. Layers with larger scales move more.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace PelsaLio.ULWP.Camera {
    public class Parallax2DScroller : ScrollerBase {
		// ----------------------- Public members -----------------------

		[Serializable]
		public class Layer {
			[SerializeField] public Transform transform;
			
			[HideInInspector] public Vector3 basePosition;

			[SerializeField] public float scale;
		}
		[SerializeField] protected List<Layer> layers;
		[SerializeField] protected float baseScale = 1f;


		// ----------------------- Unity API -----------------------
		protected virtual void Awake() {
			// Base positions are captured once; Scroll and OnReset both work from them, so moving
			// a layer afterwards is overwritten.
			foreach (var l in layers) {
				l.basePosition = l.transform.position;
			}
		}

		public override void Scroll(Vector3 scrolling) {
			// Maps 0..1 to -1..1. For example with scale 2, baseScale 1 and scrolling x 1, the
			// layer sits 2 units left of its base.
			float scrollX = (scrolling.x - 0.5f) * 2;
			float scrollY = (scrolling.y - 0.5f) * 2;
			foreach (var l in layers) {
				l.transform.position = new Vector3(l.basePosition.x - scrollX * l.scale * baseScale,
				                                   l.basePosition.y - scrollY * l.scale * baseScale,
				                                   l.basePosition.z);
			}
		}

		public override bool IsOrthographic() {
			return true;
		}

		// ----------------------- ScrollerBase implementations -----------------------
		public override void OnReset() {
			// Layers go back to their recorded positions.
			base.OnReset();

			foreach (var l in layers) {
				l.transform.position = l.basePosition;
			}
		}
	}
}
