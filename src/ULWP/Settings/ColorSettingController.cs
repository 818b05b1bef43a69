/*
 * Parses a setting's text as a signed decimal integer holding a packed ARGB color, converts it to
 * a Color32 and passes it to the typed override. Failures are logged.
 */
namespace PelsaLio.ULWP.Settings
{
	using UnityEngine;
	
	public abstract class ColorSettingController : SettingController
	{
		public override void OnSettingChange(string key, string value)
		{
			try {
				OnSettingChange(key, ConvertAndroidColor(int.Parse(value)));
			} catch (System.Exception ex) {
				Debug.LogException(ex);
			}
		}

		public abstract void OnSettingChange(string key, Color32 color);

		/// <summary>
		/// Alpha is in the top byte, then red, green and blue. -16777216 (0xFF000000) gives a=255
		/// with r, g and b all 0. Opaque colors are therefore negative numbers.
		/// </summary>
		public static Color32 ConvertAndroidColor(int aCol)
		{
			Color32 result;

			result.b = (byte)((aCol >> 0) & 0xFF);
			result.g = (byte)((aCol >> 8) & 0xFF);
			result.r = (byte)((aCol >> 16) & 0xFF);
			result.a = (byte)((aCol >> 24) & 0xFF);

			return result;
		}
	}
}
