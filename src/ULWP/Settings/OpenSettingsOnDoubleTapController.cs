/*
 * Enables or disables the scene's TapToOpenSettings component from a boolean setting under the key
 * "OpenSettingsOnDoubleTap".
 */
namespace PelsaLio.ULWP.Settings
{
	using UnityEngine;
	using IxdaRen.uLiveWallpaper;
	
	public class OpenSettingsOnDoubleTapController : BooleanSettingController
	{
		void Reset() {
			SettingKey = "OpenSettingsOnDoubleTap";
		}

		public override void OnSettingChange(string key, bool value) {
			FindObjectOfType<TapToOpenSettings>().enabled = value;
		}
	}
}
