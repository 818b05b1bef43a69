/*
 * Follows the launcher's home-screen offset: it eases a private copy toward
 * LiveWallpaper.WallpaperOffset.Offset and writes it straight into the selected scrolling axes.
 * Registering snaps the copy to the current offset.
 */
using PelsaLio.ULWP.Camera;
using UnityEngine;
using IxdaRen.uLiveWallpaper;

namespace PelsaLio.ULWP.Camera {
    public class Offset : CameraControllerBehaviourBase {
        // ----------------------- Public members -----------------------
        [SerializeField]
        protected bool changeX = true;
        [SerializeField]
        protected bool changeY = false;
        [SerializeField]
        protected float offsetLerp = 10;


        // ----------------------- Protected members -----------------------
        protected Vector2 currentOffset;


        // ----------------------- CameraControllerBehaviourBase implementation

        public override void OnUpdate() {
            // The easing factor is offsetLerp × frame time; at 10 and 60 fps each frame closes
            // about a sixth of the gap.
            currentOffset = Vector2.Lerp( currentOffset, LiveWallpaper.WallpaperOffset.Offset,
                offsetLerp * Time.deltaTime );
            // Axes that are switched off keep the value other behaviours gave them, and z is
            // always kept.
            CameraController.Scrolling = new Vector3(changeX ? currentOffset.x : CameraController.Scrolling.x,
                changeY ? currentOffset.y : CameraController.Scrolling.y, CameraController.Scrolling.z);
        }

        /// <summary>
        /// Starting from the live offset avoids a sweep from a zero or stale value when the
        /// behaviour is switched on.
        /// </summary>
        public override void OnRegister () {
            currentOffset = LiveWallpaper.WallpaperOffset.Offset;
        }
    }
}
