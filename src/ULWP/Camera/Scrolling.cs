using UnityEngine;
using System;

namespace PelsaLio.ULWP.Camera {
    /// <summary>
    /// Swipe-driven scrolling with momentum that decays after the finger lifts.
    /// </summary>
    public class Scrolling : CameraControllerBehaviourBase {
		// ----------------------- Public members -----------------------
		[SerializeField] protected bool changeY = false;


		// ----------------------- protected members -----------------------
		protected Vector2 dPosition = Vector2.zero;
		
		[SerializeField] protected float momentumLerp = 5;
		[SerializeField] protected float momentumPower = 1;
		[SerializeField] protected bool changeX = true;

		Vector2 lastPosition;
		protected bool isMouseDown = false;


		// ----------------------- Unity API -----------------------
		protected override void Start ()
		{
			base.Start ();
			// The handler is added in Start and removed in OnDestroy.
			MotionEvents.OnMotionEvent += onMotionEvent;
		}

		void OnDestroy () {
			MotionEvents.OnMotionEvent -= onMotionEvent;
		}

		protected void onMotionEvent(MotionEvents.MotionEvent motionEvent)
		{
			if (motionEvent.Action == (int) MotionAction.Down) {
				lastPosition = new Vector2(motionEvent.X, motionEvent.Y);
			} else if (motionEvent.Action == (int) MotionAction.Move) {
				Vector2 position = new Vector2(motionEvent.X, motionEvent.Y);
				// Subtracted, so content follows the finger: a swipe left pans right.
				dPosition -= position - lastPosition;
				lastPosition = position;
			}
		}

		public override void OnUpdate() {
			dPosition = Vector2.Lerp( dPosition, Vector2.zero, Time.deltaTime * momentumLerp );
			// Divided by dpi so a swipe of the same physical length moves the same amount on any
			// screen. A device that doesn't know its dpi reports 0: Android's baseline 160 stands in.
			Vector2 t = dPosition * CameraController.ScrollingSensitivity * 50 * Time.deltaTime * momentumPower * 0.01f / (Screen.dpi > 0 ? Screen.dpi : 160);

			CameraController.Scrolling += new Vector3(
				changeX ? t.x : 0,
				changeY ? t.y : 0,
				0);
		}

		void Update () {
		}
	}
}
