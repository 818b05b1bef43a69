/*
 * Parses a setting's text as a number with the invariant culture, so "0.5" reads the same on every
 * device. It then narrows the result to float for the typed override.
 */
namespace PelsaLio.ULWP.Settings
{
	using UnityEngine;
	
	public abstract class FloatSettingController : SettingController
	{
		public override void OnSettingChange(string key, string value)
		{
			try {
				OnSettingChange(key, (float)double.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
			} catch (System.Exception ex) {
				Debug.LogException(ex);
			}
		}
		
		public abstract void OnSettingChange(string key, float value);
	}
}
