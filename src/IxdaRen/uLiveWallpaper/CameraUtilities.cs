using UnityEngine;

namespace IxdaRen.uLiveWallpaper
{
	/// <summary>
	/// Helpers that size and copy cameras for the wallpaper.
	/// </summary>
	public static class CameraUtilities
	{
		/// <summary>
		/// Projects the camera frustum to the desired Z position
		/// </summary>
		/// <param name="camera">Camera</param>
		/// <param name="objectZPos">Z position of the projected plane</param>
		/// <param name="cameraZPos">Z position of the camera. If a value is NaN, the camera Z position is used</param>
		public static Vector2 GetFrustum(Camera camera, float objectZPos = 0f, float cameraZPos = float.NaN)
		{
			// Returns half-width and half-height. Orthographic cameras ignore both Z values.
			if (camera.orthographic) {
				return new Vector2(camera.orthographicSize * camera.aspect, camera.orthographicSize);
			}

			if (float.IsNaN(cameraZPos)) {
				cameraZPos = camera.transform.position.z;
			}

			// With a field of view of 60 at distance 10, half-height is 10 * tan 30° ≈ 5.77. Abs
			// makes the side of the plane irrelevant.
			float halfHeight = Mathf.Abs(objectZPos - cameraZPos) * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);			
			return new Vector2(halfHeight * camera.aspect, halfHeight);
		}

		/// <summary>
		/// Copies only these four settings. Position, field of view and near clip are left
		/// unchanged.
		/// </summary>
		public static void CopyCamera(Camera targetCamera, Camera sourceCamera)
		{
			targetCamera.aspect = sourceCamera.aspect;
			targetCamera.orthographic = sourceCamera.orthographic;
			targetCamera.orthographicSize = sourceCamera.orthographicSize;
			targetCamera.farClipPlane = sourceCamera.farClipPlane;
		}
	}
}
