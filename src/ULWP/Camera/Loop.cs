/*
 * Wraps the scrolling value around on x and/or y in the late hook, so movement past one edge
 * continues from the other, for endless panning.
 */
using UnityEngine;

namespace PelsaLio.ULWP.Camera {
    public class Loop : CameraControllerBehaviourBase {
        // ----------------------- Protected members -----------------------
        [SerializeField]
        protected bool loopX = true;
        [SerializeField]
        protected bool loopY = true;

        public override void OnLateUpdate() {
            Vector3 tempScrolling = CameraController.Scrolling;

            if (loopX)
                tempScrolling.x = loopValue(tempScrolling.x);
            if (loopY)
                tempScrolling.y = loopValue(tempScrolling.y);

            CameraController.Scrolling = tempScrolling;
        }

        /// <summary>
        /// Shifts by one whole range: 1.2 becomes 0.2 and -0.1 becomes 0.9. A value of 2.5 becomes
        /// 1.5, which the controller's later clamp pins to 1.
        /// </summary>
        protected float loopValue(float value) {
            if (value > 1f)
                return value - 1f;
            if (value < 0f)
                return 1f + value;
            return value;
        }
    }
}
