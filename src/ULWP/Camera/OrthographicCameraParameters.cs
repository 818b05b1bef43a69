/*
 * Chooses the orthographic camera size and start position from the screen's orientation, using
 * portrait values when height ≥ width and landscape values otherwise. Each choice resets the whole
 * controller so the scroller rebuilds around the new start. It runs on registration and again
 * whenever the screen width changes.
 */
using UnityEngine;

namespace PelsaLio.ULWP.Camera {
    public class OrthographicCameraParameters : CameraControllerBehaviourBase {
        [SerializeField]
        protected Transform portraitStartPosition;
        [SerializeField]
        protected Transform landscapeStartPosition;
        protected int screenWidth;
        protected int screnHeight;
        [SerializeField]
        protected float portraitCameraSize = 10;
        [SerializeField]
        protected float landscapeCameraSize = 5;

        public override void OnRegister() {
            onScreenUpdate();
        }

        protected void onScreenUpdate() {
            screenWidth = Screen.width;
            screnHeight = Screen.height;
            // A square screen counts as portrait.
            if (screnHeight >= screenWidth)
                apply(portraitStartPosition, portraitCameraSize);
            else
                apply(landscapeStartPosition, landscapeCameraSize);
        }

        /// <summary>
        /// Only the width is compared, so a change that keeps the width does not trigger an update.
        /// </summary>
        public override void OnUpdate() {
            if (Screen.width != screenWidth)
                onScreenUpdate();
        }

        protected void apply(Transform position, float size) {
            UnityEngine.Camera c = CameraController.MainCamera;
            c.orthographicSize = size;
            // Only the start position is replaced; the start rotation stays as recorded.
            CameraController.CameraStartPosition = position.position;
            // ResetAll moves the camera to the new start and lets the scroller react through
            // OnReset; for example OrtographicScroller recomputes its bounds from the new size.
            CameraController.ResetAll();
        }
    }
}
