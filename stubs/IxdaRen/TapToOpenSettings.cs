// Stand-in for the wallpaper plug-in's TapToOpenSettings (IxdaRen.uLiveWallpaper), outside code
// that no registry serves. The plug-in opens the wallpaper's settings on a double tap while it is
// enabled; here there is no settings screen to open, so it only holds its enabled state.
using UnityEngine;

namespace IxdaRen.uLiveWallpaper
{
    public class TapToOpenSettings : MonoBehaviour
    {
    }
}
