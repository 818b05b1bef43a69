namespace PelsaLio.ULWP.Settings
{
	using PelsaLio.Common;
	using UnityEngine;
	
	public abstract class StringsSettingController : SettingController
	{
		/// <summary>
		/// The value is an "&amp;"-joined, escaped list, each entry ended by "&amp;".
		/// </summary>
		public override void OnSettingChange(string key, string value)
		{
			try {
				OnSettingChange(key, StringArrayConverter.Parse(value));
			} catch (System.Exception ex) {
				Debug.LogException(ex);
			}
		}

		public abstract void OnSettingChange(string key, string[] value);
	}
}
