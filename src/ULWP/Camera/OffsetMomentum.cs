/*
 * Turns changes in the launcher's home-screen offset into momentum. Each frame it adds the
 * offset's change, scaled by scrolling sensitivity, to a velocity. That velocity decays toward
 * zero and is added to the shared scrolling value, so a page swipe keeps gliding briefly.
 */
using IxdaRen.uLiveWallpaper;
using UnityEngine;

namespace PelsaLio.ULWP.Camera {
    public class OffsetMomentum : CameraControllerBehaviourBase {
        [SerializeField]
        protected float offsetMomentumLerp = 10f;
        [SerializeField]
        protected float offsetMomentumPower = 1;
        [SerializeField]
        protected bool changeX = true;
        [SerializeField]
        protected bool changeY = true;

        protected Vector2 offsetMomentum = Vector2.zero;
        protected Vector2 previousOffset = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Starts from the offset as it is now, so an offset away from the centre adds no momentum.
        /// </summary>
        public override void OnRegister() {
            previousOffset = LiveWallpaper.WallpaperOffset.Offset;
        }

        public override void OnUpdate() {
            // Only the change since last frame counts. For example an offset step of 0.25 at
            // sensitivity 1 adds 0.25 to the momentum.
            offsetMomentum += ( LiveWallpaper.WallpaperOffset.Offset - previousOffset )
                * CameraController.ScrollingSensitivity;
            previousOffset = LiveWallpaper.WallpaperOffset.Offset;

            // Decay: at offsetMomentumLerp 10 and 60 fps about a sixth of the momentum is lost
            // each frame.
            offsetMomentum = Vector2.Lerp( offsetMomentum, Vector2.zero, Time.deltaTime * offsetMomentumLerp );
            // Multiplied by frame time, the momentum acts as a velocity, so total movement does
            // not depend on frame rate.
            Vector2 dScrolling = offsetMomentum * Time.deltaTime * offsetMomentumPower;

            // Scrolling is added to rather than set, so this combines with other behaviours'
            // changes in the same frame.
            CameraController.Scrolling += new Vector3(
                changeX ? dScrolling.x : 0,
                changeY ? dScrolling.y : 0,
                0);
        }
    }
}
