/*
 * Parses a setting's number and divides it by MaxValue, clamping the result to 0..1 before passing
 * it to the typed override.
 */
namespace PelsaLio.ULWP.Settings
{
	using UnityEngine;
	
	public abstract class NormalizedFloatSettingController : SettingController
	{
		public int MaxValue = 100;

		public override void OnSettingChange(string key, string value) {
			try {
				// With MaxValue 100, "50" gives 0.5, "150" gives 1 and "-5" gives 0.
				OnSettingChange(key, Mathf.Clamp( (float)double.Parse(value, System.Globalization.CultureInfo.InvariantCulture) / MaxValue, 0.0f, 1.0f ));
			} catch (System.Exception ex) {
				Debug.LogException(ex);
			}
		}

		public abstract void OnSettingChange(string key, float value);
	}
}
