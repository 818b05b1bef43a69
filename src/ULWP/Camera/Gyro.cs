/*
 * Gyroscope-driven tilt: it maps the direction of gravity reported by the gyro to a target
 * scrolling value and eases toward it, like Accelerometer but with a softer curve. On registration
 * it turns on the gyro. On devices without one, it swaps itself for the scene's Accelerometer
 * behaviour.
 */
using PelsaLio.ULWP.Camera;
using UnityEngine;
using System;

namespace PelsaLio.ULWP.Camera {
    public class Gyro : CameraControllerBehaviourBase {
        // ----------------------- Protected members -----------------------
        protected Vector3 desiredScrolling = new Vector3(0.5f, 0.5f, 0.5f);
        [SerializeField]
        protected float scrollingLerp = 10f;
        [SerializeField]
        protected bool scrollX = true;
        [SerializeField]
        protected bool scrollY = true;

        public override void OnUpdate() {
            Vector3 acceleration = Input.gyro.gravity;
            acceleration.Normalize();

            if (scrollX)
                desiredScrolling.x = 0.5f + Mathf.Sign(acceleration.x) * Mathf.Pow(Mathf.Abs(acceleration.x), 0.6f) / 2;
            if (scrollY) {
                desiredScrolling.y = 0.5f + Mathf.Sign(acceleration.y) * Mathf.Pow(Mathf.Abs(acceleration.y), 0.6f) / 2;
            }

            CameraController.Scrolling = Vector3.Lerp( CameraController.Scrolling,
                    desiredScrolling, scrollingLerp * Time.deltaTime);
        }

        public override void OnRegister() {
            // Sampling is set to 0.033 s, about 30 updates per second, only when the gyro was off.
            if (!Input.gyro.enabled) {
                Input.gyro.enabled = true;
                Input.gyro.updateInterval = 0.033f;
            }

            // The swap happens inside RegisterBehaviour. If no Accelerometer exists, the null
            // lookup is ignored and no tilt behaviour stays active.
            if (!SystemInfo.supportsGyroscope) {
                // Use Accelerometer when there is no Gyro available
                CameraController.UnregisterBehaviour(this);
                CameraController.RegisterBehaviour(FindObjectOfType<Accelerometer>());
            }
        }
    }
}
