// Stand-in for the wallpaper plug-in's LiveWallpaper (IxdaRen.uLiveWallpaper), outside code that
// no registry serves. The host sets the launcher's home-screen offset and raises
// DesiredSizeChanged when the wallpaper service asks for a new size.
using System;
using UnityEngine;

namespace IxdaRen.uLiveWallpaper
{
    public static class LiveWallpaper
    {
        public static event Action<int, int> DesiredSizeChanged;

        public static class WallpaperOffset
        {
            /// <summary>
            /// 0..1 on each axis across the launcher's home screens.
            /// </summary>
            public static Vector2 Offset { get; set; }
        }

        public static void RaiseDesiredSizeChanged(int desiredWidth, int desiredHeight) =>
            DesiredSizeChanged?.Invoke(desiredWidth, desiredHeight);
    }
}
