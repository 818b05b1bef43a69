/*
 * Parses a setting's text as an int before calling the typed override. Failures are logged, and
 * the override is not called.
 */
namespace PelsaLio.ULWP.Settings
{
	public abstract class IntegerSettingController : SettingController
	{
		public override void OnSettingChange(string key, string value)
		{
			try {
				OnSettingChange(key, int.Parse(value));
			} catch (System.Exception ex) {
				UnityEngine.Debug.LogException(ex);
			}
		}

		public abstract void OnSettingChange(string key, int value);
	}
}
