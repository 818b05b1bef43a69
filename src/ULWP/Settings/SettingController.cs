/*
 * Base for components that react to one setting. Each registers its OnSettingChange under
 * SettingKey with the Settings registry during Awake.
 */
namespace PelsaLio.ULWP.Settings
{
	using UnityEngine;

	public abstract class SettingController : MonoBehaviour
	{
		public string SettingKey = string.Empty;

		/// <summary>
		/// Subclasses that override Awake must call this, or they never receive changes.
		/// </summary>
		protected virtual void Awake() {
			Settings.RegisterListener(SettingKey, OnSettingChange);
		}

		public abstract void OnSettingChange(string key, string value);
	}
}
