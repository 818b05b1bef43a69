/*
 * Parses a setting's text as a bool before calling the typed override. Text that fails to parse is
 * logged, and the override is not called.
 */
namespace PelsaLio.ULWP.Settings
{
	using UnityEngine;
	
	public abstract class BooleanSettingController : SettingController
	{
		public override void OnSettingChange(string key, string value) {
			try {
				OnSettingChange(key, bool.Parse(value));
			} catch (System.Exception ex) {
				Debug.LogException(ex);
			}
		}

		public abstract void OnSettingChange(string key, bool value);
	}
}
